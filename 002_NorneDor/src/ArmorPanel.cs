using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The armor of the ship in the selected dock: its belt and deck armor, front, middle and rear,
/// as PlayerData keeps them. Filled each time it is shown; the return button hides it.
/// </summary>
public class ArmorPanel : BaseUIClass
{
    public GameObject ReturnBtn;
    public Text ShipName;
    public Text BeltArmorF;
    public Text BeltArmorM;
    public Text BeltArmorR;
    public Text DeckArmorF;
    public Text DeckArmorM;
    public Text DeckArmorR;

    void Awake()
    {
        UGUIListener.Get(ReturnBtn).onClick = OnClickReturnBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(ReturnBtn).onClick = null;
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            InitShow();
        }
    }

    void InitShow()
    {
        int dockID = Wars_Values.p_data.GetDockSelected();
        if (dockID < 0)
        {
            return;
        }
        PlayerData.PLAYERSHIP ship = Wars_Values.p_data.p_ships[dockID];
        ShipName.text = ship.shipName;
        BeltArmorF.text = ship.armor.beltArmorF.ToString();
        BeltArmorM.text = ship.armor.beltArmorM.ToString();
        BeltArmorR.text = ship.armor.beltArmorR.ToString();
        DeckArmorF.text = ship.armor.deckArmorF.ToString();
        DeckArmorM.text = ship.armor.deckArmorM.ToString();
        DeckArmorR.text = ship.armor.deckArmorR.ToString();
    }

    void OnClickReturnBtn(GameObject obj)
    {
        SetVisible(false);
    }
}

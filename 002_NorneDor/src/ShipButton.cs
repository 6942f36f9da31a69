using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One dock of the main menu's dock list. A dock with a ship shows its picture, hull type icon,
/// premium mark, name and year; an empty dock shows EmptyObj (Init); the slot after the owned
/// docks shows BuyObj, the way to the store (InitBuy). A click selects the dock through
/// MainMenuPanel.SelectShip(this).
/// </summary>
public class ShipButton : MonoBehaviour
{
    public GameObject ShipInfoObj;
    public GameObject EmptyObj;
    public GameObject BuyObj;

    public RawImage ShipPic;
    public GameObject PremiumMark;
    public Image ShipTypeImage;
    /// <summary>
    /// By HULLClASSIFICATION value.
    /// </summary>
    public Sprite[] ShipTypeSprites;
    public Text NameText;
    public Text LevelText;

    void Awake()
    {
        // Assigned, not added, so a copy made from the prototype answers for itself.
        UGUIListener.Get(gameObject).onClick = OnClickShipButton;
    }

    void OnDestroy()
    {
        UGUIListener.Get(gameObject).onClick = null;
    }

    /// <summary>
    /// An empty dock.
    /// </summary>
    public void Init()
    {
        ShipInfoObj.SetActive(false);
        BuyObj.SetActive(false);
        EmptyObj.SetActive(true);
    }

    /// <summary>
    /// The slot past the owned docks, which leads to the store.
    /// </summary>
    public void InitBuy()
    {
        ShipInfoObj.SetActive(false);
        EmptyObj.SetActive(false);
        BuyObj.SetActive(true);
    }

    public void SetShipPic(Texture tex, bool isPremium, int type)
    {
        ShowShipInfo();
        ShipPic.texture = tex;
        PremiumMark.SetActive(isPremium);
        if (type >= 0 && type < ShipTypeSprites.Length)
        {
            ShipTypeImage.sprite = ShipTypeSprites[type];
        }
    }

    public void SetName(string shipName)
    {
        ShowShipInfo();
        NameText.text = shipName;
    }

    public void SetLevelNum(int year)
    {
        ShowShipInfo();
        LevelText.text = year.ToString();
    }

    private void ShowShipInfo()
    {
        EmptyObj.SetActive(false);
        BuyObj.SetActive(false);
        ShipInfoObj.SetActive(true);
    }

    private void OnClickShipButton(GameObject obj)
    {
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").SelectShip(this);
    }
}

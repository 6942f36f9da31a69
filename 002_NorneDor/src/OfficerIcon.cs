using UnityEngine;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// One slot of the officer list (OfficerInventoryPanel): the officer's portrait, rank and level.
/// An empty slot shows none of them; tapping a filled slot opens the officer's ID card.
/// </summary>
public class OfficerIcon : MonoBehaviour
{
    public RawImage Picture;
    public RawImage Rank;
    public Text LvText;
    /// <summary>
    /// Parent of the officer's details, hidden while the slot is empty.
    /// </summary>
    public GameObject Body;

    private int _serverID = -1;

    /// <summary>
    /// Empties the slot.
    /// </summary>
    public void Init()
    {
        _serverID = -1;
        Body.SetActive(false);
    }

    /// <summary>
    /// Shows data in the slot; index is the officer's place in the shown list.
    /// </summary>
    public void SetItem(int index, WarsOfficerInfo data)
    {
        if (data == null)
        {
            Init();
            return;
        }
        _serverID = data.ServerID;

        Picture.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Officer, "officerhead_" + data.IconID) as Texture;
        Rank.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, "RankIcon_" + _getRankWord(data.Rank)) as Texture;
        LvText.text = data.Lv.ToString();

        Body.SetActive(true);
    }

    void Awake()
    {
        UGUIListener.Get(gameObject).onClick = _onClick;
    }

    void OnDestroy()
    {
        UGUIListener.Get(gameObject).onClick = null;
    }

    private void _onClick(GameObject obj)
    {
        if (_serverID < 0)
        {
            return;
        }
        UIManager.ins.GetCompByName<OfficerInventoryPanel>("OfficerInventoryPanel").OpenIDCard(_serverID);
    }

    private string _getRankWord(int rank)
    {
        // Ranks outside 1 to 6 fall back to the F icon, as on the ID card.
        switch (rank)
        {
            case 1:
                return "F";
            case 2:
                return "E";
            case 3:
                return "D";
            case 4:
                return "C";
            case 5:
                return "B";
            case 6:
                return "A";
            default:
                return "F";
        }
    }
}

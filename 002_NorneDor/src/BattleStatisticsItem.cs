/*
 * Fills one row of the battle statistics grid with one player's name, ship type icon, ship name
 * and sunk-ship count, on either the left or the right half of the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleStatisticsItem : MonoBehaviour
{
    public Image[] m_ShipTypesImageList;

    public GameObject m_LeftObj;
    public GameObject m_RightObj;

    public Text m_LeftPlayerName;
    public Image m_LeftShipIcon;
    public Text m_LeftShipName;
    public Text m_LeftKill;
    public GameObject m_LeftBlackBK;

    public Text m_RightPlayerName;
    public Image m_RightShipIcon;
    public Text m_RightShipName;
    public Text m_RightKill;
    public GameObject m_RightBlackBK;
    
    public void Show(MsgClass.Ans_PlayerBattleInfo info, bool isShowLeft, int num)
    {
        string playerName = info.playerName;
        // Ship type values are used as 1-based: type 1 picks m_ShipTypesImageList[0], so the array
        // needs one sprite per type, in type order.
        int shipTypes = (int)Wars_Values.ShipInfo(info.shipInfo.shipClass).type;
        // Odd row indices turn on the dark backing on both halves, so rows 1, 3 and 5 alternate
        // with the plain rows 0, 2 and 4.
        m_LeftBlackBK.SetActive(num % 2 == 1);
        m_RightBlackBK.SetActive(num % 2 == 1);
        string shipName = Wars_Values.typesShipNameDic[info.shipInfo.shipClass];

        if (isShowLeft)
        {
            m_LeftObj.SetActive(true);
            m_LeftPlayerName.text = playerName;
            m_LeftShipIcon.sprite = m_ShipTypesImageList[shipTypes - 1].sprite;
            m_LeftShipName.text = shipName;
            m_LeftKill.text = info.battleData.shipSunk.ToString();
        }
        else
        {
            m_RightObj.SetActive(true);
            m_RightPlayerName.text = playerName;
            m_RightShipIcon.sprite = m_ShipTypesImageList[shipTypes - 1].sprite;
            m_RightShipName.text = shipName;
            m_RightKill.text = info.battleData.shipSunk.ToString();
        }
    }
}

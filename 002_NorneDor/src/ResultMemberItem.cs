/*
 * Fills the left or right half of one battle-result row with a player's name, ship type icon,
 * damage, kills, score and optional MVP badge. A null info hides that half. num is the zero-based
 * rank: ranks 0 to 2 use icon sprites, later ranks show num + 1 as text. Odd rows turn on a dark
 * background on both halves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultMemberItem : MonoBehaviour
{
	/// <summary>
	/// Indexed by ship type minus one, so ship types must start at 1.
	/// </summary>
	public Image[] m_ShipTypesImageList;

	public GameObject m_LeftObj;
	public GameObject m_RightObj;
    /// <summary>
    /// 显示当前选中的玩家
    /// </summary>
    public GameObject m_CurPlayerSelectBK;
	public Image m_LeftNumIcon;
	public Text m_LeftNum;
	public Text m_LeftPlayerName;
	public Image m_LeftShipIcon;
	public Text m_LeftHurtValue;
	public Text m_LeftKill;
	public Text m_LeftScore;
	public Image m_LeftMvpImage;
    public Image[] m_MvpImages;
    public GameObject m_LeftBlackBK;
	
	public Image m_RightNumIcon;
	public Text m_RightNum;
	public Text m_RightPlayerName;
	public Image m_RightShipIcon;
	public Text m_RightHurtValue;
	public Text m_RightKill;
	public Text m_RightScore;
	public Image m_RightMvpImage;
	public GameObject m_RightBlackBK;
	
	public Image[] m_NumIconList;

    public void Show(bool isMission, BattleResultPanel.PlayerResultInfo info, bool isShowLeft, int num, bool isShowMvp = false, int mvpIndex = 0)
    {
        if (info == null)
        {
            if (isShowLeft)
            {
                m_LeftObj.SetActive(false);
            }
            else
            {
                m_RightObj.SetActive(false);
            }
            return;
        }

        string playerName = info.startInfo.playerName;
        int playerShipType = (int)Wars_Values.ShipInfo(info.startInfo.shipInfo.shipClass).type;
        int hurtValue = info.overInfo.battleInfo.damageToken;
		int killValue = info.overInfo.battleInfo.shipSunk;
        float score = info.overInfo.battleInfo.battleGrade;

		// Both backgrounds follow row parity whichever half is drawn; num 1 (second place) gets
		// the dark background.
		m_LeftBlackBK.SetActive (num % 2 == 1);
		m_RightBlackBK.SetActive (num % 2 == 1);
		
		// The highlight is only ever switched on here, so a reused item keeps it until something
		// else turns it off.
		if (info.startInfo.playerID == Wars_Values.p_data.id)
		{
			m_CurPlayerSelectBK.SetActive (true);
		}
        if (isShowLeft)
        {
            m_LeftObj.SetActive(true);
            m_LeftPlayerName.text = Singleton<CommonFunc>.Instance.GetShortName(playerName);
            m_LeftShipIcon.sprite = m_ShipTypesImageList[playerShipType - 1].sprite;
            m_LeftHurtValue.text = hurtValue.ToString();
            m_LeftKill.text = killValue.ToString();
            // Mission results have no score and show "--"; otherwise one decimal, so 12.34 shows
            // as "12.3".
            if (isMission)
            {
                m_LeftScore.text = "--";
            }
            else
            {
                m_LeftScore.text = score.ToString("F1");
            }
            if (isShowMvp)
            {
                m_LeftMvpImage.gameObject.SetActive(true);
                // mvpIndex picks the badge sprite and must be within m_MvpImages.
                m_LeftMvpImage.sprite = m_MvpImages[mvpIndex].sprite;
            }
            else
            {
                m_LeftMvpImage.gameObject.SetActive(false);
            }
			// num must then be within m_NumIconList; for num 4 the text reads "5".
			if (num < 3)
			{	
				m_LeftNum.gameObject.SetActive(false);
				m_LeftNumIcon.gameObject.SetActive(true);
				m_LeftNumIcon.sprite = m_NumIconList[num].sprite;
			}else
			{
				m_LeftNumIcon.gameObject.SetActive(false);
				m_LeftNum.gameObject.SetActive(true);
				m_LeftNum.text = (num + 1).ToString();

			}
        }
        else
        {
            // Mirrors the left branch on the right-hand widgets.
            m_RightObj.SetActive(true);
            m_RightPlayerName.text = Singleton<CommonFunc>.Instance.GetShortName(playerName);
            m_RightShipIcon.sprite = m_ShipTypesImageList[playerShipType - 1].sprite;
            m_RightHurtValue.text = hurtValue.ToString();
            m_RightKill.text = killValue.ToString();
            if (isMission)
            {
                m_RightScore.text = "--";
            }
            else
            {
                m_RightScore.text = score.ToString("F1");
            }
            if (isShowMvp)
            {
                m_RightMvpImage.gameObject.SetActive(true);
                m_RightMvpImage.sprite = m_MvpImages[mvpIndex].sprite;
            }
            else
            {
                m_RightMvpImage.gameObject.SetActive(false);
            }
			if (num < 3)
			{	
				m_RightNum.gameObject.SetActive(false);
				m_RightNumIcon.gameObject.SetActive(true);
				m_RightNumIcon.sprite = m_NumIconList[num].sprite;
			}else
			{
				m_RightNumIcon.gameObject.SetActive(false);
				m_RightNum.gameObject.SetActive(true);
				m_RightNum.text = (num + 1).ToString();
			}
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team window of the main menu's right bar: the members of the player's team
/// (Wars_Values.p_data.teamInfo), one slot each as "[Lv]name" with the leader (memberID 0) marked,
/// or the no-team note when the player has no team. It follows team changes while shown.
/// </summary>
public class NewTeamPanel : BaseUIClass
{
    public GameObject[] m_MemberSlots;
    public Text[] m_MemberNames;            //按槽位
    public GameObject[] m_LeaderIcons;      //按槽位
    public GameObject m_NoTeamObj;

    void OnEnable()
    {
        EventClass.OnTeamChanged += Show;
        EventClass.OnTeamShipChanged += Show;
    }

    void OnDisable()
    {
        EventClass.OnTeamChanged -= Show;
        EventClass.OnTeamShipChanged -= Show;
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            Show();
        }
    }

    private void Show()
    {
        MsgClass.TeamInfo team = Wars_Values.p_data.teamInfo;
        int count = (team == null || team.members == null) ? 0 : team.members.Count;
        m_NoTeamObj.SetActive(count == 0);
        for (int i = 0; i < m_MemberSlots.Length; i++)
        {
            if (i < count)
            {
                MsgClass.TeamMemberInfo member = team.members[i];
                m_MemberSlots[i].SetActive(true);
                m_MemberNames[i].text = "[Lv" + member.playerLv.ToString() + "]" + Singleton<CommonFunc>.Instance.GetShortName2(member.playerName);
                m_LeaderIcons[i].SetActive(member.memberID == 0);
            }
            else
            {
                m_MemberSlots[i].SetActive(false);
            }
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// One reward of an activity: the currencies and items it gives and its state. Counter is the
/// reward's position in the activity, sent back when claiming it. RewardID holds numbers separated
/// by commas; for a paid reward the first is the gold price.
/// </summary>
public class ActivityReward
{
    public string RewardID;
    public int Counter;
    public int GoldNum;
    public int SilverNum;
    public int MedalNum;
    public int oilNum;
    public List<Reward> RewardList = new List<Reward>();
    public string Icon1;
    public string RewardTip;

    /// <summary>
    /// Told when RewardState changes; the item last shown for this reward sets it.
    /// </summary>
    public DelegateVoid _ChangeRewardStateEvent;

    private RewardState m_RewardState = RewardState.NotCompleted;
    public RewardState RewardState
    {
        get { return m_RewardState; }
        set
        {
            if (m_RewardState == value)
            {
                return;
            }
            m_RewardState = value;
            if (_ChangeRewardStateEvent != null)
            {
                _ChangeRewardStateEvent();
            }
        }
    }

    /// <summary>
    /// The numbers of a reward ID such as "100" or "100,2"; pieces that are not numbers are left out.
    /// </summary>
    public static List<int> ParseRewardID(string rewardID, RewardIDType type)
    {
        List<int> numbers = new List<int>();
        if (string.IsNullOrEmpty(rewardID))
        {
            return numbers;
        }

        string[] pieces = rewardID.Split(',');
        for (int i = 0; i < pieces.Length; i++)
        {
            if (type == RewardIDType.IntType)
            {
                int value;
                if (int.TryParse(pieces[i].Trim(), out value))
                {
                    numbers.Add(value);
                }
            }
        }
        return numbers;
    }
}

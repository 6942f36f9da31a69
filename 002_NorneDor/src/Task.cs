/*
 * Holds one task's config data, rewards and live progress. Setting EventCurrentNum or AchieveState
 * calls the matching delegate, so a UI bound to the task refreshes whenever the manager writes
 * progress or state. The other properties are plain storage.
 */
using System.Collections.Generic;
using NorneDor;

public class Task
{
    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    private string name;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    private string descr;
    public string Descr
    {
        get { return descr; }
        set { descr = value; }
    }

    private string detail;
    public string Detail
    {
        get { return detail; }
        set { detail = value; }
    }

    private string icon;
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    private int eventId;
    public int EventId
    {
        get { return eventId; }
        set { eventId = value; }
    }

    private int eventNum;
    public int EventNum
    {
        get { return eventNum; }
        set { eventNum = value; }
    }

    /// <summary>
    /// The setter calls updateTaskProgressEvent on every assignment, even when the value is
    /// unchanged.
    /// </summary>
    private int eventCurrentNum;
    public int EventCurrentNum
    {
        get { return eventCurrentNum; }
        set
        {
            eventCurrentNum = value;
            if (updateTaskProgressEvent != null)
                updateTaskProgressEvent();
        }
    }

    /// <summary>
    /// Defaults to Permanent until the loader sets it.
    /// </summary>
    private AchieveType achieveType = AchieveType.Permanent;
    public AchieveType AchieveType
    {
        get { return achieveType; }
        set { achieveType = value; }
    }

    /// <summary>
    /// Starts as an empty list, so rewards can be added without a null check.
    /// </summary>
    private List<Reward> rewardList = new List<Reward>();
    public List<Reward> RewardList
    {
        get { return rewardList; }
        set { rewardList = value; }
    }

    private int goldNum;
    public int GoldNum
    {
        get { return goldNum; }
        set { goldNum = value; }
    }

    private int silverNum;
    public int SilverNum
    {
        get { return silverNum; }
        set { silverNum = value; }
    }

    private int medalNum;
    public int MedalNum
    {
        get { return medalNum; }
        set { medalNum = value; }
    }

    private AchieveState achieveState;
    public AchieveState AchieveState
    {
        get { return achieveState; }
        set
        {
            achieveState = value;
            if (updateTaskStateEcent != null)
                updateTaskStateEcent();
        }
    }

    /// <summary>
    /// Stays -1 when no value is assigned.
    /// </summary>
    private int preCondition = -1;
    public int PreCondition
    {
        get { return preCondition; }
        set { preCondition = value; }
    }

    private int weight;
    public int Weight
    {
        get { return weight; }
        set { weight = value;}
    }

    /// <summary>
    /// Both delegates are public fields. Assigning one with = replaces any earlier handler, and the
    /// setters skip a null delegate.
    /// </summary>
    public delegate void UpdateTaskProgressEvent();
    public UpdateTaskProgressEvent updateTaskProgressEvent;

    public delegate void UpdateTaskStateEvent();
    public UpdateTaskStateEvent updateTaskStateEcent;

}

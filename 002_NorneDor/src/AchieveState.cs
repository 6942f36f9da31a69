/// <summary>
/// State of a task (Task.AchieveState); the values are the status numbers of the server's
/// achievement list (MsgClass.AchieveRow.status), as TaskManager maps them.
/// </summary>
public enum AchieveState
{
    NotCompleted = 0,               //未完成
    CompletedAndNoReward = 1,       //已完成，无奖励
    CompletedAndNotRewarded = 2,    //已完成，未领奖
    Rewarded = 3,                   //已领奖
}

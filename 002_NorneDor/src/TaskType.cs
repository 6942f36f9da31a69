/// <summary>
/// Tasks the game reports itself (ServerEventMgr.RequestAchieveCompleted, TaskManager.GetSpecTask);
/// each value is the task's ID in WarsAchieveCfg.
/// </summary>
public enum TaskType
{
    Tutorial = 1,   //完成新手教学
}

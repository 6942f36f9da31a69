/// <summary>
/// Kind of a task (Task.AchieveType); the values are WarsAchieveCfg.AchieveType, where 1 is
/// permanent and the tasks of any other value are daily.
/// </summary>
public enum AchieveType
{
    Permanent = 1,  //永久
    Daily = 2,      //每日
}

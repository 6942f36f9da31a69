/// <summary>
/// Holds the settings of one combat session. Clear zeroes every field except MissionID and
/// BattleSceneID, which keep their values.
/// </summary>
public class CombatInfo
{
	public int Room;
	public int Group;
	public int Nation;
	public int Mission;
	public int MissionID;
	public int Match;
	public int BattleSceneID;
	public int Condition;
	public int StartTime;
	public bool IsMulti;
	public int battleID;
	public int battleType;

	public CombatInfo()
	{
	}

	public void Clear()
	{
		Room = 0;
		Group = 0;
		Nation = 0;
		Mission = 0;
		Match = 0;
		Condition = 0;
		StartTime = 0;
		IsMulti = false;
		battleID = 0;
		battleType = 0;
	}
}

/// <summary>
/// Holds the player's preference flags and sensitivity values. It has no Clear, and
/// ClearPersonalData leaves it untouched.
/// </summary>
public class PlayerConfig
{
	public bool NeedTutorial;
	public bool NeedUpgrade;
	public int SteerControl;
	public bool IsAutoCenter;
	public bool IsAutoFire;
	public bool NeedShowNews;
	public bool IsReliable;
	public int GunSensitivity;
	public int CamSensitivity;

	public PlayerConfig()
	{
	}
}

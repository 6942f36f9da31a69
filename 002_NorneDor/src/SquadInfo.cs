/// <summary>
/// Holds one squad's details plus four arrays about its players. Clear resets the values in place
/// and keeps each array's length.
/// </summary>
public class SquadInfo
{
	public int sqNum;
	public string sqName;
	public int sqID;
	public int battleRating;
	/// <summary>
	/// -1 is the unset value, used both here and by Clear.
	/// </summary>
	public int playerPos = -1;
	public int[] playerShipSQ;
	public string[] playerNameSQ;
	public bool[] playerReady;
	public FleetInfo.FleetMember[] playerFleetReferenceSQ;

	public SquadInfo()
	{
	}

	public void Clear()
	{
		sqNum = 0;
		sqName = string.Empty;
		sqID = 0;
		battleRating = 0;
		playerPos = -1;

		if (playerShipSQ != null)
			for (int i = 0; i < playerShipSQ.Length; i++)
				playerShipSQ[i] = 0;

		if (playerNameSQ != null)
			for (int i = 0; i < playerNameSQ.Length; i++)
				playerNameSQ[i] = string.Empty;

		if (playerReady != null)
			for (int i = 0; i < playerReady.Length; i++)
				playerReady[i] = false;

		// Calls Clear on each referenced FleetMember. This resets the referenced objects
		// themselves, so any other holder of them also sees the cleared values.
		if (playerFleetReferenceSQ != null)
			for (int i = 0; i < playerFleetReferenceSQ.Length; i++)
				playerFleetReferenceSQ[i].Clear();
	}
}

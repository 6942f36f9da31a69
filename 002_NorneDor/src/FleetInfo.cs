/// <summary>
/// Holds one fleet's details, the local player's own member entry, its harbours and up to 200
/// member slots. Clear resets all of this in place: it keeps the same player object and the same
/// harbour and member arrays rather than replacing them.
/// </summary>
public class FleetInfo
{
	public int fID;
	public int fNumber;
	public string fName;
	public string fTag;
	public int fState;
	public int fCreationDate;
	public int fLevel;
	public int fExp;
	public bool fPublic;
	public bool isFleetBattleTime;
	public bool playerFound;
	public FleetMember player;
	public int moveTimeRequired;
	public Harbour[] harbours;
	public int playerListSortMode;
	public FleetMember[] MemberList;

	public FleetInfo()
	{
		fName = string.Empty;
		fTag = string.Empty;
		player = new FleetMember();
		player.pName = string.Empty;
		playerFound = false;
		// Creates 200 empty slots, not 200 members. Each entry stays null until it is filled, and
		// Clear skips the null ones.
		MemberList = new FleetMember[200];
	}

	public void Clear()
	{
		fID = 0;
		fNumber = 0;
		fName = string.Empty;
		fTag = string.Empty;
		fState = 0;
		fCreationDate = 0;
		fLevel = 0;
		fExp = 0;
		fPublic = false;
		isFleetBattleTime = false;
		playerFound = false;
		player.Clear();
		moveTimeRequired = 0;
		// The constructor never allocates harbours, so the array can still be null here.
		if (harbours != null)
			for (int i = 0; i < harbours.Length; i++)
				harbours[i].Clear();
		playerListSortMode = 0;
		if (MemberList != null)
			for (int i = 0; i < MemberList.Length; i++)
				if (MemberList[i] != null)
					MemberList[i].Clear();
	}

	/// <summary>
	/// One member's record. Clear resets all ten fields, and sets pName to an empty string rather
	/// than null.
	/// </summary>
	public class FleetMember
	{
		public int pID;
		public int pNum;
		public string pName;
		public int pLoginTime;
		public int pRole;
		public bool online;
		public int pLocation;
		public int pFromHarbour;
		public int pToHarbour;
		public int pMoveTime;

		public FleetMember()
		{
		}

		public void Clear()
		{
			pID = 0;
			pNum = 0;
			pName = string.Empty;
			pLoginTime = 0;
			pRole = 0;
			online = false;
			pLocation = 0;
			pFromHarbour = 0;
			pToHarbour = 0;
			pMoveTime = 0;
		}
	}

	public class Harbour
	{
		public int ID;
		public int fleetID;
		public string fleetOccupied;
		public string fleetOccupiedTag;
		public int playerCount;
		public int[] playerList;
		public int situation;
		public bool startNotified;

		public Harbour()
		{
		}

		public void Clear()
		{
			ID = 0;
			fleetID = 0;
			fleetOccupied = string.Empty;
			fleetOccupiedTag = string.Empty;
			playerCount = 0;
			// Zeroes playerList in place, so its length stays the same.
			if (playerList != null)
				for (int i = 0; i < playerList.Length; i++)
					playerList[i] = 0;
			situation = 0;
			startNotified = false;
		}
	}
}

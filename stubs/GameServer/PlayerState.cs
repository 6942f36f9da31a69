// Stand-in for the game's server: what it keeps of one player.
using System.Collections.Generic;

namespace GameServer
{
    public class PlayerState
    {
        public int PlayerID;
        public string Name;
        public int Progress;
        /// <summary>The heartbeats received from the player's connections.</summary>
        public int HeartBeats;
        /// <summary>The docks holding one of the player's ships.</summary>
        public List<int> ShipDocks = new List<int>();
    }
}

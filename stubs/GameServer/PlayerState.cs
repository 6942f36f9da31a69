// Stand-in for the game's server: what it keeps of one player.
using System.Collections.Generic;

namespace GameServer
{
    public class PlayerState
    {
        public int PlayerID;
        public string Name;
        public int Progress;
        /// <summary>The logins accepted for the player, and the listed game server of the last one.</summary>
        public int Logins;
        public int ServerID;
        /// <summary>The listed game server holding the player's unfinished battle, 0 for none.</summary>
        public int BattleServerID;
        /// <summary>The heartbeats received from the player's connections.</summary>
        public int HeartBeats;
        /// <summary>The docks holding one of the player's ships.</summary>
        public List<int> ShipDocks = new List<int>();
    }
}

// Stand-in for the game's server: what it keeps of one player.
namespace GameServer
{
    public class PlayerState
    {
        public int PlayerID;
        public string Name;
        public int Progress;
    }
}

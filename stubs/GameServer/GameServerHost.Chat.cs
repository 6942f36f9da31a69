// Stand-in for the game's server: chat. A line on a private channel goes to the player it names
// (by id, or by name when no id is given) and back to its sender; a line on any other channel goes
// to every logged-in connection. An empty line is dropped.
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        /// <summary>The client's ChatInfo.ChatChannel.PRIVATE.</summary>
        public const int ChatChannelPrivate = 4;

        /// <summary>A private line to a player the server does not know is refused (codes are -(100000 + cmd)).</summary>
        public const int ErrorNoChatReceiver = -102071;

        void RegisterChat()
        {
            OnPlayer(CToSEventCode.Chat, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_Chat>(body);
                if (string.IsNullOrEmpty(req.msg)) return;
                PlayerState sender = session.Player;
                var line = new Ans_Chat
                {
                    msg = req.msg,
                    fromPlayerID = sender.PlayerID,
                    channel = req.channel,
                    fromPlayerName = sender.Name,
                    msgType = 0,
                    msgParam = ""
                };
                if (req.channel != ChatChannelPrivate)
                {
                    foreach (ClientSession other in Sessions())
                        if (other.Player != null) other.Push((int)SToCEventCode.Chat, line);
                    return;
                }
                PlayerState receiver = req.toPlayerID > 0 ? FindPlayer(req.toPlayerID) : FindPlayerByName(req.toPlayerName);
                if (receiver == null)
                {
                    session.Refuse((int)CToSEventCode.Chat, seq, ErrorNoChatReceiver, "no such player");
                    return;
                }
                foreach (ClientSession other in SessionsOf(receiver)) other.Push((int)SToCEventCode.Chat, line);
                if (receiver != sender)
                    foreach (ClientSession own in SessionsOf(sender)) own.Push((int)SToCEventCode.Chat, line);
            });
        }

        PlayerState FindPlayerByName(string name)
        {
            lock (_gate)
            {
                foreach (PlayerState player in _players.Values)
                    if (!string.IsNullOrEmpty(name) && player.Name == name) return player;
                return null;
            }
        }
    }
}

// Stand-in for the game's server: selling a ship. Only a dock holding one of the logged-in
// player's ships can be sold; selling empties the dock, anything else is refused.
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const int ErrorNoShipInDock = -102204;

        void RegisterCore()
        {
            On(CToSEventCode.Req_SellShip, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_SellShip>(body);
                if (session.Player == null || !session.Player.Ships.Remove(req.dockID))
                {
                    session.Refuse((int)CToSEventCode.Req_SellShip, seq, ErrorNoShipInDock, "no ship in dock");
                    return;
                }
                session.Answer((int)CToSEventCode.Req_SellShip, seq, null);
            });
        }
    }
}

// Stand-in for the game's server: selling a ship. Only a dock holding one of the logged-in
// player's ships can be sold; selling empties the dock (its officers go ashore) and pays the
// ship's sell price (GameServerHost.SellPrice), anything else is refused.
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
                ShipState ship = session.Player?.Ship(req.dockID);
                if (session.Player == null || !session.Player.Ships.Remove(req.dockID))
                {
                    session.Refuse((int)CToSEventCode.Req_SellShip, seq, ErrorNoShipInDock, "no ship in dock");
                    return;
                }
                // The ship's officers go ashore; its sell price is paid in silver.
                foreach (PlayerOfficerInfo officer in session.Player.Officers)
                    if (officer.dock == req.dockID) officer.dock = officer.setsID = -1;
                ChangeGoods(session.Player, GoodsType.NormalMoney, SellPrice(ship));
                session.Answer((int)CToSEventCode.Req_SellShip, seq, null);
            });
        }
    }
}

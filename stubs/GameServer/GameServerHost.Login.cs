// Stand-in for the game's server: login (with a key the web login or an earlier token issued for
// the player), heartbeat, the session token refresh, and the player data the login step asks for
// (the server time; the player's wars info is answered in GameServerHost.Menu). A player whose battle runs on another listed server
// is sent there: the login is answered with that server's id (Ans_RecommendServer) and the
// connection closed. DropPlayer cuts a player's connections, as a network loss would.
using System;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const int ErrorInvalidCert = -101001;
        const int TokenLifetime = 7200;

        void RegisterLogin()
        {
            On(CToSEventCode.S_Login, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_Login>(body);
                if (!IsKeyOf(req.certStr, req.playerID))
                {
                    session.Refuse((int)CToSEventCode.S_Login, seq, ErrorInvalidCert, "invalid certificate");
                    return;
                }
                PlayerState player = GetPlayer(req.playerID);
                if (player.BattleServerID != 0 && player.BattleServerID != session.ServerID)
                {
                    session.Push((int)SToCEventCode._1007_RecommendServer, new Ans_RecommendServer { recommendSvrID = player.BattleServerID });
                    session.Close();
                    return;
                }
                session.Player = player;
                player.ServerID = session.ServerID;
                player.Logins++;
                session.Answer((int)CToSEventCode.S_Login, seq, new Ans_Login
                {
                    ret = 0,
                    retMsg = "",
                    time = Now(),
                    playerName = player.Name,
                    progress = player.Progress
                });
                session.Push((int)SToCEventCode.C_UpdateCertStr, NewCert(player));
            });
            On(CToSEventCode.S_HeartBeatData, (session, seq, body) =>
            {
                if (session.Player != null) session.Player.HeartBeats++;
                session.Answer((int)CToSEventCode.S_HeartBeatData, seq, null);
            });
            On(CToSEventCode.S_UpdateCertStr, (session, seq, body) =>
            {
                if (session.Player == null) session.Refuse((int)CToSEventCode.S_UpdateCertStr, seq, ErrorInvalidCert, "not logged in");
                else session.Answer((int)CToSEventCode.S_UpdateCertStr, seq, NewCert(session.Player));
            });
            On(CToSEventCode.Req_SyncTime, (session, seq, body) =>
                session.Answer((int)CToSEventCode.Req_SyncTime, seq, new Ans_SyncTime { curTime = Now() }));
        }

        /// <summary>Closes every connection the player is logged in on.</summary>
        public void DropPlayer(int playerID)
        {
            foreach (ClientSession session in Sessions())
                if (session.Player != null && session.Player.PlayerID == playerID) session.Close();
        }

        // A new token for the player, which a token login then presents as its key.
        Ans_UpdateCertStr NewCert(PlayerState player)
        {
            return new Ans_UpdateCertStr { certStr = IssueKey(player.PlayerID), expireTime = Now() + TokenLifetime };
        }
    }
}

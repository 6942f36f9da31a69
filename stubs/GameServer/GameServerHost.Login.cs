// Stand-in for the game's server: login, heartbeat and the session token refresh.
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
                if (string.IsNullOrEmpty(req.certStr))
                {
                    session.Refuse((int)CToSEventCode.S_Login, seq, ErrorInvalidCert, "invalid certificate");
                    return;
                }
                PlayerState player = GetPlayer(req.playerID);
                session.Player = player;
                session.Answer((int)CToSEventCode.S_Login, seq, new Ans_Login
                {
                    ret = 0,
                    retMsg = "",
                    time = Now(),
                    playerName = player.Name,
                    progress = player.Progress
                });
                session.Push((int)SToCEventCode.C_UpdateCertStr, NewCert());
            });
            On(CToSEventCode.S_HeartBeatData, (session, seq, body) =>
                session.Answer((int)CToSEventCode.S_HeartBeatData, seq, null));
            On(CToSEventCode.S_UpdateCertStr, (session, seq, body) =>
                session.Answer((int)CToSEventCode.S_UpdateCertStr, seq, NewCert()));
        }

        static Ans_UpdateCertStr NewCert()
        {
            return new Ans_UpdateCertStr { certStr = Guid.NewGuid().ToString("N"), expireTime = Now() + TokenLifetime };
        }
    }
}

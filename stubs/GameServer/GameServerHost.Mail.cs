// Stand-in for the game's server: the player's mails. The list (all or of one kind), reading one
// (read and claimed when it has nothing attached, otherwise read), deleting, claiming the
// attachments into the player's goods, and a new mail pushed to the player's connections.
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    public partial class GameServerHost
    {
        /// <summary>The client's MailBoxPanel.MailType.All / Character and MailStatus.Old.</summary>
        public const int MailTypeAll = 0;
        public const int MailTypeCharacter = 2;
        public const int MailStatusOld = 1;

        /// <summary>Ans_GetMailAward.retCode when the attachments do not fit in the inventory.</summary>
        public const int MailAwardNoRoom = 1;

        void RegisterMail()
        {
            OnPlayer(CToSEventCode.Req_PlayerMails, (session, seq, body) =>
            {
                var req = ClientSession.Parse<Req_PlayerMails>(body);
                var ans = new Ans_PlayerMails();
                ans.mail.AddRange(session.Player.Mails.FindAll(m => req.typeID == MailTypeAll || m.typeID == req.typeID));
                session.Answer((int)CToSEventCode.Req_PlayerMails, seq, ans);
            });
            // Not answered: the client has marked the mail itself.
            OnPlayer(CToSEventCode.ReadMails_2019, (session, seq, body) =>
            {
                foreach (SimpleMailInfo read in ClientSession.Parse<Req_ReadMails>(body).readMails)
                {
                    MailInfo mail = session.Player.Mails.Find(m => m.mailID == read.mailID);
                    if (mail != null && mail.status == PlayerState.MailStatusNew)
                        mail.status = mail.mailAwardInfo.Count > 0 ? MailStatusOld : PlayerState.MailStatusOldAndDrawed;
                }
            });
            OnPlayer(CToSEventCode.Req_DelMail, (session, seq, body) =>
            {
                var ans = new Ans_DelMail();
                foreach (SimpleMailInfo del in ClientSession.Parse<Req_DelMail>(body).delMails)
                    if (session.Player.Mails.RemoveAll(m => m.mailID == del.mailID) > 0) ans.delMails.Add(del);
                session.Answer((int)CToSEventCode.Req_DelMail, seq, ans);
            });
            // The mails are claimed in order while their attachments fit; a mail already claimed
            // gives nothing again.
            OnPlayer(CToSEventCode.Req_GetMailAward, (session, seq, body) =>
            {
                PlayerState player = session.Player;
                var ans = new Ans_GetMailAward();
                foreach (SimpleMailInfo claim in ClientSession.Parse<Req_GetMailAward>(body).awardMails)
                {
                    MailInfo mail = player.Mails.Find(m => m.mailID == claim.mailID);
                    if (mail == null || mail.status == PlayerState.MailStatusOldAndDrawed) continue;
                    if (!FitsInInventory(player, mail.mailAwardInfo))
                    {
                        ans.retCode = MailAwardNoRoom;
                        break;
                    }
                    foreach (MailAwardInfo award in mail.mailAwardInfo)
                        GiveGoods(player, (GoodsType)award.goodsType, award.goodsID, award.goodsNum, (int)CToSEventCode.Req_GetMailAward);
                    mail.status = PlayerState.MailStatusOldAndDrawed;
                    ans.awardMails.Add(claim);
                }
                session.Answer((int)CToSEventCode.Req_GetMailAward, seq, ans);
            });
        }

        bool FitsInInventory(PlayerState player, List<MailAwardInfo> awards)
        {
            var items = new Dictionary<int, int>();
            foreach (MailAwardInfo award in awards)
                if (award.goodsType == (int)GoodsType.Item) items[award.goodsID] = (items.TryGetValue(award.goodsID, out int n) ? n : 0) + award.goodsNum;
            return HasRoomFor(player, items);
        }

        /// <summary>
        /// Gives the player a new mail with these attachments and pushes it (Ans_NotifyNewMail) to
        /// the player's connections; returns it.
        /// </summary>
        public MailInfo SendMail(PlayerState player, int typeID, string title, string content, string senderName, params MailAwardInfo[] awards)
        {
            MailInfo mail;
            lock (_gate)
            {
                mail = player.AddMail(typeID, title, content, senderName, Now());
                mail.mailAwardInfo.AddRange(awards);
            }
            var push = new Ans_NotifyNewMail();
            push.mail.Add(mail);
            foreach (ClientSession session in SessionsOf(player)) session.Push((int)SToCEventCode.Ans_NotifyNewMail, push);
            return mail;
        }
    }
}

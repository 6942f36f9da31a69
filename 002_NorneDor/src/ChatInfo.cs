/// <summary>
/// The numbers a chat line (Req_Chat / Ans_Chat) carries. A channel is the number the chat strips
/// label (SMSPanel.GetShowMsg) and private lines use 4 (CommonInfoCtrl, InputPlayerNamePanel);
/// PlayerData.chatChannelStates keeps one unread flag for each of channels 0 to 5.
/// </summary>
public class ChatInfo
{
    public enum ChatChannel
    {
        SYSTEM = 0,
        NATION = 1,
        TEAM = 2,
        WORLD = 3,
        PRIVATE = 4,
        FLEET = 5,
    }

    /// <summary>
    /// What msg holds: NONE plain text; EQUIP a WarsScrollBar id whose text is filled with the
    /// "|"-separated msgParam (Horseracelamp.CheckTheMsg).
    /// </summary>
    public enum ChatMsgType
    {
        NONE = 0,
        EQUIP = 1,
    }
}

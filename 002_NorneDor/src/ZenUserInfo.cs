/// <summary>
/// The account record the platform SDK returns at login or account switch (SDKHandler copies each
/// key of its JSON into the field of the same name); Wars_Values.playerSDKInfo holds the current
/// one, which LoginPanel sends to the login server.
/// </summary>
public class ZenUserInfo
{
    public string state;
    public string ret;
    public string msg;
    public string userId;
    public string key;
    public string time;
    public string accountName;
    public string nickName;
    public string hallpoint;
    public string platCoin;
    public string platType;
    public string platId;
    public string gender;
    public string icon;
    public string iconUrl;
    public string unauditedIconUrl;
    public string username;
    public string password;
}

/// <summary>
/// One game server of the web service's server list (server/allVersionServer), every field as
/// the text the list carries. A status of "0" is maintenance (grey), "1", "2" and "3" show green,
/// yellow and red; ManualStatus, when not negative, overrides RealStatus.
/// </summary>
public class ServerInfo
{
    public string ServerID;
    public string ServerName;
    public string Host;
    public string Port;
    public string ManualStatus;
    public string RealStatus;
    public string Num;
    public string Time;
    public string GameID;
    public string Version;
}

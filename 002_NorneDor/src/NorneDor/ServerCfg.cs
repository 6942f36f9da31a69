namespace NorneDor
{
    /// <summary>
    /// A game server row. LoginPanel only keeps lists of these; the server list itself comes from
    /// the login server as ServerInfo, so no column beyond the ID is read.
    /// </summary>
    public class ServerCfg : BaseCfg
    {
    }
}

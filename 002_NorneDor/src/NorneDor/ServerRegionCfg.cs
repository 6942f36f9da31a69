namespace NorneDor
{
    /// <summary>
    /// A server region row. LoginPanel only keeps a list of these, so no column beyond the ID is
    /// read.
    /// </summary>
    public class ServerRegionCfg : BaseCfg
    {
    }
}

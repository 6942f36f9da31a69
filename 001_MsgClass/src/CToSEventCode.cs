
/// <summary>
/// Command ids of the requests the client sends. An answer comes back under its request's cmd, so
/// each request shares its number with the SToCEventCode member its listeners wait on.
/// </summary>
public enum CToSEventCode
{
    S_Login = 1001,
    S_HeartBeatData = 1002,
    S_UpdateCertStr = 1003,
}

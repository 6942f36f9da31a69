/// <summary>
/// The game server's result codes; the failures are CommonErrCodeCfg ids (2 and 3 carry the
/// version texts NFLMain shows on a refused login).
/// </summary>
public enum RetCode
{
    RET_SUCCESS = 0,
    RET_FAIL = 1,
    RET_CLIENT_VERSION_NOT_MATCH = 2,
    RET_RESOURCE_VERSION_NOT_MATCH = 3,
}

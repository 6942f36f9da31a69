
/// <summary>
/// Command ids of the answers and pushes the server sends; an answer carries its request's number
/// (see CToSEventCode).
/// </summary>
public enum SToCEventCode
{
    C_Login = 1001,
    C_HeartBeatData = 1002,
    C_UpdateCertStr = 1003,
}

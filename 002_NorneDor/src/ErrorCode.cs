/// <summary>
/// The "ret" codes of the web services' answers (version check, account registration and login,
/// third-party login) as LoginPanel maps them to its messages. 0 is success; -1 is a request
/// missing parameters (as LoadPanel reads the version check's answer); the other
/// failures follow as negative numbers, each distinct within the endpoint that answers it.
/// </summary>
public enum ErrorCode
{
    //no particular error (LoginPanel calls GetVersionInfo(false, -1))
    Default = -1,

    NoError = 0,

    //version check: parameters missing
    CheckVerParameterError = -1,

    //answer not readable; also the value ret starts from (LoadPanel and NFLMain use -20000)
    DataAnalysisError = -20000,

    //account service (registration, login)
    RegAccountSvrParameterError = -1,
    RegAccountSvrUserInfoError = -2,
    RegAccountSvrInterfaceError = -3,
    RegAccountSvrDatabaseError = -4,
    RegAccountSvrConnectTimeOut = -5,
    RegAccountSvrNotOpen = -6,
    RegAccountSvrIPRestrict = -7,
    RegAccountSvrVersionTooLow = -8,
    RegAccountSvrChangeAPK = -9,

    LoginSvrPlayerNotExist = -10,
    LoginSvrPasswordIncorrect = -11,

    //third-party (UC) login
    ThirdParty_UC_SignError = -12,
    ThirdParty_UC_UserNotExist = -13,
    ThirdParty_UC_AccountNotMatch = -14,
    ThirdParty_UC_GetUserInfoError = -15,

    //platform SDK not initialised
    NFLSDK_NotInit = -16,
}


/// <summary>
/// Handler for an answer or an error from the server; it runs on the main thread.
/// </summary>
public delegate void SessionCallBack(SessionData sd);


/// <summary>
/// Error handler slot of SocketClientProxy.
/// </summary>
public delegate void SessionError(SessionData sd);

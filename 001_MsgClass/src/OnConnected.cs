
/// <summary>
/// Called on the main thread once SocketTcp.ConnectAsync has connected.
/// </summary>
public delegate void OnConnected(SocketTcp socket);

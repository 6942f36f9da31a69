/*
 * Runs one TCP connection per instance. Connect or ConnectAsync opens an IPv4 socket, and
 * _startReceive stores it as the current socket, then starts a background thread that copies each
 * read and passes it to Receive. SendDataSave writes whole packets, and ShutDown detaches the
 * current socket before closing it. Failures set one of three static flags through Interlocked,
 * and the Check methods read and reset them, so each event is seen once, whichever instance raised
 * it.
 */
using System;
using System.Net.Sockets;
using System.Threading;

/**
 * TCP连接: connects, writes framed packets, and reads on a background thread, handing each read to
 * Receive. Connection events are kept in static flags that PackageProcessor polls each frame.
 */
public abstract class SocketTcp : IClear
{
    /// <summary>
    /// Each read returns at most 8192 bytes, so Receive may get part of a packet or several packets
    /// at once.
    /// </summary>
    const int READ_BUFFER_LEN = 8192;

    /// <summary>
    /// Static flags holding 0 or 1, shared by all instances.
    /// </summary>
    static int _connectFail;
    static int _connectError;
    static int _disconnect;

    readonly object _socketKey = new object();
    /// <summary>
    /// The current connection, or null after ShutDown or a drop; it is read and written only under
    /// _socketKey.
    /// </summary>
    Socket _socket;
    string _host;
    int _port;

    /// <summary>
    /// Connects again to the last host and port.
    /// </summary>
    public virtual void Connect()
    {
        Connect(_host, _port);
    }

    public virtual void Connect(String host, int port)
    {
        _host = host;
        _port = port;
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            // Blocks the caller until the connection succeeds or is refused; only SocketException
            // is caught here.
            socket.Connect(host, port);
        }
        catch (SocketException ex)
        {
            Logger.Error("SocketTcp.Connect() failed: " + ex.Message);
            socket.Close();
            Interlocked.Exchange(ref _connectFail, 1);
            return;
        }
        _startReceive(socket);
    }

    public virtual void ConnectAsync(String host, int port, OnConnected onConnected, System.Object requestState)
    {
        _host = host;
        _port = port;
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.ConnectAsync(host, port).ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Logger.Error("SocketTcp.ConnectAsync() failed: " + task.Exception.GetBaseException().Message);
                socket.Close();
                Interlocked.Exchange(ref _connectFail, 1);
                return;
            }
            // The reader starts before onConnected is handed on, so Receive can run before that
            // callback does.
            _startReceive(socket);
            NetManager.SetConnectCallBack(this, onConnected);
        });
    }

    void _startReceive(Socket socket)
    {
        lock (_socketKey)
        {
            _socket = socket;
        }
        // The thread holds its own socket rather than the field, so after a reconnect an old loop
        // keeps reading only the old socket.
        Thread thread = new Thread(() => _receiveLoop(socket));
        thread.IsBackground = true;
        thread.Name = "SocketTcp.Receive";
        thread.Start();
    }

    void _receiveLoop(Socket socket)
    {
        byte[] buffer = new byte[READ_BUFFER_LEN];
        while (true)
        {
            int read;
            try
            {
                read = socket.Receive(buffer);
            }
            catch (Exception)
            {
                // A socket closed by ShutDown is not an error of the connection.
                if (_isCurrent(socket))
                {
                    Interlocked.Exchange(ref _connectError, 1);
                    _drop(socket);
                }
                return;
            }
            if (read <= 0)
            {
                if (_isCurrent(socket))
                {
                    Interlocked.Exchange(ref _disconnect, 1);
                    _drop(socket);
                }
                return;
            }
            // Makes a fresh array per read: 300 bytes read gives a 300-byte array, so Receive may
            // keep it while buffer is reused.
            byte[] data = new byte[read];
            Buffer.BlockCopy(buffer, 0, data, 0, read);
            try
            {
                // A throw from Receive is only logged, and the loop keeps reading.
                Receive(data, read);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }

    bool _isCurrent(Socket socket)
    {
        lock (_socketKey)
        {
            return _socket == socket;
        }
    }

    void _drop(Socket socket)
    {
        lock (_socketKey)
        {
            // Clears _socket only if it still holds this socket, so a newer connection is kept.
            if (_socket == socket)
            {
                _socket = null;
            }
        }
        socket.Close();
    }

    public virtual void ShutDown()
    {
        Socket socket;
        lock (_socketKey)
        {
            // Detaching first makes _isCurrent false, so the Receive error or zero-byte read that
            // follows the close raises no flag.
            socket = _socket;
            _socket = null;
        }
        if (socket == null)
        {
            return;
        }
        try
        {
            socket.Shutdown(SocketShutdown.Both);
        }
        catch (SocketException)
        {
        }
        socket.Close();
    }

    public virtual void Clear()
    {
        ShutDown();
    }

    /// <summary>
    /// True while the socket is open; with poll set it also asks the socket whether the peer has
    /// closed it.
    /// </summary>
    public bool Connected(bool poll)
    {
        Socket socket;
        lock (_socketKey)
        {
            socket = _socket;
        }
        if (socket == null || !socket.Connected)
        {
            return false;
        }
        if (!poll)
        {
            return true;
        }
        try
        {
            // Poll is true when data is readable or the peer has closed; with Available at 0 it
            // means the close, so the result is false.
            return !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
        }
        catch (SocketException)
        {
            return false;
        }
    }

    /// <summary>
    /// Writes one packet that already carries its header.
    /// </summary>
    protected void SendDataSave(byte[] data)
    {
        Socket socket;
        lock (_socketKey)
        {
            socket = _socket;
        }
        if (socket == null)
        {
            return;
        }
        try
        {
            // Locking the socket serializes senders on it, so two packets' bytes do not
            // interleave.
            lock (socket)
            {
                socket.Send(data);
            }
        }
        catch (Exception ex)
        {
            Logger.Error("SocketTcp.SendDataSave() failed: " + ex.Message);
            Interlocked.Exchange(ref _connectError, 1);
            // Dropping clears _socket, so the reader then fails with _isCurrent false and raises
            // no second flag.
            _drop(socket);
        }
    }

    /// <summary>
    /// Called on the receive thread with exactly the bytes of one read.
    /// </summary>
    protected abstract void Receive(byte[] inData, int len);

    public static bool CheckConnectFail()
    {
        // Exchange returns the old value and stores 0: after one failure the first call returns
        // true and the next returns false.
        return Interlocked.Exchange(ref _connectFail, 0) == 1;
    }

    public static bool CheckConnectError()
    {
        return Interlocked.Exchange(ref _connectError, 0) == 1;
    }

    public static bool CheckDisconnect()
    {
        return Interlocked.Exchange(ref _disconnect, 0) == 1;
    }

    public static void ReturnSessionDataToPool(SessionData sd)
    {
        ObjectPool.ReturnInstance(sd);
    }
}

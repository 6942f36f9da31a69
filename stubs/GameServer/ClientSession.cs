// Stand-in for the game's server: one connected client. Reads the 16-byte big-endian header
// (size, type, option, reserve, cmd, seq) and the protobuf body of each request, and writes
// answers (type 2), refusals (type 3 with an ErrorMes body) and pushes (seq 0).
using System;
using System.IO;
using System.Net.Sockets;
using MsgClass;
using ProtoBuf;

namespace GameServer
{
    public class ClientSession
    {
        const int HeadLength = 16;
        const byte TypeResponse = 2;
        const byte TypeError = 3;
        const byte OptionProtobuf = 2;

        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly GameServerHost _host;

        public ClientSession(GameServerHost host, TcpClient client)
        {
            _host = host;
            _client = client;
            _stream = client.GetStream();
        }

        /// <summary>The id of the listed game server this connection came in on.</summary>
        public int ServerID { get; set; }

        /// <summary>The player logged in on this connection, or null before the login.</summary>
        public PlayerState Player { get; set; }

        public void Run()
        {
            try
            {
                byte[] head = new byte[HeadLength];
                while (ReadExactly(head, HeadLength))
                {
                    int size = ReadInt32(head, 0);
                    int cmd = ReadInt32(head, 8);
                    int seq = ReadInt32(head, 12);
                    byte[] body = new byte[Math.Max(0, size - HeadLength)];
                    if (!ReadExactly(body, body.Length)) break;
                    _host.Dispatch(this, cmd, seq, body);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                Close();
            }
        }

        bool ReadExactly(byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int read = _stream.Read(buffer, done, count - done);
                if (read <= 0) return false;
                done += read;
            }
            return true;
        }

        public static T Parse<T>(byte[] body)
        {
            using (var stream = new MemoryStream(body)) return Serializer.Deserialize<T>(stream);
        }

        public void Answer(int cmd, int seq, object message) { Write(TypeResponse, cmd, seq, message); }

        public void Push(int cmd, object message) { Write(TypeResponse, cmd, 0, message); }

        public void Refuse(int cmd, int seq, int errorCode, string text)
        {
            Write(TypeError, cmd, seq, new ErrorMes { errorCode = errorCode, errorMsg = text });
        }

        void Write(byte type, int cmd, int seq, object message)
        {
            byte[] body;
            using (var stream = new MemoryStream())
            {
                if (message != null) Serializer.NonGeneric.Serialize(stream, message);
                body = stream.ToArray();
            }
            byte[] packet = new byte[HeadLength + body.Length];
            WriteInt32(packet, 0, packet.Length);
            packet[4] = type;
            packet[5] = OptionProtobuf;
            WriteInt32(packet, 8, cmd);
            WriteInt32(packet, 12, seq);
            Buffer.BlockCopy(body, 0, packet, HeadLength, body.Length);
            try
            {
                lock (_stream) _stream.Write(packet, 0, packet.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        public void Close()
        {
            _client.Close();
            _host.Forget(this);
        }

        static int ReadInt32(byte[] b, int offset)
        {
            return (b[offset] << 24) | (b[offset + 1] << 16) | (b[offset + 2] << 8) | b[offset + 3];
        }

        static void WriteInt32(byte[] b, int offset, int value)
        {
            b[offset] = (byte)(value >> 24);
            b[offset + 1] = (byte)(value >> 16);
            b[offset + 2] = (byte)(value >> 8);
            b[offset + 3] = (byte)value;
        }
    }
}

// Stand-in for the game's server: starts the loopback game server on the port given on the
// command line (0 or none picks a free one) and runs until Enter is pressed or the input closes.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var server = new GameServerHost())
            {
                server.Start(port);
                Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.Port);
                Console.ReadLine();
            }
        }
    }
}

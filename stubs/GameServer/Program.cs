// Stand-in for the game's server: starts the loopback game server and its web services on the
// ports given on the command line (game port, then web port; 0 or none picks a free one) and
// runs until Enter is pressed or the input closes.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            int webPort = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (var server = new GameServerHost())
            {
                server.Start(port);
                server.StartWeb(webPort);
                Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.Port);
                Console.WriteLine("web services stand-in at " + server.WebUrl);
                Console.ReadLine();
            }
        }
    }
}

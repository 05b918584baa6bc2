// Stand-in for the game's login and game servers: the console program's start, with its settings from the command line.
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        // GameServer [database] [login-port] [game-port] [notice-port]: the ports default to the client's own
        // (GameNetworkManager.port1, port2) and the start's notice port.
        public static int Main(string[] args)
        {
            string database = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "gameserver", "database.json");
            int loginPort = args.Length > 1 ? int.Parse(args[1]) : GameNetworkManager.port1;
            int gamePort = args.Length > 2 ? int.Parse(args[2]) : GameNetworkManager.port2;
            int noticePort = args.Length > 3 ? int.Parse(args[3]) : 5002;
            GameServer server = new GameServer(new Database(database), loginPort, gamePort, Console.WriteLine);
            server.Start();
            NoticeService notices = new NoticeService(Path.Combine(AppContext.BaseDirectory, "notices.json"), noticePort, Console.WriteLine);
            notices.Start();
            Console.WriteLine("login server on 127.0.0.1:" + server.LoginPort + ", game server on 127.0.0.1:" + server.GamePort + ", notices on 127.0.0.1:" + notices.Port + ", database " + database);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

// Stand-in for the game's login and game servers: the console program's start, with its settings from the command line.
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        // GameServer [database] [login-port] [game-port] [notice-port]: the ports default to the client's own
        // (GameNetworkManager.port1, port2) and the start's notice port; then the console's commands on standard input.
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
            // The message types the console writes in JSON: the game's own table, as the game fills it on its start.
            GameNetworkManager.Init();
            TeldeRia.Client.Network.TCPGameManager.Instance.Init();
            if (!InBackground())
            {
                new ServerConsole(server, Console.WriteLine).Run(Console.In);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // Started as a terminal's background job (on Linux: its process group isn't the terminal's, /proc/self/stat),
        // where reading the terminal would stop the whole stand-in: it then runs without its console.
        static bool InBackground()
        {
            if (Console.IsInputRedirected || !File.Exists("/proc/self/stat"))
            {
                return false;
            }
            string stat = File.ReadAllText("/proc/self/stat");
            string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            return fields[2] != fields[5];
        }
    }
}

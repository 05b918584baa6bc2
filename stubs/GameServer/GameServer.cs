// Stand-in for the game's login and game servers: listens on this machine on the client's two ports, reads the
// client's packets (TCPSendPacket: size, command, check byte, time, body) and writes the ones TCPReceivePacket reads
// (size, command, body). It answers the login, the role list, role creation and removal and entering the world from
// its database, as the client's handlers read them; it sends each map's NPCs and answers a click on one, moves the role
// where a map change asks, keeps the guide groups finished, answers the daily tasks' conditions from the role's, and prints
// every other request. It plays no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ProtoBuf;
using TeldeRia.Common.Data;

namespace GameServerStandIn
{
    public class GameServer
    {
        // The client's request ids (GameNetworkManager: LoginToLoginServerWithUsrAndPwd, LoginToGameServerWithSession,
        // RequireRoleSelectorData, CreateRole, RemoveRole, InitPlayGame, GetSYNCOnTime, SpriteCheck; TCPGameManager.StartPlayGame).
        const int Login = 50, GameLogin = 110, RoleList = 111, CreateRole = 112, RemoveRole = 113, EnterGame = 114, SyncTime = 115, PlayGame = 116, Check = 621;
        // A click on an NPC and the map changes: the teleport's and the world map's (TCPGameManager.OnClickNPC,
        // GameNetworkManager.SpriteMapConversion, Request_GotToMap).
        const int ClickNpc = 131, ChangeMap = 133, GoToMap = 203;
        // A guide group the role has finished (GameNetworkManager.SaveGuideStepToServer).
        const int GuideDone = (int)CommandID.CPP_SPRITE_GUIDE_STEP;
        // The daily tasks' conditions, which the client rebuilds its NPCs' task states on (GameNetworkManager.S_MeetTaskInfo).
        const int DailyTasks = (int)TCPServerCmds.CMD_SPR_GETDAILYMISSEDTASK;

        readonly Database database;
        readonly Action<string> print;
        readonly TcpListener loginListener, gameListener;
        readonly Dictionary<int, string> tokens = new Dictionary<int, string>();
        readonly System.Random random = new System.Random();
        // The game client that connected last, to which the console sends.
        Connection game;

        public GameServer(Database database, int loginPort, int gamePort, Action<string> print)
        {
            this.database = database;
            this.print = print;
            loginListener = new TcpListener(IPAddress.Loopback, loginPort);
            gameListener = new TcpListener(IPAddress.Loopback, gamePort);
        }

        public int LoginPort { get { return ((IPEndPoint)loginListener.LocalEndpoint).Port; } }
        public int GamePort { get { return ((IPEndPoint)gameListener.LocalEndpoint).Port; } }

        public void Start()
        {
            loginListener.Start();
            gameListener.Start();
            Run(() => Accept(loginListener, "login"));
            Run(() => Accept(gameListener, "game"));
        }

        public void Stop()
        {
            loginListener.Stop();
            gameListener.Stop();
        }

        static void Run(ThreadStart loop)
        {
            Thread thread = new Thread(loop);
            thread.IsBackground = true;
            thread.Start();
        }

        void Accept(TcpListener listener, string name)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Run(() => Serve(new Connection(client, name)));
                }
            }
            catch (SocketException)
            {
                // Stop ends the loop.
            }
        }

        // One client connection: the account it logged in with and the role it plays.
        class Connection
        {
            public readonly NetworkStream Stream;
            public readonly string Name;
            public Database.Account Account;
            public Database.Role Role;

            public Connection(TcpClient client, string name)
            {
                client.NoDelay = true;
                Stream = client.GetStream();
                Name = name;
            }

            public void Send(int cmd, byte[] body)
            {
                byte[] packet = new byte[6 + body.Length];
                BitConverter.GetBytes(body.Length + 2).CopyTo(packet, 0);
                BitConverter.GetBytes((short)cmd).CopyTo(packet, 4);
                body.CopyTo(packet, 6);
                lock (this)
                {
                    Stream.Write(packet, 0, packet.Length);
                }
            }

            public void Send(int cmd, string text)
            {
                Send(cmd, Encoding.UTF8.GetBytes(text));
            }

            public void Send<T>(int cmd, T data)
            {
                MemoryStream ms = new MemoryStream();
                Serializer.Serialize(ms, data);
                Send(cmd, ms.ToArray());
            }
        }

        void Serve(Connection c)
        {
            if (c.Name == "game")
            {
                game = c;
            }
            try
            {
                while (true)
                {
                    // The length counts the command, check byte and time before the body.
                    int length = BitConverter.ToInt32(Read(c.Stream, 4), 0);
                    byte[] rest = Read(c.Stream, length);
                    int cmd = BitConverter.ToInt16(rest, 0);
                    byte[] body = rest.Skip(7).ToArray();
                    if (!Answer(c, cmd, body))
                    {
                        print("[" + c.Name + "] request " + cmd + ": " + Describe(body) + " (no answer)");
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            if (game == c)
            {
                game = null;
            }
            print("[" + c.Name + "] connection closed");
        }

        // Sends a message to the game client; false when none is connected.
        public bool SendToGame(int cmd, byte[] body)
        {
            Connection c = game;
            if (c == null)
            {
                return false;
            }
            c.Send(cmd, body);
            return true;
        }

        static byte[] Read(Stream stream, int count)
        {
            byte[] data = new byte[count];
            for (int got = 0; got < count; )
            {
                int n = stream.Read(data, got, count - got);
                if (n <= 0)
                {
                    throw new IOException("closed");
                }
                got += n;
            }
            return data;
        }

        // A text body as its fields, else a protobuf body as its fields by number, else its size.
        internal static string Describe(byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            if (text.Any(ch => char.IsControl(ch) || ch == '\uFFFD'))
            {
                return Fields(body) ?? body.Length + " bytes";
            }
            return string.Join(" | ", text.Split(':'));
        }

        // The fields of a protobuf message (number=value; text in quotes, a nested message in braces), or null for other bytes.
        static string Fields(byte[] body)
        {
            List<string> fields = new List<string>();
            try
            {
                for (int i = 0; i < body.Length; )
                {
                    ulong key = Varint(body, ref i);
                    string value;
                    switch (key & 7)
                    {
                        case 0:
                            value = ((long)Varint(body, ref i)).ToString();
                            break;
                        case 1:
                            value = BitConverter.ToInt64(body, (i += 8) - 8).ToString();
                            break;
                        case 5:
                            value = BitConverter.ToInt32(body, (i += 4) - 4).ToString();
                            break;
                        case 2:
                            int length = (int)Varint(body, ref i);
                            byte[] part = new byte[length];
                            Array.Copy(body, i, part, 0, length);
                            i += length;
                            string text = Encoding.UTF8.GetString(part);
                            value = !text.Any(ch => char.IsControl(ch) || ch == '\uFFFD') ? "\"" + text + "\"" : "{" + (Fields(part) ?? part.Length + " bytes") + "}";
                            break;
                        default:
                            return null;
                    }
                    fields.Add((key >> 3) + "=" + value);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (IndexOutOfRangeException)
            {
                return null;
            }
            return string.Join(" ", fields);
        }

        static ulong Varint(byte[] body, ref int i)
        {
            ulong value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = body[i++];
                value |= (ulong)(b & 0x7f) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
        }

        // Answers the requests the client's handlers wait for; false for any other.
        bool Answer(Connection c, int cmd, byte[] body)
        {
            string[] fields = Encoding.UTF8.GetString(body).Split(':');
            switch (cmd)
            {
                case Login:
                    // VerSign:user:password -> userID:name:token:adult (LoginServerVerifyHandler), -1 for a wrong password.
                    print("[" + c.Name + "] login " + fields[1]);
                    c.Send(Login, LoginReply(fields[1], fields[2]));
                    return true;
                case GameLogin:
                    // userID:name:token:... -> the role random token (GameServerVerifyHandler), -1 for an unknown session.
                    c.Account = Session(fields[0], fields[2]);
                    print("[" + c.Name + "] game login " + (c.Account == null ? "refused" : c.Account.Name));
                    c.Send(GameLogin, c.Account == null ? "-1" : random.Next(1, int.MaxValue).ToString());
                    return true;
                case RoleList:
                    if (c.Account == null)
                    {
                        return false;
                    }
                    print("[" + c.Name + "] role list: " + c.Account.Roles.Count + " roles");
                    c.Send((int)GS2CPackType.RESPONSE_ROLELIST, RoleSelection(c.Account));
                    return true;
                case CreateRole:
                {
                    // userID:userName:sex:occupation:name$tag:... -> the new role's id (RoleCreated), -1 for a name in use.
                    if (c.Account == null)
                    {
                        return false;
                    }
                    string name = fields[4].Split('$')[0];
                    Database.Role role = database.AddRole(c.Account, name, int.Parse(fields[2]), int.Parse(fields[3]));
                    print("[" + c.Name + "] create role " + name + (role == null ? ": name in use" : ": " + role.RoleID));
                    c.Send((int)GS2CPackType.ROLECREATED, role == null ? "-1" : role.RoleID.ToString());
                    return true;
                }
                case RemoveRole:
                    // userID:roleID -> the role list as it now stands.
                    if (c.Account == null)
                    {
                        return false;
                    }
                    print("[" + c.Name + "] remove role " + fields[1]);
                    database.RemoveRole(c.Account, int.Parse(fields[1]));
                    c.Send((int)GS2CPackType.RESPONSE_ROLELIST, RoleSelection(c.Account));
                    return true;
                case EnterGame:
                    // userID:roleID:... -> the RoleData that InitGame reads.
                    c.Role = c.Account == null ? null : c.Account.Roles.FirstOrDefault(r => r.RoleID.ToString() == fields[1]);
                    if (c.Role == null)
                    {
                        return false;
                    }
                    print("[" + c.Name + "] enter game " + c.Role.Name);
                    c.Send((int)GS2CPackType.ROLECHANGENAME, World.NewRoleData(c.Role));
                    return true;
                case PlayGame:
                    c.Send((int)GS2CPackType.RESPONSE_PLAYGAME, fields[0]);
                    // The client plays on each map it loads (entering the world, a map change): the map's NPCs.
                    if (c.Role != null)
                    {
                        World.Npcs(World.MapOf(c.Role)).ForEach(npc => c.Send((int)GS2CPackType.NOTIFY_NEWNPC, npc));
                    }
                    return true;
                case ClickNpc:
                {
                    // roleID:mapCode:npcObjectID:npcID:type -> the NPC's NPCData, from its row on the map.
                    NPCData npc = c.Role == null ? null : World.ClickedNpc(int.Parse(fields[1]), int.Parse(fields[2]), int.Parse(fields[3]));
                    if (npc == null)
                    {
                        return false;
                    }
                    print("[" + c.Name + "] click npc " + npc.ExtensionID + ": operations " + string.Join(",", npc.OperationIDs));
                    c.Send((int)GS2CPackType.RESPONSE_CLICKNPC, npc);
                    return true;
                }
                case ChangeMap:
                    // roleID:teleportID:map:x:y:direction -> the role there.
                    return MoveRole(c, int.Parse(fields[2]), int.Parse(fields[3]), int.Parse(fields[4]), int.Parse(fields[5]));
                case GoToMap:
                {
                    // roleID:map:... -> the role at the map's revival point.
                    int map = int.Parse(fields[1]), x = 0, y = 0;
                    World.FindStart(map, ref x, ref y);
                    return MoveRole(c, map, x, y, 0);
                }
                case GuideDone:
                    // roleID:group -> kept, and sent with the role's data on its next entry.
                    if (c.Role == null)
                    {
                        return false;
                    }
                    database.FinishGuide(c.Role, int.Parse(fields[1]));
                    print("[" + c.Name + "] guide " + fields[1] + " done");
                    return true;
                case DailyTasks:
                    // roleID -> the counts of the role's daily tasks (none held: an empty list).
                    if (c.Role == null)
                    {
                        return false;
                    }
                    print("[" + c.Name + "] daily tasks: " + c.Role.DailyTasks.Count);
                    c.Send((int)GS2CPackType.CMD_SPR_DAILYTASK_MEET_CONDITION, new DailyTaskClientData { Ret = 0, data = c.Role.DailyTasks.Select(d => new DailyTaskViewData
                        { TaskType = d.TaskType, HuanID = d.HuanID, MaxHuanNum = d.MaxHuanNum, RecNum = d.RecNum, FinishNum = d.FinishNum, MaxNum = d.MaxNum }).ToList() });
                    return true;
                case SyncTime:
                    // roleID:clientTicks -> roleID:clientTicks:serverTicks (GetSYNCTime).
                    c.Send((int)GS2CPackType.RESPONSE_SYNCTIME, fields[0] + ":" + fields[1] + ":" + DateTime.Now.Ticks);
                    return true;
                case Check:
                    // roleID:pingID -> pingID, on the id that OnCheck listens on.
                    print("[" + c.Name + "] check " + fields[1]);
                    c.Send((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETDOWN, fields[1]);
                    return true;
                case (int)CommandID.CMD_KEEP_ALIVE:
                    c.Send((int)GS2CPackType.CONNECTION, "1");
                    return true;
                default:
                    return false;
            }
        }

        // Stores the role's map and place and sends the change that the client loads the map on
        // (roleID:0:map:x:y:direction:error:forced); false for a map that the data files don't have.
        bool MoveRole(Connection c, int map, int x, int y, int direction)
        {
            if (c.Role == null || !World.HasMap(map))
            {
                return false;
            }
            database.MoveRole(c.Role, map, x, y);
            print("[" + c.Name + "] change map " + map + " at " + x + "," + y);
            c.Send((int)GS2CPackType.NOTIFY_CHANGEMAP, c.Role.RoleID + ":0:" + map + ":" + x + ":" + y + ":" + direction + ":0:0");
            return true;
        }

        string LoginReply(string name, string password)
        {
            Database.Account account = database.FindAccount(name);
            if (name.Length == 0 || (account != null && account.Password != password))
            {
                return "-1";
            }
            if (account == null)
            {
                account = database.AddAccount(name, password);
            }
            string token = random.Next(1, int.MaxValue).ToString();
            lock (tokens)
            {
                tokens[account.UserID] = token;
            }
            return account.UserID + ":" + account.Name + ":" + token + ":1";
        }

        Database.Account Session(string userID, string token)
        {
            int id;
            string given;
            lock (tokens)
            {
                if (!int.TryParse(userID, out id) || !tokens.TryGetValue(id, out given) || given != token)
                {
                    return null;
                }
            }
            return database.FindAccount(id);
        }

        static List<RoleDataSelect> RoleSelection(Database.Account account)
        {
            return account.Roles.Select(r => new RoleDataSelect { RoleID = r.RoleID, RoleName = r.Name, RoleSex = r.Sex, Occupation = r.Occupation, Level = r.Level }).ToList();
        }
    }
}

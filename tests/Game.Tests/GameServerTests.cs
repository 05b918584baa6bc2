using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServerStandIn;
using ProtoBuf;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using Xunit;

public class GameServerTests
{
    // The start up to its login view, pointed at the game server stand-in on free ports of this machine; heard sees
    // each line the server prints as it prints it.
    internal static GameServer StartWithServer(Database database, List<string> printed, Action<string> heard = null)
    {
        UiFrameworkTests.ClearGameState();
        GameServer server = new GameServer(database, 0, 0, line => { heard?.Invoke(line); lock (printed) printed.Add(line); });
        server.Start();
        Program.Setup(Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName()));
        GameNetworkManager.port1 = server.LoginPort;
        GameNetworkManager.port2 = server.GamePort;
        Program.Run(90, line => { });
        return server;
    }

    // The client leaves first (so no lost connection reaches the next test), the server goes, and the client is left
    // logged out on the start's ports for the other tests.
    internal static void Stop(GameServer server)
    {
        GameNetworkManager.ResetConnection();
        server.Stop();
        GameNetworkManager.port1 = 5000;
        GameNetworkManager.port2 = 5001;
        GameGlobal.ResetGlobalData();
    }

    // The commands a user types; what the start prints.
    internal static List<string> Type(params string[] commands)
    {
        List<string> shown = new List<string>();
        foreach (string command in commands)
        {
            Program.Command(command, shown.Add);
        }
        return shown;
    }

    internal static List<string> LogIn(string user, string password)
    {
        return Type("set LoginView/Content/obj_userPassword/ipf_usr " + user, "set LoginView/Content/obj_userPassword/ipf_psw " + password, "click LoginView/Content/btn_login", "frames 300");
    }

    // Runs frames, 30 at a time, until done holds or the frames are spent; what the start printed.
    internal static List<string> Until(Func<bool> done, int frames)
    {
        List<string> shown = new List<string>();
        for (int i = 0; i < frames && !done(); i += 30)
        {
            shown.AddRange(Type("frames 30"));
        }
        return shown;
    }

    // A living new role's guide, which shows once the first entry's quality setting is kept: its steps are tapped (the task
    // button, the task list's close, the bag) and the bag closed.
    internal static readonly string[] GuideSteps = { "show", "click MainUIView/SideBox/btn_task", "frames 30", "click TaskView/CoinsPos/coinspine(Clone)/Title/Button", "frames 30",
        "click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 30" };

    // A living role's first entry: the quality setting asked over the main view is kept, then the guide tapped through.
    internal static readonly string[] FirstEntry = new[] { "click SwitchQualityView/Button_Sure", "frames 30" }.Concat(GuideSteps).ToArray();

    // The typed commands, then what show prints.
    internal static string Show(params string[] commands)
    {
        Type(commands);
        return Type("show").Single();
    }

    // A server message as the receive thread hands it on: one object in protobuf form where the game registered the
    // message with its type, else text fields joined by ':'; then the frames that handle it (what the start printed).
    internal static List<string> Receive(int cmd, params object[] fields)
    {
        var types = (Dictionary<int, Type>)typeof(NetworkEventSystem).GetField("msgTypes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        MemoryStream body = new MemoryStream();
        if (types.GetValueOrDefault(cmd) != null)
        {
            Serializer.NonGeneric.Serialize(body, fields.Single());
        }
        else
        {
            body.Write(Encoding.UTF8.GetBytes(string.Join(":", fields)));
        }
        Assert.True(NetworkEventSystem.HandleMsg(cmd, body.ToArray(), (int)body.Length));
        return Type("frames 3");
    }

    internal static List<string> Receive(GS2CPackType cmd, params object[] fields)
    {
        return Receive((int)cmd, fields);
    }

    // A known name with another password is refused with the client's own hint, and the login view stays.
    [Fact]
    public void WrongPasswordShowsTheHint()
    {
        Database database = new Database(Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName(), "database.json"));
        database.AddAccount("bob", "right");
        GameServer server = StartWithServer(database, new List<string>());
        try
        {
            Assert.Contains(LogIn("bob", "wrong"), line => line.EndsWith("hint 您输入的用户名或密码错误, 请重新输入后再试..."));
            Assert.Same(UIFramework.UIType.Login, UISystem.GetCurrentView());
        }
        finally
        {
            Stop(server);
        }
    }
}

// The tests that play in the world share one: the game enters its world once in a process (what it does once stands
// behind static flags), so the world collection runs after all the others (TestSettings) and enters once.
[CollectionDefinition(World.Name)]
public class WorldCollection : ICollectionFixture<World>
{
}

// The world: the start with the game server stand-in on free ports and a new database; the new user alice logs in,
// makes the role Hero (occupation 1, the creator's second hero) and enters the world. As the server stores the new role,
// its database gets by hand what the world's tests need (map, life, money, goods, skills in the skill box), which the
// role enters with. A test gives the role anything more through the server's messages (NetworkEventSystem) and leaves
// the main view as it found it.
public class World : IDisposable
{
    public const string Name = "World";
    public readonly string DatabasePath = Path.Combine(Path.GetTempPath(), "world-tests", Path.GetRandomFileName(), "database.json");
    public readonly List<string> Printed = new List<string>();
    // What the start printed on the way: the login, the role creator, the world.
    public readonly List<string> Entry;
    // The server's database, which a test may give the role more through.
    public readonly Database Database;
    readonly GameServer server;

    public World()
    {
        Database database = Database = new Database(DatabasePath);
        server = GameServerTests.StartWithServer(database, Printed, line =>
        {
            if (line == "[game] create role Hero: 1")
            {
                Database.Role role = database.FindAccount("alice").Roles.Single();
                role.MapCode = 2;
                role.LifeV = 500;
                role.MagicV = 100;
                role.Money1 = 100;
                role.Goods.AddRange(new[] { new Database.Goods { GoodsID = 1, Count = 1 }, new Database.Goods { GoodsID = 3, Count = 5 }, new Database.Goods { GoodsID = 1901, Count = 4, Quality = 1 } });
                role.Skills.AddRange(new[] { new Database.Skill { SkillID = 1101, Seat = 1 }, new Database.Skill { SkillID = 1102, Seat = 2 } });
            }
        });
        Entry = GameServerTests.LogIn("alice", "secret");
        Entry.AddRange(GameServerTests.Until(() => UISystem.GetCurrentView() == UIFramework.UIType.RoleCreator, 300));
        Entry.AddRange(GameServerTests.Type("click RoleCreatorView/left/Mask/MoveImage/btn_magician", "set RoleCreatorView/ipf_name Hero", "click RoleCreatorView/right/btn_create"));
        Entry.AddRange(GameServerTests.Until(() => UISystem.IsUIOpen(UIFramework.UIType.MainUI, true) && !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true), 900));
        Entry.AddRange(GameServerTests.Type(GameServerTests.FirstEntry));
    }

    // The lines the server printed so far.
    public List<string> Server()
    {
        lock (Printed)
        {
            return Printed.ToList();
        }
    }

    public void Dispose()
    {
        GameServerTests.Stop(server);
    }
}

// A test class of the shared world: each of its tests starts with the main view on top (and leaves it so).
public abstract class InTheWorld
{
    protected readonly World world;

    protected InTheWorld(World world)
    {
        this.world = world;
        Assert.StartsWith("view MainUIView" + Environment.NewLine, GameServerTests.Show());
    }

    // The requests of a command the server printed.
    protected List<string> Requests(int cmd)
    {
        return world.Server().Where(line => line.StartsWith("[game] request " + cmd + ": ")).ToList();
    }

    // The last request of a command that the server printed, waiting a second for it.
    protected string Requested(int cmd)
    {
        GameServerTests.Until(() => Requests(cmd).Count > 0, 30);
        return Requests(cmd).Last();
    }

    // The server printed the request (command and fields) within a second.
    protected void Requested(string request)
    {
        GameServerTests.Until(() => world.Server().Any(line => line.StartsWith("[game] request " + request)), 30);
        Assert.Contains(world.Server(), line => line.StartsWith("[game] request " + request));
    }
}

[Collection(World.Name)]
public class WorldEntryTests
{
    readonly World world;

    public WorldEntryTests(World world)
    {
        this.world = world;
    }

    // A new user logs in and, having no roles, gets the role creator; the role made there is stored and enters the
    // world, where the main view shows its name and level and the client keeps pinging the server.
    [Fact]
    public void NewUserCreatesARoleAndEntersTheWorld()
    {
        Assert.Contains(world.Entry, line => line.EndsWith("view RoleCreatorView"));
        Assert.Contains(world.Server(), line => line.EndsWith("role list: 0 roles"));
        Database.Role role = new Database(world.DatabasePath).FindAccount("alice").Roles.Single();
        Assert.Equal("Hero", role.Name);
        Assert.Equal(1, role.Occupation);

        string shown = GameServerTests.Type("show").Last();
        Assert.Contains("MainUIView/FacePlate/roleInfo/txt_name: \"Hero\"", shown);
        Assert.Contains("MainUIView/FacePlate/roleInfo/txt_level: \"" + GlobalMethod.GetRoleLevelStr(1, 0) + "\"", shown);
        GameServerTests.Until(() => world.Server().Any(line => line.StartsWith("[game] check ")), 300);
        Assert.Contains(world.Server(), line => line.StartsWith("[game] check "));
    }
}

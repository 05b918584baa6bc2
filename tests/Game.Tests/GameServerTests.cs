using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Common.Data;
using Xunit;

public class GameServerTests
{
    // The start up to its login view, pointed at the game server stand-in on free ports of this machine.
    internal static GameServer StartWithServer(Database database, List<string> printed)
    {
        UiFrameworkTests.ClearGameState();
        GameServer server = new GameServer(database, 0, 0, line => { lock (printed) printed.Add(line); });
        server.Start();
        Program.Setup(Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName()));
        GameNetworkManager.port1 = server.LoginPort;
        GameNetworkManager.port2 = server.GamePort;
        Program.Run(90, line => { });
        return server;
    }

    // The server goes, and the client is left logged out on the start's ports for the other tests.
    internal static void Stop(GameServer server)
    {
        server.Stop();
        GameNetworkManager.ResetConnection();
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

    // A new user logs in and, having no roles, gets the role creator; the role made there is stored and enters the
    // world, where the main view shows its name and level and the client keeps pinging the server.
    [Fact]
    public void NewUserCreatesARoleAndEntersTheWorld()
    {
        string database = Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName(), "database.json");
        List<string> printed = new List<string>();
        GameServer server = StartWithServer(new Database(database), printed);
        try
        {
            Assert.Contains(LogIn("alice", "secret"), line => line.EndsWith("view RoleCreatorView"));
            lock (printed) Assert.Contains(printed, line => line.EndsWith("role list: 0 roles"));

            List<string> shown = Type("set RoleCreatorView/ipf_name Hero", "click RoleCreatorView/right/btn_create", "frames 400", "show");
            Assert.Equal("Hero", new Database(database).FindAccount("alice").Roles.Single().Name);
            Assert.Contains("MainUIView/FacePlate/roleInfo/txt_name: \"Hero\"", shown.Last());
            Assert.Contains("MainUIView/FacePlate/roleInfo/txt_level: \"" + GlobalMethod.GetRoleLevelStr(1, 0) + "\"", shown.Last());
            Type("frames 200");
            lock (printed) Assert.Contains(printed, line => line.StartsWith("[game] check "));
        }
        finally
        {
            Stop(server);
        }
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

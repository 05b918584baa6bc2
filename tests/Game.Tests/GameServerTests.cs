using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("StandInPlayer")]
public class GameServerTests
{
    // The start up to its login view, with the game server stand-in on free ports of this machine and a new database.
    static GameServer StartWithServer(string database)
    {
        UiFrameworkTests.ClearGameState();
        GameServer server = new GameServer(new Database(database), 0, 0, s => { });
        server.Start();
        Program.Setup(Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName()));
        // What the scenes hold that the start does not build yet: the role scene's RoleCreateManager and MainScene's managers.
        StandInPlayer.RegisterScene("chuangjue", () =>
        {
            GameObject scene = new GameObject("RoleCreate");
            scene.SetActive(false);
            RoleCreateManager manager = scene.AddComponent<RoleCreateManager>();
            manager.artCamera = new GameObject("artCamera", typeof(Camera));
            manager.artModel = new GameObject("artModel");
            manager.effectParent = new GameObject("effectParent");
            scene.SetActive(true);
        });
        Program.Run(90, s => { });
        GameObject managers = new GameObject("Managers", typeof(PlayCGManager), typeof(NpcCameraManage), typeof(SpeechBubbleManager));
        UnityEngine.Object.DontDestroyOnLoad(managers);
        GameNetworkManager.port1 = server.LoginPort;
        GameNetworkManager.port2 = server.GamePort;
        return server;
    }

    // The server goes, and the client's ports and login state are as the start left them for the other tests.
    static void Stop(GameServer server)
    {
        server.Stop();
        GameNetworkManager.ResetConnection();
        GameNetworkManager.port1 = 5000;
        GameNetworkManager.port2 = 5001;
        GameGlobal.ResetGlobalData();
    }

    static void LogIn(string user, string password)
    {
        Transform view = LoginView.instance_.transform;
        view.Find("Content/obj_userPassword/ipf_usr").GetComponent<InputField>().text = user;
        view.Find("Content/obj_userPassword/ipf_psw").GetComponent<InputField>().text = password;
        view.Find("Content/btn_login").GetComponent<Button>().onClick.Invoke();
    }

    // A new user logs in, has no roles, so the role creator opens; the created role is stored and enters the world.
    [Fact]
    public void NewUserCreatesARoleAndEntersTheWorld()
    {
        string database = Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName(), "database.json");
        GameServer server = StartWithServer(database);
        try
        {
            LogIn("alice", "secret");
            Program.Run(300, s => { });
            Assert.Same(UIFramework.UIType.RoleCreator, UISystem.GetCurrentView());

            GameObject creator = UISystem.GetUIGameObject(UIFramework.UIType.RoleCreator);
            creator.transform.Find("ipf_name").GetComponent<InputField>().text = "Hero";
            creator.transform.Find("right/btn_create").GetComponent<Button>().onClick.Invoke();
            Program.Run(400, s => { });

            Database.Role role = new Database(database).FindAccount("alice").Roles.Single();
            Assert.Equal("Hero$NK", role.Name);
            Assert.Equal(role.RoleID, GameGlobal.Data.roleData.RoleID);
            Assert.Equal("Hero$NK", GameGlobal.Data.roleData.RoleName);
            Assert.Equal(1, GameGlobal.Data.roleData.Level);
            Assert.True(GameGlobal.Data.PlayGame);
        }
        finally
        {
            Stop(server);
        }
    }

    // A known name with another password is refused with the client's own hint, and no game login follows.
    [Fact]
    public void WrongPasswordShowsTheHint()
    {
        string database = Path.Combine(Path.GetTempPath(), "server-tests", Path.GetRandomFileName(), "database.json");
        new Database(database).AddAccount("bob", "right");
        GameServer server = StartWithServer(database);
        try
        {
            // LoginServerVerifyHandler logs the hint's text as it shows it.
            System.Collections.Generic.List<string> logged = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (condition, stackTrace, type) => logged.Add(condition);
            LogIn("bob", "wrong");
            Program.Run(60, s => { });
            Assert.Contains(logged, line => line.Contains("您输入的用户名或密码错误"));
            Assert.Same(UIFramework.UIType.Login, UISystem.GetCurrentView());
        }
        finally
        {
            Stop(server);
        }
    }
}

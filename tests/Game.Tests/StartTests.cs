using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    // The start as the program runs it: HotUpdateManager's update screen, the data tables, MainScene, the login view;
    // then a user's typed input: a name and password into the login view and a tap on its button, which with no
    // server here ends in the client's connect-failed hint.
    [Fact]
    public void StartOpensTheLoginViewAndTakesTypedInput()
    {
        UiFrameworkTests.ClearGameState();
        Program.Setup(Path.Combine(Path.GetTempPath(), "start-tests", Path.GetRandomFileName()));
        List<string> shown = new List<string>();
        Program.Run(90, shown.Add);
        Assert.Contains(shown, line => line.Contains("update "));
        Assert.Contains(shown, line => line.Contains("loading "));
        Assert.Equal(UIFramework.UIType.Login, UISystem.GetCurrentView());

        foreach (string command in new[] { "set LoginView/Content/obj_userPassword/ipf_usr tester", "set LoginView/Content/obj_userPassword/ipf_psw secret", "show", "click LoginView/Content/btn_login", "frames 60" })
        {
            Assert.True(Program.Command(command, shown.Add));
        }
        Assert.Contains(shown, line => line.Contains("LoginView/Content/obj_userPassword/ipf_usr: input \"tester\""));
        Assert.Contains(shown, line => line.EndsWith("hint 连接游戏用户服务器失败"));
        Assert.False(Program.Command("quit", shown.Add));
    }
}

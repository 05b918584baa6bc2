using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    // The start as the program runs it: HotUpdateManager's update screen, the data tables, MainScene, then the login view.
    [Fact]
    public void StartShowsTheUpdateScreenThenOpensTheLoginView()
    {
        UiFrameworkTests.ClearGameState();
        Program.Setup(Path.Combine(Path.GetTempPath(), "start-tests", Path.GetRandomFileName()));
        List<string> shown = new List<string>();
        Program.Run(90, shown.Add);
        Assert.Contains(shown, line => line.Contains("update "));
        Assert.Contains(shown, line => line.Contains("loading "));
        Assert.Equal(UIFramework.UIType.Login, UISystem.GetCurrentView());
        Assert.NotNull(Program.LoginState());
    }
}

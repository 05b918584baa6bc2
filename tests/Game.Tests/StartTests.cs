using System.Collections.Generic;
using System.IO;
using TeldeRia.Common.Resource;
using UIFramework.Core;
using UnityEngine;
using Xunit;

public class StartTests
{
    // The start as the program runs it: HotUpdateManager's update screen, the data tables, MainScene, then the login view.
    [Fact]
    public void StartShowsTheUpdateScreenThenOpensTheLoginView()
    {
        // What earlier tests left in the game's statics: UI stacks and bundle loads.
        StandInPlayer.Reset();
        UIManager.Destroy();
        ContextManager.Destroy();
        NKAssetBundleLoadMgr.Instance.OnClear();
        AssetbundleLoader.allRequests.Clear();
        Program.Setup(Path.Combine(Path.GetTempPath(), "start-tests", Path.GetRandomFileName()));
        List<string> shown = new List<string>();
        Program.Run(90, shown.Add);
        Assert.Contains(shown, line => line.Contains("update "));
        Assert.Contains(shown, line => line.Contains("loading "));
        Assert.Equal(UIFramework.UIType.Login, UISystem.GetCurrentView());
        Assert.NotNull(Program.LoginState());
    }
}

using System.IO;
using TeldeRia.Client.Module.GUI;
using TeldeRia.Common.Data;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("StandInPlayer")]
public class UiFrameworkTests
{
    // What earlier tests left in the engine and the game's statics: objects, UI stacks and bundle loads.
    internal static void ClearGameState()
    {
        StandInPlayer.Reset();
        UIManager.Destroy();
        ContextManager.Destroy();
        TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OnClear();
        TeldeRia.Common.Resource.AssetbundleLoader.allRequests.Clear();
        // The rising hints' slots belong to the hint view that the reset destroyed.
        typeof(WindWord.WindWordMgr).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // So do the message boxes that the pool kept for use again.
        typeof(MessageBoxObjectPoolManager).GetField("s_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // Server messages still queued for the main thread belong to the last test's connection, and the listeners that
        // the game registers as it starts (GameNetworkManager.Init) are registered again by the next start.
        var networkEvents = typeof(TeldeRia.Network.EventSystem.NetworkEventSystem);
        var queue = (System.Collections.Generic.Queue<System.Action>)networkEvents.GetField("mainThreadQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        lock (queue) queue.Clear();
        ((System.Collections.IDictionary)networkEvents.GetField("listeners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        // The main view that the last game built is gone: the next game's first entry builds it again.
        MainUIView.created = false;
    }

    // The main scene's root and UI roots, which UIManager finds by path, the guide it loads, and the
    // views' bundles as the installed game holds them (blank: the stand-in gives placeholder prefabs).
    internal static void BuildUIRoot(params string[] bundles)
    {
        ClearGameState();
        string persistent = Path.Combine(Path.GetTempPath(), "ui-tests-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(persistent, "view"));
        foreach (string bundle in bundles)
        {
            File.WriteAllBytes(Path.Combine(persistent, "view", bundle + ".unity3d"), new byte[0]);
        }
        StandInPlayer.Setup(null, persistent);
        var camera = new GameObject("UICamera");
        camera.transform.SetParent(new GameObject("UIRoot").transform);
        foreach (string root in new[] { "NormalRoot", "CoverRoot", "TopRoot", "StoryRoot", "CGRoot", "MaskRoot" })
        {
            new GameObject(root, typeof(RectTransform)).transform.SetParent(camera.transform);
        }
        new GameObject("____devideLine").transform.SetParent(GameObject.Find("UIRoot/UICamera/TopRoot").transform);
        GameObject.Find("UIRoot/UICamera/NormalRoot").AddComponent<UIRootLayerManager>();
        new GameObject("HUD");
        // The scene's root starts the game in its first frame: the login view is pushed (it stays loading: no bundle).
        new GameObject("TeldeRiaRoot").AddComponent<MainGame>();
        StandInPlayer.Frame();
        UIManager.Instance.guideManager = UIManager.Instance.LoadUiGameObject("View/GuideManager", null, true).GetComponent<GuideManager>();
    }

    // A pushed context loads its view (a blank placeholder prefab here), attaches the view class,
    // enters it with the context, and CloseView takes it off the stack (back to the login view under it) and destroys it.
    [Fact]
    public void PushedScreenIsCreatedEnteredAndClosed()
    {
        BuildUIRoot("commonhelpview");
        UISystem.Push(new CommonHelpContent("help_text"));
        StandInPlayer.Frames(10);

        GameObject go = UISystem.GetUIGameObject(UIType.CommonHelpView);
        Assert.NotNull(go.GetComponent<CommonHelpView>());
        Assert.Same(UISystem.GetNormalRoot(), go.transform.parent);
        Assert.Equal(GameGlobal.GetLang("help_text"), go.transform.Find("Content").GetComponent<Text>().text);
        Assert.Same(UIType.CommonHelpView, UISystem.GetCurrentView());

        UISystem.CloseView(UIType.CommonHelpView, true);
        StandInPlayer.Frame();
        Assert.Same(UIType.Login, UISystem.GetCurrentView());
        Assert.False(UISystem.IsUIOpen(UIType.CommonHelpView));
        Assert.True(go == null);
    }

    // The view's own close button pops it: it leaves the stack and is hidden, but stays cached,
    // and pushing it again shows and enters the same object with the new context.
    [Fact]
    public void PoppedScreenIsHiddenAndReusedOnTheNextPush()
    {
        BuildUIRoot("commonhelpview");
        UISystem.Push(new CommonHelpContent("first"));
        StandInPlayer.Frames(10);
        GameObject go = UISystem.GetUIGameObject(UIType.CommonHelpView);

        go.transform.Find("Btn_Close").GetComponent<Button>().onClick.Invoke();
        StandInPlayer.Frame();
        Assert.Same(UIType.Login, UISystem.GetCurrentView());
        Assert.False(go.activeSelf);

        UISystem.Push(new CommonHelpContent("second"));
        StandInPlayer.Frames(2);
        Assert.Same(go, UISystem.GetUIGameObject(UIType.CommonHelpView));
        Assert.True(go.activeSelf);
        Assert.Equal(GameGlobal.GetLang("second"), go.transform.Find("Content").GetComponent<Text>().text);
    }
}

using System.IO;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using Xunit;

[Collection("StandInPlayer")]
public class WorldTests
{
    // The hot-update download writes the body to a .temp file beside the target, then moves it in and reports the path.
    [Fact]
    public void ADownloadLandsAtItsPathAndReportsIt()
    {
        StandInPlayer.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "world-tests-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        try
        {
            string source = Path.Combine(dir, "pack.zip"), target = Path.Combine(dir, "out", "pack.zip");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3, 4, 5 });
            DownlaodFile loader = new GameObject("Download").AddComponent<DownlaodFile>();
            string reported = null;
            _DownloadHandler handler = loader.StartDownload(source, target);
            handler.RegisteCompleteBack(path => reported = path);
            StandInPlayer.Frames(3);

            Assert.True(handler.done);
            Assert.Equal(target, reported);
            Assert.Equal(5, handler.DownedLength);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(target));
            Assert.False(File.Exists(target + ".temp"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // The task box recycles its cells and sections and spawns them again instead of copying the template anew.
    [Fact]
    public void ARecycledItemIsSpawnedAgainAndADestroyedOneIsSkipped()
    {
        StandInPlayer.Reset();
        GameObject template = new GameObject("Cell");
        GameObject first = MiObjectPoolMgr.Instance.Spawn("WORLD_TEST", template);
        GameObject second = MiObjectPoolMgr.Instance.Spawn("WORLD_TEST", template);
        MiObjectPoolMgr.Instance.Recycle("WORLD_TEST", first);
        MiObjectPoolMgr.Instance.Recycle("WORLD_TEST", second);
        Object.Destroy(second);
        StandInPlayer.Frame();

        Assert.Same(first, MiObjectPoolMgr.Instance.Spawn("WORLD_TEST", template));
        GameObject fresh = MiObjectPoolMgr.Instance.Spawn("WORLD_TEST", template);
        Assert.True(fresh != null && fresh != first && fresh != template);
    }

    // Cameras cull far layers nearer on the lower performance tiers.
    [Fact]
    public void LowerTiersCullLayersNearer()
    {
        StandInPlayer.Reset();
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        PerformanceTypes tier = NKPerformanceControl.PerformanceType;
        try
        {
            NKPerformanceControl.PerformanceType = PerformanceTypes.LowUsage;
            CameraDistancesMgr.SetCameraLayerDistance(camera, 100f, true);
            Assert.Equal(500f, camera.layerCullDistances[1]);
            NKPerformanceControl.PerformanceType = PerformanceTypes.HiUsage;
            CameraDistancesMgr.SetCameraLayerDistance(camera, 100f, true);
            Assert.Equal(1000f, camera.layerCullDistances[1]);
        }
        finally
        {
            NKPerformanceControl.PerformanceType = tier;
        }
    }
}

[Collection(World.Name)]
public class KeysAndTeleportsTests : InTheWorld
{
    public KeysAndTeleportsTests(World world) : base(world)
    {
    }

    // The key settings: the main view's extra menu opens them with the role's bindings; the map's binding takes B, which
    // the bag's binding loses, and once they close B opens the map and no longer the bag. M and B are set back, and the
    // guide's check of the closed view is let pass (it holds a check that comes within a second).
    [Fact]
    public void KeySettingsFromTheExtraMenuBindTheMapToAnotherKey()
    {
        string keys = "KeySettingView/funcPanel/funcToggleBtn";
        Assert.Contains(keys + "19/Text: \"M\"", GameServerTests.Show("click MainUIView/ExtraMenu/BtnGroups/Button3", "frames 30"));
        string shown = GameServerTests.Show("set " + keys + "19 true", "key B 1", "frames 5");
        Assert.Contains(keys + "19/Text: \"B\"", shown);
        Assert.Contains(keys + "2/Text: \"\"", shown);
        GameServerTests.Type("click KeySettingView/TopObj/Btn_Close", "frames 10", "key B 1", "frames 30");
        Assert.True(UISystem.IsUIOpen(UIFramework.UIType.MapView));
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.PackView));
        GameServerTests.Type("key B 1", "frames 30", "click MainUIView/ExtraMenu/BtnGroups/Button3", "frames 30", "set " + keys + "19 true", "key M 1",
            "set " + keys + "2 true", "key B 1", "frames 5", "click KeySettingView/TopObj/Btn_Close", "frames 40");
        Assert.Equal((int)KeyCode.M, PlayerPrefs.GetInt("funcToggleBtn19" + KeyboardInput.mainKeySuffix));
        Assert.Equal((int)KeyCode.B, PlayerPrefs.GetInt("funcToggleBtn2" + KeyboardInput.mainKeySuffix));
    }

    // A teleport: the role walks (held arrow keys) into map 2's teleport, whose trigger asks for its map and place (map 1
    // at 10000, 10000, beside its teleport); the server's map change takes the role there, where nothing more is asked,
    // and the change back puts it where it stood.
    [Fact]
    public void WalkingIntoTheTeleportAsksForItsMap()
    {
        Transform role = WorldSystem.Instance.PlayerSelf.GameObj.transform;
        Vector3 at = role.position;
        int sent = Requests(133).Count;
        Walk(() => 20f - role.position.z, "UpArrow", "DownArrow");
        Walk(() => 20f - role.position.x, "RightArrow", "LeftArrow");
        GameServerTests.Until(() => Requests(133).Count > sent, 30);
        Assert.EndsWith(": " + GameGlobal.Data.RoleID + " | 2 | 1 | 10000 | 10000 | 0 (no answer)", Requests(133)[sent]);

        GameServerTests.Receive(GS2CPackType.NOTIFY_CHANGEMAP, GameGlobal.Data.RoleID + ":0:1:10000:10000:0:0:0");
        GameServerTests.Until(() => !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true), 300);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Main city\"", GameServerTests.Show("frames 5"));
        Assert.Equal(sent + 1, Requests(133).Count);
        GameServerTests.Receive(GS2CPackType.NOTIFY_CHANGEMAP, GameGlobal.Data.RoleID + ":0:2:" + Mathf.RoundToInt(at.x * 1000) + ":" + Mathf.RoundToInt(at.z * 1000) + ":0:0:0");
        GameServerTests.Until(() => !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true), 300);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Wild field\"", GameServerTests.Show("frames 40"));
        Assert.Equal(at.x, role.position.x, 2);
    }

    // Holds the arrow toward the way left, a few frames at a time, until less than half a unit is left.
    static void Walk(System.Func<float> left, string ahead, string back)
    {
        for (int i = 0; i < 100 && Mathf.Abs(left()) > 0.5f; i++)
        {
            GameServerTests.Type("key " + (left() > 0 ? ahead : back) + " 3", "frames 1");
        }
    }
}

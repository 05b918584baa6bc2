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
    // at 10000, 10000, beside its teleport); the server stores them and changes the map, where the server's NPCs of map 1
    // stand (not map 2's captain) and nothing more is asked; the client's own change back (its teleport request) puts the
    // role where it stood, by the captain again.
    [Fact]
    public void WalkingIntoTheTeleportChangesTheMap()
    {
        Transform role = WorldSystem.Instance.PlayerSelf.GameObj.transform;
        Vector3 at = role.position;
        int changes = Changes().Count;
        Walk(() => 20f - role.position.z, "UpArrow", "DownArrow");
        Walk(() => 20f - role.position.x, "RightArrow", "LeftArrow");
        GameServerTests.Until(() => Changes().Count > changes, 30);
        Assert.Equal("[game] change map 1 at 10000,10000", Changes()[changes]);
        GameServerTests.Until(() => !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true) && WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612738) != null, 300);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Main city\"", GameServerTests.Show("frames 5"));
        Assert.NotNull(WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612737));
        Assert.Null(WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612739));
        GameServerStandIn.Database.Role stored = new GameServerStandIn.Database(world.DatabasePath).FindAccount("alice").Roles[0];
        Assert.Equal(new[] { 1, 10000, 10000 }, new[] { stored.MapCode, stored.PosX, stored.PosY });
        Assert.Equal(changes + 1, Changes().Count);

        GameNetworkManager.SpriteMapConversion(-1, 2, Mathf.RoundToInt(at.x * 1000), Mathf.RoundToInt(at.z * 1000), 0);
        GameServerTests.Until(() => Changes().Count > changes + 1, 30);
        GameServerTests.Until(() => !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true) && WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612739) != null, 300);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Wild field\"", GameServerTests.Show("frames 40"));
        Assert.Equal(at.x, role.position.x, 2);
    }

    // The map changes the server printed.
    System.Collections.Generic.List<string> Changes()
    {
        return world.Server().FindAll(line => line.StartsWith("[game] change map "));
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

using System.IO;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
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

using TeldeRia.Common.Manager;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The dramas' colour presets (the system parameter JingTouXiaoGuo) on the drama camera, with the living role of the
// shared world.
[Collection(World.Name)]
public class DramaColourPresetsTests : InTheWorld
{
    public DramaColourPresetsTests(World world) : base(world)
    {
    }

    // A preset's fractional channels reach the camera's selective colour correction as written.
    [Fact]
    public void PresetWithHalfChannelsColoursTheDramaCamera()
    {
        var presets = DataTableManager.Get<ConfigSystemParams>().Dict;
        presets.TryGetValue("JingTouXiaoGuo", out NodeSystemParams kept);
        presets["JingTouXiaoGuo"] = new NodeSystemParams { Name = "JingTouXiaoGuo", Value = "dusk,0.5,1,0.5,0.25,1,0.75,0.5,0,1" };
        try
        {
            var control = new CameraColorControl();
            control.InitCameraColorDic();
            control.InitCamera();
            Assert.True(control.StartCameraColor("dusk"));
            var curves = DramaManager.Share.transform.Find("dramaCamera").GetComponent<ColorCorrectionCurves>();
            Assert.Equal(new Color(1, 0.5f, 0.25f, 1), curves.selectiveFromColor);
            Assert.Equal(new Color(0.75f, 0.5f, 0, 1), curves.selectiveToColor);
            control.CloseCameraColor();
        }
        finally
        {
            presets["JingTouXiaoGuo"] = kept;
        }
    }
}

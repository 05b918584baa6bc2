using UnityEngine;
using Xunit;

// The guide's round marker and the slot machine's fade from black, run on the Unity stand-in's frames.
public class GuideRoundAndFadeEffectsTests
{
    // The first play with the offset the marker already holds builds its corners: it starts on the first corner and heads
    // for the second.
    [Fact]
    public void GuideMarkerFirstPlayWithItsOwnOffsetGoesRound()
    {
        StandInPlayer.Reset();
        var marker = new GameObject("marker", typeof(RectTransform)).AddComponent<GuideEffectRoundTool>();
        marker.offset = new Vector2(100, 40);
        StandInPlayer.Frames(1);

        marker.StartPlay(new Vector2(100, 40));
        StandInPlayer.Frames(3);
        Vector3 at = ((RectTransform)marker.transform).anchoredPosition3D;
        Assert.InRange(at.x, -50f, 49f);
        Assert.Equal(20f, at.y);
    }

    // The screen fades from black to clear over a second, then the object turns itself off.
    [Fact]
    public void SlotMachineFadeShowsThenEnds()
    {
        StandInPlayer.Reset();
        var fade = new GameObject("fade").AddComponent<LaBaFadeFromBlack>();
        StandInPlayer.Frames(15);
        Assert.True(fade.gameObject.activeSelf);
        Assert.InRange(fade.GetComponent<GUITexture>().color.a, 0.4f, 0.6f);
        StandInPlayer.Frames(20);
        Assert.False(fade.gameObject.activeSelf);
    }
}

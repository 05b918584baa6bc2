using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibrariesTests
{
    // The frame effect's DOTween sequence shrinks it over frames, then fades it, then its callback hides it.
    [Fact]
    public void FadeScaleAlphaShrinksThenFadesThenHidesItselfOverFrames()
    {
        StandInPlayer.Reset();
        var go = new GameObject("frame");
        var image = go.AddComponent<Image>();
        go.AddComponent<FadeScaleAlpha>();
        StandInPlayer.Frames(30);  // Start hides it; the run begun by the first OnEnable plays out
        Assert.False(go.activeSelf);

        go.SetActive(true);
        Assert.Equal(10f, go.transform.localScale.x);
        StandInPlayer.Frames(4);
        Assert.InRange(go.transform.localScale.x, 1.01f, 9.99f);
        Assert.Equal(1f, image.color.a);

        StandInPlayer.Frames(10);  // past 0.3 s: full size, fading
        Assert.Equal(1f, go.transform.localScale.x, 3);
        Assert.InRange(image.color.a, 0.01f, 0.99f);
        Assert.True(go.activeSelf);

        StandInPlayer.Frames(10);  // past 0.6 s: faded out and hidden by the sequence's callback
        Assert.Equal(0f, image.color.a, 3);
        Assert.False(go.activeSelf);
    }
}

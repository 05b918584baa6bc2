using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The two-level menu (DoubleToggle) over the blank prefabs of the team match view (its plain form) and the ranking view
// (its ranking form).
[Collection("StandInPlayer")]
public class RankMenuTests
{
    // Choosing another main entry by its label opens it on the chosen sub-entry: its second sub-entry slides to the
    // second place under it.
    [Fact]
    public void ChosenMainEntryOpensOnItsSubEntry()
    {
        StandInPlayer.Reset();
        DoubleToggle list = Object.Instantiate(Resources.Load<GameObject>("View/TeamMatchView")).transform.Find("Scroll View/Viewport/Content/DoubleToggles").GetComponent<DoubleToggle>();
        list.Init(new Dictionary<string, string[]> { { "A", new[] { "a1", "a2" } }, { "B", new[] { "b1", "b2" } } }, (top, place, topName, name) => { });
        list.SetTypeValue(new[] { "B", "b2" });
        StandInPlayer.Frames(10);
        Assert.Equal(2, list.Type2);
        Assert.Equal(-104f, list.transform.Find("2/ViceToggles/2").localPosition.y);
    }

    // The open ranking entry whose id (7) is not its place (2), tapped again, collapses its own boards.
    [Fact]
    public void TappedAgainTheOpenRankingEntryCollapses()
    {
        StandInPlayer.Reset();
        DoubleToggle list = Object.Instantiate(Resources.Load<GameObject>("View/PaiHangBangView")).GetComponent<PaiHangBangView>().DoubleToggle.GetComponent<DoubleToggle>();
        list.Clear();
        list.Init(new Dictionary<string, string[]> { { "Role|1", new[] { "Level|1" } }, { "Wealth|7", new[] { "Gold|3", "Silver|4" } } }, (top, place, topName, name) => { }, 1, 1, true);
        Toggle wealth = list.transform.Find("7|2").GetComponent<Toggle>();
        wealth.isOn = true;
        StandInPlayer.Frames(10);
        // A tap on the toggle that is on: in a group that keeps one on, it stays on and reports so.
        wealth.onValueChanged.Invoke(true);
        StandInPlayer.Frames(10);
        Assert.Equal(-52f, list.transform.Find("7|2/ViceToggles/4|2").localPosition.y);
    }
}

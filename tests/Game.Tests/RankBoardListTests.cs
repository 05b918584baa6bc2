using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The ranking view's two-level board list (DoubleToggle in its ranking form) over the view's blank prefab.
public class RankBoardListTests
{
    // A main entry whose id (7) is not its place (2) opens when chosen: the list's height then covers both main entries
    // and its one board.
    [Fact]
    public void MainEntryWithAnIdOtherThanItsPlaceOpens()
    {
        StandInPlayer.Reset();
        var view = Object.Instantiate(Resources.Load<GameObject>("View/PaiHangBangView")).GetComponent<PaiHangBangView>();
        var list = view.DoubleToggle.GetComponent<DoubleToggle>();
        list.Clear();
        list.Init(new Dictionary<string, string[]> { { "Role|1", new[] { "Level|1", "Fight power|2" } }, { "Wealth|7", new[] { "Gold|3" } } }, (top, place, topName, name) => { }, 1, 1, true);

        list.transform.Find("7|2").GetComponent<Toggle>().isOn = true;
        Assert.Equal(2, list.Type1);
        Assert.Equal(156f, view.DoubleToggle.sizeDelta.y);
    }
}

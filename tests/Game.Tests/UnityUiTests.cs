using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("StandInPlayer")]
public class UnityUiTests
{
    static void Tab(ToggleGroup group, out Toggle toggle, out GameObject on, out GameObject off)
    {
        var go = new GameObject("tab", typeof(RectTransform));
        toggle = go.AddComponent<Toggle>();
        toggle.group = group;
        on = new GameObject("on");
        off = new GameObject("off");
        var helper = go.AddComponent<TogglePrefabHelper>();
        helper._onPitchShow = on;
        helper._notPitchShow = off;
        toggle.onValueChanged.AddListener(helper.OnValueChanged);  // wired in the prefab, as its comment says
    }

    // Tabs in a group: choosing one turns the other off, and each tab's helper shows the object for its state.
    [Fact]
    public void ChoosingATabInAGroupTurnsTheOtherOffAndSwapsWhatEachShows()
    {
        StandInPlayer.Reset();
        var group = new GameObject("tabs").AddComponent<ToggleGroup>();
        Tab(group, out var first, out var firstOn, out var firstOff);
        Tab(group, out var second, out var secondOn, out var secondOff);

        first.isOn = true;
        second.isOn = true;
        Assert.False(first.isOn);
        Assert.False(firstOn.activeSelf);
        Assert.True(firstOff.activeSelf);
        Assert.True(secondOn.activeSelf);
        Assert.False(secondOff.activeSelf);

        second.isOn = false;  // a group that may not be all off keeps its last tab on
        Assert.True(second.isOn);
        Assert.True(secondOn.activeSelf);
    }

    // The two-level list copies its cells from the prototypes; turning a main cell on shows its own sub cells only.
    [Fact]
    public void TurningAMainCellOnShowsOnlyItsOwnSubCells()
    {
        StandInPlayer.Reset();
        var list = new GameObject("list").AddComponent<MiDoubleToggle>();
        foreach (var prototype in new[] { "MainCell", "ViceCell" })
        {
            var cell = new GameObject(prototype, typeof(RectTransform));
            cell.AddComponent<Toggle>();
            cell.transform.SetParent(list.transform, false);
        }
        var cells = new Dictionary<string, GameObject>();
        list.OnMainToggleInstantiate = list.OnViceToggleInstantiate = (go, toggle, name) => cells[name] = go;
        list.Init(new Dictionary<string, List<string>> { { "a", new List<string> { "a1", "a2" } }, { "b", new List<string> { "b1" } } });

        cells["a"].GetComponent<Toggle>().isOn = true;
        Assert.True(cells["a1"].activeSelf && cells["a2"].activeSelf);
        Assert.False(cells["b1"].activeSelf);
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A scene effect that ends with its target event, the update's light message box and a pet skill cell, run on their own
// objects in the engine stand-in.
[Collection("StandInPlayer")]
public class SceneEffectHintBoxSkillCellTests
{
    // A triggered effect event ends, and leaves the manager, when the event that it targets is removed.
    [Fact]
    public void TriggeredEffectEndsWithItsTargetEvent()
    {
        StandInPlayer.Reset();
        List<int> removed = new List<int>();
        ClientEventMgr.Mgr.ClearMapEvent();
        ClientEventMgr.Mgr.AddRemoveLister(removed.Add);
        Effect2PosClientEvent effect = new Effect2PosClientEvent(new ClientTriggerEventNode { ID = 2, targetID = 1, targetValue = "fx,1,2,3" });
        Effect2PosClientEvent target = new Effect2PosClientEvent(new ClientTriggerEventNode { ID = 1, targetValue = "fx,0,0,0" });
        effect.CallWait();
        ClientEventMgr.Mgr.Remove(target);
        Assert.Equal(new[] { 1, 2 }, removed);
        ClientEventMgr.Mgr.Update();
        ClientEventMgr.Mgr.ClearMapEvent();
    }

    // The close button hides on its own: the one button stays shown, and a click on it reports the left button alone.
    [Fact]
    public void LightMsgBoxLeftButtonReportsOnlyItself()
    {
        StandInPlayer.Reset();
        LightMsgBox box = new GameObject("HintMsgView").AddComponent<LightMsgBox>();
        StandInPlayer.Frame();
        List<int> clicks = new List<int>();
        box.ShowContent("title", "content", new[] { "retry" }, (i, go) => clicks.Add(i), false);
        Button left = box._LightMsgBox.transform.Find("btn_1").GetComponent<Button>();
        Assert.False(box._LightMsgBox.transform.Find("btn_close").gameObject.activeSelf);
        Assert.True(left.gameObject.activeSelf);
        left.onClick.Invoke();
        Assert.Equal(new[] { 1 }, clicks);
        StandInPlayer.Reset();
    }

    // A study slot that was never filled from a pet's skill takes a learnt skill: its icon and level show.
    [Fact]
    public void EmptySkillCellShowsALearntSkill()
    {
        UiFrameworkTests.BuildUIRoot();
        GameObject cell = new GameObject("cell");
        new GameObject("skillicon", typeof(Image)).transform.SetParent(cell.transform);
        new GameObject("lv", typeof(Text)).transform.SetParent(cell.transform);
        new GameObject("lock", typeof(Text)).transform.SetParent(cell.transform);
        new GameObject("gou", typeof(Image)).transform.SetParent(cell.transform);
        cell.AddComponent<PetSkillItem>().SetCurrentSkillInfo(new RolePetSkillConfig { SkillIcon = 2001, SkillLevel = 3 }, null, 1);
        Assert.Equal("3", cell.transform.Find("lv").GetComponent<Text>().text);
        Assert.True(cell.transform.Find("skillicon").gameObject.activeSelf);
        StandInPlayer.Reset();
    }
}

using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The NPC dialog's operations of a second level, run through the start in the shared world (the role on map 2, by the
// guard captain) with the server stand-in.
[Collection(World.Name)]
public class NpcsDataTests : InTheWorld
{
    public NpcsDataTests(World world) : base(world)
    {
    }

    // An operation with a second level (the captain's "Ask about the wolves") keeps the dialog open: the NPC says his
    // line for it and offers its operations, and one of those closes the dialog and runs (the rest asks the server).
    [Fact]
    public void AnOperationOfTwoLevelsSaysItsLineAndOffersItsOperations()
    {
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        string npcs = "MapView/Panel2/MapIndexToggles/", options = "NPCDialogView/Common/Message/Btns/Scroll View/Viewport/Content/Cell(Clone)";
        GameServerTests.Type("key M 1", "frames 30", "set " + npcs + "NPC true", "click " + npcs + "Captain of the guard·Guard captain");
        GameServerTests.Until(() => UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView), 300);
        Assert.Contains(options + "/Text: \"Ask about the wolves\"", Show("frames 10"));
        string shown = Show("click " + options + "#1", "frames 120");
        Assert.Contains("NPCDialogView/Common/Message/Desc: \"They come from the north woods.\"", shown);
        Assert.Contains(options + "/Text: \"Rest and recover\"", shown);
        GameServerTests.Type("click " + options + "#1", "frames 40");
        Requested("20592: " + TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID + " | 3");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView));
        GameServerTests.Type("set " + npcs + "NPC false", "key M 1", "frames 30");
    }

    // The dialog lowers the music to 40% of the player's stored volume while the NPC talks; closing it gives the
    // stored volume back.
    [Fact]
    public void ClosingTheDialogGivesTheMusicItsStoredVolumeBack()
    {
        UnityEngine.PlayerPrefs.SetFloat("BGMVolume", 0.5f);
        UnityEngine.AudioSource music = GameGlobal.BackgroundAudio43D._AudioSource;
        Receive(GS2CPackType.RESPONSE_CLICKNPC, new NPCData { NPCID = 1610612739, ExtensionID = 3, OperationIDs = new List<int> { 100 } });
        GameServerTests.Type("frames 120");
        Assert.Equal(0.2f, music.volume, 3);
        GameServerTests.Type("click NPCDialogView/Common/BtnNext", "frames 40");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView));
        Assert.Equal(0.5f, music.volume, 3);
    }
}

using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameServerTests;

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

// The bag's cells (PackView) in the shared world (its role holds goods 1, 3 x5 and 1901 x4).
[Collection(World.Name)]
public class BagSlotsTests : InTheWorld
{
    public BagSlotsTests(World world) : base(world)
    {
    }

    // A good moved to another slot, the event naming its old slot: the new slot's cell shows it and the old one is empty.
    [Fact]
    public void AGoodMovedToAnotherSlotLeavesItsOldCell()
    {
        string content = "PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/";
        GoodsData potion = GameGlobal.Data.roleData.GoodsDataList.Find(goods => goods.GoodsID == 3);
        int slot = potion.BagIndex;
        Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30");
        try
        {
            potion.BagIndex = 5;
            LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, potion, 0, slot);
            string shown = Show("frames 5");
            Assert.Contains(content + "5/Name: \"Small potion\"", shown);
            Assert.DoesNotContain(content + slot + "/Name: \"Small potion\"", shown);
        }
        finally
        {
            potion.BagIndex = slot;
            Type("click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        }
    }

    // Two forge stones come into slot 9 and are thrown away (the server's answer: none left): the cell is empty again.
    [Fact]
    public void AGoodThrownAwayLeavesItsCell()
    {
        string cell = "PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/9/Name: ";
        Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30");
        Receive(GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9761, roleID = GameGlobal.Data.roleData.RoleID, goodsID = 1904, goodsNum = 2, bagIndex = 9 } });
        Assert.Contains(cell + "\"Forge stone\"", Show());
        Receive(GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 0, 9761, 0, 0, 0, 9, 0);
        Assert.Contains(cell + "\"\"", Show());
        Type("click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // A warrior's bag shown again while the world has no leader model to lend it: nothing throws.
    [Fact]
    public void TheBagShowsAWarriorWithoutALeaderModel()
    {
        RoleData role = GameGlobal.Data.roleData;
        int occupation = role.Occupation;
        RoleInfo self = WorldSystem.Instance.PlayerSelf;
        Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30");
        NKRolesSpore.Instance.OnSetLeaderModelBack(false);
        try
        {
            role.Occupation = 0;
            WorldSystem.Instance.PlayerSelf = null;
            UISystem.GetUIGameObject(UIFramework.UIType.PackView).GetComponent<PackView>().ShowRoleModel(true);
        }
        finally
        {
            role.Occupation = occupation;
            WorldSystem.Instance.PlayerSelf = self;
            Type("click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        }
    }
}

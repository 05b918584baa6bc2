using System;
using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using TeldeRia.Client.Scene;
using Xunit;

// The world's content that the game server stand-in sends from the data, in a game of its own: a new role on the first map.
public class ServerWorldTests
{
    // The server puts the map's NPCs in the world as the new role enters; the local map's NPC list walks the role to the
    // smith and clicks him, and the server's answer opens his dialog with his operations from his row on the map. His shop
    // opens the NPC shop on his sale list with its goods, and a purchase of the one chosen leaves with its count and the
    // sale's type. The elder's exam operation starts the provincial exam through its guide link.
    [Fact]
    public void ANewRoleTapsAnNpcOfItsMapAndTheDialogOffersItsOperations()
    {
        List<string> printed = new List<string>();
        GameServer server = ServerConsoleTests.Enter(printed, role => { role.MapCode = 1; role.Money1 = 100; });
        // A new game fights on the server (other tests leave the client-side fight on, which keeps the dialog shut).
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        try
        {
            Assert.NotNull(WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612737));
            Assert.NotNull(WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612738));

            string npcs = "MapView/Panel2/MapIndexToggles/", options = "NPCDialogView/Common/Message/Btns/Scroll View/Viewport/Content/Cell(Clone)";
            GameServerTests.Type("key M 1", "frames 30", "set " + npcs + "NPC true", "click " + npcs + "Blacksmith·Smith");
            GameServerTests.Until(() => UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView), 300);
            string shown = GameServerTests.Show("frames 10");
            Assert.Contains("NPCDialogView/Common/Message/Name/Name: \"Smith\"", shown);
            Assert.True(shown.IndexOf(options + "/Text: \"Buy goods\"") < shown.IndexOf(options + "/Text: \"Propose an engagement\""));
            shown = GameServerTests.Show("click " + options + "#1", "frames 40");
            string goods = "CommonShopView/LeftPanel/LeftPartScrollRect/Mask/BodyContent/";
            Assert.Contains("view CommonShopView (current)", shown);
            Assert.Contains(goods + "1/Title: \"<color=#FFFFFF>Iron sword</color>\"", shown);
            Assert.Contains(goods + "3/Title: \"<color=#FFFFFF>Small potion</color>\"", shown);
            GameServerTests.Type("click CommonShopView/RightPanel/Btn_Buy");
            Sent(printed, "138: 1 | 1 | 1 | 1 ");

            GameServerTests.Type("click CommonShopView/btn_close", "frames 10", "click " + npcs + "Elder of the city·Village elder");
            GameServerTests.Until(() => UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView), 300);
            Assert.Contains(options + "/Text: \"Take the provincial exam\"", GameServerTests.Show("frames 10"));
            GameServerTests.Type("click " + options + "#3");
            Sent(printed, "892: 1 (no answer)");
        }
        finally
        {
            GameServerTests.Stop(server);
        }
    }

    // The server printed the request (command and fields) within two seconds.
    static void Sent(List<string> printed, string request)
    {
        Func<bool> sent = () => { lock (printed) return printed.Exists(line => line.StartsWith("[game] request " + request)); };
        GameServerTests.Until(sent, 60);
        Assert.True(sent(), request);
    }
}

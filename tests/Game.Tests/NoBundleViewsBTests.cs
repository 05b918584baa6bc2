using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using Xunit;
using static GameServerTests;

// Views whose bundles were missing (group B), opened as a user reaches them in the shared world, with the server's
// replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class NoBundleViewsBTests : InTheWorld
{
    public NoBundleViewsBTests(World world) : base(world)
    {
    }

    // The slot machine's claim shows its tips with the buff won; they close after their time and let the next pop-up
    // through: the dice task's cell opens the dice.
    [Fact]
    public void SlotMachineTipsCloseAndTheDiceOpenAfterwards()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((GS2CPackType)(int)ServerCode.LaBaFanPai, new LaPaTrigger { TriggerType = 18, ZoneID = 3 });
        Type("frames 30", "click LabaView/UIRoot/Start");
        Receive((int)ServerCode.LaBaResult, 1, 3, 10, 2, 1, 0, 0);
        Type("frames 200", "click LabaView/UIRoot/Get");
        Receive((int)ServerCode.LaBaGetResult, 1, 3, 2);
        string shown = Type("frames 10", "show").Last();
        Assert.Contains("view LabaTipsView (current)", shown);
        Assert.Contains("LabaTipsView/UINode/buffName: \"Swift wind\"", shown);
        Assert.DoesNotContain("view LabaTipsView", Type("frames 200", "show").Last());

        bool captain = TeldeRia.Client.Kernel.GameSystem.Instance.GetNPCInfo(1610612739) != null;
        Receive(GS2CPackType.NOTIFY_NEWNPC, new NPCRole { NpcID = 3, MapCode = 2, PosX = 1000, PosY = 1000 });
        Receive(GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 104, DbID = 11 });
        shown = Type("frames 5", "click MainUIView/SideBox/Component/Task/Scroll View/Viewport/Content/Cell(Clone)", "frames 60", "show").Last();
        Assert.Contains("view PlayDiceViewNew (current)", shown);
        Type("click PlayDiceViewNew/BtnStart", "frames 40", "click PlayDiceViewNew/BtnStart", "frames 40", "click PlayDiceViewNew/BtnStart", "frames 160");
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, role + ":0:104:0");
        if (!captain)
        {
            Receive((int)GS2CPackType.NOTIFY_DELNPC, 3);
        }
    }

    // The server's relations fill the view's heads (a sworn brother, named by rank); the empty master head offers to go
    // to the master NPC of the data.
    [Fact]
    public void RelationshipsShowTheHeadsAndOfferTheMaster()
    {
        Receive(GS2CPackType.NOTIFY_RELATIONSHIP, new RelationshipRetData { errCode = 1, RoleID = GameGlobal.Data.roleData.RoleID, RoleName = "Hero",
            relationshipList = new List<RelationshipRoleData> { new RelationshipRoleData { RoleID = 8, RelationshipType = 4, RoleName = "Bob" } } });
        string shown = Type("frames 30", "show").Last();
        Assert.Contains("RelationshipView/BG/InnerBg/SwornBrother/Head0/NameBg/Name: \"Bob\"", shown);
        Assert.Contains("RelationshipView/BG/InnerBg/SwornBrother/Head0/RelationState: \"二弟\"", shown);
        shown = Type("click RelationshipView/BG/InnerBg/Master/MasterBg", "frames 10", "show").Last();
        Assert.Contains("处找个师傅", shown);
        Assert.Contains("【Old master】", shown);
        Type("click MaskRoot/prefab_msgBox(Clone)/btn_1", "click RelationshipView/BG/Button_Close", "frames 10");
    }

    // A tapped attribute of the role's card shows its description from the data; a tap elsewhere closes it.
    [Fact]
    public void RoleAttributeTipShowsItsDescription()
    {
        string shown = Type("click MainUIView/FacePlate/roleInfo/btn_head", "frames 30", "click RoleInfoView/Attribute/Right/Simple/Grid/25", "frames 10", "show").Last();
        Assert.Contains("RoleInfoAttributeTipsView/Image/Text: \"Strength: raises physical attack.\"", shown);
        Assert.DoesNotContain("view RoleInfoAttributeTipsView", Type("click RoleInfoView/Attribute/Left/RoleName", "frames 10", "show").Last());
        Type("click RoleInfoView/Main/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
    }

    // A packet already emptied opens its detail: who sent it, what was taken, and the largest and smallest shares.
    [Fact]
    public void EmptiedRedPacketShowsItsShares()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        int list = (int)RedPacketView.cur_type;
        Receive(GS2CPackType.RESPONSE_REDUPDATE, new RedPacket { mainTypes = list, sign = 0, red = { new RedPacketBase { dbID = 9, state = 1, sendNum = 3, sumNum = 60, robNum = 2,
            roleName = "Bob", robList = { new RedPacketMinRoleNoTime { name = "Ann", num = 20 }, new RedPacketMinRoleNoTime { name = "Cid", num = 40 } } } } });
        Receive(GS2CPackType.RESPONSE_REDEXCHANGEPACK, role, list, 4, 9);
        string shown = Type("frames 10", "show").Last();
        Assert.Contains("RedPacketDetail/bg/lab_title: \"Bob的红包记录\"", shown);
        Assert.Contains("RedPacketDetail/group_1/lab_have_get: \"已领取:2/3\"", shown);
        Assert.Contains("RedPacketDetail/group_2/first/lab_first_name: \"Cid\"", shown);
        Assert.Contains("RedPacketDetail/group_2/last/lab_cost_last: \"20\"", shown);
        Type("click RedPacketDetail/bg/btn_close", "frames 10");
        Receive(GS2CPackType.RESPONSE_REDEXCHANGEPACK, role, list, 2, 9);
    }

    // A pay ticket the server hands on opens the QR code to scan, titled for paying.
    [Fact]
    public void PayTicketOpensTheQRCode()
    {
        Receive((int)GS2CPackType.RESPONSECMD_SPR_NOTIFYAWARDID, "{\"result_code\":0,\"type\":\"ticket\",\"result\":\"{\\\"type\\\":\\\"pay_pc\\\",\\\"ticket\\\":\\\"abc\\\"}\"}");
        string shown = Type("frames 10", "show").Last();
        Assert.Contains("QRCodeLoginView/bg/title: \"请使用移动端扫码支付\"", shown);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<QRCodeLoginView>().transform.Find("bg/ri_qrcode").GetComponent<UnityEngine.UI.RawImage>().texture);
        Type("click QRCodeLoginView/bg/btn_close", "frames 10");
    }
}

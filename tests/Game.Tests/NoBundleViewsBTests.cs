using System.Linq;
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
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        Receive((GS2CPackType)(int)ServerCode.LaBaFanPai, new TeldeRia.Common.Data.LaPaTrigger { TriggerType = 18, ZoneID = 3 });
        Type("frames 30", "click LabaView/UIRoot/Start");
        Receive((int)ServerCode.LaBaResult, 1, 3, 10, 2, 1, 0, 0);
        Type("frames 200", "click LabaView/UIRoot/Get");
        Receive((int)ServerCode.LaBaGetResult, 1, 3, 2);
        string shown = Type("frames 10", "show").Last();
        Assert.Contains("view LabaTipsView (current)", shown);
        Assert.Contains("LabaTipsView/UINode/buffName: \"Swift wind\"", shown);
        Assert.DoesNotContain("view LabaTipsView", Type("frames 200", "show").Last());

        bool captain = TeldeRia.Client.Kernel.GameSystem.Instance.GetNPCInfo(1610612739) != null;
        Receive(GS2CPackType.NOTIFY_NEWNPC, new TeldeRia.Common.Data.NPCRole { NpcID = 3, MapCode = 2, PosX = 1000, PosY = 1000 });
        Receive(GS2CPackType.NOTIFY_NEWTASK, new TeldeRia.Common.Data.TaskData { DoingTaskID = 104, DbID = 11 });
        shown = Type("frames 5", "click MainUIView/SideBox/Component/Task/Scroll View/Viewport/Content/Cell(Clone)", "frames 60", "show").Last();
        Assert.Contains("view PlayDiceViewNew (current)", shown);
        Type("click PlayDiceViewNew/BtnStart", "frames 40", "click PlayDiceViewNew/BtnStart", "frames 40", "click PlayDiceViewNew/BtnStart", "frames 160");
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, role + ":0:104:0");
        if (!captain)
        {
            Receive((int)GS2CPackType.NOTIFY_DELNPC, 3);
        }
    }
}

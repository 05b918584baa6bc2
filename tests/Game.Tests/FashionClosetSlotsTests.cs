using TeldeRia.Common.Manager;
using Xunit;
using static GameServerTests;

// The fashion view's closet in the shared world.
[Collection(World.Name)]
public class FashionClosetSlotsTests : InTheWorld
{
    public FashionClosetSlotsTests(World world) : base(world)
    {
    }

    // Opened to ask for more slots (the closet's expansion item) with no slot unlocked yet, the closet's locked cell asks
    // for the expansion boxes.
    [Fact]
    public void OpenedForMoreSlotsTheLockedCellAsks()
    {
        ConfigClothes clothes = DataTableManager.Get<ConfigClothes>();
        int unlocked = clothes.s_ClosetUnLock;
        clothes.s_ClosetUnLock = 0;
        try
        {
            DecorateView.IsSetInclosetScrollBottom = true;
            UISystem.Push(new DecorateContext(DecorateState.FashionDress));
            Assert.Contains("HintMsgView/obj_NeedItemBox(Clone)/txt_content: \"解锁需要消耗时装拓展箱子\"", Show("frames 40"));
            Type("click HintMsgView/obj_NeedItemBox(Clone)/btn_1", "frames 10", "click DecorateView/CoinPoint/coinspine(Clone)/Title/Button", "frames 30");
        }
        finally
        {
            clothes.s_ClosetUnLock = unlocked;
        }
    }
}

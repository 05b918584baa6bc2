using Xunit;
using static GameServerTests;

// The first pet's view, in the shared world, opened by the server's reply fed through NetworkEventSystem.
[Collection(World.Name)]
public class FirstPetTests : InTheWorld
{
    public FirstPetTests(World world) : base(world)
    {
    }

    // The first pet (RESPONSE_PET_GAIN, pet 1): its model shows and plays its landing, after which the check button
    // and the tips appear; the check button opens the pets view.
    [Fact]
    public void FirstPetViewShowsItsCheckButtonAfterTheLanding()
    {
        Receive(GS2CPackType.RESPONSE_PET_GAIN, 0, 1);
        string shown = Show("frames 220");
        Assert.Contains("FirstPetView/BtnCheck: button", shown);
        Assert.DoesNotContain("FirstPetView/Tips: hidden", shown);
        Assert.Contains("view NPetMainView (current)", Show("click FirstPetView/BtnCheck", "frames 40"));
        Type("click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
    }
}

using System.Linq;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The monsters that the server adds to the map, as the data's rows make them.
[Collection(World.Name)]
public class MonstersTests : InTheWorld
{
    public MonstersTests(World world) : base(world)
    {
    }

    // The wild boar that the server adds on map 2 where the role stands: no map event moves the role as it comes (the
    // radar's place stays), and the main view's target switch picks it, a fighting monster, with its level and life.
    [Fact]
    public void TheBoarKeepsTheRolesPlaceAndIsTargeted()
    {
        UnityEngine.Vector3 place = TeldeRia.Client.Kernel.GameSystem.Instance.PlayerSelf.transform.position;
        string radar = Radar(Show("frames 5"));
        Receive(GS2CPackType.RESPONSECMD_SPR_SHOWINFO, new MonsterData { RoleID = 902, ExtensionID = 2, LifeV = 500, MaxLifeV = 500, MonsterLevel = 8, PosX = (int)(place.x * 1000), PosY = (int)(place.z * 1000), RoleName = "Wild boar" });
        string shown = Show("frames 30", "click MainUIView/btn_changeTarget", "frames 10");
        Assert.Equal(radar, Radar(shown));
        Assert.Contains("MainUIView/MonsterFaceUI/monsterInfo/txt_name: \"Wild boar\"", shown);
        Assert.Contains("MainUIView/MonsterFaceUI/monsterInfo/txt_hp: \"500/500\"", shown);
        WorldSystem.Instance.ClearTargetCharInfo();
        WorldSystem.Instance.NpcMgr.RemoveNpc(902);
    }

    // The radar's line of the role's place.
    static string Radar(string shown)
    {
        return shown.Split('\n').Single(line => line.Contains("MainUIView/RadarMap/ButtonLine/Pos: "));
    }
}

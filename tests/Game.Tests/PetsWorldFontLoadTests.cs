using System.Collections.Generic;
using System.IO;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameServerTests;

// The role's pets as the server shows them beside it (RESPONSECMD_SPR_SHOWINFO) and takes them away (CMD_SPR_LEAVE), in
// the shared world, the messages fed through NetworkEventSystem.
[Collection(World.Name)]
public class PetsWorldTests : InTheWorld
{
    public PetsWorldTests(World world) : base(world)
    {
    }

    // A wolf pet leaves and its info goes back to the pool; the next wolf pet, which takes it up, keeps the wolf's
    // actions from the monster table.
    [Fact]
    public void APetAfterARecycledOneKeepsItsMonstersActions()
    {
        Pet(5001, new List<int> { 1 });
        Leave(5001);
        Pet(5002, new List<int> { 1 });
        Assert.Equal(new List<int> { 2 }, WorldSystem.Instance.GetRolePetInfo(5002).ActionList);
        Leave(5002);
    }

    // A pet that has learnt no skills (its message holds no skill list) enters the world.
    [Fact]
    public void APetWithNoSkillsEntersTheWorld()
    {
        Pet(5003, null);
        Assert.NotNull(WorldSystem.Instance.GetRolePetInfo(5003));
        Leave(5003);
    }

    // The role's wolf pet (monster 1) comes beside it.
    static void Pet(int id, List<int> skills)
    {
        Receive(GS2CPackType.RESPONSECMD_SPR_SHOWINFO, new MonsterData { ExtensionID = 1, MasterRoleID = GameGlobal.Data.roleData.RoleID, MonsterType = (int)SpriteClass.Pet,
            RoleID = id, PetDBID = 7, RoleName = "Fluffy", LifeV = 300, MaxLifeV = 300, PetSkills = skills });
    }

    // The pet leaves, and the role has no pet of its own any more.
    static void Leave(int id)
    {
        Receive(137, id, 0);
        WorldSystem.Instance.DestroyCharacterById(id);
    }
}

// The fonts of the bubbles over the roles and the views' sprites, loaded from their bundles through the UI manager, in
// the engine stand-in.
[Collection("StandInPlayer")]
public class FontLoadTests
{
    // A font whose bundle doesn't open (the stand-in, as Unity, opens no second AssetBundle over one file) is no font.
    [Fact]
    public void AFontWhoseBundleDoesNotOpenIsNone()
    {
        UiFrameworkTests.BuildUIRoot();
        string file = AssetbundleLoader.Get("font/lv.unity3d").path;
        AssetBundle held = AssetBundle.LoadFromFile(file);
        Assert.Null(UIManager.Instance.LoadUiFont("Font/Lv", new GameObject("bubble")));
        held.Unload(true);
        AssetbundleLoader.ABInf.Get(file).Unload(true);
        StandInPlayer.Reset();
    }

    // A sprite loaded alone again, from the cache, after its first owner went and its atlas's record was released (the
    // atlas stays open: another load holds it), holds the atlas for its new owner.
    [Fact]
    public void ASpriteLoadedAloneAgainHoldsItsAtlas()
    {
        UiFrameworkTests.BuildUIRoot();
        AssetbundleLoader atlas = AssetbundleLoader.Get("atlas/common.unity3d");
        Directory.CreateDirectory(Path.GetDirectoryName(atlas.path));
        File.WriteAllBytes(atlas.path, new byte[0]);
        atlas.AddRefCount();
        var first = new GameObject("icon", typeof(Image));
        UIManager.Instance.LoadSprite(first.GetComponent<Image>(), "common", "btn", false, true);
        Object.Destroy(first);
        StandInPlayer.Frame();
        StandInPlayer.Frame();
        var second = new GameObject("icon", typeof(Image));
        UIManager.Instance.LoadSprite(second.GetComponent<Image>(), "common", "btn", false, true);
        bool held = atlas.UIpersisent;
        Object.Destroy(second);
        StandInPlayer.Frame();
        StandInPlayer.Frame();
        atlas.RemoveRefCount();
        StandInPlayer.Reset();
        Assert.True(held);
    }
}

using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The pet skills' study page, run through the start in the shared world.
[Collection(World.Name)]
public class PetSkillStudyTests : InTheWorld
{
    public PetSkillStudyTests(World world) : base(world)
    {
    }

    // A held book of a divine skill goes to its slot of the study page (the first, empty here): the study asks before it
    // teaches the pet and then leaves for the server.
    [Fact]
    public void AHeldBookIsStudiedIntoItsSlot()
    {
        // The role's pet Fluffy as the pets' tests have the server send it (PetsDungeonsTests).
        List<PetClientData> pets = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (pets == null || !pets.Exists(pet => pet.DbID == 1))
        {
            Receive(GS2CPackType.RESPONSE_PET_LIST, new PetClientData { DbID = 1, PetTemplateID = 1, stage = 1, PetName = "Fluffy", Level = 1, vitality = 5, MaxVitality = 10 });
        }
        Receive(GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9071, roleID = GameGlobal.Data.roleData.RoleID, goodsID = 1909, quality = 1, goodsNum = 1 } });
        string study = "NPetMainView/UIBody/SKMainView/Stady/";
        string shown = Show("click MainUIView/RightIconBox/Box/Pet", "frames 40", "set NPetMainView/UIBody/TabSet/Btn_JN true", "frames 30", "click NPetMainView/UIBody/SKMainView/showpanel/Button_LX_btn", "frames 10");
        Assert.Contains(study + "skill/Text_ScillConcent: \"Strikes every enemy around the pet with thunder.\"", shown);
        Assert.Contains(study + "costskill/Text_SkillName: \"Thunder roar book\"", shown);
        shown = Show("click " + study + "Button_Studybtn", "frames 10");
        Assert.Contains("MaskRoot/prefab_msgBox(Clone)/txt_content: \"您的宠物【Fluffy】将学习<color=#B47BF4FF>【Thunder roar】</color>，是否确定？\"", shown);
        Type("click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 10");
        Requested("2290: 1 | 1909");

        Type("click " + study + "Button_Close", "frames 10", "click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
        Receive(GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9071, 0, 0, 0, 0, 0);
    }
}

/*
 * Keeps the client-side pet state for the logged-in role and turns config-table rows into values
 * and display strings for the pet UI. Server records sit in the session's PetClientList.
 * RefreshClientRolePetList wraps each record in a RolePetData, keyed by DbID in ClientRolePetList,
 * and fills its stats from the pet type and level tables. CurrentActionPet points at the entry the
 * UI is acting on. Response handlers and update methods write new PetClientData into both the
 * cache and the session list, then publish LogicEvnetSystem events for the UI. Several static
 * fields cache config values lazily, using a -1 or null sentinel; methods given no pet argument
 * read CurrentActionPet, so it must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Common.EvnetSystem;

public static class PetManager
{
    /// <summary>
    /// Integer values are the keys of ConfigPetFuncOpen.PetFunMgr, which IsFunOpen looks up.
    /// isSkillOpen casts the plain ints 9 to 14 back to this enum, so those values must stay
    /// contiguous.
    /// </summary>
    public enum PetFunc : int
    {
        RongHe = 1,//融合
        ShengYu = 2,//生育
        JiNeng = 3,//技能
        XiLian = 4,//洗炼
        WuXing = 5,//悟性
        XiuWei = 6,//修为
        ShenJiQunGong = 7,//神机群攻
        ShenJiFuZhu = 8,//神机辅主
        ShenJiPuTong1 = 9,//神机普通
        ShenJiPuTong2 = 10,
        ShenJiPuTong3 = 11,
        ShenJiPuTong4 = 12,
        ShenJiPuTong5 = 13,
        ShenJiPuTong6 = 14,
        ZhuZhan = 15, // 助战
    }

    public enum PetSkillType : int
    {
        ActiveSkill   = 837,
        PassivelSkill = 838,
        GroupSkill    = 839,
        MagicalSkill  = 840,
    }

    /// <summary>
    /// Stays null until GetPetSkillBonus fills it, and that null is the method's only guard against
    /// re-reading the config.
    /// </summary>
    public static float[] PetSkillopenEffect;

    /// <summary>
    /// Unparents and deactivates the pet object before destroying it immediately. The GameObject
    /// must not be used by the caller after this returns.
    /// </summary>
    public static void RecoveryPets(UnityEngine.GameObject pet)
    {
        pet.transform.parent = null;
        pet.SetActive(false);
        NKPaintedAvatar aa = pet.GetComponent<NKPaintedAvatar>();
        if (aa != null)
        {
            UnityEngine.Object.DestroyImmediate(pet);
        }
        else
        {
            UnityEngine.Object.DestroyImmediate(pet);
        }
    }

    /// <summary>
    /// The pet the pet UI is operating on. UpdateCurrentActionRolePetData points it at the
    /// ClientRolePetList entry, so it and the cache usually share one RolePetData. Many methods
    /// dereference it without a null check.
    /// </summary>
    public static RolePetData CurrentActionPet = null;

    /// <summary>
    /// Cache of every owned pet keyed by PetClientData.DbID, rebuilt from the session list by
    /// RefreshClientRolePetList. The resort method replaces this instance, so code holding an older
    /// reference will not see later changes.
    /// </summary>
    public static Dictionary<int, RolePetData> ClientRolePetList = new Dictionary<int, RolePetData>();
    private static Dictionary<int, SkillLogicData> skillLogicDataList = new Dictionary<int, SkillLogicData>();

    public static bool AcceptSpringInvite = false;
    public static FetationInviteRespData SpringParternerData = null;

    /// <summary>
    /// Clears the cache before the null checks, so an empty or missing session list leaves it empty
    /// rather than stale. The check looks at GameGlobal.Data.roleData, but the list is read from
    /// CurrentSession.roleData.
    /// </summary>
    public static void RefreshClientRolePetList()
    {
        PetManager.ClientRolePetList.Clear();
        if ((GameGlobal.Data.roleData == null) || (GameGlobal.Data.CurrentSession.roleData.PetClientList == null))
            return;

        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;

        foreach(var petInfo in petList)
        {
            RolePetData rp = new RolePetData();
            
            // Pet type rows are keyed "template/stage"; for example, template 1001 at stage 2
            // gives "1001/2". A pet whose key has no row cannot be cached.
            string key = petInfo.PetTemplateID.ToString() + "/" + petInfo.stage.ToString();
            PetTypeConfig ptc = new PetTypeConfig();
            ptc = DataTableManager.Get<ConfigPetType>().PetTypeMgr[key];

            // The RolePetData holds the session's own PetClientData object, not a copy, so later
            // edits through either list are seen by both.
            rp.ClientPetData = petInfo;

            rp.AttackType = ptc.AttackType;
            rp.PetCharacterType = ptc.PetAttrType;
            rp.PetCanBeInvitedLevel = ptc.CarryLev;
            rp.PetMaxLife = ptc.Life;
            rp.PetMaxHuoli = petInfo.MaxVitality;
            rp.PetIcon = ptc.PetIcon;
            // Upgrade exp and vitality cost come from the level table keyed by level and
            // MythicalType; the stage only selects the column.
            rp.PetUpgradeExp = PetManager.GetPetUpgradeNeedExp(petInfo.Level, petInfo.MythicalType, petInfo.stage);
            rp.PetUpgradeHuoli = PetManager.GetPetUpgradeCostHuoliValue(petInfo.Level, petInfo.MythicalType, petInfo.stage);
            rp.Gender = petInfo.gender;
            // Non-positive ids are removed in place from the shared LockSkills list, which also
            // changes the session's record.
            if (rp.ClientPetData.LockSkills != null)
                rp.ClientPetData.LockSkills.RemoveAll(item => item <= 0);

            // Dictionary.Add throws if two session records share a DbID.
            PetManager.ClientRolePetList.Add(petInfo.DbID, rp);
        }
        PetManager.resortCurrentPetList();

        // Marks the cache as built, so openPetSillPanel skips its own rebuild.
        isInit = true;
    }

    /// <summary>
    /// Rebuilds the map by inserting entries in ascending DbID order. getPetSkillLev takes the
    /// first matching pet in enumeration order, so this order decides which pet it returns.
    /// </summary>
    public static void resortCurrentPetList()
    {
        ClientRolePetList = ClientRolePetList.OrderBy(p => p.Key).ToDictionary(o => o.Key, o => o.Value);
    }

    /// <summary>
    /// Runs at most once per session because of the null check on PetSkillopenEffect.
    /// PetSkilllevelEffect becomes 0 if its parameter does not parse.
    /// </summary>
    public static void GetPetSkillBonus()
    {
        if (PetManager.PetSkillopenEffect != null)
            return;
        float.TryParse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetSkilllevelEffect"), out PetManager.PetSkilllevelEffect);
        // The parameter is a comma list with one float per entry. For example, "0.1,0.25" gives
        // [0.1, 0.25]; an entry that does not parse becomes 0.
        string[] effectValues = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetSkillopenEffect").Split(',');
        int len = effectValues.Length;
        PetManager.PetSkillopenEffect = new float[len];
        for(int i = 0; i < len; i++)
        {
            float.TryParse(effectValues[i], out PetManager.PetSkillopenEffect[i]);
        }
    }

    /// <summary>
    /// An empty tips string shows the default release hint; any other text is localized and shown
    /// instead. After the hint, the session record matching CurrentActionPet is removed.
    /// ClientRolePetList is not touched here.
    /// </summary>
    public static void DropCurrentPet(string tips)
    {
        if(tips == string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang("放生成功"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang(tips));
        }
        
        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        foreach (var petData in petList)
        {
            if(petData.DbID == PetManager.CurrentActionPet.ClientPetData.DbID)
            {
                petList.Remove(petData);
                // The break has to follow Remove, because continuing the foreach after changing
                // the list would make the enumerator throw.
                break;
            }
        }
    }

    /// <summary>
    /// Maps 0 and 1 to their localized attack labels; any other value returns an empty string.
    /// </summary>
    public static string GetCurrentPetAttackTypeValue(int attacktype)
    {
        string attackstr = string.Empty;
        if(attacktype == 0)
        {
            attackstr = GameGlobal.GetLang("物理攻击");
        }else if(attacktype == 1)
        {
            attackstr = GameGlobal.GetLang("魔法攻击");
        }
        return attackstr;
    }

    /// <summary>
    /// Formats the attack range as "min-max"; for example, MinAttack 120 and MaxAttack 180 give
    /// "120-180".
    /// </summary>
    public static string GetCurrentPetAttackValue( RolePetData pet)
    {
        string attackvalue = string.Empty;
        attackvalue = pet.ClientPetData.MinAttack.ToString() + "-" + pet.ClientPetData.MaxAttack.ToString();
        return attackvalue;
    }

    /// <summary>
    /// Maps type ids 1 to 6 to localized labels; anything else returns an empty string.
    /// </summary>
    public static string GetCurrentPetTypeValue(int type)
    {
        string typevalue = string.Empty;
        switch(type)
        {
            case 1:
                typevalue = GameGlobal.GetLang("力量型");
                break;
            case 2:
                typevalue = GameGlobal.GetLang("敏捷力量型");
                break;
            case 3:
                typevalue = GameGlobal.GetLang("体力力量型");
                break;
            case 4:
                typevalue = GameGlobal.GetLang("智力型");
                break;
            case 5:
                typevalue = GameGlobal.GetLang("敏捷智力型");
                break;
            case 6:
                typevalue = GameGlobal.GetLang("体力智力型");
                break;
            default:
                break;
        }
        return typevalue;
    }

    /// <summary>
    /// Builds a PetClientData from a battle MonsterData. As a side effect it stores the monster's
    /// PetDBID in the static TemplePetid. ExtensionID is used as both the model id and the template
    /// id.
    /// </summary>
    public static PetClientData SetMonsterTypeToPet(MonsterData monster)
    {
        PetClientData rp = new PetClientData();

        rp.DbID = monster.PetDBID;
        TemplePetid = monster.PetDBID;
        rp.ModelID = monster.ExtensionID;
        rp.PetTemplateID = monster.ExtensionID;
        rp.PetName = monster.RoleName;
        rp.gender = monster.RoleSex;
        rp.Level = monster.MonsterLevel;
        rp.lifetime = (int)monster.LifeV;
        rp.MaxHP = (int)monster.MaxLifeV;
        rp.quality = monster.petQuality;
        return rp;
    }


    /// <summary>
    /// Maps each skill-book goods id to its GoodNode. It is filled only by GetPetSkill, so
    /// GetPetGoodNode returns null until that has run.
    /// </summary>
    public static Dictionary<int, GoodNode> PetGoodNodesDict = new Dictionary<int, GoodNode>();
    /// <summary>
    /// Stays null until GetPetSkill fills it. Like PetGoodNodesDict, it holds one GoodNode per
    /// skill row that passed the filter.
    /// </summary>
    public static GoodNode[] PetSkillData { get; set; }

    /// <summary>
    /// Filled once; a non-null PetSkillData makes later calls return immediately.
    /// </summary>
    public static void GetPetSkill()
    {
        if (PetSkillData != null)
            return;

        List<GoodNode> PetSkillList = new List<GoodNode>();
        GoodNode good = null;
        foreach (var item in DataTableManager.Get<ConfigPetSkillData>().petSkillDict)
        {
            // Only skill rows whose CostItem has more than one element are used, and element 0 is
            // the goods id looked up. Rows with zero or one element are skipped.
            if (item.Value.CostItem.Length > 1)
            {
                good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(item.Value.CostItem[0]);
                // A goods id missing from ConfigGoods is logged and skipped, so it is absent from
                // both collections.
                if (good == null)
                {
                    NKDebugTool.LogError("技能书不存在" + item.Value.CostItem[0]);
                    continue;
                }
                PetSkillList.Add(good);
                // When two skills share a book, the list holds it twice but the dictionary keeps a
                // single entry.
                PetGoodNodesDict[good.ID] = good;
            }

        }
        PetSkillData = PetSkillList.ToArray();
    }

    /// <summary>
    /// Plain lookup in PetGoodNodesDict; returns null on a miss.
    /// </summary>
    public static GoodNode GetPetGoodNode(int petGoodID)
    {
        GoodNode good = null;
        if (PetGoodNodesDict.TryGetValue(petGoodID, out good))
        {
            return good;
        }
        else
        {
            return null;
        }

    }


    /// <summary>
    /// Linear search of the session list by DbID. Returns null when the list is null or no record
    /// matches.
    /// </summary>
    public static PetClientData GetcurrentpetData(int petid)
    {
        if (GameGlobal.Data.CurrentSession.roleData.PetClientList == null)
            return null;

        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        foreach(var item in petList)
        {
            if(item.DbID == petid)
            {
                return item;
            }
        }
        return null;
    }


    /// <summary>
    /// Has two paths. An update for a pet other than the current one refreshes that pet's cache
    /// entry and returns, leaving CurrentActionPet unchanged. Otherwise the entry is refreshed and
    /// CurrentActionPet is pointed at it. For example, with current pet 12, an update for 15 takes
    /// the first path and an update for 12 takes the second. With no current pet, currentDbID is 0,
    /// so a record with DbID 0 takes the second path.
    /// </summary>
    public static void UpdateCurrentActionRolePetData(PetClientData newPetData)
    {
        int currentDbID = 0;
        if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData != null)
            currentDbID = PetManager.CurrentActionPet.ClientPetData.DbID;

        if(newPetData != null && newPetData.DbID != currentDbID)
        {
            if(PetManager.ClientRolePetList != null && PetManager.ClientRolePetList.ContainsKey(newPetData.DbID))
            {
                PetManager.ClientRolePetList[newPetData.DbID].ClientPetData = newPetData;

                string key = newPetData.PetTemplateID.ToString() + "/" + newPetData.stage.ToString();
                PetTypeConfig ptc = new PetTypeConfig();
                ptc = DataTableManager.Get<ConfigPetType>().PetTypeMgr[key];

                PetManager.ClientRolePetList[newPetData.DbID].AttackType = ptc.AttackType;
                PetManager.ClientRolePetList[newPetData.DbID].PetCharacterType = ptc.PetAttrType;
                PetManager.ClientRolePetList[newPetData.DbID].PetCanBeInvitedLevel = ptc.CarryLev;
                PetManager.ClientRolePetList[newPetData.DbID].PetMaxLife = ptc.Life;
                PetManager.ClientRolePetList[newPetData.DbID].PetMaxHuoli = newPetData.MaxVitality;
                PetManager.ClientRolePetList[newPetData.DbID].PetIcon = ptc.PetIcon;
                PetManager.ClientRolePetList[newPetData.DbID].PetUpgradeExp = PetManager.GetPetUpgradeNeedExp(newPetData.Level, newPetData.MythicalType, newPetData.stage);
                PetManager.ClientRolePetList[newPetData.DbID].PetUpgradeHuoli = PetManager.GetPetUpgradeCostHuoliValue(newPetData.Level, newPetData.MythicalType, newPetData.stage);

            }
            // Returns even when the DbID is not cached, so an unknown pet never reaches the second
            // block.
            return;
        }

        if (PetManager.ClientRolePetList != null && PetManager.ClientRolePetList.ContainsKey(newPetData.DbID))
        { 
            PetManager.ClientRolePetList[newPetData.DbID].ClientPetData = newPetData;
            string key = newPetData.PetTemplateID.ToString() + "/" + newPetData.stage.ToString();
            PetTypeConfig ptc = new PetTypeConfig();
            ptc = DataTableManager.Get<ConfigPetType>().PetTypeMgr[key];

            PetManager.ClientRolePetList[newPetData.DbID].AttackType = ptc.AttackType;
            PetManager.ClientRolePetList[newPetData.DbID].PetCharacterType = ptc.PetAttrType;
            PetManager.ClientRolePetList[newPetData.DbID].PetCanBeInvitedLevel = ptc.CarryLev;
            PetManager.ClientRolePetList[newPetData.DbID].PetMaxLife = ptc.Life;
            PetManager.ClientRolePetList[newPetData.DbID].PetMaxHuoli = newPetData.MaxVitality;
            PetManager.ClientRolePetList[newPetData.DbID].PetIcon = ptc.PetIcon;
            PetManager.ClientRolePetList[newPetData.DbID].PetUpgradeExp = PetManager.GetPetUpgradeNeedExp(newPetData.Level, newPetData.MythicalType, newPetData.stage);
            PetManager.ClientRolePetList[newPetData.DbID].PetUpgradeHuoli = PetManager.GetPetUpgradeCostHuoliValue(newPetData.Level, newPetData.MythicalType, newPetData.stage);

            // Re-points the current pet at the cache entry, so the two share one object from here
            // on.
            PetManager.CurrentActionPet = PetManager.ClientRolePetList[newPetData.DbID];
        }
    }

    /// <summary>
    /// Pushes CurrentActionPet's name into the cache and into the session record with the same
    /// DbID. The cache indexer requires that DbID to be present in ClientRolePetList.
    /// </summary>
    public static void UpdateCurrentActionPetName()
    {
        PetManager.ClientRolePetList[PetManager.CurrentActionPet.ClientPetData.DbID].ClientPetData.PetName = PetManager.CurrentActionPet.ClientPetData.PetName;
        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (petList == null)
            return;

        foreach(var item in petList)
        {
            if(item.DbID == PetManager.CurrentActionPet.ClientPetData.DbID)
            {
                item.PetName = PetManager.CurrentActionPet.ClientPetData.PetName;
                break;
            }
        }
    }

    /// <summary>
    /// The type selects the stat overwritten with value: 0 is exp, 1 vitality, 2 lifetime and 3
    /// strength. addvalue is the new value minus the old one; for example, exp going from 300 to
    /// 450 gives 150. This method reads GameGlobal.Data.roleData, while most others read
    /// CurrentSession.roleData. Any other type changes nothing and leaves addvalue at 0.
    /// </summary>
    public static void UpdateCurrentActionPetRelativeData(int id, int type,int value)
    {
        if (GameGlobal.Data.roleData == null)
            return;
        long addvalue = 0;
        List<PetClientData> petList = GameGlobal.Data.roleData.PetClientList;
        if (petList == null)
            return;
        foreach (var item in petList)
        {
            if (item.DbID == id)
            {
                if (type == 0)
                {
                    addvalue = value - item.exp;
                    item.exp = value;
                }
                else if (type == 1)
                {
                    addvalue = value - item.vitality;
                    item.vitality = value;
                }
                else if (type == 2)
                {
                    addvalue = value - item.lifetime;
                    item.lifetime = value;
                    // Only a drop in lifetime publishes the countdown event, which carries the pet
                    // id.
                    if (addvalue < 0)
                        LogicEvnetSystem.Publish(LogicEventType.EVE_PetCountDown, id);
                }
                else if (type == 3)
                {
                    addvalue = value - item.strength;
                    item.strength = value;
                }
                // Reassigns the same record object into the cache and the current pet, so both
                // point at the updated data.
                if (PetManager.ClientRolePetList.ContainsKey(id))
                {
                    PetManager.ClientRolePetList[id].ClientPetData = item;
                }

                if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData.DbID == id)
                {
                    PetManager.CurrentActionPet.ClientPetData = item;
                }

                break;
            }
        }

        if (PetManager.CurrentActionPet == null || PetManager.CurrentActionPet.ClientPetData == null)
            return;

        // The hint prefix uses the current action pet's name, not the name of pet id. Each type
        // publishes its UI event whenever a current pet exists.
        string extratext = "【" + GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName) + "】";
        string extratext1 = string.Empty;
        if (type == 0)
        {
            extratext1 = string.Format(GameGlobal.GetLang("经验增加{0}点"), addvalue);
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateRolePetExpData, LogicEventName.GROUP_UI);
        }
        else if (type == 1)
        {
            // A vitality change gets hint text only when it rises. For a fall, extratext1 stays
            // empty, and the hint is skipped anyway because addvalue is not positive.
            if (addvalue > 0)
            {
                extratext1 = string.Format(GameGlobal.GetLang("活力增加{0}点"), addvalue);
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateRolePetHuoliData, LogicEventName.GROUP_UI);
        }
        else if (type == 2)
        {
            extratext1 = string.Format(GameGlobal.GetLang("寿命增加{0}点"), addvalue);
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateRolePetLifeData, LogicEventName.GROUP_UI);
            // When lifetime reaches exactly 0, the pet's station is sent to the server with
            // PetFighting as the station value.
            if (value == 0)
            {
                GameNetworkManager.SetCurrentPetStation(id, (int)PetInFormationType.PetFighting);
            }
        }
        else if (type == 3)
        {
            extratext1 = string.Format(GameGlobal.GetLang("体力增加{0}点"), addvalue);
            LogicEvnetSystem.Publish(LogicEventName.EVE_UpdateRolePetStrengthData, LogicEventName.GROUP_UI);
        }

        extratext1 = extratext + extratext1;
        // CurrentPetItemClickType starts at -4, so nothing here fires until the UI sets it to the
        // type being updated. The hint needs a positive change as well; for example, exp 450 to
        // 400 fires the done event with no hint.
        if (PetManager.CurrentPetItemClickType == type)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_PetItemClickActionDone, LogicEventName.GROUP_UI);
            if(addvalue > 0)
                HintMsgView.Hint(extratext1);
        }
    }

    /// <summary>
    /// Skill detail rows are keyed "skill/level"; for example, skill 301 at level 2 reads "301/2".
    /// </summary>
    public static RolePetSkillConfig GetCurrentRolePetSkillDetailData(int skillid, int skilllevel)
    {
        string key = skillid.ToString() + "/" + skilllevel.ToString();
        RolePetSkillConfig rpsc = ConfigRolePet.RolePetSkillDetailDataMgr[key];
        return rpsc;
    }


    /// <summary>
    /// petDbId -1 means the current action pet. PetFighting writes PetDbID and PetStanding writes
    /// ReadyBattlePetID. Type 0 clears whichever slot holds the pet, checking the fighting slot
    /// first, and clears only one slot per call. Other types change nothing.
    /// </summary>
    public static void SetCurrentPetSatation(int type ,int petDbId = -1)
    {
        int currentid = (petDbId != -1) ? petDbId : CurrentActionPet.ClientPetData.DbID;
        if (type == (int)PetInFormationType.PetFighting)
        {
            GameGlobal.Data.CurrentSession.roleData.PetDbID = currentid;
        }
        else if (type == (int)PetInFormationType.PetStanding)
        {
            GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID = currentid;
        }
        else if (type == 0)
        {
            if(GameGlobal.Data.CurrentSession.roleData.PetDbID == currentid)
            {
                // A cleared slot stores the numeric value of PetResting rather than a pet id.
                GameGlobal.Data.CurrentSession.roleData.PetDbID = (int)PetInFormationType.PetResting;
            }else if(GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID == currentid)
            {
                GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID = (int)PetInFormationType.PetResting;
            }
        }
    }

    /// <summary>
    /// A station of 0 turns the selected item's spring display off; any other value turns it on.
    /// The flag is written to the current pet (when it matches), the cache entry and the session
    /// record. CurrentActionPet and CurrentSelectPetItem must be non-null, and petDbID must be
    /// cached.
    /// </summary>
    public static void SetCurrentPetSpringStation(int station, int petDbID)
    {
        if(PetManager.CurrentActionPet.ClientPetData.DbID == petDbID)
        {
            if (station == 0)
            {
                PetManager.CurrentSelectPetItem.SetCurrentPetSpringStation(false);
            }
            else
            {
                PetManager.CurrentSelectPetItem.SetCurrentPetSpringStation(true);
            }
            PetManager.CurrentActionPet.ClientPetData.IsInFetation = station;
        }

        // The cache is updated before the session-list null check, so it changes even when the
        // session list is missing.
        PetManager.ClientRolePetList[petDbID].ClientPetData.IsInFetation = station;
        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (petList == null)
            return;
        foreach (var item in petList)
        {
            if (item.DbID == petDbID)
            {
                item.IsInFetation = station;
                break;
            }
        }
    }

    /// <summary>
    /// Returns three ints in a fixed order: cost skill id, cost count, then the tili value. Callers
    /// read them by position 0, 1 and 2.
    /// </summary>
    public static List<int> GetCurrentSkillUpgradeCostData(int skillid, int skilllevel)
    {
        List<int> costdata = new List<int>();

        string key = skillid.ToString() + "/" + skilllevel.ToString();
        costdata.Add(ConfigRolePet.RolePetSkillDetailDataMgr[key].UpgradeCostSkillid);
        costdata.Add(ConfigRolePet.RolePetSkillDetailDataMgr[key].UpgradeCostSkillNum);
        costdata.Add(ConfigRolePet.RolePetSkillDetailDataMgr[key].UpgradeCostTiliValue);

        return costdata;
    }

    /// <summary>
    /// Same three-slot layout as the upgrade cost, taken from the learn columns of the same row.
    /// </summary>
    public static List<int> GetCurrentSkillLearnCostData(int skillid, int skilllevel)
    {
        List<int> costdata = new List<int>();

        string key = skillid.ToString() + "/" + skilllevel.ToString();
        costdata.Add(ConfigRolePet.RolePetSkillDetailDataMgr[key].LearnCostSkillID);
        costdata.Add(ConfigRolePet.RolePetSkillDetailDataMgr[key].LearnCostSkillNum);
        costdata.Add(ConfigRolePet.RolePetSkillDetailDataMgr[key].LearnCostTiliValue);

        return costdata;
    }

    /// <summary>
    /// Returns true for every skill id.
    /// </summary>
    public static bool JudegeCurrentSkillBeLearned(int skillid)
    {
        return true;
    }

    /// <summary>
    /// Quality 0 to 5 map to rising rank icons. Any other value, including negatives, falls back to
    /// the highest rank icon.
    /// </summary>
    public static string GetPetQualityIconName(int quality)
    {
        switch(quality)
        {
            case 0:
                return "NIcon_RankC";
            case 1:
                return "NIcon_RankB";
            case 2:
                return "NIcon_RankA";
            case 3:
                return "NIcon_RankS";
            case 4:
                return "NIcon_RankSS";
            case 5:
                return "NIcon_RankSSR";
            default:
                return "NIcon_RankSSR";
        }
    }

    /// <summary>
    /// 0 selects one icon and every other value selects the second.
    /// </summary>
    public static string GetPetSexIconName(int sexindex)
    {
        if (sexindex == 0)
            return "NBg_nan";
        return "NBg_nv";
    }

    /// <summary>
    /// Types 1 to 5 have their own labels; every other value gets the fallback label.
    /// </summary>
    public static string GetPetCharacterDest(int type)
    {
        switch (type)
        {
            case 1:
                return GameGlobal.GetLang("英勇性格");
            case 2:
                return GameGlobal.GetLang("聪慧性格");
            case 3:
                return GameGlobal.GetLang("谨慎性格");
            case 4:
                return GameGlobal.GetLang("忠心性格");
            case 5:
                return GameGlobal.GetLang("倔强性格");
            default:
                return GameGlobal.GetLang("你管我什么性格");
        }
    }

    public static string GetPetPinJieInfo(int pinjie)
    {
        switch(pinjie)
        {
            case 1:
                return GameGlobal.GetLang("一阶");
            case 2:
                return GameGlobal.GetLang("二阶");
            case 3:
                return GameGlobal.GetLang("三阶");
            case 4:
                return GameGlobal.GetLang("四阶");
            default:
                return GameGlobal.GetLang(string.Empty);
        }
    }

    /// <summary>
    /// Vitality rows use a three-part key "id/level/stage", such as "1001/30/2". A missing row
    /// returns 444 instead of throwing.
    /// </summary>
    public static int GetPetCurrentWholeHuoli(int id, int level, int pinjie)
    {
        int whlehuoliValue = 0;
        string key = id.ToString() + "/" + level.ToString() + "/" +pinjie.ToString();
        if (!DataTableManager.Get<ConfigPetVitality>().PetVitalityMgr.ContainsKey(key))
            return 444;
        PetVitalityConfig pvc = DataTableManager.Get<ConfigPetVitality>().PetVitalityMgr[key];

        whlehuoliValue = pvc.Vitality;
        return whlehuoliValue;
    }

    /// <summary>
    /// The level table uses an underscore key "level_type", unlike the slash keys used elsewhere;
    /// for example, level 30 with MythicalType 1 gives "30_1". The stage selects one of four exp
    /// columns, and any other stage returns 0. A missing row returns 444.
    /// </summary>
    public static long GetPetUpgradeNeedExp(int level, int type, int pinjie)
    {
        long updatexp = 0;
        string key = level.ToString() + "_" + type.ToString();
        if (!DataTableManager.Get<ConfigPetLevelUp>().PetLevelMgr.ContainsKey(key))
            return 444;
        PetLevelConfig plc = DataTableManager.Get<ConfigPetLevelUp>().PetLevelMgr[key];
        if(pinjie == (int)PetPinJie.LianShenQi)
        {
            updatexp = plc.Stage1Exp;
        }else if(pinjie == (int)PetPinJie.JinYinZhang)
        {
            updatexp = plc.Stage2Exp;
        }else if(pinjie == (int)PetPinJie.YueYaChuan)
        {
            updatexp = plc.Stage3Exp;
        }
        else if (pinjie == (int)PetPinJie.QinJianBa)
        {
            updatexp = plc.Stage4Exp;
        }
        return updatexp;
    }

    /// <summary>
    /// Uses the same "level_type" row and stage-to-column choice as GetPetUpgradeNeedExp, but reads
    /// the Consti columns. The same 444 and 0 results apply.
    /// </summary>
    public static int GetPetUpgradeCostHuoliValue(int level, int type, int pinjie)
    {
        int updatehuoli = 0;
        string key = level.ToString() + "_" + type.ToString();
        if (!DataTableManager.Get<ConfigPetLevelUp>().PetLevelMgr.ContainsKey(key))
            return 444;
        PetLevelConfig plc = DataTableManager.Get<ConfigPetLevelUp>().PetLevelMgr[key];
        if (pinjie == (int)PetPinJie.LianShenQi)
        {
            updatehuoli = plc.Stage1Consti;
        }
        else if (pinjie == (int)PetPinJie.JinYinZhang)
        {
            updatehuoli = plc.Stage2Consti;
        }
        else if (pinjie == (int)PetPinJie.YueYaChuan)
        {
            updatehuoli = plc.Stage3Consti;
        }
        else if (pinjie == (int)PetPinJie.QinJianBa)
        {
            updatehuoli = plc.Stage4Consti;
        }
        return updatehuoli;
    }

    /// <summary>
    /// Turns growth into a fraction of the type's MaxGrowth, rounded to two decimals, and finds the
    /// title row whose inclusive [MinValue, MaxValue] range contains it. For example, 1150 with
    /// MaxGrowth 1500 gives 0.7666, which rounds to 0.77.
    /// </summary>
    public static string GetCurrentPetGrownthType(int petid, float grownValue, int stage = 0)
    {
        string growthPetTypeValue = string.Empty;
        string typekey = petid.ToString() + "/" + stage.ToString();

        float typegrowthvalue = grownValue / (float)DataTableManager.Get<ConfigPetType>().PetTypeMgr[typekey].MaxGrowth;
        double value = Math.Round(typegrowthvalue, 2);
        // The rounded double goes back to a float through its string form before being compared
        // with the table ranges.
        typegrowthvalue = float.Parse(value.ToString());

        int findindex = 0;
        float maxvalue = 0;
        float minivalue = 1.0f;
        int miniindex = 0;
        bool found = false;
        // Get<ConfigPetTitle>() is called only for its side effect and its result is discarded.
        // The loop then reads ConfigRolePet.PetTitleMgr directly, so that table must be filled by
        // this point.
        if(ConfigRolePet.PetTitleMgr == null || ConfigRolePet.PetTitleMgr.Count <= 0)
        {
            DataTableManager.Get<ConfigPetTitle>();
        }
        foreach (var item in ConfigRolePet.PetTitleMgr.Keys)
        {
            PetTitleConfig cell = ConfigRolePet.PetTitleMgr[item];
            float minVaule = cell.MinValue;
            float maxVaule = cell.MaxValue;
            // The loop has no break, so if ranges overlap, the last matching row in key order
            // wins.
            if (typegrowthvalue >= minVaule && typegrowthvalue <= maxVaule)
            {
                found = true;
                growthPetTypeValue = GameGlobal.GetLang(cell.Title);
            }

            // minivalue starts at 1.0, so only minimums below 1.0 are tracked. maxvalue starts at
            // 0, so only positive maximums are tracked.
            if (minVaule < minivalue)
            {
                miniindex = item;
                minivalue = minVaule;
            }

            if (maxVaule > maxvalue)
            {
                findindex = item;
                maxvalue = maxVaule;
            }
        }

        // Values below every range get the lowest row's title and values above every range get the
        // highest. A value in a gap between ranges returns an empty string. These fallback titles
        // are taken unlocalized.
        if (!found)
        {
            if(minivalue > typegrowthvalue)
            {
                growthPetTypeValue = ConfigRolePet.PetTitleMgr[miniindex].Title;
            }else if(maxvalue < typegrowthvalue)
            {
                growthPetTypeValue = ConfigRolePet.PetTitleMgr[findindex].Title;
            }
        }

        return growthPetTypeValue;
    }

    /// <summary>
    /// Reads the parameter for the next grid to buy; for example, with 2 grids bought it reads
    /// "AddGrid3NeedItem". It parses the second comma field as the cost, so "2001,5" gives 5. Index
    /// 0 is the field GetAddGridItemId reads.
    /// </summary>
    public static int GetAddCurrentPetGridCostValue()
    {
        int currentGridnum = GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum;
        int costValue = 0;
        string basekey = "AddGrid{0}NeedItem";
        string key = string.Format(basekey, currentGridnum + 1);
        string value = DataTableManager.Get<ConfigSystemParams>().Dict[key].Value;
        string[] costArray = value.Split(',');
        costValue = int.Parse(costArray[1]);
        return costValue;
    }

    /// <summary>
    /// Stage 1 returns an empty string. Other stages read "PetStage{n}AddAptPer", append "%", and
    /// wrap the result in a colour tag after three spaces; for example, stage 3 with value "10"
    /// gives "   &lt;color=#71D3AAFF&gt;10%&lt;/Color&gt;".
    /// </summary>
    public static string GetCurrentPetStageExtratData(int stage)
    {
        int currentGridnum = GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum;
        string extratext = string.Empty;
        string basekey = "PetStage{0}AddAptPer";
        if (stage != 1)
        {
            extratext = DataTableManager.Get<ConfigSystemParams>().Dict[string.Format(basekey, stage)].Value;
            extratext =  "   " + string.Format("<color=#71D3AAFF>{0}</Color>", extratext + "%");
        }

        return extratext;
    }

    /// <summary>
    /// A useStage of 0 returns a dash at once. Otherwise the first probability entry whose id
    /// equals useStage is looked up with its percentage. If the config is null the loop continues
    /// to later entries, and the dash is returned when none yield a config.
    /// </summary>
    public static string GetEggProStrFromPet(List<PetProbData> probData,int useStage)
    {
        if (useStage == 0)
        {
            return "<color=#71D3AAFF>-</color>";
        }

        for (int i = 0; i < probData.Count; ++i)
        {
            if (probData[i].id == useStage)
            {
                PetEggProbabilityConfig petConfig = ConfigRolePet.GetEggProbabilityConfigFromPet(useStage, probData[i].petcent);
                if (petConfig != null)
                {
                    if (petConfig.Display.Length >= 2)
                    {
                        return string.Format("<color=#{0}>{1}</color>", petConfig.TextColor, GameGlobal.GetLang(petConfig.Display));
                    }
                    else if (petConfig.Display == "-")
                    {
                        return string.Format("<color=#{0}>{1}</color>", petConfig.TextColor, GameGlobal.GetLang(petConfig.Display));
                    }
                    else
                    {
                        return string.Format("<color=#{0}>{1}</color>", petConfig.TextColor, GameGlobal.GetLang(petConfig.Display));
                    }
                }
            }
        }
        return "<color=#71D3AAFF>-</color>";
    }

    /// <summary>
    /// Stage 1 adds the percentages of entries with id 1 or 3, and stage 2 those with id 2 or 4.
    /// For example, entries {1:30, 3:20, 2:50} give 50 for stage 1. Any other stage, or a zero
    /// total, skips the lookup and returns the dash.
    /// </summary>
    public static string GetPetProStrFromEgg(List<PetProbData> probData,int stage)
    {
        int probability = 0;
        switch (stage)
        {
            case 1:
                {
                    for (int i = 0; i < probData.Count; ++i)
                    {
                        if (probData[i].id == 1 || probData[i].id == 3)
                        {
                            probability += probData[i].petcent;
                        }
                    }
                }
                break;
            case 2:
                {
                    for (int i = 0; i < probData.Count; ++i)
                    {
                        if (probData[i].id == 2 || probData[i].id == 4)
                        {
                            probability += probData[i].petcent;
                        }
                    }
                }
                break;
        }

        if (probability != 0)
        {
            PetEggProbabilityConfig petConfig = ConfigRolePet.GetPetProbabilityConfigFromEgg(stage, probability);
            if (petConfig != null)
            {
                if (petConfig.Display.Length >= 2)
                {
                    return string.Format("<color=#{0}>{1}</color>", petConfig.TextColor, GameGlobal.GetLang(petConfig.Display));
                }
                else
                {
                    // A Display shorter than two characters gets one trailing space inside the
                    // tag.
                    return string.Format("<color=#{0}>{1} </color>", petConfig.TextColor, GameGlobal.GetLang(petConfig.Display));
                }
            }
        }
        return "<color=#71D3AAFF>-  </color>";
    }


    /// <summary>
    /// Parses the "PetAttrType{n}CoreApt" parameter as a RolePropertyType value and returns its
    /// label through GetCurrentPetMainZizhi.
    /// </summary>
    public static string GetCurrentPetMainZizhiTag(int pettype)
    {
        int mainzizhi = 0;
        string key = "PetAttrType{0}CoreApt";
        mainzizhi = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict[string.Format(key, pettype)].Value);
        return GameGlobal.GetLang(PetManager.GetCurrentPetMainZizhi(mainzizhi));
    }

    /// <summary>
    /// Only Strength, Intelligence, Dexterity and Constitution have labels; any other value returns
    /// an empty string.
    /// </summary>
    public static string GetCurrentPetMainZizhi(int index)
    {
        string equationtype = string.Empty;
        switch (index)
        {
            case (int)RolePropertyType.Strength:
                {
                    equationtype = GameGlobal.GetLang("力量");
                }
                break;
            case (int)RolePropertyType.Intelligence:
                {
                    equationtype = GameGlobal.GetLang("智力");
                }
                break;
            case (int)RolePropertyType.Dexterity:
                {
                    equationtype = GameGlobal.GetLang("敏捷");
                }
                break;
            case (int)RolePropertyType.Constitution:
                {
                    equationtype = GameGlobal.GetLang("体力");
                }
                break;
        }
        return equationtype;
    }

    /// <summary>
    /// Each item id below caches its parameter on first use, with -1 as the "not read yet"
    /// sentinel.
    /// </summary>
    private static int _xilianItemId = -1;
    public static int GetXilianItemId()
    {
        if (_xilianItemId == -1)
        {
            _xilianItemId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetReGrowItem"].Value);
        }
        return _xilianItemId;
    }
    private static int _xiuweiItemId = -1;
    public static int GetXiuWeiItemId()
    {
        if(_xiuweiItemId == -1)
        {
            _xiuweiItemId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetCultivaItem"].Value);
        }
        return _xiuweiItemId;
    }
    private static int _wuxingItemId = -1;
    public static int GetWuXingItemId()
    {
        if (_wuxingItemId == -1)
        {
            _wuxingItemId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetComprehendItem"].Value);
        }
        return _wuxingItemId;
    }
    /// <summary>
    /// The parameter key depends on BuyPetGridNum at the first call. After that the cached first
    /// field is returned without reading the key again.
    /// </summary>
    private static int _addGridItemId = -1;
    public static int GetAddGridItemId()
    {
        if (_addGridItemId == -1)
        {
            _addGridItemId = GameGlobal.GetSystemParamIntArrayByName(
                string.Format("AddGrid{0}NeedItem", GameGlobal.Data.CurrentSession.roleData.BuyPetGridNum + 1)
                , ',')[0];
        }
        return _addGridItemId;
    }
    /// <summary>
    /// Holds three ids in fixed order, primary, middle then advanced, each the first field of its
    /// parameter. The same list instance is returned on every call, so a caller that edits it
    /// changes the cache.
    /// </summary>
    private static List<int> _expItemData = null;
    public static List<int> GetExpItemData()
    {
        if (_expItemData == null)
        {
            _expItemData = new List<int>(3);
            _expItemData.Add(GameGlobal.GetSystemParamIntArrayByName("PrimaryAddExpItem", ',')[0]);
            _expItemData.Add(GameGlobal.GetSystemParamIntArrayByName("MiddleAddExpItem", ',')[0]);
            _expItemData.Add(GameGlobal.GetSystemParamIntArrayByName("AdvancedAddExpItem", ',')[0]);
        }
        return _expItemData;
    }
    private static List<int> _lifeItemDate = null;
    public static List<int> GetLifeItemDate()
    {
        if (_lifeItemDate == null)
        {
            _lifeItemDate = new List<int>(3);
            _lifeItemDate.Add(GameGlobal.GetSystemParamIntArrayByName("PrimaryAddLifeItem", ',')[0]);
            _lifeItemDate.Add(GameGlobal.GetSystemParamIntArrayByName("MiddleAddLifeItem", ',')[0]);
            _lifeItemDate.Add(GameGlobal.GetSystemParamIntArrayByName("AdvancedAddLifeItem", ',')[0]);
        }
        return _lifeItemDate;
    }
    private static List<int> _vitalityItemData = null;
    public static List<int> GetVitalityItemData()
    {
        if (_vitalityItemData == null)
        {
            _vitalityItemData = new List<int>(3);
            _vitalityItemData.Add(GameGlobal.GetSystemParamIntArrayByName("PrimaryAddVitalityItem", ',')[0]);
            _vitalityItemData.Add(GameGlobal.GetSystemParamIntArrayByName("MiddleAddVitalityItem", ',')[0]);
            _vitalityItemData.Add(GameGlobal.GetSystemParamIntArrayByName("AdvancedAddVitalityItem", ',')[0]);
        }
        return _vitalityItemData;
    }

    /// <summary>
    /// Hides the waiting indicator for every result. Result 0 stores aptResult on the cached pet
    /// only, and does nothing when the DbID is not cached. Results 1 and 2 show insufficiency
    /// hints, and any other result shows nothing.
    /// </summary>
    public static void ResetCurrentPetApt(PetResetAptGrowthResponse response)
    {
        HintMsgView.HideNetWaiting();
        switch (response.result)
        {
            case 0:
                {
                    if (PetManager.ClientRolePetList.ContainsKey(response.aptResult.DbID))
                    {
                        PetManager.ClientRolePetList[response.aptResult.DbID].ClientPetData.ResetAptData = response.aptResult;
                        HintMsgView.Hint(GameGlobal.GetLang("启灵成功"));
                        LogicEvnetSystem.Publish(LogicEventName.EVE_PetResetApt, LogicEventName.GROUP_UI);
                    }
                }
                break;
            case 1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("道具不足"));
                }
                break;
            case 2:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("钻石不足"));
                }
                break;
        }
    }

    /// <summary>
    /// On success the response replaces the cache record and the first session record with the same
    /// DbID. The UI event is published before the session list is updated. Any non-zero result only
    /// hides the waiting indicator.
    /// </summary>
    public static void SetCurrentPetApt(PetSetAptGrowthResponse response)
    {
        HintMsgView.HideNetWaiting();
        if (response.result == 0)
        {
            if (PetManager.ClientRolePetList.ContainsKey(response.petData.DbID))
            {
                PetManager.ClientRolePetList[response.petData.DbID].ClientPetData = response.petData;
                LogicEvnetSystem.Publish(LogicEventName.EVE_PetSetApt, LogicEventName.GROUP_UI);

                for (int i = 0; i < GameGlobal.Data.CurrentSession.roleData.PetClientList.Count; ++i)
                {
                    if (GameGlobal.Data.CurrentSession.roleData.PetClientList[i].DbID == response.petData.DbID)
                    {
                        GameGlobal.Data.CurrentSession.roleData.PetClientList[i] = response.petData;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// need is always allocated with three entries: required stage, pet level and player level. It
    /// stays all zeros when the function has no config row. The pet is otherPetData, or the current
    /// pet when that is null; the role level is otherRoleLevel unless it is -1. For example,
    /// NeedState 2, NeedLev 30 and NeedPlayerlev 40 with a stage 2, level 35 pet and a level 38
    /// role return false because of the role level.
    /// </summary>
    public static bool IsFunOpen(PetFunc funcId, out int[] need, PetClientData otherPetData = null, int otherRoleLevel = -1)
    {
        need = new int[3];
        if (!DataTableManager.Get<ConfigPetFuncOpen>().PetFunMgr.ContainsKey((int)funcId))
        {
            return false;
        }
        PetClientData petData = otherPetData;
        if (otherPetData == null)
        {
            if (PetManager.CurrentActionPet == null || PetManager.CurrentActionPet.ClientPetData == null)
                return false;
            petData = PetManager.CurrentActionPet.ClientPetData;
        }
        int roleLevel = (otherRoleLevel != -1) ? otherRoleLevel : GameGlobal.Data.roleData.Level;
        
        PetFunConfig fc = DataTableManager.Get<ConfigPetFuncOpen>().PetFunMgr[(int)funcId];
        need[0] = fc.NeedState;//阶数
        need[1] = fc.NeedLev;//等级
        need[2] = fc.NeedPlayerlev;//玩家等级
        
        if(petData.Level >= need[1] && petData.stage >= need[0] && roleLevel >= need[2])
        {
            return true;
        }

        return false;
        
    }

    /// <summary>
    /// Checks only the pet's level and stage, not the player level. It also reads the config row
    /// without checking that it exists.
    /// </summary>
    public static bool IsFunOpen(RolePetData rolePetData, PetFunc funcId)
    {
        int stage = DataTableManager.Get<ConfigPetFuncOpen>().PetFunMgr[(int)funcId].NeedState;//阶数
        int lv = DataTableManager.Get<ConfigPetFuncOpen>().PetFunMgr[(int)funcId].NeedLev;//等级
        if (rolePetData.ClientPetData.Level >= lv && rolePetData.ClientPetData.stage >= stage)
        {
            return true;
        }

        return false;
    }

    public static void AddComprehenCallBack(PetAddCompreResponse response)
    {
        HintMsgView.HideNetWaiting();
        switch (response.result)
        {
            case 0:
                {
                    if (PetManager.ClientRolePetList.ContainsKey(response.petData.DbID))
                    {
                        // The increase is computed before the cache record is replaced, because
                        // the old comprehend is read from that record. It is rounded to one
                        // decimal; for example, 2.5 to 2.8 shows 0.3.
                        double comp = Math.Round(response.petData.comprehend - PetManager.ClientRolePetList[response.petData.DbID].ClientPetData.comprehend, 1);
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("宠物悟性增加{0}点"), comp));
                        PetManager.ClientRolePetList[response.petData.DbID].ClientPetData = response.petData;

                        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
                        foreach (var petData in petList)
                        {
                            // The session entry is matched by response.petData.DbID.
                            if (petData.DbID == response.petData.DbID)
                            {
                                petList[petList.IndexOf(petData)] = response.petData;
                                // Assigning through the list indexer invalidates the running
                                // foreach, so the loop must break right after it.
                                break;
                            }
                        }
                        LogicEvnetSystem.Publish(LogicEventName.EVE_PetAddComprehen, LogicEventName.GROUP_UI);
                    }
                }
                break;
            case 1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("道具不足"));
                }
                break;
            case 2:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("宠物悟性提升失败"));
                }
                break;
        }
    }

    /// <summary>
    /// Replaces the cache record and every session record with the same DbID. The index loop,
    /// unlike a foreach, allows assignment while iterating. The cache indexer throws if the DbID is
    /// not cached.
    /// </summary>
    public static void RefurbishPetData(PetClientData data)
    {
        PetManager.ClientRolePetList[data.DbID].ClientPetData = data;
        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (petList == null)
            return;
        for (int i = 0; i < petList.Count; ++i)
        {
            if (petList[i].DbID == data.DbID)
            {
                petList[i] = data;
            }
        }

    }
    /// <summary>
    /// Copies only Level into the existing cache and session records and leaves their other fields
    /// as they were.
    /// </summary>
    public static void RefurbishUpLevePetData(PetClientData data)
    {
        PetManager.ClientRolePetList[data.DbID].ClientPetData.Level = data.Level;
        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (petList == null)
            return;
        for (int i = 0; i < petList.Count; ++i)
        {
            if (petList[i].DbID == data.DbID)
            {
                petList[i].Level = data.Level;
            }
        }
    }

    /// <summary>
    /// Returns null when the id is not cached.
    /// </summary>
    public static RolePetData GetPetClientData(int PetID)
    {
        RolePetData rolePetData;
        ClientRolePetList.TryGetValue(PetID, out rolePetData);
        return rolePetData;
    }

    public static void RefreshClientRolePetData(PetClientData newPetData)
    {
        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (petList == null)
            return;
        for (int i = 0; i < petList.Count; ++i)
        {
            if(petList[i].DbID == newPetData.DbID)
            {

            }
        }
    }

    /// <summary>
    /// Follows the same pattern as AddComprehenCallBack. It shows a fixed text instead of a
    /// computed increase, and the foreach breaks right after the indexed assignment for the same
    /// enumerator reason.
    /// </summary>
    public static void AddCultivationCallBack(PetAddCultivationResponse response)
    {
        HintMsgView.HideNetWaiting();
        switch (response.result)
        {
            case 0:
                {
                    if (PetManager.ClientRolePetList.ContainsKey(response.petData.DbID))
                    {
                    
                        HintMsgView.Hint(GameGlobal.GetLang("宠物修为增加1点，所有属性增加2点"));
                        PetManager.ClientRolePetList[response.petData.DbID].ClientPetData = response.petData;

                        List<PetClientData> petList = GameGlobal.Data.CurrentSession.roleData.PetClientList;
                        foreach (var petData in petList)
                        {
                            if (petData.DbID == response.petData.DbID)
                            {
                                petList[petList.IndexOf(petData)] = response.petData;
                                break;
                            }
                        }
                        LogicEvnetSystem.Publish(LogicEventName.EVE_PetAddCultivation, LogicEventName.GROUP_UI);
                    }
                }
                break;
            case 1:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("道具不足"));
                }
                break;
            case 2:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("宠物修为提升失败"));
                }
                break;
        }
    }
    //获取当前的资质值
    public static float GetCurrentZZValue(int index, int value = 0, PetClientData otherPetData = null)
    {
        // Index 0 is strength, 1 intelligence, 2 dexterity and 3 constitution; other indexes
        // return 0. A value of 0 scales the pet's own aptitude; any other value is scaled instead.
        // For example, aptitude 1200 with a total change of 0.07 gives 1284.
        PetClientData petData = (otherPetData != null) ? otherPetData : PetManager.CurrentActionPet.ClientPetData;
        switch(index)
        {
            case 0:
                {
                    return value == 0 ? (petData.strength_aptitude * (1.0f + GetZZValueChanged(0, petData))) :
                        (value * (1.0f + GetZZValueChanged(0, petData)));
                }
            case 1:
                {
                    return value == 0 ? (petData.intelligence_aptitude * (1.0f + GetZZValueChanged(1, petData))) :
                        (value * (1.0f + GetZZValueChanged(1, petData)));
                }
            case 2:
                {
                    return value == 0 ? (petData.dexterity_aptitude * (1.0f + GetZZValueChanged(2, petData))) :
                        (value * (1.0f + GetZZValueChanged(2, petData)));
                }
            case 3:
                {
                    return value == 0 ? (petData.constitution_aptitude * (1.0f + GetZZValueChanged(3, petData))) :
                        (value * (1.0f + GetZZValueChanged(3, petData)));
                }
        }
        return 0;
    }
    //获取资质变化值
    public static float GetZZValueChanged(int index, PetClientData otherPetData = null)
    {
        // The total change is the comprehension percentage for the attribute plus the cultivation
        // fraction. With comprehend 0 only the cultivation part remains.
        PetCompNewConfig compConfig = GetValueChangedByComprehend(otherPetData);
        float modulus = GetValueChangedByCultivation(otherPetData);//修为的变化值
        switch (index)
        {
            case 0:
                {
                    return compConfig == null ? modulus : compConfig.AddStrenghPer + modulus;
                }
            case 1:
                {
                    return compConfig == null ? modulus : compConfig.AddIntelliPer + modulus;
                }
            case 2:
                {
                    return compConfig == null ? modulus : compConfig.AddDexterityPer + modulus;
                }
            case 3:
                {
                    return compConfig == null ? modulus : compConfig.AddConstituPer + modulus;
                }
        }
        return 0.0f;
    }
    //获取悟性导致的资质变化
    public static PetCompNewConfig GetValueChangedByComprehend(PetClientData otherPetData = null)
    {
        PetClientData petData = (otherPetData != null) ? otherPetData : PetManager.CurrentActionPet.ClientPetData;
        // Zero comprehend has no table row, so null is returned.
        if (petData.comprehend == 0.0d)
        {
            return null;
        }
        // The row index is comprehend times ten plus one, truncated; for example, comprehend 2.5
        // reads row 26.
        int index = (int)(petData.comprehend * 10 + 1);
        PetCompNewConfig compConfig = DataTableManager.Get<ConfigPetComprePNew>().PetCompNewMgr[index];

        return compConfig;
    }
    //获取修为导致的资质变化
    public static float GetValueChangedByCultivation(PetClientData otherPetData = null)
    {
        PetClientData petData = (otherPetData != null) ? otherPetData : PetManager.CurrentActionPet.ClientPetData;
        if (petData.cultivation == 0)
        {
            return 0;
        }
        // The second field of "PetCultivaEffect" is read once and kept; the fraction is that value
        // times cultivation divided by 1000. For example, 5 with cultivation 4 gives 0.02.
        if (_cultiveZZEffect == -1f)
        {
            _cultiveZZEffect = GameGlobal.GetSystemParamIntArrayByName("PetCultivaEffect", ',')[1];
        }

        float modulus = _cultiveZZEffect * petData.cultivation / 1000.0f;
        return modulus;
    }

    //修为导致的属性变化
    public static int GetSXChangedByCultivation(PetClientData otherPetData = null)
    {
        PetClientData petData = (otherPetData != null) ? otherPetData : PetManager.CurrentActionPet.ClientPetData;
        if (petData.cultivation == 0)
        {
            return 0;
        }

        // The first field of the same parameter is a flat bonus per cultivation point; for
        // example, 2 with cultivation 4 adds 8 to each attribute.
        if (_cultiveSXEffect == -1)
        {
            _cultiveSXEffect = GameGlobal.GetSystemParamIntArrayByName("PetCultivaEffect", ',')[0];
        }

        int modulus = PetManager._cultiveSXEffect * petData.cultivation;
        return modulus;
    }
    //获取当前的属性值
    public static int GetCurrentSXValue(int index, PetClientData otherPetData = null)
    {
        // The index order here is strength, dexterity, intelligence, constitution. It differs from
        // GetCurrentZZValue, where 1 is intelligence and 2 is dexterity. otherPetData is passed on
        // as given, so a null means the current pet here and in the helper.
        PetClientData petData = (otherPetData != null) ? otherPetData : PetManager.CurrentActionPet.ClientPetData;
        int modulus = GetSXChangedByCultivation(otherPetData);
        switch (index)
        {
            case 0:
                {
                    return petData.strength + modulus;
                }
            case 1:
                {
                    return petData.dexterity + modulus;
                }
            case 2:
                {
                    return petData.intelligence + modulus;
                }
            case 3:
                {
                    return petData.constitution + modulus;
                }
        }
        return 0;
    }
    /// <summary>
    /// -1 is the unread sentinel for both cached effects, so a configured value of exactly -1 would
    /// be reread on every call.
    /// </summary>
    private static float _cultiveZZEffect = -1f;
    private static int _cultiveSXEffect = -1;

    /// <summary>
    /// Reads the current pet's "template/stage" type row. CurrentActionPet must be set.
    /// </summary>
    public static int GetMaxCultivation()
    {
        string key = PetManager.CurrentActionPet.ClientPetData.PetTemplateID.ToString() + "/" + PetManager.CurrentActionPet.ClientPetData.stage;
        return DataTableManager.Get<ConfigPetType>().PetTypeMgr[key].MaxCult;
    }

    public static int GetMaxComprehend()
    {
        string key = PetManager.CurrentActionPet.ClientPetData.PetTemplateID.ToString() + "/" + PetManager.CurrentActionPet.ClientPetData.stage;
        return DataTableManager.Get<ConfigPetType>().PetTypeMgr[key].MaxCompre;
    }

    /// <summary>
    /// Set only by RefreshClientRolePetList.
    /// </summary>
    private static bool isInit = false;

    public static PetItem CurrentSelectPetItem = null;
    public static PetItem CurrentFightPetItem = null;
    public static PetItem CurrentStandByPetItem = null;
    public static bool PetViewShow = false;
    
    public static bool PetItemClickAction = false;
    /// <summary>
    /// The -4 start value matches no update type in UpdateCurrentActionPetRelativeData, so no click
    /// hint appears until the UI sets it.
    /// </summary>
    public static int CurrentPetItemClickType = -4;
    public static bool PetManualShow = false;
    public static bool PetEggTipsViewShow = false;
    public static bool PetMythicalTypeFasheng = false;
    public static bool PetRelifeAfterRoleDead = false;
    public static bool PetSpringViewShow = false;
    public static int optimisticPetIndex = -1;

    public static int TemplePetid = 0;
    public static float PetSkilllevelEffect = 0;
    /// <summary>
    /// Builds the cache if needed and stops with a hint when the pet system is closed. It then
    /// opens the skill page for the first pet that can use the book: the fighting pet, then the
    /// standby pet, then the first cached pet in key order. With none, it falls back to the
    /// fighting pet, then the standby pet, then the property page with no pet. A slot holding the
    /// resting value matches no cached pet and yields null.
    /// </summary>
    public static void openPetSillPanel(int skillBookID)
    {
		if (!isInit)
		{
		    RefreshClientRolePetList();
		}

        if (!DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName("宠物"))
        {
            HintMsgView.Hint(GameGlobal.GetLang("宠物功能暂未开启"));
            return;
        }

        GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(skillBookID);
        int id = GameGlobal.Data.CurrentSession.roleData.PetDbID;
        RolePetData rolePetData;
        ClientRolePetList.TryGetValue(id, out rolePetData);

        id = GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID;
        RolePetData rolePetData2;
        ClientRolePetList.TryGetValue(id, out rolePetData2);

        if (rolePetData != null && isSkillOpen(rolePetData, good.ID))
        {
            UISystem.Push(new PetContext(PetState.Skill, rolePetData, PetSubState.None), false);
        }
        else if (rolePetData2 != null && isSkillOpen(rolePetData2, good.ID))
        {
            UISystem.Push(new PetContext(PetState.Skill, rolePetData2, PetSubState.None), false);
        }
        else
        {
            RolePetData rolePet;
            rolePet = getPetSkillLev(good.ID);
            if (rolePet != null)
            {
                UISystem.Push(new PetContext(PetState.Skill, rolePet, PetSubState.None), false);

            }
            else if (rolePetData != null)
            {
                UISystem.Push(new PetContext(PetState.Skill, rolePetData, PetSubState.None), false);
            }
            else if (rolePetData2 != null)
            {
                UISystem.Push(new PetContext(PetState.Skill, rolePetData2, PetSubState.None), false);
            }
            else
            {
                UISystem.Push(new PetContext(PetState.Propety, null, PetSubState.None), false);
            }

        }
    }

    /// <summary>
    /// Returns the first cached pet, in dictionary enumeration order, for which the skill book is
    /// open.
    /// </summary>
    private static RolePetData getPetSkillLev(int skillBookID )
    {
        foreach (var item in ClientRolePetList)
        {
            if(isSkillOpen(item.Value, skillBookID) )
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Active books need MainType 1. SubType 1 maps to the group function and SubType 2 to the
    /// assist function; any other subtype is closed. Passive books need MainType 2 and are open if
    /// any of the six functions numbered 9 to 14 is open. A book missing from the skill table is
    /// logged and treated as closed.
    /// </summary>
    private static bool isSkillOpen(RolePetData rolePetData, int skillbookId)
    {
        PetSkillDataItem item = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemByGood(skillbookId);
        if (item == null)
        {
            NKDebugTool.LogError("配置表错误，goods表技能书和宠物技能表petskill不匹配id"+ skillbookId);
            return false;
        }
        if(item.MainType == 1)
        {
            if(item.SubType == 1)
            {

                return IsFunOpen(rolePetData, PetFunc.ShenJiQunGong);
            }
            else if(item.SubType == 2)
            {
                return IsFunOpen(rolePetData, PetFunc.ShenJiFuZhu);
            }
        }
        else if (item.MainType == 2)
        {
            //被动技能开放是一组开放
            bool open = false;
            // The upper bound 15 excludes ZhuZhan, so only the six ShenJiPuTong values are
            // checked.
            for(int i = 9; i < 15; i++)
            {
                if(IsFunOpen(rolePetData, (PetFunc)i))
                {
                    open = true;
                    break;
                }
            }
            return open;
        }

        return false;
    }

    public static void PetStandByPush(int petId)
    {
    }

    /// <summary>
    /// Clears the current pet and the UI item references. ClientRolePetList, isInit and the cached
    /// config values are left as they are.
    /// </summary>
    public static void Reset()
    {
        CurrentActionPet = null;
        CurrentFightPetItem = null;
        CurrentSelectPetItem = null;
        CurrentFightPetItem = null;
        CurrentStandByPetItem = null;
    }
}

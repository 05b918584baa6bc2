using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;

using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using TeldeRia.Network.EventSystem;
using System.Collections.Generic;

/// <summary>
/// Opening data for SkillView: how it opens plus goods and item ids.
/// </summary>
public class SkillViewUIData
{
    public SkillView.OpenType openType;
    public int goodsid;
    public int onlyID;
}

public class SkillContext : BaseContext
{
    public SkillContext() : base(UIType.SkillView)
    {
        // With no data the skill view opens on MainSkill.
        base.ViewType.Data = SkillView.OpenType.MainSkill;
    }

    public SkillContext(SkillViewUIData data) : base(UIType.SkillView)
    {
        base.ViewType.Data = data;
    }
}

/// <summary>
/// The skill window, with a main-skill page and a life-skill page. It opens on the page its data
/// names: an OpenType, or a SkillViewUIData's openType.
/// </summary>
public class SkillView : BaseView
{
    public enum OpenType
    {
        MainSkill,
        LifeSkill
    }

    /// <summary>One skill row of the right-hand list (OtherSkillCell).</summary>
    public class RightData
    {
        public string name;
        public string dec;
        public string limit;
        public string pack;
        public string Iocn;
        public bool isactive;
    }

    private Toggle tgl_mainSkill, tgl_lifeSkill;
    private GameObject mainSkillPage, lifeSkillPage;

    // The main page: the occupation's skills on the left, the chosen one on the right.
    private SkillDoubleToggle skillToggles;
    private List<SkillModel> mainSkills;
    private SkillModel shownSkill;
    private Text txt_skillName, txt_skillLevel, txt_skillDesc;

    private void Awake()
    {
        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.SkillView);
        });
        tgl_mainSkill = transform.Find("Tabs/tgl_mainSkill").GetComponent<Toggle>();
        tgl_lifeSkill = transform.Find("Tabs/tgl_lifeSkill").GetComponent<Toggle>();
        mainSkillPage = transform.Find("MainSkill").gameObject;
        lifeSkillPage = transform.Find("LifeSkill").gameObject;
        tgl_mainSkill.onValueChanged.AddListener(b => { if (b) ShowPage(OpenType.MainSkill); });
        tgl_lifeSkill.onValueChanged.AddListener(b => { if (b) ShowPage(OpenType.LifeSkill); });
        skillToggles = transform.Find("MainSkill/SkillToggles").GetComponent<SkillDoubleToggle>();
        txt_skillName = transform.Find("MainSkill/Right/txt_name").GetComponent<Text>();
        txt_skillLevel = transform.Find("MainSkill/Right/txt_level").GetComponent<Text>();
        txt_skillDesc = transform.Find("MainSkill/Right/txt_desc").GetComponent<Text>();
        transform.Find("MainSkill/Right/btn_upgrade").GetComponent<Button>().onClick.AddListener(OnClickUpgrade);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_RefreshSkillRightPanel, (e, args) => ShowSkill(args[0] as SkillModel));
        MonoEventManager.Subscribe(gameObject, "RefreshSkillPanel", "Skill", RefreshSkills);
        MonoEventManager.AddServerMsgListener(gameObject, (int)GS2CPackType.RESPONSE_CHANGE_SKILL, Response_ChangeSkill);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SkillViewUIData data = UItype.Data as SkillViewUIData;
        ShowPage(data != null ? data.openType : UItype.Data is OpenType ? (OpenType)UItype.Data : OpenType.MainSkill);
    }

    private void ShowPage(OpenType type)
    {
        tgl_mainSkill.isOn = type == OpenType.MainSkill;
        tgl_lifeSkill.isOn = type == OpenType.LifeSkill;
        mainSkillPage.SetActive(type == OpenType.MainSkill);
        lifeSkillPage.SetActive(type == OpenType.LifeSkill);
        if (type == OpenType.MainSkill)
        {
            mainSkills = MainSkills();
            skillToggles.SkillInit(mainSkills, true);
        }
        else
        {
            ShowLifeSkills();
        }
    }

    /// <summary>
    /// The life page: a cell for each life skill of each big category, tab by tab, named by its id; a tap opens the
    /// skill's dialog (LifeSkillPopView).
    /// </summary>
    private void ShowLifeSkills()
    {
        Transform content = lifeSkillPage.transform.Find("SkillList/Viewport/Content");
        if (content.childCount > 0)
        {
            return;
        }
        ConfigLifeSkill config = DataTableManager.Get<ConfigLifeSkill>();
        foreach (LifeSkillCategory category in new[] { LifeSkillCategory.Gather, LifeSkillCategory.Fishing, LifeSkillCategory.Medicine, LifeSkillCategory.Cooking })
        {
            foreach (int tab in config.GetTabIDs((int)category))
            {
                foreach (LifeSkillsSmallCategory skill in config.GetSmallCategory((int)category, tab))
                {
                    LifeSkillSmallCell cell = GlobalMethod.NEW<LifeSkillSmallCell>(content);
                    cell.name = skill.ID.ToString();
                    cell.init();
                    cell.RefeshData(skill.ID);
                    cell.smallcellEvent = id => UISystem.Push(new LifeSkillPopContext(new LifeSkillPopData { lifeSkillID = id }), false);
                    cell.GetComponent<Button>().onClick.AddListener(cell.clickSmallCell);
                }
            }
        }
    }

    /// <summary>
    /// The role's occupation's active skills from the skill table, each at the level the role holds (else its first
    /// level), in the order of the levels they open at.
    /// </summary>
    private static List<SkillModel> MainSkills()
    {
        RoleData role = GameGlobal.Data.roleData;
        Dictionary<int, SkillModel> skills = new Dictionary<int, SkillModel>();
        foreach (SkillLogicData sld in DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.Values)
        {
            SkillData learned = role.SkillDataList.Find(x => x.SkillID == sld.ResID);
            if (sld.Occupation == role.Occupation && sld.SkillType == SkillType.MAIN && sld.SkillLevel == (learned != null ? learned.SkillLevel : 1))
            {
                skills[sld.ResID] = SkillModel.GetSkillModel(sld, learned != null ? learned.DbID : 0);
            }
        }
        List<SkillModel> list = new List<SkillModel>(skills.Values);
        list.Sort((x, y) => x.ActivateLevel.CompareTo(y.ActivateLevel));
        return list;
    }

    /// <summary>The listed skills take the role's levels now (in place: the list's entries stay the same).</summary>
    private void RefreshSkills()
    {
        foreach (SkillModel model in MainSkills())
        {
            SkillModel.CopySkillModel(mainSkills.Find(x => x.ResID == model.ResID), model);
        }
        skillToggles.RefreshCurrentSelectedToggle(mainSkills);
    }

    private void ShowSkill(SkillModel model)
    {
        shownSkill = model;
        txt_skillName.text = GameGlobal.GetLang(model.ShowName);
        txt_skillLevel.text = GetSkillLevelStr(model, true);
        txt_skillDesc.text = GameGlobal.GetLang(model.ShowDescription);
    }

    private void OnClickUpgrade()
    {
        if (shownSkill != null)
        {
            UISystem.Push(new SkillUpgradeContext(Levels()));
        }
    }

    /// <summary>The shown skill and its next level, when the table has one (what the upgrade view shows).</summary>
    private List<SkillModel> Levels()
    {
        List<SkillModel> levels = new List<SkillModel> { shownSkill };
        SkillLogicData next;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(shownSkill.SkillId + 1, out next))
        {
            levels.Add(SkillModel.GetSkillModel(next, shownSkill.DbID));
        }
        return levels;
    }

    /// <summary>
    /// A skill's new level (roleID:dbID:skillID:level, the fields of the added-skill answer): the role's skill takes it,
    /// the list and the upgrade view show it.
    /// </summary>
    private void Response_ChangeSkill(NetworkEventArgs e)
    {
        SkillData skill = GameGlobal.Data.roleData.SkillDataList.Find(x => x.DbID == int.Parse(e.fields[1]));
        if (skill == null)
        {
            return;
        }
        skill.SkillLevel = int.Parse(e.fields[3]);
        RefreshSkills();
        LogicEvnetSystem.Publish("RefreshSkillUpgradePanel", "Skill", Levels());
    }

    /// <summary>The highest level among the skill table's rows of this skill (same ResID).</summary>
    public static int GetMaxLevelSkill(int resID)
    {
        int max = 0;
        foreach (SkillLogicData sld in DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.Values)
        {
            if (sld.ResID == resID && sld.SkillLevel > max)
            {
                max = sld.SkillLevel;
            }
        }
        return max;
    }

    /// <summary>"Lv3" or "Lv3+1" (bonus level), and with showMax "Lvmax" / "Lvmax+1" at the highest level.</summary>
    public static string GetSkillLevelStr(SkillModel model, bool showMax)
    {
        string level = showMax && model.SkillLevel == GetMaxLevelSkill(model.ResID) ? "Lvmax" : "Lv" + model.SkillLevel;
        return model.Skill_add_level > 0 ? level + "+" + model.Skill_add_level : level;
    }

    public static void SetImageGray(Image img, bool isSetGray)
    {
        img.SetGray(isSetGray);
    }
}

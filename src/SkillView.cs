using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;

using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using TeldeRia.Network.EventSystem;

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

/*
 * Wraps one pet skill slot built from a UI transform and refreshes it from a skill ID, showing the
 * icon, level, lock label and click state. RefurbishItem takes the lock state from the pet
 * function rule for index plus 7. It then splits the ID into a tree ID and a level, and pulls the
 * name, descriptions, icon and a summed combat bonus from the skill tables. Most visual setters
 * compare against a cached value first, so repeated refreshes leave unchanged text and icons
 * alone. Clicks reach the callback passed to the latest refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

/// <summary>
/// 技能类
/// </summary>
public class SkillItem : IskillItem
{
    public int index = -1;

    public SkillItem(Transform trans, int index)
    {
        transform = trans;
        BtnItem = transform.GetComponent<Button>();
        btnItemImg = transform.GetComponent<Image>();
        // Caches the current raycast state so that isCancelClick touches the image only when the
        // value actually changes.
        _isCancelClick = btnItemImg.raycastTarget;//记录状态
        this.index = index;
        _isSelectImg = transform.Find("gou");
        _isLockicon = transform.Find("skillicon");
        // These objects are activated here and are later shown or hidden by scale instead.
        _isLockicon.gameObject.SetActive(true);
        _LOCK = transform.Find("LOCK").GetComponent<Text>();
        _LOCK.gameObject.SetActive(true);
        _icon = _isLockicon.GetComponent<Image>();
        _icon.gameObject.SetActive(true);
        _leve = transform.Find("skillicon/lv").GetComponent<Text>();

        initSkill();
    }

    public Transform transform { get; set; }

    /// <summary>
    /// 技能树ID
    /// </summary>
    public int RootSkillID { get; set; }

    /// <summary>
    /// 技能ID
    /// </summary>
    public int CurrentSkillID { get; set; }

    /// <summary>
    /// 技能等级
    /// </summary>
    public int SkillLevel { get; set; }

    /// <summary>
    /// 开启技能等级
    /// </summary>
    public int LaunchLevel;

    /// <summary>
    /// 开启技能精通阶级
    /// </summary>
    public int Lannchstage;

    public int FightingCapacity;


    /// <summary>
    /// 开启技能精通阶级
    /// </summary>
    public string LannchstageStr
    {
        get
        {
            // Stages 1 to 9 map to localized numerals; any other stage returns the unlocalized
            // fallback text.
            switch (Lannchstage)
            {
                case 1:
                    return GameGlobal.GetLang("一");
                case 2:
                    return GameGlobal.GetLang("二");
                case 3:
                    return GameGlobal.GetLang("三");
                case 4:
                    return GameGlobal.GetLang("四");
                case 5:
                    return GameGlobal.GetLang("五");
                case 6:
                    return GameGlobal.GetLang("六");
                case 7:
                    return GameGlobal.GetLang("七");
                case 8:
                    return GameGlobal.GetLang("八");
                case 9:
                    return GameGlobal.GetLang("九");
                default:
                    return "无";
            }

        }

    }

    /// <summary>
    /// 技能等级
    /// </summary>
    private string leve
    {
        set
        {
            if (_leve.text == value)
                return;
            _leve.text = value;
        }
    }

    private string _skillIcon;

    /// <summary>
    /// 技能图标
    /// </summary>
    private string icon
    {
        set
        {
            if (_skillIcon == value)
                return;
            // Skips reloading when the icon name is unchanged.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_icon, "skillicon", value);
            _skillIcon = value;
        }
    }

    private bool _isLock;

    /// <summary>
    /// 技能锁定图标
    /// </summary>
    private bool isLockicon
    {
        get { return _isLock; }
        set
        {
            // A locked slot shows the LOCK label at full scale; an unlocked slot shrinks it to
            // zero.
            _LOCK.transform.localScale = !value ? Vector3.zero : Vector3.one;
            _isLock = value;
        }
    }

    private string _lockStr;

    /// <summary>
    /// 锁定等级
    /// </summary>
    private string LockStage
    {
        set
        {
            if (_lockStr != value)
            {
                _lockStr = value;
                // The text is rebuilt only when the stage string changes.
                _LOCK.text = string.Format(GameGlobal.GetLang("{0}阶\n开启"), value);
            }
        }
    }

    private bool _isShowSkillIcon;

    /// <summary>
    /// 技能ICon状态
    /// </summary>
    private bool isShowSkillIcon
    {
        set
        {
            // Scaling skillicon also hides its lv child text.
            _isLockicon.localScale = !value ? Vector3.zero : Vector3.one;
        }
    }

    /// <summary>
    /// 技能名称
    /// </summary>
    public string SkillName { get; set; }

    /// <summary>
    /// 技能描述
    /// </summary>
    public string SkillDescription { get; set; }

    /// <summary>
    /// 下一级技能描述
    /// </summary>
    public string NextSkillDescription { get; set; }

    private bool _isCancelClick;


    // 可否取消点击
    private bool isCancelClick
    {
        set
        {
            if (_isCancelClick != value)
            {
                // With raycastTarget off, the slot ignores pointer input.
                btnItemImg.raycastTarget = value;
                _isCancelClick = value;
            }
        }

    }

    private Transform _isSelectImg;
    private Image _icon;
    private Text _leve;
    private Text _LOCK;
    private Transform _isLockicon;
    private Transform _skillicon;
    private Button BtnItem;
    private Image btnItemImg;

    /// <summary>
    /// 按钮被点击
    /// </summary>
    private void OnClick_BtnItem()
    {
        // Ignores clicks until a refresh has set a positive tree ID.
        if (RootSkillID <= 0)
            return;

        if (onclickItemCallBack != null)
            onclickItemCallBack(this);
    }

    public SkillLogicData PetSkillLogicData;

    public PetSkillDataItem PetSkillData;

    private Action<SkillItem> onclickItemCallBack;


    private void initSkill()
    {
        // The icon and lock label both stay hidden until the first refresh.
        isShowSkillIcon = false;
        isLockicon = false;
    }

    /// <summary>
    /// 刷新条目
    /// </summary>
    public void RefurbishItem(int skillID, Action<SkillItem> callBack = null, PetClientData otherPetData = null)
    {
        // The callback is replaced on every refresh, even for an empty slot.
        onclickItemCallBack = callBack;

        // getLock returns whether the function is open, so the lock shows when the function is
        // closed.
        isLockicon = !getLock(otherPetData);

        if (isLockicon)
        {
            LockStage = LannchstageStr;
        }

        // A zero or negative ID is an empty slot: hidden, not clickable and without listeners.
        if (skillID <= 0)
        {
            isCancelClick = false;
            isShowSkillIcon = false;
            BtnItem.interactable = false;
            BtnItem.onClick.RemoveAllListeners();
        }
        else
        {
            isCancelClick = true;

            isShowSkillIcon = true;
            BtnItem.interactable = true;
            CurrentSkillID = skillID;
            // IDs pack the tree and the level, e.g. 12003 gives tree 12 and level 3.
            RootSkillID = skillID / 1000;
            SkillLevel = skillID % 1000;
            leve = "LV." + SkillLevel.ToString();
            // Listeners are removed before adding, so repeated refreshes keep a single handler.
            BtnItem.onClick.RemoveAllListeners();
            BtnItem.onClick.AddListener(OnClick_BtnItem);

            PetSkillData = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemBySkillID(RootSkillID);
            // A missing table row returns early, leaving the name, descriptions, combat bonus and
            // icon from any earlier refresh.
            if (PetSkillData == null)
            {
                NKDebugTool.LogError("宠物技能表PetSkillData错误" + RootSkillID);
                return;
            }

            FightingCapacity = getFightingCapacity();

            PetSkillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(CurrentSkillID);
            if (PetSkillLogicData == null)
            {
                NKDebugTool.LogError("技能复合表PetSkillLogicData错误" + RootSkillID);
                return;
            }
            SkillName = PetSkillLogicData.ShowName;
            SkillDescription = PetSkillLogicData.ShowDescription;

            // The next level is the following ID, e.g. 12004 after 12003; an empty string means
            // there is no next-level row.
            var skillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(CurrentSkillID + 1);
            NextSkillDescription = skillLogicData != null ? skillLogicData.ShowDescription : string.Empty;

            icon = PetSkillLogicData.ShowIconName;
        }
    }

    /// <summary>
    /// 计算战力加成
    /// </summary>
    private int getFightingCapacity()
    {
        var result = 0;
        // Sums LevelUpForce for levels 1 to SkillLevel, e.g. level 3 of tree 12 adds rows 12001,
        // 12002 and 12003; missing rows add nothing.
        for (int i = 1; i <= SkillLevel; i++)
        {
            var petSkillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(RootSkillID * 1000 + i);
            if (petSkillLogicData != null)
            {
                result += petSkillLogicData.LevelUpForce;
            }
        }
        return result;
    }

    private void setLock()
    {
        var nowLockList = PetManager.CurrentActionPet.ClientPetData.LockSkills;
        var isHas = false;
        if (nowLockList != null)
        {
            for (int i = 0; i < nowLockList.Count; i++)
            {
                if (nowLockList[i] == RootSkillID)
                {
                    isHas = true;
                }
            }
        }
    }

    private bool getLock(PetClientData otherPetData = null)
    {
        int[] conditions;
        // The slot index is offset by 7 into PetFunc, e.g. slot 0 checks function 7; otherPetData
        // is passed through to the check.
        bool isOpen = PetManager.IsFunOpen((PetManager.PetFunc)(index + 7), out conditions, otherPetData);

        // conditions must hold at least two values: the required stage first, then the required
        // level.
        Lannchstage = conditions[0];
        LaunchLevel = conditions[1];

        return isOpen;
    }
}

/*
 * Shows a quick-equip prompt for the item at the head of a shared static queue of item database
 * IDs (QuickEquipList), with a per-second countdown on the equip button. CheckEquipList adds,
 * replaces or discards queue candidates by category and equip score, then refreshes the view if it
 * is visible. OpenQuickEquip displays the head item and starts the countdown, whose end either
 * equips the item or just closes, depending on role level. The equip button runs ClickEquipEvent,
 * then trySendEquipLoad, then SendEquipLoad, which choose the worn item to replace and send the
 * network request. CloseThisPage pops the queue head and prunes entries that no longer apply.
 * ReceiveGoodsData and CompareEquipvalue separately turn before/after stat snapshots into
 * "name|old|new|Up/Down" strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using DG.Tweening;
using System;
using System.Collections;

/// <summary>
/// 快速装备界面
/// </summary>
public class QuickEquipView : MonoBehaviour
{
    /// <summary>
    /// Result type of AutoCloseMode; TimerOnComplete switches on it to decide what happens when the
    /// countdown reaches zero.
    /// </summary>
    public enum CloseMode
    {
        DontAutoClose,
        AutoCloseToUse,
        AutoCloseOnly
    }

    /// <summary>
    /// 等级颜色背景资源名
    /// </summary>
    public static readonly string[] RolespriteNames = {
        "Background_Frame_ItemList_Normal",
        "Background_Frame_ItemList_Green2",
        "Background_Frame_ItemList_Blue2",
        "Background_Frame_ItemList_Red2",
        "Background_Frame_ItemList_Purple2",
        "Background_Frame_ItemList_Purple2"
    };
    private Button btn_Close;
    private Button btn_Equip;
    private Image img_Icon;
    private Text txt_Name;
    /// <summary>
    /// Item currently shown in the panel, taken from GetFirstGood in OpenQuickEquip and
    /// RefreshView.
    /// </summary>
    private GoodsData _goodData;
    private Transform equipScore;
    private Image goodback;
    /// <summary>
    /// Icon widget built in Awake; its GoodInfo is pointed at the displayed item each time the
    /// panel opens or refreshes.
    /// </summary>
    private PackItem equip;
    Tweener timer;
    /// <summary>
    /// Label on the equip button that TimerOnUpdate rewrites once per second with the remaining
    /// time.
    /// </summary>
    private Text txt_Timer;

    /// <summary>
    /// 装备详情临时缓冲列表
    /// </summary>
    public static List<long> QuickEquipList = new List<long>();

    /// <summary>
    /// Passed to SetGoodsData as the "before" set, but SetGoodsData takes its numbers from stored
    /// property snapshots rather than from the list passed in.
    /// </summary>
    private List<GoodsData> _oldGood = new List<GoodsData>();
    /// <summary>
    /// Shared result buffer: CompareEquipvalue clears and refills it and returns this same
    /// instance, so a caller's reference changes on the next call.
    /// </summary>
    private List<string> valueChangeData = new List<string>();
    /// <summary>
    /// Before/after stat snapshots filled by SetGoodsData (0 fills oldValue, 1 fills newValue) and
    /// read by CompareEquipvalue.
    /// </summary>
    private EquipmentChangeValue oldValue = new EquipmentChangeValue();
    private EquipmentChangeValue newValue = new EquipmentChangeValue();

    /// <summary>
    /// Decides the countdown outcome for the head item. A non-magic-weapon item needs level 30 and
    /// a magic weapon needs level 60 to just close. For example, level 35 with an ordinary item
    /// gives AutoCloseOnly, while level 35 with a magic weapon is below 60 and gives
    /// AutoCloseToUse. No role, or a head ID that resolves to no item, gives DontAutoClose.
    /// </summary>
    public CloseMode AutoCloseMode
    {
        get
        {
            if (GameGlobal.IsRoleExist())
            {
                GoodsData curGood = GameGlobal.GetGoodsDataByDbID(_CurOperateID);
                if (curGood != null)
                {
                    int roleLevel = 30;
                    if (MagicWeaponManager.Instance.IsMagicWeapon(curGood.GoodsID))
                    {
                        roleLevel = 60;
                    }

                    if (GameGlobal.Data.roleData.Level >= roleLevel)
                    {
                        return CloseMode.AutoCloseOnly;
                    }
                    else
                    {
                        return CloseMode.AutoCloseToUse;
                    }
                }
            }
            return CloseMode.DontAutoClose;
        }
    }
    /// <summary>
    /// Stay at -1 until GetAutoCloseMode fills them from the system parameter.
    /// </summary>
    int autoCLoseMode = -1;
    int autoCloseTime = -1;
    /// <summary>
    /// Fixed 5-second countdown used whenever a different item from the last countdown is shown.
    /// </summary>
    private int AutoCloseTime
    {
        get
        {
            return 5;
        }
    }
    /// <summary>
    /// Seconds left on the current countdown, updated on every tick. OpenQuickEquip resumes from it
    /// when the same item is shown again.
    /// </summary>
    private int _curCDTime = 5;

    /// <summary>
    /// Finds child widgets by fixed path names and uses the results without null checks, so these
    /// paths must match the prefab hierarchy.
    /// </summary>
    private void Awake()
    {
        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();
        btn_Equip = transform.Find("BtnEquip").GetComponent<Button>();
        equip = PackItem.CreateSmithyIcon(transform.Find("Image"), PackItemType.SmithyEquip);
        txt_Name = transform.Find("EquipName").GetComponent<Text>();
        txt_Timer = transform.Find("BtnEquip/Text").GetComponent<Text>();
        btn_Close.onClick.AddListener(CloseThisPage);
        // The lambda calls ClickEquipEvent with its default false, so a manual click takes the
        // confirmation path rather than the timer-driven one.
        btn_Equip.onClick.AddListener(() => { ClickEquipEvent(); });
        equipScore = transform.parent.Find("EquipScoreUI");
    }

    /// <summary>
    /// Runs on every activation: below level 20 the close button is hidden, so the player can only
    /// equip or let the countdown run out. With no role the button is shown.
    /// </summary>
    void OnEnable()
    {
        if (GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.Level < 20)
        {
            btn_Close.gameObject.SetActive(false);
        }
        else
        {
            btn_Close.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// ID at the head of the queue, or 0 when the queue is empty. The displayed item, the removal
    /// in CloseThisPage and the equip action all key off this value.
    /// </summary>
    private long _CurOperateID
    {
        get
        {
            if (QuickEquipList.Count == 0)
            {
                return 0;
            }
            return QuickEquipList[0];
        }
    }
    /// <summary>
    /// Item the running countdown belongs to. TimerOnComplete clears it, so only an interrupted
    /// countdown can be resumed.
    /// </summary>
    GoodsData _curCDGoods = null;
    /// <summary>
    /// 打开快速装备界面
    /// </summary>
    public void OpenQuickEquip()
    {
        // An empty queue just closes the panel.
        if (QuickEquipList.Count > 0)
        {
            _goodData = GetFirstGood();
            // The head ID cannot be resolved, or the component is disabled. If the panel is
            // inactive, CloseThisPage would return early, so the head is removed here. If the
            // panel is active, CloseThisPage removes it. Either way the bad entry leaves the queue
            // exactly once.
            if (_goodData == null || !this.enabled)
            {
                CyteRio.CyteRioTool.LogError("+++++++++【快捷装备】获取物品为空");
                if (!gameObject.activeInHierarchy)
                {
                    QuickEquipList.Remove(_CurOperateID);
                }
                CloseThisPage();
                return;
            }
            // Activation must come before SetStartTimer, because Unity cannot start a coroutine on
            // an inactive GameObject.
            base.gameObject.SetActive(true);
            InitData(_goodData);
            equip.GoodInfo = _goodData;

            // Same item as the unfinished countdown: resume from the remaining seconds, for
            // example 3, instead of restarting at 5.
            if (_curCDGoods != null && _goodData != null && _curCDGoods.Id == _goodData.Id)
            {
                SetStartTimer(_curCDTime);
            }
            else
            {
                SetStartTimer(AutoCloseTime);
                _curCDGoods = _goodData;
            }
        }
        else
        {
            CloseThisPage();
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshView()
    {
        // Updates the name and icon for a possibly changed head item without touching the
        // countdown. CheckEquipList calls it when the panel is already visible.
        if (QuickEquipList.Count > 0)
        {
            _goodData = GetFirstGood();
            InitData(_goodData);
            equip.GoodInfo = _goodData;
        }
    }

    /// <summary>
    /// 初始化界面信息
    /// </summary>
    /// <param name="good"></param>
    private void InitData(GoodsData good)
    {
        // If the goods table has no entry for the item, the error is logged and the previous name
        // text is left in place.
        GoodNode goodData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        if (goodData == null)
        {
            CyteRio.CyteRioTool.LogError("++++++++++【配置错误】Goods表出错：ID:" + good.GoodsID);
            return;
        }

        // Rich-text colour tag built from the configured colour hex and the localized title.
        txt_Name.text = "<color=#" + goodData.GoodsColor + ">" + GameGlobal.GetLang(goodData.Title) + "</color>";
    }

    /// <summary>
    /// Reused list of worn items, cleared at the start of every ReceiveGoodsData call.
    /// </summary>
    List<GoodsData> newGoodDatas = new List<GoodsData>();

    /// <summary>
    /// 收集套装数据
    /// </summary>
    public void ReceiveGoodsData()
    {
        // Collects every worn item (Using > 0). A magic weapon counts only if it sits in the
        // currently selected magic-weapon slot index. The two SetGoodsData calls afterwards fill
        // oldValue and newValue, which must happen before CompareEquipvalue.
        newGoodDatas.Clear();
        RoleData role = GameGlobal.Data.CurrentSession.roleData;

        for (int j = 0; j < role.GoodsDataList.Count; j++)
        {
            if (role.GoodsDataList[j].Using > 0)
            {
                if (MagicWeaponManager.Instance.IsMagicWeapon(role.GoodsDataList[j].GoodsID))
                {
                    if (role.GoodsDataList[j].FabaoIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
                    {
                        newGoodDatas.Add(role.GoodsDataList[j]);
                    }
                }
                else
                {
                    newGoodDatas.Add(role.GoodsDataList[j]);
                }
            }
        }
        SetGoodsData(_oldGood, 0);
        SetGoodsData(newGoodDatas, 1);
    }

    /// <summary>
    /// 比较后的数据存储到 oldValue和 newValue
    /// </summary>
    /// <param name="goodsdata"></param>
    /// <param name="goodNum"></param>
    private void SetGoodsData(List<GoodsData> goodsdata, int goodNum)
    {
        // Only goodNum 0 and 1 are handled; any other value leaves tempValue null before the
        // assignments below.
        EquipmentChangeValue tempValue = null;
        EquipPropsData tempData = null;
        if (goodNum == 0)
        {
            tempValue = oldValue;
            // The "before" snapshot comes from PlayerInfo.LastPropsData, which SendEquipLoad
            // refreshes through EquipScoreMgr before it sends an equip request. Its score is the
            // stored EquipGrade.
            tempData = PlayerInfo.LastPropsData;
            tempValue.goodScore = tempData.EquipGrade;
        }
        else if (goodNum == 1)
        {
            tempValue = newValue;
            tempData = GameGlobal.Data.roleData.roleProp;
            // The "after" score is the sum of four fight-point categories (property, forge, gem,
            // magic weapon) computed from the live role data.
            tempValue.goodScore = PlayerInfo.GetFightPointByType(GetFightType.Property, GameGlobal.Data.roleData);
            tempValue.goodScore += PlayerInfo.GetFightPointByType(GetFightType.Forge, GameGlobal.Data.roleData);
            tempValue.goodScore += PlayerInfo.GetFightPointByType(GetFightType.GemStone, GameGlobal.Data.roleData);
            tempValue.goodScore += PlayerInfo.GetFightPointByType(GetFightType.Fabao, GameGlobal.Data.roleData);
        }

        // Most stats are truncated to int by the cast, for example 123.9 becomes 123. HitVMagic
        // and MagicDodge are copied without a cast.
        tempValue.minAttack = (int)tempData.MinAttack;
        tempValue.maxAttack = (int)tempData.MaxAttack;
        tempValue.minMAttack = (int)tempData.MinMAttack;
        tempValue.maxMAttack = (int)tempData.MaxMAttack;
        tempValue.maxLifeV = (int)tempData.MaxHP;
        tempValue.minDefense = (int)tempData.MinDefense;
        tempValue.minMDefense = (int)tempData.MinMDefense;
        tempValue.hitV = (int)tempData.Hit;
        tempValue.hitVMagic = tempData.HitVMagic;
        tempValue.dodge = (int)tempData.Dodge;
        tempValue.magicDodge = tempData.MagicDodge;
    }

    /// <summary>
    /// 对比数据，获取变化的值
    /// </summary>
    /// <returns></returns>
    public List<string> CompareEquipvalue()
    {
        valueChangeData.Clear();
        // Each stat adds an entry only when it differs, and entries follow this fixed order. A
        // change in minimum attack from 100 to 120, for instance, becomes "<localized
        // name>|100|120|Up".
        if (newValue.goodScore != oldValue.goodScore)
        {
            CompareOldWithNew(GameGlobal.GetLang("装备评分"), newValue.goodScore, oldValue.goodScore);
        }
        if (newValue.minAttack != oldValue.minAttack)
        {
            CompareOldWithNew(GameGlobal.GetLang("最小物攻"), newValue.minAttack, oldValue.minAttack);
        }
        if (newValue.maxAttack != oldValue.maxAttack)
        {
            CompareOldWithNew(GameGlobal.GetLang("最大物攻"), newValue.maxAttack, oldValue.maxAttack);
        }
        if (newValue.minMAttack != oldValue.minMAttack)
        {
            CompareOldWithNew(GameGlobal.GetLang("最小魔攻"), newValue.minMAttack, oldValue.minMAttack);
        }
        if (newValue.maxMAttack != oldValue.maxMAttack)
        {
            CompareOldWithNew(GameGlobal.GetLang("最大魔攻"), newValue.maxMAttack, oldValue.maxMAttack);
        }
        if (newValue.maxLifeV != oldValue.maxLifeV)
        {
            CompareOldWithNew(GameGlobal.GetLang("生命上限"), newValue.maxLifeV, oldValue.maxLifeV);
        }
        if (newValue.minDefense != oldValue.minDefense)
        {
            CompareOldWithNew(GameGlobal.GetLang("物理防御"), newValue.minDefense, oldValue.minDefense);
        }
        if (newValue.minMDefense != oldValue.minMDefense)
        {
            CompareOldWithNew(GameGlobal.GetLang("魔法防御"), newValue.minMDefense, oldValue.minMDefense);
        }
        if (newValue.hitV != oldValue.hitV)
        {
            CompareOldWithNew(GameGlobal.GetLang("物理命中"), newValue.hitV, oldValue.hitV);
        }
        if (newValue.dodge != oldValue.dodge)
        {
            CompareOldWithNew(GameGlobal.GetLang("物理躲避"), newValue.dodge, oldValue.dodge);
        }
        if (newValue.hitVMagic != oldValue.hitVMagic)
        {
            CompareOldWithNew(GameGlobal.GetLang("魔法命中"), newValue.hitVMagic, oldValue.hitVMagic);
        }
        if (newValue.magicDodge != oldValue.magicDodge)
        {
            CompareOldWithNew(GameGlobal.GetLang("魔法躲避"), newValue.magicDodge, oldValue.magicDodge);
        }
        // The primary attributes are read live from roleProp and LastPropsData instead of the
        // snapshots. They are compared after int truncation, so a change from 10.2 to 10.8 adds no
        // entry.
        if ((int)GameGlobal.Data.roleData.roleProp.Strength != (int)PlayerInfo.LastPropsData.Strength)
        {
            CompareOldWithNew(GameGlobal.GetLang("力量"), (int)GameGlobal.Data.roleData.roleProp.Strength, (int)PlayerInfo.LastPropsData.Strength);
        }
        if ((int)GameGlobal.Data.roleData.roleProp.Dexterity != (int)PlayerInfo.LastPropsData.Dexterity)
        {
            CompareOldWithNew(GameGlobal.GetLang("敏捷"), (int)GameGlobal.Data.roleData.roleProp.Dexterity, (int)PlayerInfo.LastPropsData.Dexterity);
        }
        if ((int)GameGlobal.Data.roleData.roleProp.Constitution != (int)PlayerInfo.LastPropsData.Constitution)
        {
            CompareOldWithNew(GameGlobal.GetLang("体力"), (int)GameGlobal.Data.roleData.roleProp.Constitution, (int)PlayerInfo.LastPropsData.Constitution);
        }
        if ((int)GameGlobal.Data.roleData.roleProp.Intelligence != (int)PlayerInfo.LastPropsData.Intelligence)
        {
            CompareOldWithNew(GameGlobal.GetLang("智力"), (int)GameGlobal.Data.roleData.roleProp.Intelligence, (int)PlayerInfo.LastPropsData.Intelligence);
        }
        if (GameGlobal.Data.roleData.roleProp.MGCriV != PlayerInfo.LastPropsData.MGCriV)
        {
            CompareOldWithNew(GameGlobal.GetLang("魔法暴击"), GameGlobal.Data.roleData.roleProp.MGCriV, PlayerInfo.LastPropsData.MGCriV);
        }
        if ((int)GameGlobal.Data.roleData.roleProp.AddMGCriPercent != (int)PlayerInfo.LastPropsData.AddMGCriPercent)
        {
            // Crit-damage percentages use the percent overload, so their values carry a "%"
            // suffix.
            CompareOldWithNew(GameGlobal.GetLang("魔法暴击伤害"), (int)GameGlobal.Data.roleData.roleProp.AddMGCriPercent, (int)PlayerInfo.LastPropsData.AddMGCriPercent, true);
        }
        if (GameGlobal.Data.roleData.roleProp.PHCriV != PlayerInfo.LastPropsData.PHCriV)
        {
            CompareOldWithNew(GameGlobal.GetLang("物理暴击"), GameGlobal.Data.roleData.roleProp.PHCriV, PlayerInfo.LastPropsData.PHCriV);
        }
        if ((int)GameGlobal.Data.roleData.roleProp.AddPHCriPercent != (int)PlayerInfo.LastPropsData.AddPHCriPercent)
        {
            CompareOldWithNew(GameGlobal.GetLang("物理暴击伤害"), (int)GameGlobal.Data.roleData.roleProp.AddPHCriPercent, (int)PlayerInfo.LastPropsData.AddPHCriPercent, true);
        }
        if (GameGlobal.Data.roleData.roleProp.Luck != PlayerInfo.LastPropsData.Luck)
        {
            CompareOldWithNew(GameGlobal.GetLang("幸运"), GameGlobal.Data.roleData.roleProp.Luck, PlayerInfo.LastPropsData.Luck);
        }
        return valueChangeData;
    }

    /// <summary>
    /// 格式化显示字符串（数值）
    /// </summary>
    /// <param name="ChineseName"></param>
    /// <param name="newValue"></param>
    /// <param name="oldValue"></param>
    private void CompareOldWithNew(string ChineseName, int newValue, int oldValue)
    {
        // An equal pair would read "Down", but every caller checks for a difference first, so the
        // tag only ever reflects a real rise or fall.
        string temp = newValue <= oldValue ? "Down" : "Up";
        string valueString = string.Format("{0}|{1}|{2}|{3}", ChineseName, oldValue, newValue, temp);
        valueChangeData.Add(valueString);
    }

    /// <summary>
    /// 格式化显示字符串（百分数）
    /// </summary>
    /// <param name="ChineseName"></param>
    /// <param name="newValue"></param>
    /// <param name="oldValue"></param>
    private void CompareOldWithNew(string ChineseName, int newValue, int oldValue, bool isPercert)
    {
        // The flag only selects this overload; the value is not scaled, so 15 is shown as "15%".
        string temp = newValue <= oldValue ? "Down" : "Up";
        string valueString = string.Format("{0}|{1}%|{2}%|{3}", ChineseName, oldValue, newValue, temp);
        valueChangeData.Add(valueString);
    }

    /// <summary>
    /// 快速穿戴装备
    /// </summary>
    /// <param name="IsAliveNoWearEquip"></param>
    private void ClickEquipEvent(bool IsAliveNoWearEquip = false)
    {
        // The true argument comes only from TimerOnComplete in AutoCloseToUse mode. That path
        // equips only when GetShortGoodDataByCategoriy finds nothing for the item's category, and
        // otherwise just closes. The manual path asks for confirmation on valuable unbound items.
        // Every path ends in CloseThisPage, which pops the queue head.
        GlobalMethod.PlayUISound("kj_2", "ui");
        RoleData data = GameGlobal.Data.CurrentSession.roleData;
        GoodsData good = GameGlobal.GetGoodsDataByDbID(_CurOperateID);
        if (good != null)
        {
            if (IsAliveNoWearEquip)
            {
                // 道具详情界面如果没有佩戴穿戴装备(Using = 0)
                GoodNode good_conf = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
                GoodsData shortGoodData = GlobalMethod.GetShortGoodDataByCategoriy(good_conf.Categoriy);

                if (shortGoodData == null)
                {
                    trySendEquipLoad(good);
                }
            }
            else
            {
                if (GlobalMethod.IsValuable(good) && good.Binding <= 0)
                {
                    string[] text = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                    // Callback index 1 matches the first button text (cancel) and 2 the second
                    // (confirm). The delegate captures the item itself, so confirming still works
                    // after the panel has closed and the queue head has moved on.
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("珍品装备穿戴后，将会被绑定，无法出售。是否确定装备?"), text, delegate (int i)
                    {
                        switch (i)
                        {
                            case 1://取消
                                break;
                            case 2://确定
                                trySendEquipLoad(good);
                                break;
                        }
                    });
                    // Closes at once without waiting for the dialog answer.
                    CloseThisPage();
                    return;
                }
                trySendEquipLoad(good);
            }
        }
        CloseThisPage();
    }
    /// <summary>
    /// 尝试发送装备装备信息
    /// <param name="gd">穿戴装备的物品信息</param>
    /// </summary>
    void trySendEquipLoad(GoodsData gd)
    {
        if (gd == null) return;
        // Gathers worn items that share the new item's slot: categories 11 to 21 count as one
        // group, and any other category must match exactly. The bag must have room for them,
        // otherwise a hint is shown and nothing is sent.
        List<GoodsData> tempList = new List<GoodsData>();
        //主角数据
        foreach (GoodsData item in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
        {
            if (item.Using > 0)
            {
                GoodNode old_goodConf = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(item.GoodsID);
                GoodNode new_goodConf = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);

                if (new_goodConf.Categoriy >= 11 && new_goodConf.Categoriy < 22)
                {
                    if (old_goodConf.Categoriy >= 11 && old_goodConf.Categoriy < 22)
                    {
                        tempList.Add(item);
                    }
                }
                else
                {
                    if (old_goodConf.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID).Categoriy)
                    {
                        tempList.Add(item);
                    }
                }
            }
        }
        if (TipsManager.GetBackIsFull(tempList))
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
            return;
        }

        GoodNode goodData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gd.GoodsID);
        // Worn item in the new item's category, looked up to decide whether to offer a
        // forge/enchant transfer after equipping.
        GoodsData replacingGoodsData = GlobalMethod.GetShortGoodDataByCategoriy(goodData.Categoriy);
        // The equip request is sent in both branches. The else branch only adds the transfer
        // prompt. Forge level takes precedence: replaced forge 5 and new forge 3 prompts, new
        // forge 6 does not, new forge 0 prompts. When the replaced item has no forge, append
        // levels are compared, but only if the new item is unforged. Replaced append 2 against new
        // append 1 prompts.
        if (replacingGoodsData == null || (replacingGoodsData.Forge_level <= 0 && replacingGoodsData.AppendPropLev <= 0))
        {
            SendEquipLoad(gd);
        }
        else
        {
            SendEquipLoad(gd);
            if (replacingGoodsData.Forge_level > 0)
            {
                if (gd.Forge_level > 0)
                {
                    if (replacingGoodsData.Forge_level > gd.Forge_level)
                    {
                        SetSmithyExchange(replacingGoodsData, gd);
                    }
                }
                else
                {
                    SetSmithyExchange(replacingGoodsData, gd);
                }
            }
            else if (replacingGoodsData.AppendPropLev > 0 && gd.Forge_level <= 0)
            {
                if (replacingGoodsData.AppendPropLev > gd.AppendPropLev)
                {
                    SetSmithyExchange(replacingGoodsData, gd);
                }
            }
        }
    }


    /// <summary>
    /// 设置铸造装备提示
    /// <param name="usingGoods">正在穿戴装备信息</param>
    /// <param name="_GoodsSelected">将要穿戴装备信息</param>
    /// </summary>
    void SetSmithyExchange(GoodsData usingGoods, GoodsData _GoodsSelected)
    {
        // Confirming opens the smithy with the worn and the new item. Cancelling does nothing, and
        // the equip already sent stands.
        string[] text = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(
            GameGlobal.GetLang("提示"),
            GameGlobal.GetLang("当前部位的装备已有强化或附魔，您是否要进行铸造互换，将当前部位强化附魔的效果转移到新的装备上？"),
            text,
            delegate (int i)
            {
                switch (i)
                {
                    case 1://取消
                        break;
                    case 2://确定
                        UISystem.Push(new SmithyContext(usingGoods, _GoodsSelected), false);
                        break;
                }
            });
    }

    /// <summary>
    /// 发送装备装备信息
    /// <param name="goodsData">穿戴装备的物品信息</param>
    /// </summary>
    private void SendEquipLoad(GoodsData goodsData)
    {
        // Saves the current properties first so that LastPropsData holds the pre-equip baseline
        // for SetGoodsData and CompareEquipvalue.
        EquipScoreMgr.Share.SaveCurrentProdata();

        if (MagicWeaponManager.Instance.IsMagicWeapon(goodsData.GoodsID))
        {
            // For magic weapons, looks for a worn one of the same category in the currently
            // selected slot index. If several match, the last one in GoodsDataList is kept.
            GoodsData magicData = null;
            foreach (GoodsData data in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
                {
                    if (data.Using > 0)
                    {
                        var magicPartNodeData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
                        if (magicPartNodeData.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID).Categoriy)
                        {
                            if (data.FabaoIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex)
                            {
                                magicData = data;
                            }
                        }
                    }
                }
            }

            if (magicData == null)
            {
                // No occupant: the slot index is written onto the local item and sent with
                // operation 10. An occupant is replaced through Request_ReplaceFaBao instead. The
                // return skips the ordinary slot logic and bag check below.
                goodsData.FabaoIndex = MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex;
                GameNetworkManager.GoodsOperation(10, goodsData.Id, goodsData.GoodsID, 1, goodsData.Site, goodsData.GCount, goodsData.BagIndex, string.Empty, MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex);
            }
            else
            {
                GameNetworkManager.Request_ReplaceFaBao(magicData.Id, goodsData.Id);
            }

            return;
        }



        // Same slot grouping and bag-space check as in trySendEquipLoad, repeated here before the
        // request is chosen.
        List<GoodsData> tempList = new List<GoodsData>();
        //主角数据
        foreach (GoodsData item in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
        {
            if (item.Using > 0)
            {
                GoodNode old_goodConf = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(item.GoodsID);
                GoodNode new_goodConf = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);

                if (new_goodConf.Categoriy >= 11 && new_goodConf.Categoriy < 22)
                {//老的装备类型
                    if (old_goodConf.Categoriy >= 11 && old_goodConf.Categoriy < 22)
                    {
                        tempList.Add(item);
                    }
                }
                else
                {
                    if (old_goodConf.Categoriy == DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID).Categoriy)
                    {
                        tempList.Add(item);
                    }
                }
            }
        }

        if (TipsManager.GetBackIsFull(tempList))
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
            return;
        }
        //主角数据
        if (tempList.Count == 0)
        {
            // Nothing worn in the slot: plain equip operation 1.
            GameNetworkManager.GoodsOperation(1, goodsData.Id, goodsData.GoodsID, 1, goodsData.Site,
                goodsData.GCount, goodsData.BagIndex, string.Empty);
        }
        if (tempList.Count == 1)
        {
            // One worn item of category 6, the category CheckEquipList treats as rings, still gets
            // a plain equip request rather than a replace. Any other single occupant is swapped
            // out through Request_ReplaceEquip.
            if (DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(tempList[0].GoodsID).Categoriy == 6)
            {
                GameNetworkManager.GoodsOperation(1, goodsData.Id, goodsData.GoodsID, 1, goodsData.Site,
                    goodsData.GCount, goodsData.BagIndex, string.Empty);
            }
            else
            {
                GameNetworkManager.Request_ReplaceEquip(tempList[0].Id, goodsData.Id);
            }
        }
        else if (tempList.Count > 1)
        {
            // Two or more occupants: _getUnLoadGoodsData picks the one to swap out.
            GoodsData needUnloadData = _getUnLoadGoodsData(tempList);
            GameNetworkManager.Request_ReplaceEquip(needUnloadData.Id, goodsData.Id);
        }
    }

    private GoodsData _getUnLoadGoodsData(List<GoodsData> tempList)
    {
        // Needs at least two candidates; otherwise returns null.
        if (tempList == null || tempList.Count < 2) return null;
        GoodsData _GoodFirstData = null;

        // 优先卸下不是刚穿戴的那件装备
        if (GameGlobal.Data.equipLoadId > 0)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                GoodsData good = tempList[i];

                if (good == null) continue;

                // The loop does not break, so when equipLoadId is set, the last entry whose Id
                // differs from it wins.
                if (good.Id != GameGlobal.Data.equipLoadId)
                {
                    _GoodFirstData = good;
                }
            }
        }

        // 卸下分数最低的
        if (_GoodFirstData == null)
        {
            int equipScore1 = EquipScoreMgr.Share.GetEquipScore(tempList[0]);
            int equipScore2 = EquipScoreMgr.Share.GetEquipScore(tempList[1]);

            // Falls back to the lower score of the first two entries, and a tie picks the second.
            // For example, scores 30 and 40 pick tempList[0], and 40 and 40 pick tempList[1].
            _GoodFirstData = equipScore1 < equipScore2 ? tempList[0] : tempList[1];
        }
        return _GoodFirstData;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseThisPage()
    {
        // Returning while inactive keeps a second close from popping another queue entry.
        if (!gameObject.activeInHierarchy) return;

        // Stopping by name matches SetStartTimer, which starts the coroutine by the same string.
        StopCoroutine("TimerOnUpdate");
        if (QuickEquipList.Count > 0)
        {
            QuickEquipList.Remove(_CurOperateID);
        }
        // After the head is removed, RefreshBufferCount prunes and re-sorts the rest before the
        // panel hides.
        RefreshBufferCount();
        base.gameObject.SetActive(false);
    }
    void GetAutoCloseMode()
    {
        // Expects at least two integers: index 0 becomes autoCLoseMode and index 1 autoCloseTime.
        // A null result is logged and both stay at -1.
        int[] temp = GameGlobal.GetSystemParamIntArrayByName("QuickeDrugCloseTimer", ',');

        if (temp == null)
        {
            CyteRio.CyteRioTool.LogError("the root QuickequipCloseTimer of Config SystemParam Is Error");
            return;
        }
        autoCLoseMode = temp[0];
        autoCloseTime = temp[1];
    }

    /// <summary>
    /// 开始计时
    /// </summary>
    void SetStartTimer(int time)
    {
        // Stops any running countdown first, so only one TimerOnUpdate ever runs for this panel.
        StopCoroutine("TimerOnUpdate");
        StartCoroutine("TimerOnUpdate", time);
        // Set immediately so _curCDTime is correct even before the first tick.
        _curCDTime = time;
    }

    IEnumerator TimerOnUpdate(int time)
    {
        WaitForSeconds waitSec1 = new WaitForSeconds(1);
        // Waits one frame before the first label update. A count of 5 then shows 5, 4, 3, 2, 1
        // about a second apart and completes roughly five seconds after start. A count of 0 or
        // less completes after that single frame.
        yield return null;
        while (time > 0)
        {
            string timeLength = string.Format(GameGlobal.GetLang("装备({0})秒"), time);
            txt_Timer.text = timeLength;
            _curCDTime = time;
            time--;
            yield return waitSec1;
        }
        TimerOnComplete();
    }

    void TimerOnComplete()
    {

        // Clearing this makes the next OpenQuickEquip start a fresh 5-second countdown.
        _curCDGoods = null;
        switch (AutoCloseMode)
        {
            case CloseMode.AutoCloseToUse:
                ClickEquipEvent(true);
                break;
            case CloseMode.AutoCloseOnly:
                CloseThisPage();
                break;
            // DontAutoClose only arises with no role or an unresolvable head item, so it is logged
            // and the panel simply closes.
            default:
                CyteRio.CyteRioTool.LogError("Quick Equip Mode Is Error");
                CloseThisPage();
                break;
        }
    }

    /// <summary>
    /// 外部刷新当前存储的快速装备列表
    /// </summary>
    public void RefreshBufferCount()
    {
        // With no role data, the whole queue is cleared.
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.GoodsDataList == null)
        {
            QuickEquipList.Clear();
            return;
        }

        if (GameGlobal.Data.roleData.GoodsDataList != null)
        {
            // Stale IDs are collected first and removed afterwards, so the list is not changed
            // while it is being indexed.
            List<long> tobeDelGoodsID = new List<long>();
            //检查存储的是否已穿戴
            for (int i = 0; i < QuickEquipList.Count; i++)
            {
                GoodsData good1 = GameGlobal.GetGoodsDataInPackByDbID(QuickEquipList[i]);

                if (good1 == null)
                {
                    tobeDelGoodsID.Add(QuickEquipList[i]);
                }
                else
                {
                    // Drops entries missing from the pack. Non-magic-weapon entries are also
                    // dropped when GlobalMethod.CompareBodyWithPack rejects them. Magic weapons
                    // skip that check.
                    if (!MagicWeaponManager.Instance.IsMagicWeapon(good1.GoodsID) && !GlobalMethod.CompareBodyWithPack(good1))
                    {
                        tobeDelGoodsID.Add(good1.Id);
                    }
                }
            }
            for (int i = 0; i < tobeDelGoodsID.Count; i++)
            {
                GoodsData good2 = GameGlobal.GetGoodsDataByDbID(tobeDelGoodsID[i]);
                if (good2 != null)
                {
                    CyteRio.CyteRioTool.LogError("RefreshBufferCount:" + good2.GoodsID);
                }
                QuickEquipList.Remove(tobeDelGoodsID[i]);
            }
            // The surviving queue is then filtered and reordered in place by QuickPropsPanle.
            QuickPropsPanle.FilterAndSortBuffer(QuickEquipList);

        }
    }

    /// <summary>
    /// Hides the panel when the queue is empty. Deactivating a GameObject stops its coroutines, so
    /// a running countdown ends without calling TimerOnComplete.
    /// </summary>
    public void CheckCloseState()
    {
        if (QuickEquipList.Count == 0)
        {
            gameObject.SetActive(false);
        }
    }

    public static void CheckEquipList(GoodsData good, GoodNode node)
    {
        // Entry point for a new candidate item. It is ignored without an item, a config node or a
        // role, or when it is restricted to another occupation.
        if (good == null || node == null || !GameGlobal.IsRoleExist())
        {
            return;
        }
        // 如果穿戴职业加成并且物品职业非角色职业，不进行穿戴
        if (node.ToOccupation > 0 && node.ToOccupation != GameGlobal.Data.roleData.Occupation)
        {
            return;
        }
      
        if (!MagicWeaponManager.Instance.IsMagicWeapon(good.GoodsID))
        {
            // Only non-magic-weapon items are scored and merged. Magic weapons skip straight to
            // the append further down.
            int newScore = EquipScoreMgr.Share.GetEquipScore(good);
            if (QuickEquipList.Count > 0)
            {
                // 戒指
                if (node.Categoriy == 6)
                {
                    List<int> searchIndex = new List<int>();
                    // Records the queue positions of rings. A stale ID is removed and i is
                    // decremented so the entry that shifted into that index is checked too.
                    for (int i = 0; i < QuickEquipList.Count; i++)
                    {
                        long goodId = QuickEquipList[i];
                        GoodsData goodData = GameGlobal.GetGoodsDataByDbID(goodId);
                        if (goodData == null)
                        {
                            QuickEquipList.Remove(goodId);
                            //重新 计数
                            i--;
                        }
                        else
                        {
                            GoodNode equippedNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodData.GoodsID);
                            if (equippedNode != null)
                            {
                                if (equippedNode.Categoriy == 6)
                                {
                                    // 缓存戒指Index
                                    searchIndex.Add(i);
                                }
                            }
                        }
                    }

                    // With one queued ring, a better new ring takes that ring's position and the
                    // old ring moves to the end. For example, [H, R(10)] plus N(20) goes through
                    // [H, N, R] and [H, N], then ends as [H, N, R]. A ring that is not better is
                    // appended.
                    if (searchIndex.Count == 1)
                    {
                        // 戒指只有一个，新插入到角色根据优劣势插入到第一或者第二的位置
                        long goodId = QuickEquipList[searchIndex[0]];

                        GoodsData goodData = GameGlobal.GetGoodsDataByDbID(goodId);
                        int scoreA = EquipScoreMgr.Share.GetEquipScore(goodData);
                        if (scoreA < newScore)
                        {
                            QuickEquipList.Insert(searchIndex[0], good.Id);
                            QuickEquipList.RemoveAt(searchIndex[0] + 1);
                            QuickEquipList.Add(goodId);
                        }
                        else
                        {
                            QuickEquipList.Add(good.Id);
                        }
                    }
                    else if (searchIndex.Count > 1)
                    {

                        // With two or more queued rings, only the first two are compared. Beating
                        // the first puts the new ring in its place and moves the first ring into
                        // the second ring's slot. For example, [A(30), B, C(20)] plus N(40)
                        // becomes [N, B, A], and C is dropped. Beating only the second replaces
                        // it. Beating neither discards the new ring.
                        long goodId1 = QuickEquipList[searchIndex[0]];
                        GoodsData goodData1 = GameGlobal.GetGoodsDataByDbID(goodId1);
                        int score1 = EquipScoreMgr.Share.GetEquipScore(goodData1);

                        long goodId2 = QuickEquipList[searchIndex[1]];
                        GoodsData goodData2 = GameGlobal.GetGoodsDataByDbID(goodId2);
                        int score2 = EquipScoreMgr.Share.GetEquipScore(goodData2);

                        if (score1 < newScore)
                        {
                            QuickEquipList.Insert(searchIndex[0], good.Id);
                            QuickEquipList.RemoveAt(searchIndex[0] + 1);
                            QuickEquipList.Insert(searchIndex[1], goodId1);
                            QuickEquipList.RemoveAt(searchIndex[1] + 1);
                        }
                        else if (score2 < newScore)
                        {
                            QuickEquipList.Insert(searchIndex[1], good.Id);
                            QuickEquipList.RemoveAt(searchIndex[1] + 1);
                        }
                    }
                    else
                    {
                        // 没有戒指，直接加入
                        QuickEquipList.Add(good.Id);
                    }

                    // 结束
                    if (searchIndex.Count >= 2)
                    {
                        // After a two-ring merge, nothing else is appended, so the size cap and
                        // the event publish below are skipped.
                        return;
                    }
                }
                else
                {
                    // Non-ring items: the first queued item of the same category is replaced in
                    // place if the new score is higher, otherwise the new item is discarded. Both
                    // cases return early. If no item of that category is queued, the loop finishes
                    // and the item is appended below.
                    for (int i = 0; i < QuickEquipList.Count; i++)
                    {
                        long goodId = QuickEquipList[i];
                        GoodsData goodData = GameGlobal.GetGoodsDataByDbID(goodId);
                        if (goodData == null)
                        {
                            QuickEquipList.Remove(goodId);
                            // 重新计数
                            i--;
                        }
                        else
                        {
                            GoodNode equippedNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodData.GoodsID);
                            if (equippedNode.Categoriy == node.Categoriy)
                            {
                                int scoreOld = EquipScoreMgr.Share.GetEquipScore(goodData);
                                if (scoreOld < newScore)
                                {
                                    QuickEquipList.Insert(i, good.Id);
                                    QuickEquipList.RemoveAt(i + 1);
                                }

                                // 结束
                                return;
                            }
                        }
                    }
                }
            }
            else if (node.Categoriy == 6)//戒指
            {
                // An empty queue takes a ring directly, since the general append below excludes
                // category 6.
                QuickEquipList.Add(good.Id);
            }
            
        }

        if (node.Categoriy != 6)
        {
            QuickEquipList.Add(good.Id);
        }

        // The queue holds at most five entries. An overflow drops index 1, which keeps the head
        // the panel may be showing and discards the oldest waiting entry. The event is published
        // only when no entry was dropped.
        if (QuickEquipList.Count > 5)
        {
            QuickEquipList.RemoveAt(1);
        }
        else
        {
            LogicEvnetSystem.Publish("Sufferding", "QuickEquip");
        }

        // The head may have been replaced in place, so a visible panel re-reads it through
        // RefreshView.
        if (QuickEquipList.Count > 0 && HintMsgView.quickEquip.gameObject != null && HintMsgView.quickEquip.gameObject.activeInHierarchy)
        {
            HintMsgView.quickEquip.RefreshView();
        }
    }


    /// <summary>
    /// 获取快速装备界面显示数据的物品
    /// </summary>
    public static GoodsData GetFirstGood()
    {
        // Returns null for an empty queue; otherwise it returns whatever GetGoodsDataByDbID gives
        // for the head ID.
        long goodid = 0;
        if (QuickEquipList.Count > 0)
        {
            goodid = QuickEquipList[0];
        }
        else
        {
            return null;
        }
        return GameGlobal.GetGoodsDataByDbID(goodid);
    }

}

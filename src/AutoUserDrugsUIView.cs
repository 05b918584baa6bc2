/*
 * Drives the automatic drug settings panel: two toggles turn blood and magic auto-refill on, two
 * sliders set the percentage threshold, and two item slots pick which drug is used. OnEnter finds
 * every widget and wires its listeners. It then calls InitAutoSetting to load saved values from
 * the role's SettingParmDict, and InitData to split the configured drug ids into owned goods and
 * placeholders. Clicking a slot icon opens the left panel, which OpenLeft fills by reusing or
 * cloning list entries; picking an owned entry stores the drug id under key 4 or 5 and sends it at
 * once. Closing the view writes keys 0 to 3 and sends them through
 * GameNetworkManager.AttriAutoSetting before popping the view.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

class AutoUserDrugsUIView : GenAutoUserDrugsUIView
{
    private Slider slider_autoBlood;
    private Text text_autoBloodProcess;
    private Slider slider_autoMagic;
    private Text text_autoMagicProcess;
    private Button btn_close;
    private Button btn_close2;//后台的关闭按钮
    private PackItem bloodPackItem;
    private PackItem magicPackItem;
    private Button btn_BloodBtn;
    private Button btn_MagicBtn;
    private GameObject bloodRed;//自动血瓶的红点
    private GameObject magicRed;//自动蓝瓶的红点
    private GameObject left;//物品选择面板
    private Button btn_leftCloseButton;
    private GameObject autoUserItemPrefab;
    private Transform autoUserItemParent;
    private Toggle toggle_blood;
    private Toggle toggle_magic;
    /// <summary>
    /// ON/OFF child images under each toggle background; OnBloodToggleChanged and
    /// OnMagicToggleChanged show one and hide the other, so each toggle has exactly one of them
    /// visible.
    /// </summary>
    private GameObject m_toggleBloodOn;
    private GameObject m_toggleMagicOff;

    private GameObject m_toggleBloodOff;
    private GameObject m_toggleMagicOn;

    /// <summary>
    /// Drug ids parsed from the HpDrug and MpDrug entries of ConfigSystemParams, in config order;
    /// rebuilt on each InitData call.
    /// </summary>
    private List<int> hpIds = new List<int>();
    private List<int> mpIds = new List<int>();

    private List<GameObject> children = new List<GameObject>();
    /// <summary>
    /// Unlocked drugs split by lookup result: the plain lists hold goods returned by
    /// GameGlobal.GetGoodsDataByID, and the Null lists hold placeholder GoodsData for ids where
    /// that lookup returned null. OpenLeft shows the placeholders after the owned ones.
    /// </summary>
    private List<GoodsData> goodsHpDatas = new List<GoodsData>();
    private List<GoodsData> goodsHpNullDatas = new List<GoodsData>();
    private List<GoodsData> goodsMpDatas = new List<GoodsData>();
    private List<GoodsData> goodsMpNullDatas = new List<GoodsData>();

    /// <summary>
    /// Icon that last opened the left panel; OpenLeft(null) from the refresh handlers reuses it to
    /// decide whether to list blood or magic drugs.
    /// </summary>
    private GameObject m_currentSelectObj;


    /// <summary>
    /// Subscriptions are tied to this gameObject and made once here, unlike the widget wiring in
    /// OnEnter; the group-add event rebuilds the drug lists, while GoodsDataChanged only repaints
    /// the panel.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddGoodsGROUP_UI, RefreshLeft);
        MonoEventManager.Subscribe<int>(gameObject, "GoodsDataChanged", "GoodsData", RefreshLeft);
    }
    public override void OnPreEnter(UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // Widgets are looked up by path on every enter, so renaming a child in the prefab makes
        // Find return null and the following GetComponent or gameObject access throw.
        slider_autoBlood = transform.Find("BloodSlider").GetComponent<Slider>();
        text_autoBloodProcess = transform.Find("BloodValue").GetComponent<Text>();
        slider_autoMagic = transform.Find("MagicSlider").GetComponent<Slider>();
        text_autoMagicProcess = transform.Find("MagicValue").GetComponent<Text>();
        btn_close = transform.Find("Button_Close").GetComponent<Button>();
        btn_close2 = transform.Find("Left/Button_BackGroundClose").GetComponent<Button>();
        left = transform.Find("Left").gameObject;
        btn_leftCloseButton = transform.Find("Left/Button_Close").GetComponent<Button>();

        bloodPackItem = transform.Find("BloodItem").GetComponent<PackItem>();
        magicPackItem = transform.Find("MagicItem").GetComponent<PackItem>();
        btn_BloodBtn = transform.Find("BloodItem/Icon").GetComponent<Button>();
        btn_MagicBtn = transform.Find("MagicItem/Icon").GetComponent<Button>();
        bloodRed = transform.Find("BloodItem/ActivityTipIcon").gameObject;
        magicRed = transform.Find("MagicItem/ActivityTipIcon").gameObject;

        autoUserItemPrefab = transform.Find("Left/AutoUserPackItem").gameObject;
        autoUserItemParent = transform.Find("Left/Viewport/Content");

        toggle_blood = transform.Find("BloodToggle").GetComponent<Toggle>();
        toggle_magic = transform.Find("MagicToggle").GetComponent<Toggle>();

        m_toggleBloodOn = transform.Find("BloodToggle/Background/ON").gameObject;
        m_toggleBloodOff = transform.Find("BloodToggle/Background/OFF").gameObject;
        m_toggleMagicOn = transform.Find("MagicToggle/Background/ON").gameObject;
        m_toggleMagicOff = transform.Find("MagicToggle/Background/OFF").gameObject;

        // The magic icon's red dot simply follows the tip state, with no check of the configured
        // drug as the blood callback below has.
        GameActivityTipsManager.RegActivityTipItem((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_HAND_MAGIC, (s, e) =>
        {
            if (magicRed != null)
            {
                magicRed.SetActive(e.IsActive);
            }
        }, false);

        // RemoveListener before AddListener keeps a single registration even though OnEnter runs
        // on each re-entry; the onDown and OnClick fields are assigned rather than added to, so
        // they are replaced, not stacked.
        btn_close.onClick.RemoveListener(CloseView);
        btn_close.onClick.AddListener(CloseView);
        EventTriggerListener.Get(btn_close.gameObject).onDown = (obj) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        btn_close2.onClick.RemoveListener(CloseLeftView);
        btn_close2.onClick.AddListener(CloseLeftView);
        EventTriggerListener.Get(btn_close2.gameObject).onDown = (obj) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        btn_leftCloseButton.onClick.RemoveListener(CloseLeft);
        btn_leftCloseButton.onClick.AddListener(CloseLeft);

        // Both icons share OpenLeft; the clicked GameObject passed in decides which drug list is
        // shown.
        UIEventListener.Get(btn_BloodBtn.gameObject).OnClick = OpenLeft;
        UIEventListener.Get(btn_MagicBtn.gameObject).OnClick = OpenLeft;
        UIEventListener.Get(btn_BloodBtn.gameObject).OnDown = OpenLeftDown;
        UIEventListener.Get(btn_MagicBtn.gameObject).OnDown = OpenLeftDown;

        // Listeners are attached before InitAutoSetting, so the values it assigns fire these
        // handlers whenever they differ from the widget's current value.
        slider_autoBlood.onValueChanged.RemoveListener(OnSliderChange);
        slider_autoBlood.onValueChanged.AddListener(OnSliderChange);
        slider_autoMagic.onValueChanged.RemoveListener(OnSliderChange);
        slider_autoMagic.onValueChanged.AddListener(OnSliderChange);
        toggle_blood.onValueChanged.RemoveListener(OnBloodToggleChanged);
        toggle_blood.onValueChanged.AddListener(OnBloodToggleChanged);
        toggle_magic.onValueChanged.RemoveListener(OnMagicToggleChanged);
        toggle_magic.onValueChanged.AddListener(OnMagicToggleChanged);
        //初始化设置
        InitAutoSetting();
        // InitData must run before the view can close: it creates SettingParmDict when missing,
        // and SaveSetting writes into it without a null check.
        InitData();

        // The blood icon's red dot is forced off when key 4 names a drug that GetGoodsDataByID
        // finds; it follows the tip state only when the dictionary is null, key 4 is absent, or
        // that lookup returns null.
        GameActivityTipsManager.RegActivityTipItem((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_HAND_BLOOD, (s, e) =>
        {
            GoodsData goodsData = null;
            //血槽设置信息
            if (GameGlobal.Data.roleData.SettingParmDict != null)
            {
                if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(4))
                {
                    int goodID = GameGlobal.Data.roleData.SettingParmDict[4];//药品用
                    goodsData = GameGlobal.GetGoodsDataByID(goodID);
                }
            }

            if (bloodRed != null)
            {
                if (goodsData == null)
                {
                    bloodRed.SetActive(e.IsActive);
                }
                else
                {
                    bloodRed.SetActive(false);
                }
            }
        }, false);
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);
    }

    /// <summary>
    /// 初始化自动补药设置
    /// </summary>
    void InitAutoSetting()
    {

        // A null dictionary means nothing was saved, so defaults apply: both toggles on, blood at
        // 0.6 (60%) and magic at 0.3 (30%); the slot items are left untouched.
        if (GameGlobal.Data.roleData.SettingParmDict == null)//未设置
        {
            this.toggle_blood.isOn = true;
            this.toggle_magic.isOn = true;

            this.slider_autoBlood.value = 0.6f;
            this.slider_autoMagic.value = 0.3f;

            this.text_autoBloodProcess.text = string.Format(GameGlobal.GetLang("人物生命低于<color=#e8df91>{0}</color>%时自动补充"), 60);
            this.text_autoMagicProcess.text = string.Format(GameGlobal.GetLang("人物魔法低于<color=#e8df91>{0}</color>%时自动补充"), 30);
        }
        else
        {
            // Key 4 holds the blood drug id; when GetGoodsDataByID returns null for it, the slot
            // is given a placeholder GoodsData built from the same id.
            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(4))
            {
                int goodID = GameGlobal.Data.roleData.SettingParmDict[4];//药品用

                GoodsData goodsData = GameGlobal.GetGoodsDataByID(goodID);

                if (goodsData != null)
                {
                    bloodPackItem.GoodInfo = goodsData;
                }
                else
                {
                    bloodPackItem.GoodInfo = GlobalMethod.GetDummyGoodsDataMu(goodID, 0, 0, 0, 0, 0, 0, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);
                }

            }

            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(5))
            {
                int goodID = GameGlobal.Data.roleData.SettingParmDict[5];//药品用
                GoodsData goodsData = GameGlobal.GetGoodsDataByID(goodID);

                if (goodsData != null)
                {
                    magicPackItem.GoodInfo = goodsData;
                }
                else
                {
                    magicPackItem.GoodInfo = GlobalMethod.GetDummyGoodsDataMu(goodID, 0, 0, 0, 0, 0, 0, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);
                }
            }

            // Keys 0 and 1 count as on only when they hold 1; a missing key leaves the toggle off,
            // unlike the null-dictionary default above where both start on.
            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(0))
            {
                int val = GameGlobal.Data.roleData.SettingParmDict[0];
                if (val == 1)
                {
                    this.toggle_blood.isOn = true;
                }
                else
                {
                    this.toggle_blood.isOn = false;
                }
            }
            else
            {
                this.toggle_blood.isOn = false;
            }

            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(1))
            {
                int val = GameGlobal.Data.roleData.SettingParmDict[1];
                if (val == 1)
                {
                    this.toggle_magic.isOn = true;
                }
                else
                {
                    this.toggle_magic.isOn = false;
                }
            }
            else
            {
                this.toggle_magic.isOn = false;
            }


            // Thresholds are stored as whole percentages and fall back to 60 and 30 when their key
            // is missing; dividing by 100 gives the slider value, so a stored 45 sets 0.45.
            int bloodValue = 60;
            int magicValue = 30;

            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(2))
            {
                bloodValue = GameGlobal.Data.roleData.SettingParmDict[2];
            }

            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(3))
            {
                magicValue = GameGlobal.Data.roleData.SettingParmDict[3];
            }

            this.slider_autoBlood.value = ((float)bloodValue) / 100;
            this.slider_autoMagic.value = ((float)magicValue) / 100;

            this.text_autoBloodProcess.text = string.Format(GameGlobal.GetLang("人物生命低于<color=#e8df91>{0}</color>%时自动补充"), bloodValue);
            this.text_autoMagicProcess.text = string.Format(GameGlobal.GetLang("人物魔法低于<color=#e8df91>{0}</color>%时自动补充"), magicValue);
        }
        // Called explicitly because a Unity Toggle raises onValueChanged only when isOn actually
        // changes; without these calls an unchanged toggle would keep its ON and OFF images as the
        // prefab had them.
        this.OnBloodToggleChanged(this.toggle_blood.isOn);
        this.OnMagicToggleChanged(this.toggle_magic.isOn);
    }

    /// <summary>
    /// Plays one sound for on and another for off, then swaps the ON/OFF images; runs for user
    /// clicks, for isOn changes made by InitAutoSetting, and for its explicit calls.
    /// </summary>
    private void OnBloodToggleChanged(bool b)
    {
        if (b)
            GlobalMethod.PlayUISound("ui_3", "ui");
        else
            GlobalMethod.PlayUISound("ui_8", "ui");

        m_toggleBloodOn.SetActive(b);
        m_toggleBloodOff.SetActive(!b);
    }

    private void OnMagicToggleChanged(bool b)
    {
        if (b)
            GlobalMethod.PlayUISound("ui_3", "ui");
        else
            GlobalMethod.PlayUISound("ui_8", "ui");

        m_toggleMagicOn.SetActive(b);
        m_toggleMagicOff.SetActive(!b);
    }

    /// <summary>
    /// 刷新滑动条对应的提示文字
    /// </summary>
    void OnSliderChange(float f)
    {
        // Both labels are rebuilt whichever slider moved, so the float argument goes unused;
        // values are truncated to a whole percent, e.g. 0.457 shows 45.
        int Bloodf = (int)(slider_autoBlood.value * 100);
        int Magicf = (int)(slider_autoMagic.value * 100);
        text_autoBloodProcess.text = string.Format(GameGlobal.GetLang("人物生命低于<color=#e8df91>{0}</color>%时自动补充"), Bloodf);
        text_autoMagicProcess.text = string.Format(GameGlobal.GetLang("人物魔法低于<color=#e8df91>{0}</color>%时自动补充"), Magicf);


    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        // Clearing first lets repeated calls from RefreshLeft rebuild the lists instead of
        // appending duplicates.
        goodsHpDatas.Clear();
        goodsHpNullDatas.Clear();
        goodsMpDatas.Clear();
        goodsMpNullDatas.Clear();
        hpIds.Clear();
        mpIds.Clear();
        // Creates the dictionary that SaveSetting and the item click handlers write into.
        if (GameGlobal.Data.roleData.SettingParmDict == null)
        {
            GameGlobal.Data.roleData.SettingParmDict = new Dictionary<int, int>();
        }
        // The config value is a comma-separated id list such as "101,102,103"; a missing key
        // throws KeyNotFoundException, and a non-numeric entry makes int.Parse throw
        // FormatException.
        string[] strs = DataTableManager.Get<ConfigSystemParams>().Dict["HpDrug"].Value.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            hpIds.Add(int.Parse(strs[i]));
        }
        strs = DataTableManager.Get<ConfigSystemParams>().Dict["MpDrug"].Value.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            mpIds.Add(int.Parse(strs[i]));
        }
        // Walks the ids from last to first, so for "101,102,103" the lists are built as 103, 102,
        // 101, and OpenLeft shows them in that order.
        for (int i = hpIds.Count - 1; i > -1; i--)
        {
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(hpIds[i]);
            // Player level is read as a double and truncated; drugs whose UnLockLevel is above it
            // are skipped, e.g. level 29 skips a drug needing 30.
            int level = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Level);
            int needLevle = goodNode.UnLockLevel;
            if (level < needLevle)//物品等级过低
            {
                continue;
            }
            // Drugs found by GetGoodsDataByID go to the clickable list; ids it returns null for
            // get a placeholder that OpenLeft shows as a click-to-get entry.
            GoodsData data = GameGlobal.GetGoodsDataByID(hpIds[i]);
            if (data != null)
            {
                goodsHpDatas.Add(data);
            }
            else
            {
                goodsHpNullDatas.Add(GlobalMethod.GetDummyGoodsDataMu(hpIds[i], 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0));
            }
        } for (int i = mpIds.Count - 1; i > -1; i--)
        {
            GoodNode goodsData = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(mpIds[i]);
            int level = (int)PlayerInfo.GetDouble(PlayerInfo.Type.Level);
            int needLevle = goodsData.UnLockLevel;
            if (level < needLevle)//物品等级过低
            {
                continue;
            }
            GoodsData data = GameGlobal.GetGoodsDataByID(mpIds[i]);
            if (data != null)
            {
                goodsMpDatas.Add(data);
            }
            else
            {
                goodsMpNullDatas.Add(GlobalMethod.GetDummyGoodsDataMu(mpIds[i], 0, 0, 0, 0, 0, 1, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0));
            }
        }
    }

    /// <summary>
    /// Hides only the list panel and leaves its entries active, unlike CloseLeft.
    /// </summary>
    private void CloseLeftView()
    {
        left.SetActive(false);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseView()
    {
        // Settings are saved before the pop, while the toggle and slider values are still read
        // from the live widgets; an open left panel is then closed and its entries hidden.
        SaveSetting();
        UISystem.Pop(UIFramework.UIType.AutoUserDrugsUIView);
        if (left != null)
        {
            if (left.activeSelf)
            {
                CloseLeft();
            }
        }
    }

    /// <summary>
    /// 设置文件保存
    /// </summary>
    private void SaveSetting()
    {
        //自动补药开关
        //0 血瓶 是否打开
        if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(0))
        {
            // Each key is overwritten when present and added otherwise, since Dictionary.Add
            // throws on an existing key; keys 4 and 5 are written when an item is clicked, not
            // here.
            GameGlobal.Data.roleData.SettingParmDict[0] = this.toggle_blood.isOn == true ? 1 : 0;
        }
        else
        {
            GameGlobal.Data.roleData.SettingParmDict.Add(0, this.toggle_blood.isOn == true ? 1 : 0);
        }

        //1 蓝瓶 是否打开
        if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(1))
        {
            GameGlobal.Data.roleData.SettingParmDict[1] = this.toggle_magic.isOn == true ? 1 : 0;
        }
        else
        {
            GameGlobal.Data.roleData.SettingParmDict.Add(1, this.toggle_magic.isOn == true ? 1 : 0);
        }

        //2 血瓶补充百分数
        if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(2))
        {
            // The slider value is truncated to a whole percent, e.g. 0.639 stores 63, matching
            // what OnSliderChange displays.
            GameGlobal.Data.roleData.SettingParmDict[2] = (int)(this.slider_autoBlood.value * 100);
        }
        else
        {
            GameGlobal.Data.roleData.SettingParmDict.Add(2, (int)(this.slider_autoBlood.value * 100));
        }

        //3 蓝瓶补充百分数
        if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(3))
        {
            GameGlobal.Data.roleData.SettingParmDict[3] = (int)(this.slider_autoMagic.value * 100);
        }
        else
        {
            GameGlobal.Data.roleData.SettingParmDict.Add(3, (int)(this.slider_autoMagic.value * 100));
        }

        // The same four values are sent in the order blood on, magic on, blood limit, magic limit,
        // using the role id from GameGlobal.Data.roleData.
        GameNetworkManager.AttriAutoSetting(GameGlobal.Data.roleData.RoleID, AutoUserCostGoodsType.BloodOn, this.toggle_blood.isOn == true ? 1 : 0);
        GameNetworkManager.AttriAutoSetting(GameGlobal.Data.roleData.RoleID, AutoUserCostGoodsType.MagicOn, this.toggle_magic.isOn == true ? 1 : 0);
        GameNetworkManager.AttriAutoSetting(GameGlobal.Data.roleData.RoleID, AutoUserCostGoodsType.BloodLimit, (int)(this.slider_autoBlood.value * 100));
        GameNetworkManager.AttriAutoSetting(GameGlobal.Data.roleData.RoleID, AutoUserCostGoodsType.MagicLimit, (int)(this.slider_autoMagic.value * 100));
    }

    /// <summary>
    /// 按下物品图标时播放音效
    /// </summary>
    void OpenLeftDown(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
    }

    /// <summary>
    /// 打开选择物品来源界面
    /// </summary>
    void OpenLeft(GameObject obj)
    {
        // A null obj comes from RefreshLeft: the last selected icon is kept and the panel's
        // visibility is left alone, so only its contents are rebuilt.
        if (obj != null) m_currentSelectObj = obj;

        if (obj != null && base.gameObject.activeInHierarchy)
        {
            left.SetActive(true);
        }

        // childCount is read once before any cloning; GetPackItem reuses children below it and
        // instantiates beyond it, with counter as the next slot index. For example, with 5
        // children, 3 owned drugs and 1 placeholder fill slots 0 to 3, and the final loop hides
        // slot 4.
        int childCount = autoUserItemParent.childCount;
        int counter = 0;
        if (m_currentSelectObj == btn_BloodBtn.gameObject)
        {
            // Opening the blood list clears both the blood list tip count and the blood icon tip
            // count.
            GameActivityTipsManager.OnChangeItemCountValue((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_BLOOD, 0);

            GameActivityTipsManager.OnChangeItemCountValue((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_HAND_BLOOD, 0);
            AutoUserPackItem tempAutoUserPackItem = null;

            // Owned drugs come first and are clickable through ClickItem; placeholders follow with
            // IsClickToGetItem set and no ClickItem assigned here.
            for (int i = 0; i < goodsHpDatas.Count; i++)
            {
                tempAutoUserPackItem = GetPackItem(counter, childCount);
                tempAutoUserPackItem.isBloodItem = true;
                tempAutoUserPackItem.GoodInfo = goodsHpDatas[i];
                tempAutoUserPackItem.IsClickToGetItem = false;
                counter++;
                tempAutoUserPackItem.ClickItem = OnClickBloodItem;
            }

            for (int i = 0; i < goodsHpNullDatas.Count; i++)
            {
                tempAutoUserPackItem = GetPackItem(counter, childCount);
                tempAutoUserPackItem.isBloodItem = true;
                counter++;
                tempAutoUserPackItem.IsClickToGetItem = true;
                tempAutoUserPackItem.GoodInfo = goodsHpNullDatas[i];
            }
        }
        else if (m_currentSelectObj == btn_MagicBtn.gameObject)
        {
            // Same layout for the magic list, clearing the magic tips and wiring OnClickMagicItem.
            GameActivityTipsManager.OnChangeItemCountValue((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_MAGIC, 0);
            GameActivityTipsManager.OnChangeItemCountValue((int)ActiveTipDef.ACTIVETIP_AUTOUSEGOODSITEM_HAND_MAGIC, 0);

            AutoUserPackItem tempAutoUserPackItem = null;
            for (int i = 0; i < goodsMpDatas.Count; i++)
            {
                tempAutoUserPackItem = GetPackItem(counter, childCount);
                tempAutoUserPackItem.isBloodItem = false;
                counter++;
                tempAutoUserPackItem.GoodInfo = goodsMpDatas[i];
                tempAutoUserPackItem.IsClickToGetItem = false;
                tempAutoUserPackItem.ClickItem = OnClickMagicItem;
            }
            for (int i = 0; i < goodsMpNullDatas.Count; i++)
            {
                tempAutoUserPackItem = GetPackItem(counter, childCount);
                tempAutoUserPackItem.isBloodItem = false;
                tempAutoUserPackItem.GoodInfo = goodsMpNullDatas[i];
                tempAutoUserPackItem.IsClickToGetItem = true;
                counter++;
            }
        }

        // Hides reused entries left over from a longer previous list; when neither icon matches,
        // counter stays 0 and every entry is hidden.
        for (int i = counter; i < autoUserItemParent.childCount; i++)
        {
            autoUserItemParent.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 选择红药
    /// </summary>
    void OnClickBloodItem(PackItem aup)
    {
        // Sends the chosen id as BloodGoodsId at once, shows it in the blood slot and stores it
        // under key 4, which InitAutoSetting and the blood red-dot callbacks read back.
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.AttriAutoSetting(GameGlobal.Data.CurrentSession.roleData.RoleID, AutoUserCostGoodsType.BloodGoodsId, aup.GoodInfo.GoodsID);
        this.bloodPackItem.GoodInfo = aup.GoodInfo;
        if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(4))
        {
            GameGlobal.Data.roleData.SettingParmDict[4] = aup.GoodInfo.GoodsID;
        }
        else
        {
            GameGlobal.Data.roleData.SettingParmDict.Add(4, aup.GoodInfo.GoodsID);
        }
        this.left.SetActive(false);
        GlobalMethod.CheckRoleInfoRedPoint();
    }
    /// <summary>
    /// 选择蓝药
    /// </summary>
    void OnClickMagicItem(PackItem aup)
    {
        // Mirror of OnClickBloodItem for the magic slot, sending MagicGoodsId and storing the id
        // under key 5.
        GlobalMethod.PlayUISound("ui_5", "ui");
        GameNetworkManager.AttriAutoSetting(GameGlobal.Data.roleData.RoleID, AutoUserCostGoodsType.MagicGoodsId, aup.GoodInfo.GoodsID);
        this.magicPackItem.GoodInfo = aup.GoodInfo;
        if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey(5))
        {
            GameGlobal.Data.roleData.SettingParmDict[5] = aup.GoodInfo.GoodsID;
        }
        else
        {
            GameGlobal.Data.roleData.SettingParmDict.Add(5, aup.GoodInfo.GoodsID);
        }
        this.left.SetActive(false);
        GlobalMethod.CheckRoleInfoRedPoint();
    }

    /// <summary>
    /// Returns the list entry for slot counter. It takes the existing child when counter is below
    /// childCount; otherwise it clones the prefab under Content. The returned entry is always
    /// activated.
    /// </summary>
    AutoUserPackItem GetPackItem(int counter, int childCount)
    {
        AutoUserPackItem tempAutoUserPackItem = null;
        if (counter < childCount)
        {
            tempAutoUserPackItem = this.autoUserItemParent.GetChild(counter).GetComponent<AutoUserPackItem>();
        }
        else
        {
            GameObject itemObject = GameObject.Instantiate(this.autoUserItemPrefab);
            // SetParent keeps the world position by default, so scale and local position are reset
            // afterwards to place the clone in the content layout.
            itemObject.transform.SetParent(this.autoUserItemParent);
            itemObject.transform.localScale = Vector3.one;
            itemObject.transform.localPosition = Vector3.zero;
            tempAutoUserPackItem = itemObject.GetComponent<AutoUserPackItem>();
        }
        tempAutoUserPackItem.gameObject.SetActive(true);
        return tempAutoUserPackItem;
    }

    /// <summary>
    /// Handler for EVE_AddGoodsGROUP_UI: rebuilds the owned and placeholder lists, then repaints
    /// the panel content only while this view is active in the hierarchy.
    /// </summary>
    void RefreshLeft(LogicEventType e, object[] t)
    {
        InitData();
        if (base.gameObject.activeInHierarchy)
        {
            OpenLeft(null);
        }
    }
    /// <summary>
    /// Handler for GoodsDataChanged: repaints from the existing lists without calling InitData, so
    /// a drug moving between the owned and placeholder lists shows up only after the next InitData.
    /// </summary>
    void RefreshLeft(int id)
    {
        if (base.gameObject.activeInHierarchy)
        {
            OpenLeft(null);
        }
    }

    /// <summary>
    /// Hides the panel and every list entry, gathering the entries into children; OpenLeft
    /// reactivates them through GetPackItem.
    /// </summary>
    void CloseLeft()
    {
        left.SetActive(false);
        int childCount = this.autoUserItemParent.childCount;
        this.children.Clear();
        for (int i = 0; i < childCount; i++)
        {
            GameObject obj = this.autoUserItemParent.GetChild(i).gameObject;
            children.Add(obj);
            obj.SetActive(false);
        }
    }
    public override void StartEx()
    {
        base.StartEx();
    }
}

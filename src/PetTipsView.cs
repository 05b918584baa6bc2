/*
 * Shows a pet egg tooltip panel. OnEnter reads the egg from a PetTipsContext, picks which action
 * buttons to show from the source index, fills in the egg and parent-pet details, and starts the
 * hatching countdown. The use, sell, recycle, save and take buttons each lead to a game action,
 * and closePanel clears PetManager's flag and pops the panel. Update closes the panel when a press
 * lands outside it, and ticks the countdown through the Count property, which clamps at zero and
 * redraws the label. OnEnter relies on the button fields that StartEx assigns.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TeldeRia.Common.Data;
using TeldeRia;
using TeldeRia.Client.Scene;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UIFramework;
using TeldeRia.Common;

/// <summary>
/// Carries the egg to display, a source index that selects the button layout, and whether the egg
/// is already owned.
/// </summary>
public class PetTipsContext : BaseContext
{
    public GoodsData PetEggData;
    /// <summary>
    /// OnEnter handles the values 0 to 4. Any other value leaves button visibility and position as
    /// they were last set.
    /// </summary>
    public int FromViewIndex;
    /// <summary>
    /// When false, the countdown label shows the configured default hatch time and Update never
    /// ticks it.
    /// </summary>
    public bool alreadyGet = true;
    public PetTipsContext(GoodsData eggData, int fromPack = 0, bool get = true) : base(UIType.PetTipsView)
    {
        PetEggData = eggData;
        FromViewIndex = fromPack;
        alreadyGet = get;
    }
}

public class PetTipsView : BaseView
{
    public Image eggIcon;
    public Text eggName;
    public Text eggDes;
    public Text eggLevel;
    public Text eggDetail;
    public Text eggbirthTime;

    public Transform eggParent;
    public Text birthInfo;

    public List<Image> petIcon;
    public List<Text> petName;
    public List<Text> petDes;
    public List<GameObject> Start_left;
    public List<GameObject> Start_right;
    public List<Text> petGrown;

    private Button close_btn;

    private GoodsData eggParentsData;
    private string finishingTips = string.Empty;

    /// <summary>
    /// Maps an item quality to the number of online affix lines needed to sell it. It is filled
    /// once, lazily, in CanSell. Qualities from the "cansale1" list map to 0, so any item of that
    /// quality passes the count check.
    /// </summary>
    Dictionary<int, int> xmlDict = new Dictionary<int, int>();

    private Transform btnGroup;
    private Button ApplyBtn;
    private Button SellBtn;
    private Button RecycleBtn;
    private Button SaveBtn;
    private Button GetBtn;
    /// <summary>
    /// Keys 1 to 5 stand for use, sell, recycle, save and get. UpdateBtnGroupBG reads them to size
    /// the background.
    /// </summary>
    private Dictionary<int, GameObject> _DicBtnGroup = new Dictionary<int, GameObject>();
    GameObject _BtnBG;
    /// <summary>
    /// Copied from the context in OnEnter, together with _alreadyGet.
    /// </summary>
    private int fromViewIndex;
    private bool _alreadyGet = true;
    //单件物品产出完成的概率
    private Text stageProp1;
    private Text stageProp2;
    private Text stageProp3;
    private Text stageProp4;
    /// <summary>
    /// Resolves child objects by fixed paths. A missing path makes Find return null, and the
    /// following GetComponent call then throws.
    /// </summary>
    public override void StartEx()
    {
        close_btn = transform.Find("close").GetComponent<Button>();
        btnGroup = transform.Find("Btn_Group").transform;
        
        ApplyBtn = btnGroup.transform.Find("Btn_Use").GetComponent<Button>();
        ApplyBtn.onClick.AddListener(usePetEgg);
        _DicBtnGroup.Add(1, ApplyBtn.gameObject);
        
        SellBtn = btnGroup.transform.Find("Btn_Sell").GetComponent<Button>();
        SellBtn.onClick.AddListener(sellPetEgg);
        _DicBtnGroup.Add(2, SellBtn.gameObject);

        RecycleBtn = btnGroup.transform.Find("Btn_Recycle").GetComponent<Button>();
        RecycleBtn.onClick.AddListener(recyclePetEgg);
        _DicBtnGroup.Add(3, RecycleBtn.gameObject);

        SaveBtn = btnGroup.transform.Find("Btn_Save").GetComponent<Button>();
        SaveBtn.onClick.AddListener(() =>
        {
            SendWarehouseMsg(true);
        });
        _DicBtnGroup.Add(4, SaveBtn.gameObject);

        GetBtn = btnGroup.transform.Find("Btn_Get").GetComponent<Button>();
        _BtnBG = transform.Find("BtnBG").gameObject;
        GetBtn.onClick.AddListener(() =>
        {
            SendWarehouseMsg(false);
        });
        _DicBtnGroup.Add(5, GetBtn.gameObject);

        // Only a sound is attached here, on pointer down.
        EventTriggerListener.Get(close_btn.gameObject).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        stageProp1 = transform.Find("bg/pro/prop1/Value").GetComponent<Text>();
        stageProp2 = transform.Find("bg/pro/prop2/Value").GetComponent<Text>();
        stageProp3 = transform.Find("bg/pro/prop3/Value").GetComponent<Text>();
        stageProp4 = transform.Find("bg/pro/prop4/Value").GetComponent<Text>();
    }

    /// <summary>
    /// Shows the background only if some button is active. Its height is 13 plus the height of each
    /// active button except key 3 (recycle). Example: use and sell active, each 60 tall, gives 13 +
    /// 60 + 60 = 133.
    /// </summary>
    private void UpdateBtnGroupBG()
    {
        bool hide = false;
        foreach (KeyValuePair<int, GameObject> VARIABLE in _DicBtnGroup)
        {
            if (VARIABLE.Value.gameObject.activeSelf)
            {
                hide = true;
                break;
            }
        }
        _BtnBG.SetActive(hide);
        if (!hide)
        {
            return;
        }
        if (null != _BtnBG)
        {
            float height = 13;
            foreach (KeyValuePair<int, GameObject> VARIABLE in _DicBtnGroup)
            {
                if (VARIABLE.Value.gameObject.activeSelf)
                {
                    if (VARIABLE.Key == 3)
                    {
                        continue;
                    }
                    height += VARIABLE.Value.GetComponent<RectTransform>().sizeDelta.y;
                }
            }
            RectTransform parentRect = _BtnBG.GetComponent<RectTransform>();
            _BtnBG.gameObject.SetActive(true);
            parentRect.sizeDelta = new Vector2(parentRect.sizeDelta.x, height);
        }
    }
    /// <summary>
    /// Refuses while the hatch countdown is still running. Otherwise it uses the egg, in batch mode
    /// unless the goods config's PiLiangUse is "0".
    /// </summary>
    void usePetEgg()
    {
        if (countTimeValue > 0f)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您所使用的【{0}】正在孵化中，请稍后使用"), eggName.text));
            return;
        }
        if (GlobalMethod.IsCanUseGoodsByGongnengID(eggParentsData.GoodsID))
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            GoodNode _tabItem = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(eggParentsData.GoodsID);
            
            bool isOneKey = ((_tabItem.PiLiangUse == "0") ? false : true);
            GlobalMethod.ToUseGoods(eggParentsData, true, isOneKey);
        }
    }
    /// <summary>
    /// Chooses between two markets. Goods listed in the GoodsType config go to the gold player shop
    /// after the level, shop and affix checks. Any other goods go to the diamond market.
    /// </summary>
    void sellPetEgg()
    {
        if (countTimeValue > 0f)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("您所出售的【{0}】正在孵化中，无法出售"), eggName.text));
            return;
        }
        GlobalMethod.PlayUISound("ui_3", "ui");
        
        GoodNode _goodsItem = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(eggParentsData.GoodsID);
        XElement xml = GameGlobal.GetGameResXml("GoodsType");
        // If the config is missing, the method returns silently after the sound has already
        // played.
        if (xml == null) return;
        XElement item = GameGlobal.GetXElement(xml, "type", "GoodsID", eggParentsData.GoodsID.ToString());
        if (item != null)
        {
            GameGlobal.Data.LANVAREX_macketIndex = 1;
            XElement GoldShop = GameGlobal.GetGameResXml("GoldShopParam");
            XElement shopOpen = GameGlobal.GetXElement(GoldShop, "Param", "Name", "openshoptittle");
            // Falls back to -1 when the attribute is absent, so every role level passes the level
            // check.
            int openLevel = GameGlobal.GetXElementAttributeInt(shopOpen, "Value", -1);
            //检查店铺是否是开启状态
            if (GameGlobal.Data.roleData.Level < openLevel)
            {
                HintMsgView.Hint(GameGlobal.GetLang("40级开店后，才可以进行道具出售"));
                return;
            }
            else if (GameGlobal.Data.roleData.Level >= openLevel && GameGlobal.Data.roleData.GoldMarket == null)
            {
                HintMsgView.Hint(GameGlobal.GetLang("您还没有开启店铺，无法出售道具"));
                return;
            }
            if (!CanSell(eggParentsData))
            {
                // Picks the message. Missing quality data or missing affix data gets the "not
                // sellable" text. Otherwise the text includes the required count from xmlDict,
                // which CanSell has filled by this point.
                if (!xmlDict.ContainsKey(eggParentsData.Quality) || eggParentsData.EpicPro == null || eggParentsData.EpicPro.online == null)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("该品质装备不可在交易行中出售"));
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("该装备词条数不足") + xmlDict[eggParentsData.Quality] + GameGlobal.GetLang("条，不可出售"));
                }
                return;
            }
            // The panel is popped first, and the global sell selection is set before the trade
            // screen is pushed.
            closePanel();
            GameGlobal.Data.LANVAREX_macketSellId = eggParentsData.GoodsID;
            GlobalMethod.SetTradeBankMode(false, eggParentsData.GoodsID);
            UISystem.Push(new JiaoYiSuoContext(-1, JiaoyisuoType.JinbiPlayerShop, JiaoyisuoType.Sell), false);
        }
        else
        {
            closePanel();
            JiaoYi_Id.diamondSelectId = eggParentsData.GoodsID;
            UISystem.Push(new JiaoYiSuoContext(-1, JiaoyisuoType.DimmondMarket, JiaoyisuoType.Sell), false);
        }
    }
    /// <summary>
    /// Checks run in order. A magic weapon, or a trade item whose PropTab1 is not 1, is always
    /// sellable. Without online affix data, the item is not sellable. Otherwise the item needs at
    /// least as many online affixes as xmlDict requires for its quality. Example: quality 5
    /// requires 3 and the item has 2, so the result is false.
    /// </summary>
    private bool CanSell(GoodsData goodsData)
    {
        if (MagicWeaponManager.Instance.IsMagicWeapon(goodsData.GoodsID))
        {
            return true;
        }
        // The lookup result is used directly, so goods without trade data would throw here.
        int propTab = DataTableManager.Get<ConfigTradeGoodsData>().FindTradeGoodsDataById(goodsData.GoodsID).PropTab1;
        if (propTab != 1)
        {
            return true;
        }
        if (goodsData.EpicPro == null || goodsData.EpicPro.online == null)
        {
            return false;
        }
        // The table loads only on first use. A quality listed twice across both lists would make
        // Dictionary.Add throw.
        if (xmlDict.Count <= 0)
        {
            XElement GoldShop = GameGlobal.GetGameResXml("GoldShopParam");
            XElement shopOpen = GameGlobal.GetXElement(GoldShop, "Param", "Name", "cansale");
            XElement shopOpen2 = GameGlobal.GetXElement(GoldShop, "Param", "Name", "cansale1");
            int[] quaNodeID = GameGlobal.GetXElementAttributeIntArray(shopOpen, "Value", ",");
            if (shopOpen2 != null)
            {
                int[] quaNodeID2 = GameGlobal.GetXElementAttributeIntArray(shopOpen2, "Value", ",");
                for (int i = 0; i < quaNodeID2.Length; i++)
                {
                    xmlDict.Add(quaNodeID2[i], 0);
                }
            }
            XElement xml = GameGlobal.GetGameResXml("equippedquality");
            for (int i = 0; i < quaNodeID.Length; i++)
            {
                XElement item = GameGlobal.GetXElement(xml, "qualitycolor", "id", quaNodeID[i].ToString());
                int len = GameGlobal.GetXElementAttributeInt(item, "citiao");
                xmlDict.Add(quaNodeID[i], len);
            }
        }
        if (!xmlDict.ContainsKey(goodsData.Quality))
        {
            return false;
        }
        if (goodsData.EpicPro.online.Count >= xmlDict[goodsData.Quality])
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Blocked while hatching. Quality below 3 is recycled at once. Higher quality asks for
    /// confirmation first.
    /// </summary>
    private void recyclePetEgg()
    {
        GlobalMethod.PlayUISound("ui_9", "ui");
        if (Count > 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("宠物蛋孵化中，不可回收"));
            return;
        }
        if (eggParentsData.Quality < 3)
        {
            GameNetworkManager.SpriteOneKeyQuickSaleOut(GoodsType.Goods, eggParentsData.Id.ToString());
            closePanel();
        }
        else
        {
            string[] buttons = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
            // The buttons array order is cancel, then confirm. The callback index 2 performs the
            // recycle, and every other index does nothing.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("此物品比较贵重，回收后不可找回，确认回收？"), buttons, (i) =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        GameNetworkManager.SpriteOneKeyQuickSaleOut(GoodsType.Goods, eggParentsData.Id.ToString());
                        closePanel();
                        break;
                    default:
                        break;
                }
            });
        }
    }
    #region countSpringTime
    /// <summary>
    /// Remaining hatch seconds. setPetEggSprintTime writes this directly; other code goes through
    /// Count.
    /// </summary>
    float countTimeValue;
    private int restTime;

    /// <summary>
    /// Each set clamps a negative value to 0 and redraws the label, so one step past zero shows
    /// 00:00:00 rather than a negative time.
    /// </summary>
    public float Count
    {
        get { return countTimeValue; }
        set
        {
            countTimeValue = value;
            if (countTimeValue < 0)
                countTimeValue = 0;
            showSpringCountTime();
        }
    }

    // Update is called once per frame
    void Update()
    {
        #region closePanel
        // Touch is checked first and mouse only when there are no touches. A press that begins off
        // any UI element, or on UI outside this panel, closes the panel.
        if (Input.touchCount > 0)
        {
            Touch _touch = Input.GetTouch(0);
            if (_touch.phase == TouchPhase.Began)
            {
                if (EventSystem.current.IsPointerOverGameObject(_touch.fingerId))
                {
                    // Tests the EventSystem's selected object, not a raycast of the press
                    // position.
                    if (isPointHitView(EventSystem.current.currentSelectedGameObject))
                    {
                        return;
                    }
                }
                closePanel();
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                if (isPointHitView(EventSystem.current.currentSelectedGameObject))
                {
                    return;
                }
            }
            closePanel();
        }
        #endregion
        #region 倒计时
        // An egg not yet owned shows a fixed time, so the countdown stops here.
        if(!_alreadyGet)
        {
            return;
        }
        if (Count > 0 && springCountTimeStation)
        {
            // Going through Count redraws the label every frame.
            Count -= Time.deltaTime;
        }
        else if (Count <= 0 && springCountTimeStation)
        {
            springCountTimeStation = false;
            eggbirthTime.gameObject.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// Bypasses the Count setter so that a value of zero or less only hides the label. With a
    /// positive value, showSpringCountTime sets springCountTimeStation and ticking begins. An
    /// unowned egg with no remaining time stays hidden.
    /// </summary>
    private void setPetEggSprintTime(int restTime)
    {
        countTimeValue = restTime;
        springCountTimeStation = false;
        if (countTimeValue > 0)
        {
            showSpringCountTime();
        }
        else
        {
            eggbirthTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True while the countdown label is active and Update should decrement it.
    /// </summary>
    private bool springCountTimeStation = false;

    private int left_day;
    private int left_hour;
    private int left_min;
    private int left_sec;

    /// <summary>
    /// Splits the remaining seconds into days, hours, minutes and seconds. Example: 90061 gives 1
    /// day, 3661 left over, so 1 hour, 1 minute and 1 second.
    /// </summary>
    private void showSpringCountTime()
    {
        if(!_alreadyGet)
        {
            // Replaces the remaining time on every call, so the unowned egg always shows the same
            // duration.
            countTimeValue = GetDefaultResTime();
        }
        #region 计算倒计时天，小时，分，秒
        left_day = (int)countTimeValue / 86400;
        left_hour = (int)(countTimeValue % 86400) / 3600;
        left_min = (int)((countTimeValue % 86400) % 3600) / 60;
        left_sec = (int)((countTimeValue % 86400) % 3600) % 60;
        #endregion

        setSpringCountTime();
    }

    /// <summary>
    /// Pads each field to two digits. Days appear only when at least one whole day remains, e.g. 1
    /// day then "01:01:01", or "05:03:09" when under a day.
    /// </summary>
    private void setSpringCountTime()
    {
        springCountTimeStation = true;
        eggbirthTime.gameObject.SetActive(true);
        string hour = left_hour.ToString();
        if (left_hour < 10)
        {
            hour = "0" + left_hour.ToString();
        }
        string min = left_min.ToString();
        if (left_min < 10)
        {
            min = "0" + left_min.ToString();
        }
        string sec = left_sec.ToString();
        if (left_sec < 10)
        {
            sec = "0" + left_sec.ToString();
        }

        string strTime = string.Empty;
        if (left_day >= 1)
        {
            strTime = left_day.ToString();
        }
        if (left_day < 1)
        {
            strTime = hour + ":" + min + ":" + sec;
        }
        else
        {
            strTime = left_day + GameGlobal.GetLang("天") + " " + hour + ":" + min + ":" + sec;
        }
        eggbirthTime.text = string.Format(GameGlobal.GetLang("宠物蛋孵化时间{0}"), strTime);
    }

    /// <summary>
    /// -1 means the value has not been read yet. A configured value of -1 would be re-read on every
    /// call.
    /// </summary>
    private int _defalutResTime = -1;

    private int GetDefaultResTime()
    {
        if (_defalutResTime == -1)
        {
            // int.Parse throws if the config value is not a whole number.
            _defalutResTime = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetEggopenTime"));
        }
        return _defalutResTime;
    }

    #endregion

    /// <summary>
    /// The flag is cleared before the pop, so PetManager sees the panel as closed as soon as it
    /// leaves the stack.
    /// </summary>
    private void closePanel()
    {
        PetManager.PetEggTipsViewShow = false;
        UISystem.Pop();
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        PetManager.PetEggTipsViewShow = true;
        // A context of another type makes this null, and the next line then throws.
        PetTipsContext _Context = context as PetTipsContext;
        eggParentsData = _Context.PetEggData;
        fromViewIndex = _Context.FromViewIndex;
        _alreadyGet = _Context.alreadyGet;
        // Each branch hides every button first and then shows its own set. Indexes 2, 3 and 4 also
        // move the panel horizontally; 0 and 1 keep the last position.
        if(fromViewIndex == 1)
        {
            unAliveAllBtn();           
            ApplyBtn.gameObject.SetActive(true);
            
            SellBtn.gameObject.SetActive(true);
            
            RecycleBtn.gameObject.SetActive(true);
        }
        else if(fromViewIndex == 0)
        {
            unAliveAllBtn();
        }
        else if(fromViewIndex == 2)
        {
            transform.localPosition = new Vector3(130, transform.localPosition.y, transform.localPosition.z);
            unAliveAllBtn();
            ApplyBtn.gameObject.SetActive(true);
        }
        else if(fromViewIndex == 3)
        {
            unAliveAllBtn();
            SaveBtn.gameObject.SetActive(true);
            transform.localPosition = new Vector3(-185, transform.localPosition.y, transform.localPosition.z);
        }
        else if(fromViewIndex == 4)
        {
            unAliveAllBtn();
            GetBtn.gameObject.SetActive(true);
            transform.localPosition = new Vector3(180, transform.localPosition.y, transform.localPosition.z);
        }
        // Details are filled before the timer, and the background is sized last because it reads
        // which buttons are active.
        showCurrentEggDetailData();
        setPetEggSprintTime(WorldSystem.Instance.RolePetMgr.GetTimePetHatching(eggParentsData));
        UpdateBtnGroupBG();
    }
    /// <summary>
    /// Saving publishes the warehouse-input event. Taking shows a network wait and then publishes
    /// the output event. Both close the panel.
    /// </summary>
    void SendWarehouseMsg(bool isSave)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (isSave)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_WareHouseInputGROUP_UI, eggParentsData);//打开伙伴仓库存
        }
        else
        {
            HintMsgView.ShowNetWaiting(10, 2);
            LogicEvnetSystem.Publish(LogicEventType.EVE_WareHouseOutputGROUP_UI, eggParentsData);
        }
        closePanel();
    }
    void unAliveAllBtn()
    {
        SellBtn.gameObject.SetActive(false);
        RecycleBtn.gameObject.SetActive(false);
        ApplyBtn.gameObject.SetActive(false);
        SaveBtn.gameObject.SetActive(false);
        GetBtn.gameObject.SetActive(false);
    }
    private void showCurrentEggDetailData()
    {

        GoodNode _tabItem = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(eggParentsData.GoodsID);
        GlobalMethod.AsynLoadSprite(eggIcon, "goods", _tabItem.IconCode);
        #region 显示宠物蛋 名字 推荐等级 描述等
        // The title is colored with the goods' configured hex color.
        string _title = string.Format("<color=#{0}>{1}</Color>", _tabItem.GoodsColor, GameGlobal.GetLang(_tabItem.Title));
        eggName.text = _title;
        int isGod = _tabItem.Categoriy;
        // Categories 833 and 834 set their own label. Other categories leave eggDes with its
        // earlier text.
        switch (isGod)
        {
            case 833:
                eggDes.text = GameGlobal.GetLang("宠物蛋");
                break;
            case 834:
                eggDes.text = GameGlobal.GetLang("神兽蛋");
                break;
            default:
                break;
        }
        eggLevel.text = GameGlobal.GetLang("携带等级：") + _tabItem.needLevel;

        string _desc = GameGlobal.GetLang(_tabItem.Description);
        // Turns literal backslash-r-backslash-n sequences in the description into real line
        // breaks.
        _desc = _desc.Replace("\\r\\n","\r\n");
        eggDetail.text = (_desc);
        #endregion
        // Without egg info, the probability and parent fields keep whatever text they showed last.
        if (eggParentsData.petEggInfo == null) return; //此处单另处理，进入时没有petEggInfo 部分数据为空
        for (int i = 0; i < eggParentsData.petEggInfo.pet_egg_prob.Count; i++)
        {
            NKDebugTool.LogError("UseStage=" + eggParentsData.petEggInfo.pet_egg_prob[i].id + ", prob=" + eggParentsData.petEggInfo.pet_egg_prob[i].petcent);
        }
        // Stages 1 to 4 each get their own probability string from the same list.
        stageProp1.text = PetManager.GetPetProStrFromEgg(eggParentsData.petEggInfo.pet_egg_prob, 1);
        stageProp2.text = PetManager.GetPetProStrFromEgg(eggParentsData.petEggInfo.pet_egg_prob, 2);
        stageProp3.text = PetManager.GetPetProStrFromEgg(eggParentsData.petEggInfo.pet_egg_prob, 3);
        stageProp4.text = PetManager.GetPetProStrFromEgg(eggParentsData.petEggInfo.pet_egg_prob, 4);

        #region 显示父宠和母宠信息
        string fatherName = string.Format("<color=#{0}>{1}</Color>", "71D3AAFF", eggParentsData.petEggInfo.OwnerName1);
        string MTherName = string.Format("<color=#{0}>{1}</Color>", "71D3AAFF", eggParentsData.petEggInfo.OwnerName2);
        birthInfo.text = string.Format(GameGlobal.GetLang("由玩家{0}的宠物和玩家{1}的宠物繁育"), fatherName, MTherName);


        // Pet type keys are "templateID/stage", e.g. template 1001 at stage 2 gives "1001/2".
        string petTemplate1 = eggParentsData.petEggInfo.PetTemplateID1 + "/" + eggParentsData.petEggInfo.PetStage1;
        string petTemplate2 = eggParentsData.petEggInfo.PetTemplateID2 + "/" + eggParentsData.petEggInfo.PetStage2;
        // The per-parent lists are indexed 0 and 1, so each needs at least two entries.
        GlobalMethod.AsynLoadSprite(petIcon[0], "Pet", DataTableManager.Get<ConfigPetType>().PetTypeMgr[petTemplate1].PetIcon);
        GlobalMethod.AsynLoadSprite(petIcon[1], "Pet", DataTableManager.Get<ConfigPetType>().PetTypeMgr[petTemplate2].PetIcon);

        petName[0].text = GameGlobal.GetLang(eggParentsData.petEggInfo.PetName1);
        petName[1].text = GameGlobal.GetLang(eggParentsData.petEggInfo.PetName2);

        petDes[0].text = PetManager.GetPetPinJieInfo(eggParentsData.petEggInfo.PetStage1);
        petDes[1].text = PetManager.GetPetPinJieInfo(eggParentsData.petEggInfo.PetStage2);

        GlobalMethod.SetCurrentPetStarStation(Start_left, eggParentsData.petEggInfo.PetAptLev1);
        GlobalMethod.SetCurrentPetStarStation(Start_right, eggParentsData.petEggInfo.PetAptLev2);

        petGrown[0].text = eggParentsData.petEggInfo.PetGrowth1.ToString();
       
        petGrown[1].text = eggParentsData.petEggInfo.PetGrowth2.ToString();
        #endregion
    }
    /// <summary>
    /// Returns true only when obj is this panel or one of its active descendants. A selection
    /// inside a HintMsg view returns false, so the press is treated as outside and closes the
    /// panel.
    /// </summary>
    bool isPointHitView(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (null != obj)
        {
            BaseView _view = obj.GetComponentInParent<BaseView>();
            if (null != _view && _view.UItype == UIType.HintMsg)
            {
                return false;
            }
        }
        // The default GetComponentsInChildren call skips inactive children and includes the
        // panel's own transform.
        Transform[] childTransform = this.GetComponentsInChildren<Transform>();
        foreach (Transform item in childTransform)
        {
            if (item.gameObject == obj)
            {
                return true;
            }
        }
        return false;
    }
}

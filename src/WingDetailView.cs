/*
 * Drives the wing detail screen: it shows the role's current wing stats, a side-by-side preview of
 * the next star or next stage, and a bottom panel for either raising stars (TS) or advancing a
 * stage (JJ). RefreshWingData is the entry point, called from OnEnter and from the
 * "RefreshWingData" event. It stores the wing data, the occupation and the per-occupation Wing
 * XML, then fills the current stats, the comparison and the bottom panel in that order, because
 * the later steps read what the earlier ones stored. Button handlers check item counts and money
 * locally, then send network requests. An optional InvokeRepeating loop repeats the star-up
 * request. SetState records which item and count the bottom panel tracks, and RefreshWingPackCount
 * uses them to redraw only that item's count when goods change.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System.Xml.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

//羽翼详情界面
public class WingDetailView : BaseView
{
    private Text title;//羽翼名
    private Button closeBtn;
    private Text Dingji;
    private Image image1;
    private Image image2;
    private ScrollRect scrollRect;

    /// <summary>
    /// Set by SetState from the count part of the next star row's NeedGoods. Both the manual and
    /// the auto star-up paths compare the owned count of item 2016 against it.
    /// </summary>
    private int tsNeedGoodsNum;//提升需要的物品数量
    /// <summary>
    /// Parsed from the id part of the same NeedGoods value. It is only assigned in SetState, which
    /// copies it into CurrentGoodId.
    /// </summary>
    private int tsGoodID;
    /// <summary>
    /// Set from the count part of the NeedGoods value in the WingLvUp.xml row. StartGoodsJinJie
    /// compares the owned count of item 2017 against it.
    /// </summary>
    private int jjNeedGoodsNum;//进阶需要的物品数量  
    /// <summary>
    /// Read from the NeedJinBi attribute with a default of -1. With that default, the stage-up
    /// money check passes whenever the combined money is zero or more.
    /// </summary>
    private int jjNeedJinBiNum;//金币需求   
    private int jjNeedDiamondNum;//钻石需求
    private int jjGoodId;//进阶物品ID    具体某一阶需求物品id
    /// <summary>
    /// Item id the visible bottom panel is tracking. RefreshWingPackCount ignores goods-changed
    /// events for any other id.
    /// </summary>
    private int CurrentGoodId;//当前道具component id
    /// <summary>
    /// Required count matching CurrentGoodId. SetState stores it so that a goods-changed event can
    /// redraw "owned/needed" without reading the XML again.
    /// </summary>
    private int CurrentNeedGoodCount;//当前道具component 需求总数
    private int tempWingStarExp ;//以前的星阶经验
    /// <summary>
    /// 属性
    /// </summary>
    private XElement Wingxml;//读表& 
    private Transform attributeTrans;
    private Text wgongText;//物攻文字
    private Text wmingzhongText;//物命中文字
    private Text wbaojiText;//物暴击文字
    private Text mmingzhongText;//魔命中文字
    private Text mbaojiText;//魔暴击文字
    private Text wdefence;//物防
    private Text mdefence; //魔防
    private Text life; //生命
    private Text lifePercent;//生命百分比
    private Text attackHurtPercent;//攻击伤害增加比
    private Text currentTitle;//当前
    private Text currentPingfen;//评分
    private Transform attributeTransVal;
    private Text wgongTextVal;//物攻
    private Text wmingzhongTextVal;//物命中
    private Text wbaojiTextVal;//物暴击
    private Text mmingzhongTextVal;//魔命中
    private Text mbaojiTextVal;//魔暴击
    private Text wdefenceVal;//物防
    private Text mdefenceVal; //魔防
    private Text lifeVal; //生命
    private Text lifePercentVal;//生命百分比
    private Text attackHurtPercentVal;//攻击伤害增加比

    /// <summary>
    /// 下阶对比属性
    /// </summary>
    private Transform duibiPanel;
    private Text wgongText1;//物攻文字1
    private Text wmingzhongText1;//物命中文字1
    private Text wbaojiText1;//物暴击文字1
    private Text mmingzhongText1;//魔命中文字1
    private Text mbaojiText1;//魔暴击文字1
    private Text wdefence1;//物防1
    private Text mdefence1; //魔防1
    private Text life1; //生命1
    private Text lifePercent1;//生命百分比1
    private Text attackHurtPercent1;//攻击伤害增加比1
    private Text nextTitle;//下阶
    private Text nextPingfen;//评分
    private Transform duibiPanelVal;
    private Text wgongTextVal1;//物攻1
    private Text wmingzhongTextVal1;//物命中1
    private Text wbaojiTextVal1;//物暴击1
    private Text mmingzhongTextVal1;//魔命中1
    private Text mbaojiTextVal1;//魔暴击1
    private Text wdefenceVal1;//物防1
    private Text mdefenceVal1; //魔防1
    private Text lifeVal1; //生命1
    private Text lifePercentVal1;//生命百分比1
    private Text attackHurtPercentVal1;//攻击伤害增加比1
    /// <summary>
    /// Current totals written by InitChiBangInfo, each equal to the Level row value plus the
    /// current star row value. For example, a MinAttackV of 100 plus 20 gives 120.
    /// </summary>
    private int intTotalMinAttackV;
    private int intTotalMaxAttackV;
    private int intTotalMinMAttackV;
    private int intTotalMaxMAttackV;
    private int intTotalMinDefenseV;
    private int intTotalMinMDefenseV;
    private int intTotalMaxLifeV;
    private int intTotalHitVV;
    private int intTotalMGHitV;
    private int intTotalDodgeV;
    private int intTotalMGDodgeV;
    /// <summary>
    /// Percent values are kept as fractions and multiplied by 100 for display, so 0.25 is shown as
    /// "25%".
    /// </summary>
    private double intBasMaxLifeVPercent;
    private double intBasAddAttackInjurePercent;
    /// <summary>
    /// Reference taken from roleData.MyWingData on each refresh. SetState reads WingID, ForgeLevel
    /// and StarExp from it, so SetState must not run before RefreshWingData has set it.
    /// </summary>
    private WingData wingData;

    /// <summary>
    /// 提升部分
    /// </summary>
    private Transform objectTS;
    private Button goodsTsBtn;
    private Text txt_goodsTs;
    private Button zuanshiTsBtn;
    private Text txt_zuanshiTs;
    private Slider slider_TSstarLevel;
    private Slider sliger_TSJingdu;
    private Text tsjinduText;
    private Text tsgoodsName;
    private Text tsgoodsNum;
    private Transform tsGGoodList;//所需道具icon

    /// <summary>
    /// 进阶部分
    /// </summary>
    private Transform objectJJ;
    private Button goodsJJBtn;
    private Text txt_needLevel;
    private Text txt_zuanshiJJ;
    private Image jjNeedJinbiImage;
    private Text txt_jjAllPricejinbi;
    private Text txt_jjOwnPricejinbi;
    private Text txt_jjgoodsName;
    private Text txt_jjgoodsNum;
    private Transform jjGGoodList;
    private Button Btn_ownAdd;

    private Dictionary<int, WingItem> wingItemDic=new Dictionary<int, WingItem>();
    /// <summary>
    /// Holds -1 until a star-up request is sent. StartGoodsTiSheng is the only place that assigns
    /// it, and it assigns 0, so from then on SetState's exp hint reads the GoodsExp attribute.
    /// </summary>
    private int itsType = -1;
  
    /// <summary>
    /// Base occupation id from CalcOriginalOccupationID. It selects both config files,
    /// Wing_{occupation}.xml and WingBegin_{occupation}.xml.
    /// </summary>
    private int occupation;
    /// <summary>
    /// Tells RefreshWingPackCount which panel's item icon and count to redraw. It is None until
    /// SetState finds a star row or a stage row.
    /// </summary>
    private enum Wingstate
    {
        None,
        UpStar,
        UpState
    }
    /// <summary>
    /// Left unchanged when SetState finds no matching row, so it can still refer to the previous
    /// panel.
    /// </summary>
    private Wingstate wingState;
    #region 属性

    /// <summary>
    /// 下阶
    /// </summary>
    private int NextTotalMinAttackV;
    private int NextTotalMaxAttackV;
    private int NextTotalMinMAttackV;
    private int NextTotalMaxMAttackV;
    private int NextTotalMinDefenseV;

    private int NextTotalMinMDefenseV;

    private int NextTotalMaxLifeV;

    private int NextTotalHitVV;
    private int NextTotalMGHitV;
    private int NextTotalDodgeV;
    private int NextTotalMGDodgeV;
    private double NextBasMaxLifeVPercent;
    private double NextBasAddAttackInjurePercent;

    #endregion

    /// <summary>
    /// Caches every UI reference by hierarchy path. If a node is renamed or moved, Find returns
    /// null and the chained GetComponent throws. These fields must be filled before StartEx and
    /// OnEnter use them.
    /// </summary>
    void Awake()
    {
        // The four Content children hold, in order, the current labels, the current values, the
        // next labels and the next values.
        attributeTrans = transform.Find("MiddelContent/Scroll View/Viewport/Content/attibutesText1");
        attributeTransVal = transform.Find("MiddelContent/Scroll View/Viewport/Content/attibutesText2");
        duibiPanel = transform.Find("MiddelContent/Scroll View/Viewport/Content/attibutesText3");
        duibiPanelVal = transform.Find("MiddelContent/Scroll View/Viewport/Content/attibutesText4");
        objectTS = transform.Find("BottomContent/TSPanel");
        objectJJ = transform.Find("BottomContent/JJPanel");
        image1 = transform.Find("MiddelContent/Image (1)").GetComponent<Image>();
        image2 = transform.Find("MiddelContent/Image (2)").GetComponent<Image>();
        scrollRect = transform.Find("MiddelContent/Scroll View").GetComponent<ScrollRect>();

        title = transform.Find("TopObj/txt_title").GetComponent<Text>();
        closeBtn = transform.Find("TopObj/Btn_Close").GetComponent<Button>();
        Dingji = transform.Find("BottomContent/Dingji").GetComponent<Text>();
        goodsTsBtn = objectTS.Find("NeedGoodBtn").GetComponent<Button>();
        txt_goodsTs = objectTS.Find("NeedGoodBtn/Text").GetComponent<Text>();
        zuanshiTsBtn = objectTS.Find("NeedZSBtn").GetComponent<Button>();
        txt_zuanshiTs = objectTS.Find("NeedZSBtn/Text").GetComponent<Text>();

        slider_TSstarLevel = objectTS.Find("tsStarUpslider").GetComponent<Slider>();
        sliger_TSJingdu = objectTS.Find("tsProgress Bar").GetComponent<Slider>();
        tsjinduText = objectTS.Find("tsProgress Bar/Text").GetComponent<Text>();
        tsgoodsName = objectTS.Find("tsgoodsName").GetComponent<Text>();
        tsgoodsNum = objectTS.Find("tsgoodsCount").GetComponent<Text>();
        tsGGoodList = objectTS.Find("tsGGoodList");
        jjGGoodList = objectJJ.Find("jjGGoodList");

        goodsJJBtn = objectJJ.Find("JJBtn").GetComponent<Button>();
        txt_needLevel = objectJJ.Find("NeedLevel").GetComponent<Text>();
        txt_jjgoodsName = objectJJ.Find("jjgoodsName").GetComponent<Text>();
        txt_jjgoodsNum = objectJJ.Find("jjgoodsCount").GetComponent<Text>();
        txt_jjAllPricejinbi = objectJJ.Find("PriceObj/AllPrice_Text").GetComponent<Text>();
        txt_jjOwnPricejinbi = objectJJ.Find("OwnObj/Own_Text").GetComponent<Text>();
        Btn_ownAdd = objectJJ.Find("OwnObj/Btn_Add").GetComponent<Button>();

        wgongText = attributeTrans.Find("wugong").GetComponent<Text>();
        wmingzhongText = attributeTrans.Find("wuzhong").GetComponent<Text>();
        wbaojiText = attributeTrans.Find("wubaoji").GetComponent<Text>();
        mmingzhongText = attributeTrans.Find("mzhong").GetComponent<Text>();
        mbaojiText = attributeTrans.Find("mbaoji").GetComponent<Text>();
        wdefence = attributeTrans.Find("wdefence").GetComponent<Text>();
        mdefence = attributeTrans.Find("mdefence").GetComponent<Text>();
        life = attributeTrans.Find("life").GetComponent<Text>();
        lifePercent = attributeTrans.Find("lifepercent").GetComponent<Text>();
        attackHurtPercent = attributeTrans.Find("attackHurtPercent").GetComponent<Text>();
        // The titles and power labels sit outside the scroll content, under LeftAttribute and
        // RightAttribute.
        currentTitle = transform.Find("MiddelContent/LeftAttribute/txt_title").GetComponent<Text>();
        currentPingfen = transform.Find("MiddelContent/LeftAttribute/txt_pingfen").GetComponent<Text>();
        wgongTextVal = attributeTransVal.Find("wugong").GetComponent<Text>();
        wmingzhongTextVal = attributeTransVal.Find("wuzhong").GetComponent<Text>();
        wbaojiTextVal = attributeTransVal.Find("wubaoji").GetComponent<Text>();
        mmingzhongTextVal = attributeTransVal.Find("mzhong").GetComponent<Text>();
        mbaojiTextVal = attributeTransVal.Find("mbaoji").GetComponent<Text>();
        wdefenceVal = attributeTransVal.Find("wdefence").GetComponent<Text>();
        mdefenceVal = attributeTransVal.Find("mdefence").GetComponent<Text>();
        lifeVal = attributeTransVal.Find("life").GetComponent<Text>();
        lifePercentVal = attributeTransVal.Find("lifepercent").GetComponent<Text>();
        attackHurtPercentVal = attributeTransVal.Find("attackHurtPercent").GetComponent<Text>();

        wgongText1 = duibiPanel.Find("wugong").GetComponent<Text>();
        wmingzhongText1 = duibiPanel.Find("wuzhong").GetComponent<Text>();
        wbaojiText1 = duibiPanel.Find("wubaoji").GetComponent<Text>();
        mmingzhongText1 = duibiPanel.Find("mzhong").GetComponent<Text>();
        mbaojiText1 = duibiPanel.Find("mbaoji").GetComponent<Text>();
        wdefence1 = duibiPanel.Find("wdefence").GetComponent<Text>();
        mdefence1 = duibiPanel.Find("mdefence").GetComponent<Text>();
        life1 = duibiPanel.Find("life").GetComponent<Text>();
        lifePercent1 = duibiPanel.Find("lifepercent").GetComponent<Text>();
        attackHurtPercent1 = duibiPanel.Find("attackHurtPercent").GetComponent<Text>();
        nextTitle = transform.Find("MiddelContent/RightAttribute/txt_title").GetComponent<Text>();
        nextPingfen = transform.Find("MiddelContent/RightAttribute/txt_pingfen").GetComponent<Text>();
        wgongTextVal1 = duibiPanelVal.Find("wugong").GetComponent<Text>();
        wmingzhongTextVal1 = duibiPanelVal.Find("wuzhong").GetComponent<Text>();
        wbaojiTextVal1 = duibiPanelVal.Find("wubaoji").GetComponent<Text>();
        mmingzhongTextVal1 = duibiPanelVal.Find("mzhong").GetComponent<Text>();
        mbaojiTextVal1 = duibiPanelVal.Find("mbaoji").GetComponent<Text>();
        wdefenceVal1 = duibiPanelVal.Find("wdefence").GetComponent<Text>();
        mdefenceVal1 = duibiPanelVal.Find("mdefence").GetComponent<Text>();
        lifeVal1 = duibiPanelVal.Find("life").GetComponent<Text>();
        lifePercentVal1 = duibiPanelVal.Find("lifepercent").GetComponent<Text>();
        attackHurtPercentVal1 = duibiPanelVal.Find("attackHurtPercent").GetComponent<Text>();
    }



    /// <summary>
    /// Hooks the event subscriptions and the button and drag listeners. Each call adds further
    /// listeners, so running it twice would make each click fire its handler twice.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        // The server-driven "S2cSetStopAutoTiSheng" event ends the auto loop, and
        // "RefreshWingData" redraws the whole view. GoodsDataChanged passes the changed item id to
        // RefreshWingPackCount.
        MonoEventManager.Subscribe(gameObject, "WingDetail", "S2cSetStopAutoTiSheng", StopAutoTiSheng);
        MonoEventManager.Subscribe(gameObject, "WingDetail", "RefreshWingData", RefreshWingData);
        MonoEventManager.Subscribe<int>(gameObject, "GoodsDataChanged", "GoodsData", RefreshWingPackCount);

        // Cancels the repeating tick and resets the auto label before popping the view, so no
        // further star-up request is sent after closing.
        closeBtn.onClick.AddListener(() => {
            StopAutoTiSheng();
           UISystem.Pop(UIType.WingDetailView, true);
            
        });
        goodsTsBtn.onClick.AddListener(goodsTsBtnCallback);
        zuanshiTsBtn.onClick.AddListener(zuanshiTsBtnCallback);
        goodsJJBtn.onClick.AddListener(goodsJJBtnCallBack);
        Btn_ownAdd.onClick.AddListener(() =>
        {
            // Opens the shop recharge context with the crystal tab and the value 10026, without
            // popping this view.
            UISystem.Push(new ShopRechargeContext(ShopTabType.crystal, 10026), false);
        });
        // The two images are hidden while dragging. When the drag ends, they reappear unless the
        // content is near the bottom.
        EventTriggerListener.Get(scrollRect.gameObject).onBeginDrag += (o, e) =>
        {
            image1.gameObject.SetActive(false);
            image2.gameObject.SetActive(false);
        };
        EventTriggerListener.Get(scrollRect.gameObject).onEndDrag += (o, e) =>
        {
            // A verticalNormalizedPosition of 0 is the bottom and 1 is the top. Ending at 0.1
            // keeps the images hidden, while ending at 0.5 shows them again.
            if (scrollRect.verticalNormalizedPosition <= 0.2f)
            {
                image1.gameObject.SetActive(false);
                image2.gameObject.SetActive(false);
            }
            else
            {
                image1.gameObject.SetActive(true);
                image2.gameObject.SetActive(true);
            }
        };
        


    }
    /// <summary>
    /// Refreshes every time the view is entered, so the data always reflects the role's current
    /// wing.
    /// </summary>
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        RefreshWingData();
    }

    /// <summary>
    /// Rebuilds the whole screen from roleData.MyWingData. If the role has no wing, it returns
    /// early and leaves the previous contents on screen. The order (data, occupation, XML, current
    /// stats, comparison, panel state) matters because each later step reads fields set by an
    /// earlier one.
    /// </summary>
    private void RefreshWingData()
    {
        wingData = GameGlobal.Data.roleData.MyWingData;
        if (wingData == null)
            return;
        occupation = GameGlobal.CalcOriginalOccupationID(GameGlobal.Data.roleData.Occupation);
        Wingxml = GameGlobal.GetGameResXml(string.Format("Config/Wing/Wing_{0}.xml", occupation));

        string name = string.Empty;
        //从阶数读型号
        if(Wingxml!=null)
        {
            // Scans every child of Config. If several share the same ID, the last match supplies
            // the name. If none match, the name stays empty and the title shows only the stage
            // number.
            List<XElement> xlist = GameGlobal.GetXElementList(GameGlobal.GetXElement(Wingxml, "Config"), "*");
            foreach (XElement xe in xlist)
            {
                if (GameGlobal.GetXElementAttributeInt(xe, "ID", -1) == wingData.WingID)
                {
                    name = GameGlobal.GetXElementAttributeStr(xe, "Name", string.Empty);
                }
            }

            
            // The title combines the stage number (WingID) with the configured name. It is only
            // updated when the Wing XML loaded.
            title.text = string.Format(GameGlobal.GetLang("{0}阶{1}"), wingData.WingID, name);
        }
        
        // Current stats come first, then the next-step comparison, then the bottom panel state.
        InitChiBangInfo();
        SetDuiBiInfo();

        SetState();//按钮状态
    }



    /// <summary>
    /// 羽翼提升按钮回调
    /// </summary>
    private void goodsTsBtnCallback()
    {
        StartGoodsTiSheng();
    }

    /// <summary>
    /// 羽翼钻石提升按钮回调
    /// </summary>
    private void zuanshiTsBtnCallback()
    {
        // The same button both starts and cancels the loop. Its mode is detected by comparing its
        // label with the localized "取消提升" text, so the label must only ever be set through
        // GetLang.
        if (txt_zuanshiTs.text == GameGlobal.GetLang("取消提升"))
        {
            StopAutoTiSheng();

            return;
        }

        // Refuses to start when the owned count of item 2016 is below tsNeedGoodsNum. In that case
        // it shows a hint and resets the label instead of scheduling ticks.
        int GoodsNum = GameGlobal.GetTotalGoodsCountByID(2016);
        if (GoodsNum < tsNeedGoodsNum)
        {
            HintMsgView.Hint(GameGlobal.GetLang("所需物品数量不够"));
            txt_zuanshiTs.text = GameGlobal.GetLang("自动提升");
            return;
        }

        // The first tick fires after 1 second and then every 0.3 seconds, each one sending a
        // single star-up request. The loop ends through StopAutoTiSheng: when items run short in
        // StartGoodsTiSheng, on the server stop event, on close, or when SetState reaches
        // ForgeLevel 10.
        InvokeRepeating("AutoTiSheng_Tick", 1.0f, 0.3f);
       
        txt_zuanshiTs.text = GameGlobal.GetLang("取消提升");

    }

    /// <summary>
    /// 羽翼进阶按钮回调
    /// </summary>
    private void goodsJJBtnCallBack()
    {
        StartGoodsJinJie();


    }

    /// <summary>
    /// 羽翼提升按钮
    /// </summary>
    private void StartGoodsTiSheng()
    {
        // Checks the material count again before every request, so the auto loop stops itself when
        // the last items are spent. When short, it also reports 0 for entry 5101 to
        // GameActivityTipsManager.
        int GoodsNum = GameGlobal.GetTotalGoodsCountByID(2016);
        if (GoodsNum < tsNeedGoodsNum)
        {
            StopAutoTiSheng();
            GameActivityTipsManager.OnChangeItemCountValue(5101, 0);
            HintMsgView.Hint(GameGlobal.GetLang("所需物品数量不足，自动提升停"));
            return;
        }
        // Marks that a star-up request was sent, so the next SetState shows an exp-gain hint.
        itsType = 0;
        Singleton<GameNetworkManager>.Instance.SpriteWingUpStarCmd(0);
    }

    /// <summary>
    /// 羽翼进阶按钮
    /// </summary>
    private void StartGoodsJinJie()
    {
        // Stage-up needs both enough of item 2017 and enough combined Money1 plus Money2. For
        // example, a cost of 5000 against 3000 + 1000 = 4000 fails. If both checks fail, both
        // hints are shown.
        int GoodsNum = GameGlobal.GetTotalGoodsCountByID(2017);
        long ownPrice = PlayerInfo.GetLong(PlayerInfo.Type.Money1) + PlayerInfo.GetLong(PlayerInfo.Type.Money2);
        if (GoodsNum < jjNeedGoodsNum || ownPrice < jjNeedJinBiNum)
        {
            GameActivityTipsManager.OnChangeItemCountValue(5101, 0);
            if (GoodsNum < jjNeedGoodsNum)
            {
                HintMsgView.Hint(GameGlobal.GetLang("所需羽翼火种数量不够足"));
            }
            if (ownPrice < jjNeedJinBiNum)
            {
                HintMsgView.Hint(GameGlobal.GetLang("金币不足"));
            }
            return;
        }

        // Changes no local state; the panels only change when RefreshWingData runs again.
        Singleton<GameNetworkManager>.Instance.SpriteWingUpgradeCmd(0);
    }



    /// <summary>
    /// InvokeRepeating and CancelInvoke find this method by its string name, so renaming it means
    /// changing those calls as well.
    /// </summary>
    private void AutoTiSheng_Tick()
    {
        
           StartGoodsTiSheng();
       
        
    }
    /// <summary>
    /// 停止羽翼提升
    /// </summary>
    public void StopAutoTiSheng()
    {
        // Stops every pending AutoTiSheng_Tick invocation on this component. If none is scheduled,
        // it only resets the label.
        CancelInvoke("AutoTiSheng_Tick");
        txt_zuanshiTs.text = GameGlobal.GetLang("自动提升");


    }
    /// <summary>
    /// 按钮状态
    /// </summary>
    public void SetState()
    {
        // ForgeLevel 10 selects the stage-up panel; any other value selects the star-up panel. A
        // final check for WingID 9 with ForgeLevel 10 overrides both and shows only Dingji.
        if (wingData.ForgeLevel != 10)
        {
            objectJJ.gameObject.SetActive(false);
            objectTS.gameObject.SetActive(true);
            // Looks up the row for the next star. For example, ForgeLevel 3 looks up Star "4"
            // under the current WingID. If there is no row, the panel is shown but its texts keep
            // their old values.
            XElement StarXmlNode = GetWingStarXmlNode(wingData.WingID.ToString(), (wingData.ForgeLevel + 1).ToString());

            if (StarXmlNode != null)
            {
                wingState = Wingstate.UpStar;
                // The required exp is read as a double, so the progress is not integer division.
                // For example, 150 / 300 gives 0.5, and the label shows "150/300".
                double StarExp = GameGlobal.GetXElementAttributeDouble(StarXmlNode, "StarExp", -1);
                sliger_TSJingdu.value = (float)(wingData.StarExp / StarExp);
                tsjinduText.text = string.Format("{0}/{1}", wingData.StarExp, StarExp);
                //处理提升过程中星阶增加后面没做显示的BUG
                string XElementAttributeName;
                int addexp, addexp2;
                // After a star-up request, a hint shows the exp gain from the next star row. An
                // upStarViolence of 1 shows the value itself, and 2 or more multiplies it, so 20 ×
                // 3 shows "+60". A value of 0 or less shows no hint.
                if (itsType != -1)
                {
                    XElementAttributeName = itsType == 0 ? "GoodsExp" : "ZuanShiExp";
                    if (GlobalMethod.upStarViolence == 1)
                    {
                        addexp = GameGlobal.GetXElementAttributeInt(StarXmlNode, XElementAttributeName, -1);
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("经验+{0}"), addexp));

                    }
                    else if (GlobalMethod.upStarViolence >= 2)
                    {
                        addexp2 = GameGlobal.GetXElementAttributeInt(StarXmlNode, XElementAttributeName, -1) * GlobalMethod.upStarViolence;
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("经验+{0}"), addexp2));

                    }

                }

                // The star slider always spans 0 to 10 and shows the current ForgeLevel.
                slider_TSstarLevel.maxValue = 10;
                slider_TSstarLevel.value = wingData.ForgeLevel;
                // NeedGoods holds "itemId,count". An empty or missing attribute makes
                // Convert.ToInt32 throw, and a value without a comma makes needGoods[1] go out of
                // range.
                string[] needGoods = GameGlobal.GetXElementAttributeStr(StarXmlNode, "NeedGoods", string.Empty).Split(',');

                tsGoodID = Convert.ToInt32(needGoods[0]);
                CurrentGoodId = tsGoodID;
                int tsGoodNum = Convert.ToInt32(needGoods[1]);

                tsgoodsName.text = string.Format(GameGlobal.GetLang("{0}"), GameGlobal.GetGoodsNameByID(Convert.ToInt32(needGoods[0])));
                tsNeedGoodsNum = tsGoodNum;
                CurrentNeedGoodCount = tsGoodNum;
                // Clears the icon list and adds one fresh icon for the tracked item, so refreshes
                // never stack icons.
                UIUtility.DestroyAllChild(tsGGoodList);
                PackItem add2 = UIUtility.AddGoodsIcon(tsGGoodList, CurrentGoodId, TipsSender.SysGifts);
                int tsGoodLocalData = GameGlobal.GetTotalGoodsCountByID(CurrentGoodId);

                // Shows "owned/needed" with the owned count colored one way when short and another
                // when enough. For example, owning 3 of 5 shows "3/5" and also makes the icon
                // clickable to get the item.
                if (tsGoodLocalData < tsGoodNum)
                {
                    string tval = GlobalMethod.ChangeStrColor(tsGoodLocalData, "ed4343");
                    tsgoodsNum.text = string.Format("{0}/{1}", tval, tsGoodNum);
                    add2.IsClickToGetItem = true;
                }
                else {
                    string tval = GlobalMethod.ChangeStrColor(tsGoodLocalData, "f2ddbd");
                    tsgoodsNum.text = string.Format("{0}/{1}", tval, CurrentNeedGoodCount);
                }

            }
        }
        else
        {
            // If WingLvUp.xml is missing, this returns before the Dingji check and before
            // tempWingStarExp is updated.
            XElement xe = GameGlobal.GetGameResXml("Config/Wing/WingLvUp.xml");
            if (xe == null)
            {
                return;
            }
            // Reaching ForgeLevel 10 ends any running auto star-up loop.
            StopAutoTiSheng();
            int OutRealLevel = wingData.WingID;//大阶
            // Looks up the stage row for WingID + 1. For example, WingID 4 looks up Level "5".
            XElement StarXmlNode = GameGlobal.GetXElement(xe, "Star", "Level", (OutRealLevel + 1).ToString());
            //处理自动提升界面显示问题，可先进阶，点击确定后变回7阶，timer停止提升界面显示消失
            if (StarXmlNode != null)
            {
                wingState = Wingstate.UpState;
                string needGoodsStr = GameGlobal.GetXElementAttributeStr(StarXmlNode, "NeedGoods", string.Empty);
                string[] tempstr = needGoodsStr.Split(',');
                CurrentGoodId = Convert.ToInt32(tempstr[0]);
                int jjGoodNum = Convert.ToInt32(tempstr[1]);
                CurrentNeedGoodCount = jjGoodNum;
                jjNeedGoodsNum = jjGoodNum;
                int wingJinJieNum = GameGlobal.GetTotalGoodsCountByID(Convert.ToInt32(tempstr[0]));
                UIUtility.DestroyAllChild(jjGGoodList);
                PackItem add = UIUtility.AddGoodsIcon(jjGGoodList, CurrentGoodId, TipsSender.SysGifts);
                if (wingJinJieNum < jjGoodNum)
                {
                    string jval = GlobalMethod.ChangeStrColor(wingJinJieNum, "ed4343");
                    txt_jjgoodsNum.text = string.Format("{0}/{1}", jval, jjGoodNum);
                    add.IsClickToGetItem = true;
                  

                    // Reports 0 or 1 for entry 5101 to GameActivityTipsManager, depending on
                    // whether the owned material covers the requirement.
                    GameActivityTipsManager.OnChangeItemCountValue(5101, 0);
                }
                else
                {
                   
                    string jval =  GlobalMethod.ChangeStrColor(wingJinJieNum, "f2ddbd");
                    txt_jjgoodsNum.text = string.Format("{0}/{1}",jval, jjGoodNum);
                    GameActivityTipsManager.OnChangeItemCountValue(5101, 1);
                }
                txt_jjgoodsName.text = string.Format(GameGlobal.GetLang("{0}"), GameGlobal.GetGoodsNameByID(Convert.ToInt32(tempstr[0])));

                jjNeedJinBiNum = GameGlobal.GetXElementAttributeInt(StarXmlNode, "NeedJinBi", -1);
                txt_jjAllPricejinbi.text = jjNeedJinBiNum.ToString();
                // Shows the same Money1 plus Money2 sum that StartGoodsJinJie checks against
                // NeedJinBi.
                txt_jjOwnPricejinbi.text = (PlayerInfo.GetLong(PlayerInfo.Type.Money1) + PlayerInfo.GetLong(PlayerInfo.Type.Money2)).ToString();
                jjNeedDiamondNum = GameGlobal.GetXElementAttributeInt(StarXmlNode, "NeedZuanShi", -1);
                objectJJ.gameObject.SetActive(true);
                objectTS.gameObject.SetActive(false);

                // If the role level is below NeedLevel, the requirement label is shown and the
                // stage-up button is hidden, so StartGoodsJinJie cannot be clicked. A missing
                // attribute defaults to -1 and always shows the button.
                int NeedLevel = GameGlobal.GetXElementAttributeInt(StarXmlNode, "NeedLevel", -1);
                if (GameGlobal.Data.roleData.Level < NeedLevel)
                {
                    txt_needLevel.text = string.Format(GameGlobal.GetLang("等级需求:{0}"), GlobalMethod.ChangeStrColor(NeedLevel,"ed4343"));
                    txt_needLevel.gameObject.SetActive(true);
                    goodsJJBtn.gameObject.SetActive(false);
                }
                else {
                    txt_needLevel.gameObject.SetActive(false);
                    goodsJJBtn.gameObject.SetActive(true);
                }

 
            }
        }
        // WingID 9 with ForgeLevel 10 is the only combination that shows Dingji. It hides both
        // panels after the branch above has set them.
        if (wingData.WingID == 9 && wingData.ForgeLevel == 10)
        {
            objectTS.gameObject.SetActive(false);
            objectJJ.gameObject.SetActive(false);
            Dingji.gameObject.SetActive(true);
        }
        else
        {
            Dingji.gameObject.SetActive(false);
        }

       tempWingStarExp =  wingData.StarExp;

    }

    /// <summary>
    /// 羽翼属性合取
    /// </summary>
    private void InitChiBangInfo()
    {
        // Computes current stats as the Level row for WingID in Wingxml plus the star row for the
        // current star. A missing wing or Level row returns early; in the second case the title is
        // already updated but the values keep their old text.
        if (GameGlobal.Data.roleData.MyWingData == null)
        {
            return;
        }
        int wingLevel = GameGlobal.Data.roleData.MyWingData.WingID;//大阶

        int wingStarLevel = GameGlobal.Data.roleData.MyWingData.ForgeLevel;//starLevel--羽翼星阶

        // The header shows the stage then the star, for example "3阶7星".
        currentTitle.text = string.Format(GameGlobal.GetLang("{0}阶{1}星"), wingLevel, wingStarLevel);
        //读表->基础属性
        XElement xe = null;
        WingProperData wingProperData=new WingProperData();
        xe = GameGlobal.GetXElement(Wingxml, "Level", "ID", wingLevel.ToString());
        if (xe == null)
        {
            return;
        }
        // Missing attributes default to -1, so an absent column adds -1 to its total.
        int intBasMinAttackV = GameGlobal.GetXElementAttributeInt(xe, "MinAttackV", -1);
        int intBasMaxAttackV = GameGlobal.GetXElementAttributeInt(xe, "MaxAttackV", -1);
        int intBasMinMAttackV = GameGlobal.GetXElementAttributeInt(xe, "MinMAttackV", -1);
        int intBasMaxMAttackV = GameGlobal.GetXElementAttributeInt(xe, "MaxMAttackV", -1);
        int intBasMinDefenseV = GameGlobal.GetXElementAttributeInt(xe, "MinDefenseV", -1);
        int intBasMinMDefenseV = GameGlobal.GetXElementAttributeInt(xe, "MinMDefenseV", -1);
        int intBasHitV = GameGlobal.GetXElementAttributeInt(xe, "HitV", -1);
        int intBasMGHitV = GameGlobal.GetXElementAttributeInt(xe, "MGHitV", -1);
        int intBasDodge = GameGlobal.GetXElementAttributeInt(xe, "Dodge", -1);
        int intBasMGDodgeV = GameGlobal.GetXElementAttributeInt(xe, "MGDodgeV", -1);
        int intBasMaxLifeV = GameGlobal.GetXElementAttributeInt(xe, "MaxLifeV", -1);
        intBasMaxLifeVPercent = GameGlobal.GetXElementAttributeDouble(xe, "MaxLifeVPercent", -1);
        intBasAddAttackInjurePercent = GameGlobal.GetXElementAttributeDouble(xe, "AddAttackInjurePercent", -1);
        //读表->星阶附加属性
        int intStarMinAttackV = 0;
        int intStarMaxAttackV = 0;
        int intStarMinMAttackV = 0;
        int intStarMaxMAttackV = 0;
        int intStarMinDefenseV = 0;
        int intStarMinMDefenseV = 0;
        int intStarHitV = 0;
        int intStarMGHitV = 0;
        int intStarDodge = 0;
        int intStarMGDodgeV = 0;
        int intStarMaxLifeV = 0;
        // The star row used is the one for the current ForgeLevel, since wingLevel comes from the
        // same WingID.
        int StarLevelTemp = 1;

        if (GameGlobal.Data.roleData.MyWingData.WingID < Convert.ToInt32(wingLevel))
        {
            StarLevelTemp = 10;
        }
        else if (GameGlobal.Data.roleData.MyWingData.WingID == Convert.ToInt32(wingLevel))
        {
            StarLevelTemp = GameGlobal.Data.roleData.MyWingData.ForgeLevel;
        }

        // If no star row matches, the star bonuses stay 0 and each total equals its Level row
        // value.
        XElement StarXmlNode = GetWingStarXmlNode(wingLevel.ToString(), StarLevelTemp.ToString());
        if (StarXmlNode != null)
        {

            intStarMinAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinAttackV", -1);
            intStarMaxAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MaxAttackV", -1);
            intStarMinMAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinMAttackV", -1);
            intStarMaxMAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MaxMAttackV", -1);
            intStarMinDefenseV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinDefenseV", -1);
            intStarMinMDefenseV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinMDefenseV", -1);
            intStarHitV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "HitV", -1);
            intStarMGHitV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MGHitV", -1);
            intStarDodge = GameGlobal.GetXElementAttributeInt(StarXmlNode, "Dodge", -1);
            intStarMGDodgeV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MGDodgeV", -1);
            intStarMaxLifeV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MaxLifeV", -1);
        }


        intTotalMinAttackV = intBasMinAttackV + intStarMinAttackV;
        intTotalMaxAttackV = intBasMaxAttackV + intStarMaxAttackV;
        intTotalMinMAttackV = intBasMinMAttackV + intStarMinMAttackV;
        intTotalMaxMAttackV = intBasMaxMAttackV + intStarMaxMAttackV;
        intTotalMinDefenseV = intBasMinDefenseV + intStarMinDefenseV;
        intTotalMinMDefenseV = intBasMinMDefenseV + intStarMinMDefenseV;
        intTotalMaxLifeV = intBasMaxLifeV + intStarMaxLifeV;
        intTotalHitVV = intBasHitV + intStarHitV;
        intTotalMGHitV = intBasMGHitV + intStarMGHitV;
        intTotalDodgeV = intBasDodge + intStarDodge;
        intTotalMGDodgeV = intBasMGDodgeV + intStarMGDodgeV;


        // Copies the current totals into a WingProperData object.
        wingProperData.MinAttackV = intTotalMinAttackV;
        wingProperData.MaxAttackV = intTotalMaxAttackV;
        wingProperData.MinMAttackV = intTotalMinMAttackV;
        wingProperData.MaxMAttackV = intTotalMaxMAttackV;
        wingProperData.MinDefenseV = intTotalMinDefenseV;
        wingProperData.MinMDefenseV = intTotalMinMDefenseV;
        wingProperData.HitV = intTotalHitVV;
        wingProperData.Dodge = intTotalDodgeV;
        wingProperData.MGHitV = intTotalMGHitV;
        wingProperData.MGDodgeV = intTotalMGDodgeV;
        wingProperData.MaxLifeV = intTotalMaxLifeV;
        wingProperData.intBasMaxLifeVPercent = intBasMaxLifeVPercent;
        wingProperData.intBasAddAttackInjurePercent = intBasAddAttackInjurePercent;

        int pingfen = 0;
        currentPingfen.text = string.Format(GameGlobal.GetLang("战斗力：{0}"), pingfen);//评分
        //职业差异
        if (GameGlobal.Data.roleData.Occupation == 0 || GameGlobal.Data.roleData.Occupation == 2)
        {
            wgongText.text = string.Format(GameGlobal.GetLang("物理攻击"));
            wmingzhongText.text = string.Format(GameGlobal.GetLang("物理命中"));
            wbaojiText.text = string.Format(GameGlobal.GetLang("物理暴击"));
            mmingzhongText.text = string.Format(GameGlobal.GetLang("魔法命中"));
            mbaojiText.text = string.Format(GameGlobal.GetLang("魔法暴击"));
            wgongTextVal.text = string.Format("{0}-{1}", intTotalMinAttackV, intTotalMaxAttackV);
            wmingzhongTextVal.text = string.Format("{0}", intTotalHitVV);
            wbaojiTextVal.text = string.Format("{0}", intTotalDodgeV);
            mmingzhongTextVal.text = string.Format("{0}", intTotalMGHitV);
            mbaojiTextVal.text = string.Format("{0}", intTotalMGDodgeV);
        }
        else if (GameGlobal.Data.roleData.Occupation == 1)
        {
            wgongText.text = string.Format(GameGlobal.GetLang("魔法攻击"));
            wmingzhongText.text = string.Format(GameGlobal.GetLang("魔法命中"));
            wbaojiText.text = string.Format(GameGlobal.GetLang("魔法暴击"));
            mmingzhongText.text = string.Format(GameGlobal.GetLang("物理命中"));
            mbaojiText.text = string.Format(GameGlobal.GetLang("物理暴击"));
            wgongTextVal.text = string.Format("{0}-{1}", intTotalMinMAttackV, intTotalMaxMAttackV);
            wmingzhongTextVal.text = string.Format("{0}", intTotalMGHitV);
            wbaojiTextVal.text = string.Format("{0}", intTotalMGDodgeV);
            mmingzhongTextVal.text = string.Format("{0}", intTotalHitVV);
            mbaojiTextVal.text = string.Format("{0}", intTotalDodgeV);
        }
        // The defense, life and percent rows do not depend on occupation.
        wdefence.text = string.Format(GameGlobal.GetLang("物理防御"));
        mdefence.text = string.Format(GameGlobal.GetLang("魔法防御"));
        life.text = string.Format(GameGlobal.GetLang("基础生命"));
        lifePercent.text = string.Format(GameGlobal.GetLang("生命值"));
        attackHurtPercent.text = string.Format(GameGlobal.GetLang("攻击伤害"));
        wdefenceVal.text = string.Format("{0}", intTotalMinDefenseV);
        mdefenceVal.text = string.Format("{0}", intTotalMinMDefenseV);
        lifeVal.text = string.Format("{0}", intTotalMaxLifeV);
        // The fraction is multiplied by 100, so a MaxLifeVPercent of 0.5 displays "50%".
        lifePercentVal.text = string.Format("{0}%", intBasMaxLifeVPercent * 100);
        attackHurtPercentVal.text = string.Format("{0}%", intBasAddAttackInjurePercent * 100);
    }
    /// <summary>
    /// 获取某阶某星节点内容
    /// </summary>
    /// <param name="id"></param>
    /// <param name="starid"></param>
    /// <returns></returns>
    private XElement GetWingStarXmlNode(string id, string starid)
    {
        XElement xe = GameGlobal.GetGameResXml(string.Format("Config/Wing/WingBegin_{0}.xml", occupation));
        if (xe == null)
        {
            return null;
        }

        XElement wingxe = GameGlobal.GetXElement(xe, "Wing", "ID", id);
        if (wingxe == null)
        {
            return null;
        }
        wingxe = GameGlobal.GetXElement(wingxe, "Item", "Star", starid);
        if (wingxe == null)
        {
            return null;
        }

        return wingxe;
    }

    /// <summary>
    /// Fills the comparison column. Below 10 stars, it previews the same stage with one more star.
    /// At 10 stars, it previews the next stage's base row alone, titled with star 0.
    /// </summary>
    private void SetDuiBiInfo()
    {
        // 当前属性
        int wingLevel = GameGlobal.Data.roleData.MyWingData.WingID;//大阶
        int wingStarLevel = GameGlobal.Data.roleData.MyWingData.ForgeLevel;//starLevel--羽翼星阶

        WingProperData wingProperData = new WingProperData();
        //下阶属性
        int intStarMinAttackV = 0;
        int intStarMaxAttackV = 0;
        int intStarMinMAttackV = 0;
        int intStarMaxMAttackV = 0;
        int intStarMinDefenseV = 0;
        int intStarMinMDefenseV = 0;
        int intStarHitV = 0;
        int intStarMGHitV = 0;
        int intStarDodge = 0;
        int intStarMGDodgeV = 0;
        int intStarMaxLifeV = 0;
        // For example, ForgeLevel 7 previews star 8 of the same stage, while ForgeLevel 10
        // previews stage WingID + 1 at star 0.
        if (wingStarLevel < 10)
        {
            XElement xe = null;
            xe = GameGlobal.GetXElement(Wingxml, "Level", "ID", wingLevel.ToString());
            if (xe == null)
            {
                // A missing Level row returns before the next title or any value is written, so
                // the column keeps its previous contents.
                return;
            }
            nextTitle.text = string.Format(GameGlobal.GetLang("{0}阶{1}星"), wingLevel, (wingStarLevel + 1));
            int intBasMinAttackV = GameGlobal.GetXElementAttributeInt(xe, "MinAttackV", -1);
            int intBasMaxAttackV = GameGlobal.GetXElementAttributeInt(xe, "MaxAttackV", -1);
            int intBasMinMAttackV = GameGlobal.GetXElementAttributeInt(xe, "MinMAttackV", -1);
            int intBasMaxMAttackV = GameGlobal.GetXElementAttributeInt(xe, "MaxMAttackV", -1);
            int intBasMinDefenseV = GameGlobal.GetXElementAttributeInt(xe, "MinDefenseV", -1);
            int intBasMinMDefenseV = GameGlobal.GetXElementAttributeInt(xe, "MinMDefenseV", -1);
            int intBasHitV = GameGlobal.GetXElementAttributeInt(xe, "HitV", -1);
            int intBasMGHitV = GameGlobal.GetXElementAttributeInt(xe, "MGHitV", -1);
            int intBasDodge = GameGlobal.GetXElementAttributeInt(xe, "Dodge", -1);
            int intBasMGDodgeV = GameGlobal.GetXElementAttributeInt(xe, "MGDodgeV", -1);
            int intBasMaxLifeV = GameGlobal.GetXElementAttributeInt(xe, "MaxLifeV", -1);
            NextBasMaxLifeVPercent = GameGlobal.GetXElementAttributeDouble(xe, "MaxLifeVPercent", -1);
            NextBasAddAttackInjurePercent = GameGlobal.GetXElementAttributeDouble(xe, "AddAttackInjurePercent", -1);


            // Each next total is the stage's Level row value plus the star row value for
            // wingStarLevel + 1.
            XElement StarXmlNode = GetWingStarXmlNode(wingLevel.ToString(), (wingStarLevel + 1).ToString());
            intStarMinAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinAttackV", -1);
            intStarMaxAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MaxAttackV", -1);
            intStarMinMAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinMAttackV", -1);
            intStarMaxMAttackV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MaxMAttackV", -1);
            intStarMinDefenseV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinDefenseV", -1);
            intStarMinMDefenseV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MinMDefenseV", -1);
            intStarHitV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "HitV", -1);
            intStarMGHitV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MGHitV", -1);
            intStarDodge = GameGlobal.GetXElementAttributeInt(StarXmlNode, "Dodge", -1);
            intStarMGDodgeV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MGDodgeV", -1);
            intStarMaxLifeV = GameGlobal.GetXElementAttributeInt(StarXmlNode, "MaxLifeV", -1);

            //显示读表加值后的属性

            NextTotalMinAttackV = intBasMinAttackV + intStarMinAttackV;
            NextTotalMaxAttackV = intBasMaxAttackV + intStarMaxAttackV;
            NextTotalMinMAttackV = intBasMinMAttackV + intStarMinMAttackV;
            NextTotalMaxMAttackV = intBasMaxMAttackV + intStarMaxMAttackV;
            NextTotalMinDefenseV = intBasMinDefenseV + intStarMinDefenseV;
            NextTotalMinMDefenseV = intBasMinMDefenseV + intStarMinMDefenseV;
            NextTotalMaxLifeV = intBasMaxLifeV + intStarMaxLifeV;
            NextTotalHitVV = intBasHitV + intStarHitV;
            NextTotalMGHitV = intBasMGHitV + intStarMGHitV;
            NextTotalDodgeV = intBasDodge + intStarDodge;
            NextTotalMGDodgeV = intBasMGDodgeV + intStarMGDodgeV;

            wingProperData.MinAttackV = NextTotalMinAttackV;
            wingProperData.MaxAttackV = NextTotalMaxAttackV;
            wingProperData.MinMAttackV = NextTotalMinMAttackV;
            wingProperData.MaxMAttackV = NextTotalMaxMAttackV;
            wingProperData.MinDefenseV = NextTotalMinDefenseV;
            wingProperData.MinMDefenseV = NextTotalMinMDefenseV;
            wingProperData.HitV = NextTotalHitVV;
            wingProperData.Dodge = NextTotalDodgeV;
            wingProperData.MGHitV = NextTotalMGHitV;
            wingProperData.MGDodgeV = NextTotalMGDodgeV;
            wingProperData.MaxLifeV = NextTotalMaxLifeV;
            wingProperData.intBasMaxLifeVPercent = NextBasMaxLifeVPercent;
            wingProperData.intBasAddAttackInjurePercent = NextBasAddAttackInjurePercent;

            //计算评分
            int pingfen = 0;
            nextPingfen.text = string.Format(GameGlobal.GetLang("战斗力：{0}"), pingfen);//评分
            //读表替换属性   为妥善考虑职业进行赋值
            if (GameGlobal.Data.roleData.Occupation == 0 || GameGlobal.Data.roleData.Occupation == 2)
            {
                wgongText1.text = string.Format(GameGlobal.GetLang("物理攻击"));
                wmingzhongText1.text = string.Format(GameGlobal.GetLang("物理命中"));
                wbaojiText1.text = string.Format(GameGlobal.GetLang("物理暴击"));
                mmingzhongText1.text = string.Format(GameGlobal.GetLang("魔法命中"));
                mbaojiText1.text = string.Format(GameGlobal.GetLang("魔法暴击"));
                wgongTextVal1.text = string.Format("{0}-{1}", NextTotalMinAttackV, NextTotalMaxAttackV);
                wmingzhongTextVal1.text = string.Format("{0}", NextTotalHitVV);
                wbaojiTextVal1.text = string.Format("{0}", NextTotalDodgeV);
                mmingzhongTextVal1.text = string.Format("{0}", NextTotalMGHitV);
                mbaojiTextVal1.text = string.Format("{0}", NextTotalMGDodgeV);
            }
            else if (GameGlobal.Data.roleData.Occupation == 1)
            {
                wgongText1.text = string.Format(GameGlobal.GetLang("魔法攻击"));
                wmingzhongText1.text = string.Format(GameGlobal.GetLang("魔法命中"));
                wbaojiText1.text = string.Format(GameGlobal.GetLang("魔法暴击"));
                mmingzhongText1.text = string.Format(GameGlobal.GetLang("物理命中"));
                mbaojiText1.text = string.Format(GameGlobal.GetLang("物理暴击"));
                wgongTextVal1.text = string.Format("{0}-{1}", NextTotalMinMAttackV, NextTotalMaxMAttackV);
                wmingzhongTextVal1.text = string.Format("{0}", NextTotalMGHitV);
                wbaojiTextVal1.text = string.Format("{0}", NextTotalMGDodgeV);
                mmingzhongTextVal1.text = string.Format("{0}", NextTotalHitVV);
                mbaojiTextVal1.text = string.Format("{0}", NextTotalDodgeV);
            }

            wdefence1.text = string.Format(GameGlobal.GetLang("物理防御"));
            mdefence1.text = string.Format(GameGlobal.GetLang("魔法防御"));
            life1.text = string.Format(GameGlobal.GetLang("基础生命"));
            lifePercent1.text = string.Format(GameGlobal.GetLang("生命值"));
            attackHurtPercent1.text = string.Format(GameGlobal.GetLang("攻击伤害"));
            wdefenceVal1.text = string.Format("{0}", NextTotalMinDefenseV);
            mdefenceVal1.text = string.Format("{0}", NextTotalMinMDefenseV);
            lifeVal1.text = string.Format("{0}", NextTotalMaxLifeV);
            lifePercentVal1.text = string.Format("{0}%", NextBasMaxLifeVPercent * 100);
            attackHurtPercentVal1.text = string.Format("{0}%", NextBasAddAttackInjurePercent * 100);
        }
        else
        {
            XElement xe = null;
            // Reads the Level row for the next stage. For example, WingID 4 reads ID "5".
            xe = GameGlobal.GetXElement(Wingxml, "Level", "ID", (wingLevel + 1).ToString());
            nextTitle.text = string.Format(GameGlobal.GetLang("{0}阶0星"), wingLevel + 1);
            //下阶读表->基础属性
            int intTotalMinAttackV = GameGlobal.GetXElementAttributeInt(xe, "MinAttackV", -1);
            int intTotalMaxAttackV = GameGlobal.GetXElementAttributeInt(xe, "MaxAttackV", -1);
            int intTotalMinMAttackV = GameGlobal.GetXElementAttributeInt(xe, "MinMAttackV", -1);
            int intTotalMaxMAttackV = GameGlobal.GetXElementAttributeInt(xe, "MaxMAttackV", -1);
            int intTotalMinDefenseV = GameGlobal.GetXElementAttributeInt(xe, "MinDefenseV", -1);
            int intTotalMinMDefenseV = GameGlobal.GetXElementAttributeInt(xe, "MinMDefenseV", -1);
            int intTotalHitVV = GameGlobal.GetXElementAttributeInt(xe, "HitV", -1);
            int intTotalMGHitV = GameGlobal.GetXElementAttributeInt(xe, "MGHitV", -1);
            int intTotalDodgeV = GameGlobal.GetXElementAttributeInt(xe, "Dodge", -1);
            int intTotalMGDodgeV = GameGlobal.GetXElementAttributeInt(xe, "MGDodgeV", -1);
            int intTotalMaxLifeV = GameGlobal.GetXElementAttributeInt(xe, "MaxLifeV", -1);
            // Only the two percent values are stored in fields on this path; the other next-stage
            // values stay local.
            NextBasMaxLifeVPercent = GameGlobal.GetXElementAttributeDouble(xe, "MaxLifeVPercent", -1);
            NextBasAddAttackInjurePercent = GameGlobal.GetXElementAttributeDouble(xe, "AddAttackInjurePercent", -1);
            wingProperData.MinAttackV = intTotalMinAttackV;
            wingProperData.MaxAttackV = intTotalMaxAttackV;
            wingProperData.MinMAttackV = intTotalMinMAttackV;
            wingProperData.MaxMAttackV = intTotalMaxMAttackV;
            wingProperData.MinDefenseV = intTotalMinDefenseV;
            wingProperData.MinMDefenseV = intTotalMinMDefenseV;
            wingProperData.HitV = intTotalHitVV;
            wingProperData.Dodge = intTotalDodgeV;
            wingProperData.MGHitV = intTotalMGHitV;
            wingProperData.MGDodgeV = intTotalMGDodgeV;
            wingProperData.MaxLifeV = intTotalMaxLifeV;
            wingProperData.intBasMaxLifeVPercent = NextBasMaxLifeVPercent;
            wingProperData.intBasAddAttackInjurePercent =  NextBasAddAttackInjurePercent;

            //计算评分
            int pingfen = 0;
            nextPingfen.text = string.Format(GameGlobal.GetLang("战斗力：{0}"), pingfen);//评分
            if (GameGlobal.Data.roleData.Occupation == 0 || GameGlobal.Data.roleData.Occupation == 2)
            {
                wgongText1.text = string.Format(GameGlobal.GetLang("物理攻击"));
                wmingzhongText1.text = string.Format(GameGlobal.GetLang("物理命中"));
                wbaojiText1.text = string.Format(GameGlobal.GetLang("物理暴击"));
                mmingzhongText1.text = string.Format(GameGlobal.GetLang("魔法命中"));
                mbaojiText1.text = string.Format(GameGlobal.GetLang("魔法暴击"));
            }
            else if (GameGlobal.Data.roleData.Occupation == 1)
            {
                wgongText1.text = string.Format(GameGlobal.GetLang("魔法攻击"));
                wmingzhongText1.text = string.Format(GameGlobal.GetLang("魔法命中"));
                wbaojiText1.text = string.Format(GameGlobal.GetLang("魔法暴击"));
                mmingzhongText1.text = string.Format(GameGlobal.GetLang("物理命中"));
                mbaojiText1.text = string.Format(GameGlobal.GetLang("物理暴击"));
            }

            wdefence1.text = string.Format(GameGlobal.GetLang("物理防御"));
            mdefence1.text = string.Format(GameGlobal.GetLang("魔法防御"));
            life1.text = string.Format(GameGlobal.GetLang("基础生命"));
            lifePercent1.text = string.Format(GameGlobal.GetLang("生命值"));
            attackHurtPercent1.text = string.Format(GameGlobal.GetLang("攻击伤害"));
            wgongTextVal1.text = string.Format("{0}-{1}", intTotalMinAttackV, intTotalMaxAttackV);
            wmingzhongTextVal1.text = string.Format("{0}", intTotalHitVV);
            wbaojiTextVal1.text = string.Format("{0}", intTotalDodgeV);
            mmingzhongTextVal1.text = string.Format("{0}", intTotalMGHitV);
            mbaojiTextVal1.text = string.Format("{0}", intTotalMGDodgeV);
            wdefenceVal1.text = string.Format("{0}", intTotalMinDefenseV);
            mdefenceVal1.text = string.Format("{0}", intTotalMinMDefenseV);
            lifeVal1.text = string.Format("{0}", intTotalMaxLifeV);
            lifePercentVal1.text = string.Format("{0}%", NextBasMaxLifeVPercent * 100);
            attackHurtPercentVal1.text = string.Format("{0}%", NextBasAddAttackInjurePercent * 100);
        }
    }

    /// <summary>
    /// Handles GoodsDataChanged for the tracked item only. It redraws that panel's icon and
    /// "owned/needed" text from the stored CurrentGoodId and CurrentNeedGoodCount, without reading
    /// config or money.
    /// </summary>
    private void RefreshWingPackCount(int goodid  )
    {
        if (goodid != CurrentGoodId)
        {
            return;
        }
        switch (wingState)
        {
            // With no panel recorded yet, nothing is redrawn.
            case Wingstate.None:
                break;
            case Wingstate.UpStar:
                UIUtility.DestroyAllChild(tsGGoodList);
              
                int tsGoodLocalData = GameGlobal.GetTotalGoodsCountByID(CurrentGoodId);
                 PackItem add2 = UIUtility.AddGoodsIcon(tsGGoodList,CurrentGoodId, TipsSender.SysGifts);
                // Same coloring rule as in SetState. For example, owning 2 of 4 shows "2/4" in the
                // short color and makes the icon clickable.
                if (tsGoodLocalData < CurrentNeedGoodCount)
                {
                    string tval = GlobalMethod.ChangeStrColor(tsGoodLocalData, "ed4343");
                    tsgoodsNum.text = string.Format("{0}/{1}", tval, CurrentNeedGoodCount);
                    add2.IsClickToGetItem = true;
                }
                else {
                    string tval = GlobalMethod.ChangeStrColor(tsGoodLocalData, "f2ddbd");
                    tsgoodsNum.text = string.Format("{0}/{1}", tval, CurrentNeedGoodCount);
                }
                break;
            case Wingstate.UpState:
                UIUtility.DestroyAllChild(jjGGoodList);
                int wingJinJieNum = GameGlobal.GetTotalGoodsCountByID(CurrentGoodId);
                PackItem add = UIUtility.AddGoodsIcon(jjGGoodList, CurrentGoodId, TipsSender.SysGifts);
                // Unlike SetState, this path does not report entry 5101 or refresh the money text.
                if (wingJinJieNum < CurrentNeedGoodCount)
                {
                    string jval = GlobalMethod.ChangeStrColor(wingJinJieNum, "ed4343");
                    txt_jjgoodsNum.text = string.Format("{0}/{1}", jval, CurrentNeedGoodCount);
                    add.IsClickToGetItem = true;
                }
                else
                {

                    string jval = GlobalMethod.ChangeStrColor(wingJinJieNum, "f2ddbd");
                    txt_jjgoodsNum.text = string.Format("{0}/{1}", jval, CurrentNeedGoodCount);
                }
              
                break;
            default:
                break;
        }
       
    }
}

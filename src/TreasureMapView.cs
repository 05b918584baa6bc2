/*
 * Shows a treasure map item and starts digging for it. OnEnter fills the name and icon from the
 * entered TreasureMapViewData, and the dig button runs btnWabao, which blocks one scene class and
 * then calls the static Wabao. Wabao asks the player to leave the world-boss scene or other
 * non-normal scenes through message boxes, and otherwise calls UserTreasureMap. UserTreasureMap
 * resolves a map code and target position, refuses to dig while following, auto-fighting or
 * transformed, and then either plays a dig progress bar on the spot or auto-paths to the site.
 * AutoUserNextTreasureMap picks the next owned map and goes straight to UserTreasureMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using TeldeRia.Client.Main.UISystem;

public partial class TreasureMapView : BaseView
{

    private Button btn_close;
    private Button btn_wabao;
    private Text btnwabaoText;
    private Text mapnameText;
    private Image mapImage;
    private Button mapButton;

    private Transform iconpos;

    /// <summary>
    /// Static cache behind GoodId, shared by all instances and by the static
    /// AutoUserNextTreasureMap.
    /// </summary>
    private static List<int> goodId = null;


    private GoodsData Data = null;
    /// <summary>
    /// Built on the first world-boss prompt and reused by later prompts, so the same delegate is
    /// passed each time.
    /// </summary>
    private static System.Action<int> leaveWorldBossCallback = null;


    /// <summary>
    /// Loads the goods ID list from ConfigTreasureMap on first access and keeps it for the life of
    /// the process; if the config returns null, the load is tried again on the next access.
    /// </summary>
    private static List<int> GoodId
    {
        get
        {
            if (goodId == null)
            {
                goodId = DataTableManager.Get<ConfigTreasureMap>().goodsIDs;
            }
            return goodId;
        }
    }

    /// <summary>
    /// Child widgets are resolved by fixed paths under "bg", and a missing path throws here. The
    /// close button and the dig button both pop this view.
    /// </summary>
    void Awake()
    {
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        btn_close.onClick.AddListener(() => { UISystem.Pop(UIType.TreasureMapView, true); });

        btn_wabao = transform.Find("bg/btn").GetComponent<Button>();
        btn_wabao.onClick.AddListener(btnWabao);

        btnwabaoText = transform.Find("bg/btn/Text").GetComponent<Text>();
        btnwabaoText.text = GameGlobal.GetLang("挖宝");
        mapnameText = transform.Find("bg/mapname").GetComponent<Text>();
        mapImage = transform.Find("bg/mapicon").GetComponent<Image>();
        // The map icon object supplies both this Button and the Image above.
        mapButton = transform.Find("bg/mapicon").GetComponent<Button>();

        iconpos = transform.Find("bg/iconpos");
    }

    private void InitMsg()
    {


    }
    TreasureMapViewData m_enterData;
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // The entry data comes from UItype.Data rather than from the context argument, and it is
        // kept in m_enterData for the dig button.
        m_enterData = UItype.Data as TreasureMapViewData;
        Data = m_enterData.m_gooddata;
        // With no goods data, the name and icon keep whatever they showed before.
        if (Data == null) return;

        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.GoodsID);
        // Wraps the localized title in a rich-text color tag, so the config value must be a bare
        // hex color: a GoodsColor of "ff0000" gives "<color=#ff0000>Title</color>".
        mapnameText.text = "<color=#" + node.GoodsColor.Trim() + ">" + GameGlobal.GetLang(node.Title) + "</color>";

        UIUtility.AddGoodsIcon(iconpos, Data, TipsSender.SysGifts, false, null, 1);
    }


    void btnWabao()
    {
        // This scene check exists only here, so callers of the static Wabao do not get it. The
        // view is popped whether or not the dig goes ahead.
        var mapclass = GameGlobal.GetMapSceneUIClass(-1);
        if (mapclass == SceneUIClasses.JingJiChang)
        {
            HintMsgView.Hint(GameGlobal.GetLang("职业挑战中不允许挖宝"));
            UISystem.Pop(UIType.TreasureMapView, true);
            return;
        }
        Wabao(m_enterData);
        UISystem.Pop(UIType.TreasureMapView, true);
    }

    public static void Wabao(TreasureMapViewData enterData)
    {
        // The scene class picks one of three paths: the world boss, any other class except Normal
        // and GuildSence, and those two, which dig at once.
        var mapclass = GameGlobal.GetMapSceneUIClass(-1);
        if (mapclass == SceneUIClasses.WorldBoss)
        {
            // The callback does nothing for index 1 and acts only on index 2.
            string[] arr = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            string title = GameGlobal.GetLang("提示");
            string content = GameGlobal.GetLang("当前场景无法进行该操作，是否离开青铜仙殿");

            if (leaveWorldBossCallback == null)
            {
                // Confirming here only leaves the scene through the NPC script call, and only when
                // the player is not in team-follow state; it does not go on to dig.
                leaveWorldBossCallback = (i) =>
                {
                    switch (i)
                    {
                        case 1:
                            break;
                        case 2:
                            if (TeamManager.GetMyFollowState() == 0)
                            {
                                GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                            }
                            else
                            {
                                HintMsgView.Hint(GameGlobal.GetLang("在组队跟随状态下不能这样做"));
                            }
                            break;
                    }

                };
            }
            HintMsgView.ShowMessageBox(title, content, arr, leaveWorldBossCallback, "fuben", false, 30, 0);
            return;
        }
        else if (
          mapclass != SceneUIClasses.Normal &&
          mapclass != SceneUIClasses.GuildSence)
        {
            string[] arr = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            // Unlike the world-boss box, confirming here calls UserTreasureMap with the captured
            // enterData. A new delegate is built on each call.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("是否离开副本使用藏宝图"), arr, (i) =>
            {

                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        UserTreasureMap(enterData);
                        break;
                }

            }, "fuben", false, 30, 0);
            return;
        }

        UserTreasureMap(enterData);
    }



    /// <summary>
    /// Resolves the target first, then runs the guards in order. A missing target stops silently,
    /// while team follow, auto-fight and transformation each stop the dig with a hint.
    /// </summary>
    static void UserTreasureMap(TreasureMapViewData mapviewData)
    {
        GoodsData data = mapviewData.m_gooddata;
        // Stored before any check, so it is set even when the dig is refused below.
        TaskManager.waBaoGood = data;
        int mapCode = 0; Vector3 targetPos = Vector3.zero;
        if (mapviewData.m_type == WabaoType.Normal)
            GetTreasureMapInfo(data, out mapCode, out targetPos);
        else if (mapviewData.m_type == WabaoType.ShanHetu)
        {
            // A ShanHetu request without wabaoitem stops here. Any other m_type leaves mapCode at
            // 0 and is stopped by the check below.
            if (mapviewData.wabaoitem == null) return;
            mapCode = mapviewData.wabaoitem.mapCode;
            // Positions are stored in thousandths, so a positionX of 12500 becomes 12.5.
            targetPos.x = mapviewData.wabaoitem.positionX / 1000f;
            targetPos.z = mapviewData.wabaoitem.positionY / 1000f;
        }

        // Vector3 equality in Unity is approximate, so a site at or very near the origin counts as
        // no target.
        if (mapCode == 0 || targetPos == Vector3.zero) return;

        if (TeamManager.IsFollowLeader())
        {
            HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
            return;
        }

        if (GlobalMethod.IsAutoFighting())
        {
            HintMsgView.Hint(GameGlobal.GetLang("挂机状态不能挖宝"));
            return;
        }

        if (GameGlobal.GetTransfigrationId(0, null) > 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("变身状态不能挖宝"));
            return;
        }

        // The target is truncated to whole units for the arrival check, so 12.9 becomes 12.
        if (GlobalMethod.IsAtPoint(new NKPoint((int)targetPos.x, (int)targetPos.z)))
        {
            HouseView.DownHorse(false);
            if (mapviewData.m_type == WabaoType.ShanHetu)
            {
                // Both branches publish the same 4-second bar with the goods DB Id and GoodsID;
                // only the bar type differs.
                MainUI_ProgressBar.Par par = new MainUI_ProgressBar.Par()
                {
                    type = MainUI_ProgressBar.BarType.Shanhetu,
                    timer = 4,
                    param1 = data.Id,
                    param2 = data.GoodsID,
                };
                LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, par);
            }
            else
            {
                MainUI_ProgressBar.Par para = new MainUI_ProgressBar.Par()
                {
                    type = MainUI_ProgressBar.BarType.Wabao,
                    timer = 4,
                    param1 = data.Id,
                    param2 = data.GoodsID,
                };
                LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, para);
            }
        }
        else
        {
            // When not yet at the site, Normal maps path through the task info from GetInfoBaotu.
            // ShanHetu builds its own TaskInfo with the dig action and the wabaoitem attached.
            if (mapviewData.m_type == WabaoType.Normal)
                TaskManager.AutoFindRoad(TaskManager.GetInfoBaotu(data.GoodsID, mapCode, targetPos), 2000);
            else if (mapviewData.m_type == WabaoType.ShanHetu)
            {
                //计算目标点
                TaskManager.TaskInfo taskinfo = new TaskManager.TaskInfo();
                taskinfo.mapCode = mapCode;
                taskinfo.targetID = DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs();
                taskinfo.actionType = ExtActionTypes.EXTACTION_DIG;
                taskinfo.autoFindRoldTargetName = GameGlobal.GetLang("仔细搜索");
                // Height is zeroed, so only the ground-plane coordinates are passed.
                taskinfo.point = new Vector3(targetPos.x, 0, targetPos.z);
                taskinfo.expandObj = mapviewData.wabaoitem;

                TaskManager.AutoFindRoad(taskinfo, 2);
            }
        }
    }


    /// <summary>
    /// 获取藏宝图目标地图ID和目标坐标
    /// </summary>
    /// <param name="goodsdata">藏宝图的物品数据</param>
    /// <param name="mapCode">地图ID</param>
    /// <param name="targetPos">目标坐标</param>
    public static void GetTreasureMapInfo(GoodsData goodsdata, out int mapCode, out Vector3 targetPos)
    {
        // Outputs are zeroed first, so a failed lookup leaves the (0, zero) pair that
        // UserTreasureMap treats as no target.
        mapCode = 0;
        targetPos = Vector3.zero;
        try
        {
            GetTreasureMapPosition(goodsdata, ref mapCode, ref targetPos);
        }
        catch (Exception e)
        {
            NKDebugTool.LogErrorFormat("解析配置表错误: {0}", e.Message);
        }
    }

    /// <summary>
    /// The server names the map's dig map (MapAttribute.configNumber); the site is that map's first
    /// dig position in ConfigShanHeTu (thousandths). A map with no site throws, which the caller logs.
    /// </summary>
    static void GetTreasureMapPosition(GoodsData goodsdata, ref int mapCode, ref Vector3 targetPos)
    {
        int code = goodsdata.MapAttribute.configNumber;
        ConfigShanHeTu.WaBaoPosition site = DataTableManager.Get<ConfigShanHeTu>().GetWaBaoPosition(code)[0];
        // Both outputs are written only after the site lookup succeeds.
        mapCode = code;
        targetPos = new Vector3(site.positionX / 1000f, 0, site.positionY / 1000f);
    }

    //自动挖取下一个藏宝图
    public static void AutoUserNextTreasureMap(int goodid)
    {
        // Search order: the DB id stored in GameGlobal.Data.AutoUserBaotuID, then the given goods
        // ID, then the first owned goods in GoodId order.
        GoodsData data = GlobalMethod.GetGoodsDataByDBID(GameGlobal.Data.AutoUserBaotuID);
        if (data == null)
        {
            data = GlobalMethod.GetGoodsDataByID(goodid);
        }
        if (data == null)
        {
            for (int i = 0; i < GoodId.Count; i++)
            {
                data = GlobalMethod.GetGoodsDataByID(GoodId[i]);
                if (data != null)
                {
                    break;
                }
            }
        }
        if (data != null)
        {
            // Goes straight to UserTreasureMap, so Wabao's scene prompts are not shown on this
            // path.
            UserTreasureMap(new TreasureMapViewData(data));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有更多的藏宝图了"));
        }
    }
}

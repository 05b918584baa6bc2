/*
 * Runs the seven-day event panel: a list of day toggles on the left, a featured reward with a
 * preview in the centre, and a scrolling list of task rows on the right. Opening the view asks the
 * server for day 0. Server replies arrive as logic events: one builds the day toggles, the other
 * takes a day index. For that day it decides which entries are open, groups the config nodes into
 * _data3 and keeps one entry per group. It then sorts them, starts a coroutine that fills the
 * centre and the pooled right rows, and RefshOpenActive repeats that pass after a reward is
 * claimed. The config singleton's dayType, selfCurrDay and dataList, the static m_DayIndex, and
 * the pools of row objects and reward icons are shared across these steps.
 */
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIFramework;
using DG.Tweening;
using System.Linq;
using TeldeRia.Common.Enum;
using static NDKRoleSpore;

//七日活动

public class OpenActivity : BaseView
{
    private Button btn_Close;
    private Transform CoinPoint;
    private Transform innerBg;
    private GameObject cellObj;
    private Transform leftBtns;

    private Text txt_centerRank;
    private Text txt_name;
    private Button btn_get;
    private Image imgGet;
    public List<Transform> imgList;
    private Text txt_desc;
    private Text txt_time;
    private Text txt_timeend;
    private Transform rightPanel;
    private GameObject rightCell;
    private Text txt_rank;
    private Image bg_big;
    private CoinSpine coin;
    private bool pastdue;
    /// <summary>
    /// Static, so it is shared by every instance and outlives the view; OnExit puts it back to 1,
    /// and while it is 1 InitDayData switches on the button named "1".
    /// </summary>
    static int m_DayIndex = 1;
    /// <summary>
    /// Set to the clamped day plus one each time SetTopToggleAtOnTime runs.
    /// </summary>
    private int NowDayIndex = -1;
    private string[] QualityResNames = new string[]
    {
    "Background_Frame_ItemList_Normal",
    "Background_Frame_ItemList_Green2",
    "Background_Frame_ItemList_Blue2",
    "Background_Frame_ItemList_Red2",
    "Background_Frame_ItemList_Purple2",
    "Background_Frame_ItemList_Purple2"
    };
    ScrollRect scrollRect;
    ScrollRect leftBtns_SV;
    bool canShow = false;
    /// <summary>
    /// Reset to -100 by getRewardReViewList, then given the ActivityValue of the Group -100 entry
    /// when one exists.
    /// </summary>
    double cnter_ActivityValue = -1d;
    /// <summary>
    /// Snapshots of the role's completed main task ID and level; they are refreshed before each
    /// open check and each panel fill.
    /// </summary>
    int nowFinishTaskID = -1;
    int nowPlayerLv = -1;
    /// <summary>
    /// ID of the Group -100 entry that getRewardReViewList last chose for the centre panel.
    /// </summary>
    int firstPanelID = -1;
    /// <summary>
    /// The selected day's config nodes, one inner list per run of equal Group values. The outer
    /// list is sorted by each list's first Group and each inner list by GroupOrder. RefshOpenActive
    /// changes CompleteState inside it, so it must be built by SetTopToggleAtOnTime first.
    /// </summary>
    List<List<NodeOpenActivity>> _data3;
    /// <summary>
    /// Pool of right-hand rows; GetRightCell reuses any that is inactive, and getRewardReViewList
    /// hides every row before each rebuild so all of them can be reused.
    /// </summary>
    private List<GameObject> rightcells = new List<GameObject>();
    /// <summary>
    /// The running fill coroutine, kept so a new fill can stop it first and two fills never add
    /// rows at the same time.
    /// </summary>
    Coroutine m_corCreate;
    int[] m_arrOcc = new int[] { 20600113,20601113,20602113,20603113};
    private int[] stateList = new int[] { 1, 2, 0 };
    /// <summary>
    /// Pool of reward icons handed out by packItemRes; an icon counts as free once its own active
    /// flag is off.
    /// </summary>
    private List<PackItem> packItems = new List<PackItem>();
    private Transform m_transCenter;
    private Image m_imgReward;
    private GameObject m_goCrystal;
    private Transform m_posModel;
    /// <summary>
    /// The preview currently under m_posModel; CheckReward destroys it before showing the next
    /// reward, and DragModel rotates it.
    /// </summary>
    public GameObject oldRole;
    /// <summary>
    /// Mount data read by GetOccPre, so ShowModel must set it before GetOccPre is called.
    /// </summary>
    HouseData currentHouse;
    private UiItemControl _dragArea = null;
    private ERewardType m_eReward;

    public OpenActivity()
    {
    }

    /// <summary>
    /// Caches UI parts by fixed hierarchy paths; if a path changes, Find returns null and the
    /// GetComponent call that follows throws.
    /// </summary>
    private void Awake()
    {
        innerBg = transform.Find("innerBg");//7日背景
        leftBtns = transform.Find("innerBg/LeftPage/ScrollView/Viewport/Content");//7日 item生成父物体

        btn_Close = transform.Find("BGContiner/bg2/CloseBtn").GetComponent<Button>();//关闭按钮
        // The close button is hidden here, but its listener below is still attached.
        btn_Close.gameObject.SetActive(false);
        CoinPoint = transform.Find("CoinPoint").GetComponent<Transform>();
        cellObj = transform.Find("innerBg/Btn_Day").gameObject;//上方日期item
        
        txt_centerRank = transform.Find("innerBg/center/txt_rank").GetComponent<Text>();//七日活动物品名字左上的阶段
        txt_name = transform.Find("innerBg/center/txt_name").GetComponent<Text>();//七日活动物品名字
        btn_get = transform.Find("innerBg/center/btn_get").GetComponent<Button>();//前往
        imgGet = btn_get.GetComponent<Image>();

        txt_rank = transform.Find("innerBg/right/top/txt_rank").GetComponent<Text>();//七日活动中的倒计时 阶段
        txt_time = transform.Find("innerBg/right/top/txt_time").GetComponent<Text>();//七日活动中的倒计时 天数
        txt_timeend = transform.Find("innerBg/right/top/txt_timeend").GetComponent<Text>();//七日活动中的倒计时 到期日期

        rightPanel = transform.Find("innerBg/right/PartScrollRect/Mask/BodyContent");//右侧内容
        rightCell = transform.Find("innerBg/right/Cell").gameObject;//右侧滚动中的item模板

        bg_big = transform.Find("innerBg/center/bg_big").GetComponent<Image>();
        scrollRect = transform.Find("innerBg/right/PartScrollRect").GetComponent<ScrollRect>();//右边滚动区域
        leftBtns_SV = transform.Find("innerBg/LeftPage/ScrollView").GetComponent<ScrollRect>();
        m_transCenter = transform.Find("innerBg/center");
        m_imgReward = m_transCenter.Find("bg_big").GetComponent<Image>();
        m_goCrystal = m_transCenter.Find("Crystal").gameObject;
        m_posModel = m_transCenter.Find("posModel");
        m_txtTips = m_transCenter.Find("txt_Tips").GetComponent<Text>();
        btn_Close.onClick.AddListener(delegate()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.OpenActivity, true);
        });
		// The coin bar is created asynchronously, so coin stays null until this callback runs;
		// OnExit checks for that.
		UIUtility.AysnAddCoinSpine(CoinPoint, delegate(CoinSpine coinSpine) {
			coin = coinSpine;
			// Its back action slides the panel up by 650 relative and then closes both views and
			// clears the active flag of tip 20003. It also puts the panel at (-3, 650, 0), the
			// same starting point showBgAct uses.
			coinSpine.SetMoneys(false, GameGlobal.GetLang("七日豪礼"), delegate() {
				innerBg.DOLocalMoveY(650f, 0.3f).SetRelative().OnComplete(() => { 
					UISystem.CloseView(UIType.WelfareView, false);
					UISystem.CloseView(UIType.OpenActivity, false);
					GameActivityTipsManager.ActivityTipItemDict[20003].IsActive = false;
					innerBg.gameObject.transform.localPosition = new Vector3(-3f, 650f, 0f);
				});
			}, string.Empty);
		});
        // Server-driven refreshes: the first event rebuilds the day buttons, the second carries
        // the day index whose entries are shown, and the third is for day rollover.
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GetActivityInfo_InitDay, InitDayData);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GetActivityInfo, SetTopToggleAtOnTime);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_AutoRunNextDay, autoRunNextDayRefreshDate);
        // Drag events on the centre area turn the 3D preview; see DragModelBegin and DragModel.
        _dragArea = m_transCenter.Find("DragArea").GetComponent<UiItemControl>();
        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
    }
    /// <summary>
    /// Replaces the centre preview for one entry. It destroys the old model, hides the sprite and
    /// the crystal, then shows a sprite or builds a 3D model according to the reward type. The type
    /// comes from node.ToolType in the order declared by ERewardType: 0 item, 1 equip, 2 fashion, 3
    /// house, 4 pet, 5 coin.
    /// </summary>
    void CheckReward(ERewardType eRewardType, NodeOpenActivity nodeOpenActivity)
    {
        Destroy(oldRole);
        oldRole = null;
        m_imgReward.gameObject.SetActive(false);
        m_goCrystal.SetActive(false);
        var data = GameGlobal.Data.CurrentSession.roleData;
        // The clothes the role has on now; the equip case builds its model with them.
        var ret = GameGlobal.GetOpenClothesByGoodsData(GameGlobal.Data.roleData.DressList, GameGlobal.Data.roleData.DressShowList);
        switch (eRewardType)
        {
            case ERewardType.eItem:
                // If xd is not 0 or path is null, nothing is shown, because both the sprite and
                // the crystal were hidden above.
                if (nodeOpenActivity.xd == 0 && nodeOpenActivity.path != null)
                {
                    ShowIcon(true, nodeOpenActivity.path);
                }
                break;
            case ERewardType.eEquip:
                // ShowID holds one goods ID per occupation separated by '|'; for example "a|b|c|d"
                // with Occupation 2 picks the third.
                if (nodeOpenActivity.xd == 1 && nodeOpenActivity.ShowID !=null)
                {
                    var goodDatalist = new List<GoodsData>();
                    // Works on a copy so the role's own goods list stays as it is.
                    goodDatalist.AddRange(data.GoodsDataList);
                    string[] _ShowID = nodeOpenActivity.ShowID.Split('|');
                    var packItem = GameGlobal.GetDummyGoodsData(int.Parse(_ShowID[data.Occupation]));
                    long removeId = 0;
                    // Finds the first goods whose config Categoriy is 11; the existing comment
                    // below gives the reason for removing it.
                    foreach (var _item in goodDatalist)
                    {
                        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(_item.GoodsID);
                        if (11 == node.Categoriy)
                        {
                            removeId = _item.Id;
                            break;
                        }
                    }
                    int index = goodDatalist.FindIndex(t => t.Id == removeId);
                    if (index != -1)
                        //由于世界地图当前不显示武器所有需要移除武器来展示3D模型
                        goodDatalist.RemoveAt(index);
                    // The reward piece is flagged with Using = 1 and added to the list, so the
                    // model is built wearing it.
                    packItem.Using = 1;
                    goodDatalist.Add(packItem);
                    GlobalMethod.CreatePlayer3dModel(data.Occupation,
                    data.RoleSex, data.RoleName, m_posModel, goodDatalist, data.MyWingData, ret,1, (go) => { oldRole = go; }, -1, AniControllerName.Skill); 
                }
                else
                {
                    ShowIcon(true,  nodeOpenActivity.path);
                }
                break;
            case ERewardType.eFashion:
                List<ClothesNode> clothesNodes;
                // Here ShowID must be a single numeric goods ID; int.Parse throws otherwise. The
                // model is built with these clothes instead of the worn ones.
                GetClothesListByGoodsID(int.Parse(nodeOpenActivity.ShowID), out clothesNodes);
                GlobalMethod.CreatePlayer3dModel(data.Occupation,
                    data.RoleSex, data.RoleName, m_posModel, data.GoodsDataList, data.MyWingData, clothesNodes,1, (go) => { oldRole = go; }, -1, AniControllerName.Skill);

                break;
            case ERewardType.eHouse:
                ShowModel();

                break;
            case ERewardType.ePet:
                // The pet model loads through a callback, so oldRole is set only when it arrives;
                // on failure only an error is logged.
                GlobalMethod.CreatPet3dModel(int.Parse(nodeOpenActivity.ShowID), m_posModel,scale:1.5f,iRat: new Vector3(0f, 0f, -170f), callBack:(go) => {
                    oldRole = go;
                    if (!oldRole)
                    {
                        NKDebugTool.LogError("宠物模型加载失败");
                        return;
                    }
                    oldRole.transform.localPosition = Vector3.zero;
                    oldRole.transform.localRotation = Quaternion.Euler(0f, -45f, 0f);
                    petAnimator = oldRole.GetComponent<Animator>();
                    EventTriggerListener.Get(oldRole.gameObject).onClick = (o) =>
                    {
                        GlobalMethod.PlayUISound("ui_4","ui");
                    };
                });
                break;
            case ERewardType.eCoin:
                ShowIcon(true, nodeOpenActivity.path);
                break;

        }
    }
    /// <summary>
    /// Resolves the clothes nodes for a goods entry from its DressSuits. If the goods is missing,
    /// it returns true with a null list. A suit ID of 0 or less drops everything gathered so far
    /// and falls back to the one clothes node looked up by goods ID, returning false. Example:
    /// DressSuits {5, 0} adds 5, then the 0 clears it and the fallback is used. A suit ID with no
    /// clothes node gives false and null. CheckReward ignores the return value.
    /// </summary>
    bool GetClothesListByGoodsID(int goodsID, out List<ClothesNode> clothesNodes)
    {
        bool hasClothes = true;
        clothesNodes = null;
        GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
        if (goodsNode == null)
        {
            NKDebugTool.LogError("策划数据配错了goods ID:" + goodsID);
            return hasClothes;
        }

        List<ClothesNode> datalist = new List<ClothesNode>();
        foreach (var clothID in goodsNode.DressSuits)
        {
            if (clothID <= 0)
            {
                hasClothes = false;
                datalist.Clear();
                ClothesNode clothoneNode1 = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(goodsID);
                if (clothoneNode1 != null)
                    datalist.Add(clothoneNode1);
                else
                    NKDebugTool.LogError("策划数据配错了 clothes id:" + goodsID);

                clothesNodes = datalist;
                return false;
            }

            ClothesNode clothoneNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByID(clothID);
            if (clothoneNode == null)
            {
                NKDebugTool.LogError("策划数据配错了 clothes id:" + clothID);
                clothesNodes = null;
                return false;
            }
            datalist.Add(clothoneNode);
        }

        clothesNodes = datalist;
        return hasClothes;

    }

    /// <summary>
    /// Builds a copy of the leader character at m_posModel and puts it on the mount whose house ID
    /// is 9 (the existing comment marks it as the mount). Any previous preview is destroyed
    /// immediately first.
    /// </summary>
    void ShowModel()
    {
        currentHouse = GlobalMethod.GetHouseDataByID(9);//坐骑
        var data = GameGlobal.Data.CurrentSession.roleData;
        var ret = GameGlobal.GetOpenClothesByGoodsData(GameGlobal.Data.roleData.DressList, GameGlobal.Data.roleData.DressShowList);
        if (oldRole == null)
        {
            GameObject clone = NKRolesSpore.Instance.OnClone3DLeaderPlayer(m_posModel, 180f, 180f);
            oldRole = clone;
        }
        else
        {
            DestroyImmediate(oldRole);
            GameObject clone = NKRolesSpore.Instance.OnClone3DLeaderPlayer(m_posModel, 180f, 180f);
            oldRole = clone;
        }
        if (oldRole != null)
        {
            RoleInfo info = WorldSystem.Instance.PlayerSelf;

            ActionNode actionNode = DataTableManager.Get<ConfigAction>().GetActionXmlNodeByID(info.ActionList[info.ActionList.Count - 1]);       
            // Reads the mount number out of the model name: the part after the first '_' and
            // before the first '.', so "Mount_12.prefab" gives 12. A name without '_' throws.
            Animation_Type value2 = GameGlobal.GetMountActionWithRoleId(0, true,int.Parse(currentHouse.MountModel.Split('_')[1].Split('.')[0]));
            string occPre = GetOccPre();
            if(occPre=="DV_Stand")
            {
                occPre = GetRideAnimName(info);
            }
            // With an ActorAnimatorController the ride pose is set through it. Otherwise the
            // Animator plays the pose, and the leader is dismounted before being mounted again.
            ActorAnimatorController actorController = ActorAnimatorController.Get(oldRole);
            if(actorController != null)
            {
                actorController.SetRide(occPre);
                oldRole.transform.localRotation = Quaternion.identity;
                // The scale is set to zero before the mount coroutine starts.
                oldRole.transform.localScale = Vector3.zero;
                // The coroutine runs on WorldSystem rather than on this view, so it keeps running
                // even if this view's object is deactivated.
                WorldSystem.Instance.StartCoroutine(GlobalMethod.LeaderShangMa(GameGlobal.Data.roleData.RoleID, currentHouse, true, oldRole, true));
            }
            else
            {
                Animator anim = oldRole.GetComponent<Animator>();
                anim.Play(occPre);
                oldRole.transform.localRotation = Quaternion.identity;
                oldRole.transform.localScale = Vector3.zero;
                GlobalMethod.LeaderXiama(GameGlobal.Data.RoleID, false, oldRole);
                WorldSystem.Instance.StartCoroutine(GlobalMethod.LeaderShangMa(GameGlobal.Data.roleData.RoleID, currentHouse, true, oldRole, true));

            }
            
        }
    }
    /// <summary>
    /// Shows the reward sprite from the "common" atlas when isItem is true, otherwise the crystal;
    /// the sprite is loaded asynchronously.
    /// </summary>
    void ShowIcon(bool isItem,string path)
    {
        if(isItem)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(m_imgReward, "common", path);
            m_imgReward.gameObject.SetActive(true);
            m_goCrystal.SetActive(false);
        }
        else
        {
            m_imgReward.gameObject.SetActive(false);
            m_goCrystal.SetActive(true);
        }
    }
    /// <summary>
    /// Puts an occupation code in front of the mount's stand animation: 0 ZS_, 1 FS_, 2 GS_, 3 ZL_.
    /// For example, occupation 1 with StandAni "Stand_B" gives "FS_Stand_B". Any other occupation
    /// gives an empty string.
    /// </summary>
    string GetOccPre()
    {
        string StandAni = GlobalMethod.GetHouseDataByID(currentHouse.ID).StandAni;
        switch (GameGlobal.Data.roleData.Occupation)
        {
            case 0:
                return "ZS_" + StandAni;
            
                
            case 1:
                return "FS_" + StandAni;
            case 2:
                return "GS_" + StandAni;
            case 3:
                return "ZL_" + StandAni;
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// The name depends only on occupation; both sex branches give the same names. Null comes back
    /// when the sex is not 0 or 1, or the occupation is outside 0 to 3.
    /// </summary>
    string GetRideAnimName(RoleInfo roleinfo)
    {
        int RoleSex = roleinfo.RoleData.RoleSex;
        int Occupation = roleinfo.RoleData.Occupation;
        if (RoleSex == 0)//girl:
        {
            if (Occupation == 0)
            {
                return "ZS_Stand_A1";
            }
            else if (Occupation == 1)
            {
                return "FS_Stand_A1";

            }
            else if (Occupation == 2)
            {
                return "GS_Stand_A1";
            }
            else if (Occupation == 3)
            {
                return "ZL_Stand_A1";
            }
        }
        else if (RoleSex == 1)//boy：
        {
            if (Occupation == 0)
            {
                return "ZS_Stand_A1";
            }
            else if (Occupation == 1)
            {
                return "FS_Stand_A1";

            }
            else if (Occupation == 2)
            {
                return "GS_Stand_A1";
            }
            else if (Occupation == 3)
            {
                return "ZL_Stand_A1";
            }
        }
        return null;
    }
	
	/// <summary>
	/// Pointer position of the last drag event; DragModel moves it forward on every event so each
	/// rotation uses only the newest movement.
	/// </summary>
	Vector2 _dragStartPos;
    void DragModelBegin(PointerEventData eventdata)
    {
        // While a sprite or the crystal is showing there is no model to turn, so no start point is
        // recorded.
        if (m_imgReward.gameObject.activeInHierarchy || m_goCrystal.activeInHierarchy)
        {
            return;
        }
        _dragStartPos = eventdata.position;
    }
	
	void DragModel(PointerEventData eventdata)
    {
       
       if(m_imgReward == null)
           return;
      if(m_goCrystal == null)
           return;
      if(oldRole == null)
           return;
        if (m_imgReward.gameObject.activeInHierarchy || m_goCrystal.activeInHierarchy)
        {
            return;
        }
        // The rotation is -0.5 × 2 × dx, which is -dx degrees around Y; a 30-pixel drag to the
        // right gives -30°. Multiplying on the left turns the model around its parent's Y axis.
        Vector2 dragDelta = eventdata.position - _dragStartPos;
        _dragStartPos = eventdata.position;
        oldRole.transform.localRotation = Quaternion.Euler(0,-0.5f * dragDelta.x*2, 0) * oldRole.transform.localRotation;
    }

    /// <summary>
    /// On day rollover, selfCurrDay is cleared and day 0 is requested again, the same request
    /// OnPreEnter sends.
    /// </summary>
    private void autoRunNextDayRefreshDate(LogicEventType e, params object[] t)
    {
        DataTableManager.Get<ConfigOpenActivity>().selfCurrDay = 0;
        GameNetworkManager.GetMyServerData(0);
    }


    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // The callback is registered by its method name as a string, so renaming RefshOpenActive
        // would break it silently; OnExit removes it with the same name.
        SevenEventManager.registerOut(SevenMethod.RefshOpenActive, this, "RefshOpenActive");
        GameNetworkManager.GetMyServerData(0);
        showBgAct();
        scrollRect.verticalNormalizedPosition = 1;
    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Clears the view's day state so the next opening starts at day 1 with no cached groups.
        if (_data3 != null)
        {
            _data3.Clear();
        }
        DataTableManager.Get<ConfigOpenActivity>().selfCurrDay = 0;
        m_DayIndex = 1;
        SevenEventManager.deregisterOut(SevenMethod.RefshOpenActive, this, "RefshOpenActive");
        if (coin != null)
            coin.ResetPlay();
    }
    private void InitDayData(LogicEventType e, params object[] t)
    {
        // Buttons are rebuilt from scratch on every day-list event.
        if (leftBtns.childCount > 0)
        {
            leftBtns.DestroyChildren();
        }
        //查出有多少天,并生成列表
        List<int> days = new List<int>(DataTableManager.Get<ConfigOpenActivity>().openActivityDic2.Keys);
        // One toggle per key of openActivityDic2. Buttons are named "1", "2", … by position, not
        // by key, and SetDayData parses that name back as the day number.
        for (int i = 0; i < days.Count; i++)
        {
            Transform btn = null;
            GameObject cell = Object.Instantiate(cellObj);
            Image SevenDaysImg = cell.transform.Find("sec/Image").GetComponent<Image>();
            SevenDaysImg.LoadSprite("dailyActivities", string.Format("geren-{0}t", i + 1), true, null, false);
            btn = cell.transform;
            btn.name = (i + 1).ToString();
            btn.SetParent(leftBtns);
            btn.SetAsLastSibling();
            btn.localPosition = Vector3.zero;
            btn.localScale = Vector3.one;
            btn.gameObject.SetActive(true);
            Transform redpoint = btn.transform.Find("redpoint");
            // isOn is set before SetDayData adds its listener, so these initial selections do not
            // send a server request.
            if (DataTableManager.Get<ConfigOpenActivity>().selfCurrDay == int.Parse(btn.name))
            {
                btn.GetComponent<Toggle>().isOn = true;
                GameActivityTipsManager.OnChangeItemCountValue(20011 + i, 0);
            }
            if (btn.name == "1" && m_DayIndex == 1)
            {
                btn.GetComponent<Toggle>().isOn = true;
            }
            // Tip IDs run from 20011 for the first day upward; each day's red dot follows its
            // tip's active flag.
            GameActivityTipsManager.RegActivityTipItem(20011 + i, (s, eobj) =>
            {
                if (redpoint != null)
                {
                    redpoint.gameObject.SetActive(eobj.IsActive);
                }
            },true);

            SetDayData(btn, days[i], i + 1);
        }

        // From day 5 on, the list scrolls to the bottom so later days stay in view; earlier days
        // keep it at the top.
        if (DataTableManager.Get<ConfigOpenActivity>().selfCurrDay < 5)
        {
            leftBtns_SV.verticalNormalizedPosition = 1;
        }
        else
        {
            leftBtns_SV.verticalNormalizedPosition = 0;
        }
        
    }
    /// <summary>
    /// 设置每日活动
    /// </summary>
    private void SetDayData(Transform trans, int key,int dayIndex)
    {
        Dictionary<int, NodeOpenActivity> openActivityList = DataTableManager.Get<ConfigOpenActivity>().openActivityDic2[key];
       Text txt_day = trans.Find("txt_day").GetComponent<Text>();
        GameObject redpoint = trans.transform.Find("redpoint").gameObject;
        if (openActivityList != null && openActivityList.Count > 0)
        {
            foreach (var item in openActivityList)
            {
                txt_day.text = GameGlobal.GetLang(item.Value.DaysText);
                break;
            }
        }
        Toggle toggle = trans.GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(delegate(bool b)
        {
            if (b == true)
            {
                GameActivityTipsManager.OnChangeItemCountValue(20011 + dayIndex - 1, 0);
                redpoint.SetActive(false);
                GlobalMethod.PlayUISound("ui_4","ui");
                m_DayIndex = int.Parse(trans.name);
                scrollRect.verticalNormalizedPosition = 1;
                if (int.Parse(trans.name) == DataTableManager.Get<ConfigOpenActivity>().selfCurrDay)
                {
                    GameNetworkManager.GetMyServerData(DataTableManager.Get<ConfigOpenActivity>().selfCurrDay);
                }
                else
                {
                    if (int.Parse(trans.name) < DataTableManager.Get<ConfigOpenActivity>().selfCurrDay)
                    {
                        GameNetworkManager.GetMyServerData(m_DayIndex);
                    }
                    else
                    {
                        GameNetworkManager.GetMyServerData(m_DayIndex);
                    }
                }
            }
        });
    }
    /// <summary>
    /// Called through SevenEventManager with a claimed entry's ID. It marks the first matching node
    /// in _data3 as claimed (state 2), then rebuilds the one-per-group list and redraws.
    /// </summary>
    public void RefshOpenActive(int id)
    {
        bool isB = true;
        for (int i = 0; i < _data3.Count; i++)
        {
            for (int k = 0; k < _data3[i].Count; k++)
            {
                if (_data3[i][k].ID == id)
                {
                    _data3[i][k].CompleteState = 2;
                    isB = false;
                    break;
                }
            }
            if (isB == false)
                break;
        }

        // Picks one entry per group: the first one not yet claimed, or the last one if all are
        // claimed. For example, states [2,2,1] give the third entry and [2,2] give the second.
        // Each group adds exactly one entry, so j always equals i.
        int j = 0;
        List<NodeOpenActivity> showItemInfo_First = new List<NodeOpenActivity>();
        for (int i = 0; i < _data3.Count; i++)
        {
            for (int k = 0; k < _data3[i].Count; k++)
            {
                if ((j == i && _data3[i][k].CompleteState != 2) || k == _data3[i].Count - 1)
                {
                    showItemInfo_First.Add(_data3[i][k]);
                    j++;
                    break;
                }
            }
        }
        makeSortData4(showItemInfo_First);
        getRewardReViewList(showItemInfo_First);
    }

    /// <summary>
    /// Sort key is Group, minus 10000 when claimable (state 1), plus 30000 when claimed (state 2),
    /// and plus 100000 when not open. Ascending order puts claimable first, then in progress, then
    /// claimed, with closed entries last. For example, Group 3 claimable gives -9997, Group 1 in
    /// progress gives 1, and Group 2 claimed gives 30002.
    /// </summary>
    private void makeSortData4(List<NodeOpenActivity> SortData)
    {
        SortData.Sort((NodeOpenActivity a, NodeOpenActivity b) =>
        {
            int n_Group1 = a.Group;
            int n_Group2 = b.Group;
            if (a.CompleteState == 1)
            {
                n_Group1 += -10000;
            }
            if (a.CompleteState == 2)
            {
                n_Group1 += 30000;
            }
            if (a.isOpen == 0)
            {
                n_Group1 += 100000;
            }
            if (b.CompleteState == 1)
            {
                n_Group2 += -10000;
            }
            if (b.CompleteState == 2)
            {
                n_Group2 += 30000;
            }
            if (b.isOpen == 0)
            {
                n_Group2 += 100000;
            }
            return n_Group1 - n_Group2;

        });
    }

    private void makeSortData3(List<NodeOpenActivity> SortData)
    {
        SortData.Sort((NodeOpenActivity a, NodeOpenActivity b) =>
        {
            return a.GroupOrder - b.GroupOrder;
        });
    }

    /// <summary>
    /// Each inner list must have at least one entry; the grouping pass never makes an empty one.
    /// </summary>
    private void makeSortData2(List<List<NodeOpenActivity>> SortData)
    {
        SortData.Sort((List<NodeOpenActivity> a, List<NodeOpenActivity> b) =>
        {
            return a[0].Group - b[0].Group;
        });
    }


    private void makeSortData()
    {
        SortData();
    }
    /// <summary>
    /// Sorts the shared dataList in place by CfgID plus an offset for its state: 1 adds 10000, 0
    /// adds 20000, 2 adds 30000, and not open adds 100000. Because SetTopToggleAtOnTime groups only
    /// runs of consecutive equal Group values in dataList order, this order changes how groups
    /// form.
    /// </summary>
    private void SortData()
    {
        List<ActivityData> dataList = DataTableManager.Get<ConfigOpenActivity>().dataList;
        dataList.Sort((ActivityData a, ActivityData b) =>
        {
            int n_Group1 = a.CfgID;
            int n_Group2 = b.CfgID;
            if (a.CompleteState == 1)
            {
                n_Group1 += 10000;
            }
            if (a.CompleteState == 2)
            {
                n_Group1 += 30000;
            }
            if (a.CompleteState == 0)
            {
                n_Group1 += 20000;
            }
            if (a.isOpen == 0)
            {
                n_Group1 += 100000;
            }
            if (b.CompleteState == 1)
            {
                n_Group2 += 10000;
            }
            if (b.CompleteState == 2)
            {
                n_Group2 += 30000;
            }
            if (b.CompleteState == 0)
            {
                n_Group2 += 20000;
            }
            if (b.isOpen == 0)
            {
                n_Group2 += 100000;
            }
            return n_Group1 - n_Group2;
        });
    }

    /// <summary>
    /// Handles the server's day data. t[0] must be a boxed int day index. Days past 7 are shown as
    /// day 7, with dayType set to -1 and selfCurrDay set to 7.
    /// </summary>
    private void SetTopToggleAtOnTime(LogicEventType e, params object[] t)
    {
        if (GameGlobal.IsRoleExist() == false)
        {
            return;
        }
        m_DayIndex = (int)t[0];
        int n_Day = m_DayIndex;
        if (n_Day > 7)
        {
            n_Day = 7;
            DataTableManager.Get<ConfigOpenActivity>().dayType = -1;
            DataTableManager.Get<ConfigOpenActivity>().selfCurrDay = 7;
        }
        NowDayIndex = n_Day + 1;
        Dictionary<int, NodeOpenActivity> openActivityList = DataTableManager.Get<ConfigOpenActivity>().openActivityDic2[n_Day];
        if (openActivityList != null && openActivityList.Count > 0)
        {
            foreach (var item in openActivityList)
            {
                txt_rank.text = GameGlobal.GetLang(item.Value.ActivityDescription);
                break;
            }
        }

        nowFinishTaskID = GameGlobal.Data.roleData.CompletedMainTaskID;
        nowPlayerLv = GameGlobal.Data.roleData.Level;
        NodeOpenActivity node_Open = null;
        //开启判定
        for (int i = 0; i < DataTableManager.Get<ConfigOpenActivity>().dataList.Count; i++)
        {
            node_Open = openActivityList[DataTableManager.Get<ConfigOpenActivity>().dataList[i].CfgID];
            int n_PlayLevel = node_Open.PlayLevel;
            int n_CompleteTaskID = node_Open.CompleteTaskID;
            if ((n_PlayLevel == -1 && n_CompleteTaskID == -1) || ((nowPlayerLv >= n_PlayLevel) && (nowFinishTaskID >= n_CompleteTaskID)))
            {
                DataTableManager.Get<ConfigOpenActivity>().dataList[i].isOpen = 1;
            }
            else
            {
                DataTableManager.Get<ConfigOpenActivity>().dataList[i].isOpen = 0;
            }
        }

        if (_data3 != null)
        {
            if (_data3.Count > 0)
            {
                _data3.Clear();
            }
        }
        else
        {
            _data3 = new List<List<NodeOpenActivity>>();
        }
        NodeOpenActivity node = null;
        int cnter_Group = -1;
        // Copies server state into the config nodes. A new group starts whenever Group differs
        // from the previous entry, so groups 1,1,2,1 become [1,1], [2], [1].
        for (int i = 0; i < DataTableManager.Get<ConfigOpenActivity>().dataList.Count; i++)
        {
            node = openActivityList[DataTableManager.Get<ConfigOpenActivity>().dataList[i].CfgID];
            int n_Group = node.Group;
            node.isOpen = DataTableManager.Get<ConfigOpenActivity>().dataList[i].isOpen;
            node.CompleteState = DataTableManager.Get<ConfigOpenActivity>().dataList[i].CompleteState;
            node.ActivityValue = DataTableManager.Get<ConfigOpenActivity>().dataList[i].ActivityValue;
            if (cnter_Group != n_Group)
            {
                List<NodeOpenActivity> cnter = new List<NodeOpenActivity>();
                cnter.Add(node);
                _data3.Add(cnter);
                cnter_Group = n_Group;
            }
            else
            {
                _data3[_data3.Count - 1].Add(node);
            }
        }

        makeSortData2(_data3);
        for (int i = 0; i < _data3.Count; i++)
        {
            if (_data3[i].Count > 1)
            {
                makeSortData3(_data3[i]);
            }
        }

        int j = 0;
        List<NodeOpenActivity> showItemInfo_First = new List<NodeOpenActivity>();
        for (int i = 0; i < _data3.Count; i++)
        {
            for (int k = 0; k < _data3[i].Count; k++)
            {
                if ((j == i && _data3[i][k].CompleteState != 2) || k == _data3[i].Count - 1)
                {
                    showItemInfo_First.Add(_data3[i][k]);
                    j++;
                    break;
                }
            }
        }
        makeSortData4(showItemInfo_First);
        int selfdayindex = n_Day - DataTableManager.Get<ConfigOpenActivity>().selfCurrDay;
        long now = 86400 * selfdayindex;
        long starttime = DataTableManager.Get<ConfigOpenActivity>().startTime;
        long endtime = DataTableManager.Get<ConfigOpenActivity>().endTime;
        getRewardReViewList(showItemInfo_First);
    }

    /// <summary>
    /// Coroutine that fills the centre for the chosen node and then adds the right-hand rows. The
    /// centre button depends on dayType. With 0, state 0 is a blue button that goes to the target,
    /// state 1 a yellow claim button, and state 2 grey. With 1 the button is grey with the
    /// not-started text. With -1 only claiming remains, and everything else is grey.
    /// </summary>
    IEnumerator CreatFirstPanelDate(List<NodeOpenActivity> showItemInfo, NodeOpenActivity node)
    {
        nowFinishTaskID = GameGlobal.Data.roleData.CompletedMainTaskID;
        nowPlayerLv = GameGlobal.Data.roleData.Level;
        CheckReward((ERewardType)node.ToolType, node);
        if (node != null)
        {
            txt_centerRank.text = GameGlobal.GetLang(node.TargetDescription);
            m_txtTips.text = GameGlobal.GetLang(node.Tips);
            int n_PlayLevel = node.PlayLevel;
            int n_CompleteTaskID = node.CompleteTaskID;
            GameObject redpoint = btn_get.transform.Find("redpoint").gameObject;
            redpoint.SetActive(false);
            btn_get.transform.Find("Text2").gameObject.SetActive(false);
            btn_get.transform.Find("Text").gameObject.SetActive(true);
            Text tx = btn_get.transform.Find("Text").GetComponent<Text>();
            txt_name.text = GameGlobal.GetLang(node.TargetDescription);
            if (DataTableManager.Get<ConfigOpenActivity>().dayType == 0)
            {
                SetBtnGray(btn_get, false);
                    if (node.CompleteState == 0)
                    {
                        tx.text = GameGlobal.GetLang("前往");
                        imgGet.LoadSprite("spineCommon", "Nbuttn_blue");
                        // Old listeners are removed first, so repeated fills of the same button do
                        // not stack handlers.
                        btn_get.onClick.RemoveAllListeners();
                        btn_get.onClick.AddListener(delegate()
                        {
                            GoToTarget(node);
                        });
                    }
                    else if (node.CompleteState == 1)
                    {
                        //可完成 马上领取
                        redpoint.SetActive(true);
                        imgGet.LoadSprite("spineCommon", "Nbuttn_yellow");
                        tx.text = GameGlobal.GetLang("领取");
                        btn_get.onClick.RemoveAllListeners();
                        btn_get.onClick.AddListener(delegate()
                        {
                            GameNetworkManager.GetMyReward(node.ID);
                        });
                    }
                    else if (node.CompleteState == 2)
                    {
                        //已经领取
                        tx.text = GameGlobal.GetLang("已领取");
                        SetBtnGray(btn_get, true);
                    }
            }
            else if (DataTableManager.Get<ConfigOpenActivity>().dayType == 1)
            {
                tx.text = GameGlobal.GetLang("未开始");
                SetBtnGray(btn_get, true);
            }
            else if (DataTableManager.Get<ConfigOpenActivity>().dayType == -1)
            {
                ActivityData serverdata = DataTableManager.Get<ConfigOpenActivity>().dataList.Where(a => a.CfgID == node.ID).SingleOrDefault();
                if (node.CompleteState == 1)
                {
                    SetBtnGray(btn_get, false);
                    //可完成 马上领取
                    redpoint.SetActive(true);
                    tx.text = GameGlobal.GetLang("领取");
                    imgGet.LoadSprite("spineCommon", "Nbuttn_yellow");
                    btn_get.onClick.RemoveAllListeners();
                    btn_get.onClick.AddListener(delegate()
                    {
                        GameNetworkManager.GetMyReward(node.ID);
                    });
                }
                else if (node.CompleteState == 2)
                {
                    tx.text = GameGlobal.GetLang("已领取");
                    SetBtnGray(btn_get, true);
                }
                else
                {
                    SetBtnGray(btn_get, true);
                }
            }

        }
        else
        {
            SetBtnGray(btn_get, true);
        }
        // Adds one row for each chosen entry except Group -100, which is shown in the centre. Each
        // nested SetRightData yields once, so rows appear over several frames.
        for (int i = 0; i < showItemInfo.Count; i++)
        {
            if (showItemInfo[i].Group != -100)
            {
                Transform boxItem = null;
                GameObject obj = GetRightCell();
                boxItem = obj.transform;
                boxItem.name = DataTableManager.Get<ConfigOpenActivity>().dataList[i].CfgID.ToString();
                boxItem.SetParent(rightPanel);
                boxItem.SetAsLastSibling();
                boxItem.localPosition = Vector3.zero;
                boxItem.localScale = Vector3.one;
                boxItem.gameObject.SetActive(true);
                yield return SetRightData(boxItem, showItemInfo[i]);
            }
        }
    }


    /// <summary>
    /// Returns an inactive pooled row switched on, or clones the template; the caller sets the
    /// parent.
    /// </summary>
    GameObject GetRightCell()
    {
        for (int i = 0; i < rightcells.Count; ++i)
        {
            GameObject tmp = rightcells[i];
            if (!tmp.activeSelf)
            {
                tmp.SetActive(true);
                return tmp;
            }
        }
        var obj = Object.Instantiate(rightCell);
        obj.SetActive(true);
        rightcells.Add(obj);
        return obj;
    }
    /// <summary>
    /// Fills one task row. It shows progress as the condition text plus the server ActivityValue
    /// and "/" CompleteNum, for example "… 3/5", and sets the button from dayType and state as in
    /// the centre panel. For dayType -1, state 0 shows the expired text. It then lays out up to
    /// four reward slots.
    /// </summary>
    private IEnumerator SetRightData(Transform trans, NodeOpenActivity node)
    {
        nowFinishTaskID = GameGlobal.Data.roleData.CompletedMainTaskID;
        nowPlayerLv = GameGlobal.Data.roleData.Level;
        // SingleOrDefault throws if two server entries share this CfgID.
        ActivityData serverData = DataTableManager.Get<ConfigOpenActivity>().dataList.Where(a => a.CfgID == node.ID).SingleOrDefault();
        double ActivityValue = serverData.ActivityValue;
        if (serverData == null)
        {
            Debug.Log("没有找到node.ID======" + node.ID);
        }
        Text txt_desc = trans.Find("TaskName").GetComponent<Text>();
        Text level = trans.Find("Level").GetComponent<Text>();
        Button btn_goto = trans.Find("btn_get").GetComponent<Button>();
        Image imgGoto = btn_goto.GetComponent<Image>();
        Transform itemList = trans.Find("ItemScrollRect/Mask/itemList");
        GameObject cell = trans.Find("item").gameObject;

        int n_PlayLevel = node.PlayLevel;
        int n_CompleteTaskID = node.CompleteTaskID;
        trans.Find("btn_get/Text2").gameObject.SetActive(false);
        trans.Find("btn_get/Text").gameObject.SetActive(true);
        Text tx = trans.Find("btn_get/Text").GetComponent<Text>();
        GameObject redpoint = trans.Find("btn_get/redpoint").gameObject ;
        redpoint.SetActive(false);
        if (DataTableManager.Get<ConfigOpenActivity>().dayType == 0)
        {
            SetBtnGray(btn_goto, false);
            level.gameObject.SetActive(true);
            level.text = GameGlobal.GetLang(node.ConditionDescription) + ActivityValue + "/" + node.CompleteNum;
            if (node.CompleteState == 0)
            {
                tx.text = GameGlobal.GetLang("前往");
                imgGoto.LoadSprite("spineCommon", "Nbuttn_blue");
                btn_goto.onClick.RemoveAllListeners();
                btn_goto.onClick.AddListener(delegate()
                {
                    GoToTarget(node);
                });
            }
            else if (node.CompleteState == 1)
            {
                redpoint.SetActive(true);
                tx.text = GameGlobal.GetLang("领取");
                imgGoto.LoadSprite("spineCommon", "Nbuttn_yellow");
                btn_goto.onClick.RemoveAllListeners();
                btn_goto.onClick.AddListener(delegate()
                {
                    GameNetworkManager.GetMyReward(node.ID);
                });
            }
            else
            {
                tx.text = GameGlobal.GetLang("已领取");
                SetBtnGray(btn_goto, true);
            }
        }
        else if (DataTableManager.Get<ConfigOpenActivity>().dayType == 1)
        {
            level.gameObject.SetActive(false);
            SetBtnGray(btn_goto, true);
            tx.text = GameGlobal.GetLang("未开始");
            btn_goto.onClick.RemoveAllListeners();
        }
        else if (DataTableManager.Get<ConfigOpenActivity>().dayType == -1)
        {
            level.gameObject.SetActive(true);
            level.text = GameGlobal.GetLang(node.ConditionDescription) + ActivityValue + "/" + node.CompleteNum;
            if (node.CompleteState == 1)
            {
                SetBtnGray(btn_goto, false);
                redpoint.SetActive(true);
                tx.text = GameGlobal.GetLang("领取");
                imgGoto.LoadSprite("spineCommon", "Nbuttn_yellow");
                btn_goto.onClick.RemoveAllListeners();
                btn_goto.onClick.AddListener(delegate()
                {
                    GameNetworkManager.GetMyReward(node.ID);
                });
            }
            else if (node.CompleteState == 0)
            {
                SetBtnGray(btn_goto,true);
                tx.text = GameGlobal.GetLang("已过期");
            }
            else
            {
                SetBtnGray(btn_goto, true);
                tx.text = GameGlobal.GetLang("已领取");
                btn_goto.onClick.RemoveAllListeners();
            }
        }
        txt_desc.text = GameGlobal.GetLang(node.TargetDescription);
        // Reward is a '|'-separated list of "goodsID:count"; at most the first four are shown.
        string[] rewardList = node.Reward.Split('|');
        int rewardList_Length = rewardList.Length;
        for (int i = 0; i < rewardList_Length; i++)
        {
            if (i>3)
                break;
            Transform cellTrans = null;
            // Existing slots are reused by position and new ones are cloned from the row's
            // template item.
            if (i < itemList.childCount)
            {
                cellTrans = itemList.GetChild(i);
            }
            else
            {
                GameObject obj = Object.Instantiate(cell);
                cellTrans = obj.transform;
                cellTrans.name = i.ToString();
                cellTrans.SetParent(itemList);
                cellTrans.SetAsLastSibling();
                cellTrans.localPosition = Vector3.zero;
                cellTrans.localScale = Vector3.one;
            }
            cellTrans.gameObject.SetActive(true);
            // Hiding a slot's children also makes the icons placed there before count as free in
            // the packItems pool, which only reuses items whose own active flag is off.
            for (int k = 0; k < cellTrans.transform.childCount; k++)
            {
                GameObject quality = cellTrans.transform.GetChild(k).gameObject;
                if (quality)
                {
                    quality.SetActive(false);
                }
            }
            SetRewardData(cellTrans, rewardList[i]);
        }
        // Hides slots left over from an earlier fill that had more rewards; for example, three
        // rewards hide slot 3 and above.
        for (int i = Mathf.Min(rewardList_Length, 4); i < itemList.childCount; i++)
        {
            itemList.GetChild(i).gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Picks the Group -100 entry for the centre panel. If there is none, node is left as the last
    /// entry, or null for an empty list, and that goes to the coroutine. Then it stops any running
    /// fill, hides every row, and starts a new fill.
    /// </summary>
    private void getRewardReViewList(List<NodeOpenActivity> showItemInfo)
    {
        NodeOpenActivity node = null;
        cnter_ActivityValue = -100;
        for (int i = 0; i < showItemInfo.Count; i++)
        {
            node = showItemInfo[i];
            if (node.Group == -100)
            {
                firstPanelID = node.ID;
                cnter_ActivityValue = node.ActivityValue;
                break;
            }
        }

        if (m_corCreate != null)
        {
            this.StopCoroutine(m_corCreate);
           
        }
        {
            for (int i = 0; i < rightPanel.childCount; i++)
            {
                rightPanel.GetChild(i).gameObject.SetActive(false);
            }
        }
        // StartCoroutine cannot run on an inactive object, so no fill is started while the view is
        // hidden.
        if (gameObject.activeInHierarchy == true)
        {
            m_corCreate = StartCoroutine(CreatFirstPanelDate(showItemInfo, node));
        }
    }


    /// <summary>
    /// TypeGoto is a comma-separated list. With a first field of "0": IDs 2424 and 2425 pass only
    /// the ID, four fields pass three numbers (for example "0,15,3,4" gives (0,15,3,4)), and any
    /// other shape uses the second field as an index into the cheats list and passes that entry's
    /// Link. Any other first field passes mode 1 with the next two fields, so "1,30,2" gives
    /// (1,30,2,0). The view then closes.
    /// </summary>
    void GoToTarget(NodeOpenActivity node)
    {
        GlobalMethod.PlayUISound("ui_3","ui");
        string[] _TypeGoto = node.TypeGoto.Split(',');
        if (_TypeGoto[0] == "0")
        {
            if (_TypeGoto[1] == "2424" || _TypeGoto[1] == "2425")
            {
                GlobalMethod.ProcessGuideRequest(0, int.Parse(_TypeGoto[1]), 0, 0);
            }
            else if(_TypeGoto.Length == 4)
            {
                GlobalMethod.ProcessGuideRequest(0, int.Parse(_TypeGoto[1]), int.Parse(_TypeGoto[2]), int.Parse(_TypeGoto[3]));
            }
            else
            {
                NodeCheats nodeCheats = DataTableManager.Get<ConfigCheats>().GetBaoDianList()[int.Parse(_TypeGoto[1])];
                GlobalMethod.ProcessGuideRequest(0, int.Parse(nodeCheats.Link), 0, 0);
            }
        }
        else
        {
            GlobalMethod.ProcessGuideRequest(1, int.Parse(_TypeGoto[1]), int.Parse(_TypeGoto[2]), 0);
        }
        UISystem.CloseView(UIType.OpenActivity, false);
    }

    PackItem _packItemRes;
    /// <summary>
    /// Each read hands out an active reward icon: a free pooled one or a new clone, so reading it
    /// twice takes two icons. The template is created once, hidden, under this view, and clicking a
    /// clone shows its tips.
    /// </summary>
    PackItem packItemRes
    {
        get
        {
            if (_packItemRes == null)
            {
                _packItemRes = UIUtility.AddGoodsIcon(this.transform, 0, TipsSender.SysGifts, false);
                _packItemRes.gameObject.SetActive(false);
            }
            PackItem item = null;
            for (int i = 0; i < packItems.Count; i++)
            {
                if (!packItems[i].gameObject.activeSelf)
                {
                    item = packItems[i];
                    break;
                }
            }
            if (item == null)
            {
                item = GameObject.Instantiate<PackItem>(_packItemRes);
                item.ClickItem = delegate(PackItem e)
                    {
                        item.ShowTips();
                    };
                packItems.Add(item);
            }
            item.gameObject.SetActive(true);
            return item;
        }
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="str"></param>
    private void SetRewardData(Transform trans, string str)
    {
        string[] items = str.Split(':');
        int itemID = int.Parse(items[0]);
        PackItem cell = packItemRes;
        cell.GoodInfo = GlobalMethod.GetDummyGoodsDataMu(itemID, 0, 0, 0, 0, 0, 1, 0, null);
        cell.GoodCount = int.Parse(items[1]).ToString();
        cell.transform.SetParent(trans);
        cell.transform.localPosition = Vector3.zero;
        cell.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// 界面从下网上顶出
    /// </summary>
    void showBgAct()
    {
        // Starts at y 650 and moves down 640 relative, ending at y 10 with an OutBack overshoot
        // over 0.6 seconds. The left list position is set again once the slide has finished.
        innerBg.gameObject.transform.localPosition = new Vector3(-3f, 650f, 0f);
        
        Sequence sequence = DOTween.Sequence();
        Tweener pushOut = innerBg.DOLocalMoveY(-640f, 0.6f).SetEase(Ease.OutBack).SetRelative();
        sequence.Append(pushOut);
        sequence.AppendCallback(checkLeftLisePos);
    }

    /// <summary>
    /// Same rule as the end of InitDayData: before day 5 the list scrolls to the top, otherwise to
    /// the bottom.
    /// </summary>
    void checkLeftLisePos()
    {
        if (DataTableManager.Get<ConfigOpenActivity>().selfCurrDay < 5)
        {
            leftBtns_SV.verticalNormalizedPosition = 1;
        }
        else
        {
            leftBtns_SV.verticalNormalizedPosition = 0;
        }
    }

    private Text m_txtTips;
    /// <summary>
    /// Turning the Button component off blocks clicks while keeping its listeners. Un-greying
    /// always loads the yellow sprite, so callers that want another colour load theirs after this
    /// call.
    /// </summary>
    void SetBtnGray(Button btn, bool isGray = true)
    {
        btn.enabled = !isGray;
        Image img = btn.gameObject.GetComponent<Image>();
        SetImageGray(img,isGray);
    }
    public void SetImageGray(Image img, bool isSetGray = true)
    {
        if (isSetGray)
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img,"spineCommon", "Nbuttn_h",false);
        }
        else
        {
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img,"spineCommon", "Nbuttn_yellow",false);
        }
    }

    /// <summary>
    /// Order matters: CheckReward casts node.ToolType straight to this enum, so 0 to 5 map to these
    /// names in turn.
    /// </summary>
    private enum ERewardType
    {
        eItem,
        eEquip,
        eFashion,
        eHouse,
        ePet,
        eCoin
    }
    /// <summary>
    /// Set from the loaded pet model in CheckReward.
    /// </summary>
    Animator petAnimator = null;
}

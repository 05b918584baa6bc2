/*
 * Drives the mount screen. It asks the server for the player's mount list, builds a horizontal
 * list of every mount in the MountProperties config, and shows the selected mount under a
 * rotatable clone of the player's character. Selecting an item passes its config HouseData and its
 * server MountData to ResInfo, which picks the locked, timed or unlocked panel and wires the ride,
 * unlock, acquisition and default-mount buttons. Unlock costs come from the HouseData Unlock
 * string: entries are separated by '|' and each holds type:goodsId:count. currentdata must be
 * filled by the mount list reply before any lookup runs, and a one-second timer counts down timed
 * mounts until they expire.
 */
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HouseView : BaseView
{
    /// <summary>
    /// Format of the PlayerPrefs key for the default mount. setDefaultDbid and getDefaultDbib build
    /// the same key from a literal, so all three must change together.
    /// </summary>
    private const string horseDefaultPre = "horseDefault_{0}";

    private Button left;

    private Button right;

    private Transform GoldPoint;

    private CoinViewControl GoldViewControl;

    private Button closebtn;

    private Text zjname;

    private Text yidongText;

    private Text shoujiText;

    private Text shoujiTextRen;

    private ScrollRect scl_items;

    private GameObject content;

    private NPCDialogAnimCtl roleAnimCtl;

    /// <summary>
    /// Cache for the list item prefab, filled on first use by the prefab property below.
    /// </summary>
    private GameObject prefab_;

    /// <summary>
    /// Static, so it outlives a single view instance. OnEnter clears it so the automatic first
    /// selection in ReadXml plays no click sound, and ReadXml sets it once the list is built.
    /// </summary>
    private static bool PlayHouseSound;

    private GameObject yongjiujiesuo;

    private Button yongjiujiesuoqicheng;

    private GameObject weiyongjiu;

    private Text txt_title;

    private Text weiyongjiudaoju1;

    private Text weiyongjiudaoju1count;

    private Text weiyongjiudaoju2;

    private Text weiyongjiudaoju2count;

    private Text weiyongjiutime;

    private Button weiyongjiuqicheng;

    private Button weiyongjiuhuoqu;

    private Text weiyongjiuhuoquBtnText;

    private GameObject weijiesuo;

    private GameObject toggle;

    private Text weijiesuodaoju1;

    private Text weijiesuodaoju1count;

    private Text weijiesuodaoju2;

    private Text weijiesuodaoju2count;

    private Button weijiesuojiesuo;

    private Text weijiesuoBtnText;

    private GameObject yongjiujiesuowuyongjiu;

    private Text yongjiujiesuowuyongjiutime;

    private Text txt_des;

    private Button yongjiujiesuowuyongjiuqicheng;

    /// <summary>
    /// Every config mount, parsed once and then reordered in place by sortList on each rebuild.
    /// _haveData and _noHaveData are scratch lists for that sort.
    /// </summary>
    private List<HouseView.HorseSimpleData> _horseSimpleData = new List<HouseView.HorseSimpleData>();

    private List<HouseView.HorseSimpleData> _haveData = new List<HouseView.HorseSimpleData>();

    private List<HouseView.HorseSimpleData> _noHaveData = new List<HouseView.HorseSimpleData>();

    /// <summary>
    /// Config ID of the mount last clicked. After a successful unlock, ReadXml selects this ID
    /// again.
    /// </summary>
    private int _lastSelectID = -1;

    private Transform zuoqipos;

    private HouseData currentHouse;

    private GameObject currentGameobject;

    private UiItemControl _dragArea;

    private CoinSpine coin;

    /// <summary>
    /// Seconds that must pass between two accepted selections, since each selection recreates the
    /// 3D model.
    /// </summary>
    private float _changeHorseCdTime = 0.5f;

    private GameObject obj_default;

    private Button btn_setDefault;

    /// <summary>
    /// Set by a successful unlock reply and cleared at the end of the next ReadXml, so it only
    /// affects that one rebuild.
    /// </summary>
    private bool isUnlock;

    private Vector2 _dragStartPos;

    /// <summary>
    /// Server mount list read by every GetMountData call, so the list reply must arrive before any
    /// selection logic runs.
    /// </summary>
    private MountListToClient currentdata;

    private MountToClient current;

    private GameObject lastSelect;

    private float _lastLoadHorseTime;

    /// <summary>
    /// Character clone under zuoqipos. It is replaced on each selection and destroyed with the
    /// view.
    /// </summary>
    public GameObject oldRole;

    /// <summary>
    /// Countdown for timed mounts. It is disposed when a panel without a countdown is shown, on
    /// close and on destroy.
    /// </summary>
    private NKTimer timer;

    /// <summary>
    /// Goods ID passed in the view context. When it is nonzero, the next ReadXml selects the mount
    /// whose first unlock entry costs that goods, then resets it to 0.
    /// </summary>
    private int materialGoodsId;

    /// <summary>
    /// Item pitch in pixels that delayMove uses to turn an item index into a scroll position.
    /// </summary>
    private int itemSpace = 100;

    /// <summary>
    /// Name of the selected list item, which is its index as a string. A click on an item with the
    /// same name is ignored.
    /// </summary>
    private string currentItemName = string.Empty;

    private GameObject prefab
    {
        get
        {
            if (this.prefab_ == null)
            {
                this.prefab_ = UIManager.Instance.LoadUiGameObject("View/HouseItem", null, false);
            }
            return this.prefab_;
        }
    }

    private int type = -10;

    private int currentIndex = -1;

    /// <summary>
    /// Unlock entry "type:goodsId:count" chosen by the active toggle on the weijiesuo panel.
    /// setCost1 does nothing while this is empty.
    /// </summary>
    private string costStr1 = string.Empty;

    /// <summary>
    /// Last unlock entry shown on the weiyongjiu panel, used the same way by setCost2.
    /// </summary>
    private string costStr2 = string.Empty;

    /// <summary>
    /// Finds every widget by hierarchy path and registers the server and event-system listeners
    /// against this gameObject. The paths must match the prefab, or Find returns null and the
    /// GetComponent calls throw.
    /// </summary>
    private void Awake()
    {
        MonoEventManager.AddServerMsgListener(base.gameObject, (int)GS2CPackType.RESPONSECMD_SPR_MOUNTLIST, new Action<NetworkEventArgs>(this.CMD_SPR_GET_ROLEMOUNTLIST));
        MonoEventManager.Subscribe<NetworkEventArgs>(base.gameObject, LogicEventName.EVE_Zuoqi, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<NetworkEventArgs>(this.CMD_SPR_MOUNTRIDE));
        MonoEventManager.AddServerMsgListener(base.gameObject, (int)GS2CPackType.RESPONSE_GETMOUNTDATA, new Action<NetworkEventArgs>(this.CMD_SPR_MOUNTUNLOCK));
        this.scl_items = base.transform.Find("Scroll View").GetComponent<ScrollRect>();
        this.content = base.transform.Find("Scroll View/Viewport/Content").gameObject;
        this.zuoqipos = base.transform.Find("zuoqipos");
        // Removes any placeholder children so the only model under zuoqipos is the clone made in
        // ShowRoleModel.
        UIUtility.DestroyAllChild(this.zuoqipos);
        this.left = base.transform.Find("left").GetComponent<Button>();
        this.left.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            // Moves the scroll by 106 pixels, expressed as a fraction of the scrollable width.
            // With content 1000 wide in a 600 wide viewport, the step is 106 / 400 = 0.265.
            this.scl_items.horizontalNormalizedPosition -= 106f / (this.content.GetComponent<RectTransform>().sizeDelta.x - this.scl_items.GetComponent<RectTransform>().sizeDelta.x);
        });
        this.right = base.transform.Find("right").GetComponent<Button>();
        this.right.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            this.scl_items.horizontalNormalizedPosition += 106f / (this.content.GetComponent<RectTransform>().sizeDelta.x - this.scl_items.GetComponent<RectTransform>().sizeDelta.x);
        });
        this._dragArea = base.transform.Find("DragArea").GetComponent<UiItemControl>();
        // Drag begin records the pointer position, and each drag event rotates the model by the
        // movement since the previous event.
        this._dragArea.ItemDragBegin += new DragBeginItemEventHandler(this.DragModelBegin);
        this._dragArea.ItemDrag += new DragtemEventHandler(this.DragModel);
        this.yongjiujiesuo = base.transform.Find("yongjiujiesuo").gameObject;
        this.yongjiujiesuo.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("已永久解锁该坐骑");
        this.yongjiujiesuoqicheng = base.transform.Find("yongjiujiesuo/Youjiujiesuoqicheng").GetComponent<Button>();
        this.yongjiujiesuoqicheng.onClick.AddListener(delegate ()
        {
            // Rides this mount if it is not the one being ridden; otherwise it sends the same
            // SpriteQiCheng call DownHorse makes with bCD false. This needs server data for the
            // selected mount, or data is null.
            MountData data = this.GetMountData(this.currentHouse.ID);
            if (GameGlobal.Data.roleData.HorseDbID != data.DbID)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
                GlobalMethod.RideHorse(data.DbID, null, false);
            }
            else
            {
                GameNetworkManager.SpriteQiCheng(data.DbID, 2, 0);
            }
        });
        this.yongjiujiesuoqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("骑乘");
        this.weiyongjiu = base.transform.Find("weiyongjiujiesuo").gameObject;
        this.txt_title = base.transform.Find("weiyongjiujiesuo/txt_title").GetComponent<Text>();
        this.weiyongjiudaoju1 = base.transform.Find("weiyongjiujiesuo/daoju1").GetComponent<Text>();
        this.weiyongjiudaoju1count = base.transform.Find("weiyongjiujiesuo/daoju1count").GetComponent<Text>();
        this.weiyongjiudaoju2 = base.transform.Find("weiyongjiujiesuo/daoju2").GetComponent<Text>();
        this.weiyongjiudaoju2count = base.transform.Find("weiyongjiujiesuo/daoju2count").GetComponent<Text>();
        this.weiyongjiutime = base.transform.Find("weiyongjiujiesuo/time").GetComponent<Text>();
        this.weiyongjiuqicheng = base.transform.Find("weiyongjiujiesuo/qicheng").GetComponent<Button>();
        this.weiyongjiuqicheng.onClick.AddListener(delegate ()
        {
            MountData data = this.GetMountData(this.currentHouse.ID);
            if (GameGlobal.Data.roleData.HorseDbID != data.DbID)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
                GlobalMethod.RideHorse(data.DbID, null, false);
            }
            else
            {
                GameNetworkManager.SpriteQiCheng(data.DbID, 2, 0);
            }
        });
        this.weiyongjiuhuoqu = base.transform.Find("weiyongjiujiesuo/huoqutujing").GetComponent<Button>();
        this.weiyongjiuhuoquBtnText = base.transform.Find("weiyongjiujiesuo/huoqutujing/Text").GetComponent<Text>();
        // The acquisition guide is the first handler; setCost2 later replaces it with either the
        // guide or the unlock handler, depending on stock.
        this.weiyongjiuhuoqu.onClick.AddListener(new UnityAction(this.btnHuoquCallback));
        this.weijiesuo = base.transform.Find("weijiesuo").gameObject;
        this.weijiesuo.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("解锁消耗");
        this.toggle = base.transform.Find("weijiesuo/toggle").gameObject;
        this.weijiesuodaoju1 = base.transform.Find("weijiesuo/daoju1").GetComponent<Text>();
        this.weijiesuodaoju1count = base.transform.Find("weijiesuo/daoju1count").GetComponent<Text>();
        this.weijiesuodaoju2 = base.transform.Find("weijiesuo/daoju2").GetComponent<Text>();
        this.weijiesuodaoju2count = base.transform.Find("weijiesuo/daoju2count").GetComponent<Text>();
        this.weijiesuojiesuo = base.transform.Find("weijiesuo/jiesuo").GetComponent<Button>();
        this.weijiesuoBtnText = base.transform.Find("weijiesuo/jiesuo/Text").GetComponent<Text>();
        this.yongjiujiesuowuyongjiu = base.transform.Find("yongjiujiesuowuyongjiu").gameObject;
        this.yongjiujiesuowuyongjiutime = base.transform.Find("yongjiujiesuowuyongjiu/time").GetComponent<Text>();
        this.txt_des = base.transform.Find("yongjiujiesuowuyongjiu/txt_des").GetComponent<Text>();
        this.yongjiujiesuowuyongjiuqicheng = base.transform.Find("yongjiujiesuowuyongjiu/Youjiujiesuoqicheng").GetComponent<Button>();
        this.yongjiujiesuowuyongjiuqicheng.onClick.AddListener(delegate ()
        {
            MountData data = this.GetMountData(this.currentHouse.ID);
            if (GameGlobal.Data.roleData.HorseDbID != data.DbID)
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
                GlobalMethod.RideHorse(data.DbID, null, false);
            }
            else
            {
                GameNetworkManager.SpriteQiCheng(data.DbID, 2, 0);
            }
        });
        this.closebtn = base.transform.Find("subObj/BtnClose").GetComponent<Button>();
        // The close button stays hidden; closing goes through the coin banner callback set below.
        this.closebtn.gameObject.SetActive(false);
        this.GoldPoint = base.transform.Find("subObj/GlodBannerPoint");
        // The banner loads asynchronously, so coin stays null until this callback runs, which is
        // why PreExit checks it.
        UIUtility.AysnAddCoinSpine(this.GoldPoint, delegate (CoinSpine coinSpine)
        {
            this.coin = coinSpine;
            coinSpine.SetMoneys(false, GameGlobal.GetLang("坐骑"), new UnityAction(BtnCloseCallBack), string.Empty);
        });
        this.zjname = base.transform.Find("miaoshubg/name").GetComponent<Text>();
        this.yidongText = base.transform.Find("miaoshubg/yidongzengjia").GetComponent<Text>();
        this.shoujiText = base.transform.Find("miaoshubg/shoujidiaoma").GetComponent<Text>();
        this.shoujiTextRen = base.transform.Find("miaoshubg/shoujidiaomaren").GetComponent<Text>();
        this.obj_default = base.transform.Find("obj_default").gameObject;
        this.btn_setDefault = base.transform.Find("btn_setDefault").GetComponent<Button>();
        // Both handlers receive every goods change, and each ignores goods other than the one in
        // its own cost string.
        MonoEventManager.Subscribe<int>(base.gameObject, "GoodsDataChanged", "GoodsData", new LogicEvnetSystem.MyAction<int>(this.setCost1));
        MonoEventManager.Subscribe<int>(base.gameObject, "GoodsDataChanged", "GoodsData", new LogicEvnetSystem.MyAction<int>(this.setCost2));
        LanguagesManager.Instance.SetTextsInChildren(base.transform);
    }

    /// <summary>
    /// Dismounts the local player, but only when a mount is ridden. It sends the ride request for
    /// the current DbID, with a last argument of 1 when bCD is true and 0 otherwise, then clears
    /// HorseDbID locally and plays the dismount without waiting for a reply.
    /// </summary>
    public static void DownHorse(bool bCD = false)
    {
        if (GameGlobal.Data.roleData.HorseDbID > 0)
        {
            GameNetworkManager.SpriteQiCheng(GameGlobal.Data.roleData.HorseDbID, 2, (!bCD) ? 0 : 1);
            GameGlobal.Data.roleData.HorseDbID = 0;
            GlobalMethod.LeaderXiama(GameGlobal.Data.roleData.RoleID, true, null);
        }
    }

    /// <summary>
    /// Resets the coin banner before exit, but only if its async load has finished.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        if (this.coin != null)
        {
            this.coin.ResetPlay();
        }
    }

    /// <summary>
    /// Destroys the character clone this view owns and stops the countdown, so neither outlives the
    /// view.
    /// </summary>
    protected override void OnDestroy()
    {
        if (null != this.oldRole)
        {
            UnityEngine.Object.Destroy(this.oldRole);
            this.oldRole = null;
        }
        if (this.timer != null)
        {
            this.timer.Dispose();
        }
        base.OnDestroy();
    }

    private void RecycleRoleModel()
    {
        if (this.oldRole != null && this.oldRole.transform.parent == this.zuoqipos.transform)
        {
        }
    }

    /// <summary>
    /// When the view becomes active again with a clone already present, reapplies the ride
    /// animation, chosen the same way as in ShowRoleModel.
    /// </summary>
    private void OnEnable()
    {
        if (this.oldRole != null)
        {
            RoleInfo playerSelf = WorldSystem.Instance.PlayerSelf;
            string text = this.GetOccPre();
            if (text == "DV_Stand" && playerSelf != null)
            {
                text = this.GetRideAnimName(playerSelf);
            }
            ActorAnimatorController actorAnimatorController = ActorAnimatorController.Get(this.oldRole);
            if (actorAnimatorController != null)
            {
                actorAnimatorController.SetRide(text, true);
            }
        }
    }

    /// <summary>
    /// Stores dbid as the current role's default mount. PlayerPrefs.Save is not called here, so the
    /// value reaches disk later, either through Unity or through getDefaultDbib.
    /// </summary>
    public static void setDefaultDbid(int dbid)
    {
        string key = string.Format("horseDefault_{0}", GameGlobal.Data.RoleID);
        PlayerPrefs.SetInt(key, dbid);
    }

    /// <summary>
    /// Returns the stored default if the role still has it unlocked, and otherwise replaces it. The
    /// loop remembers the DbID of each entry whose unlockType is not -1 and returns at once on a
    /// match. Without a match, it saves the last such DbID, or 0 if there is none. Example: stored
    /// 7 with unlocked DbIDs 3 and 5 returns and saves 5. It returns 0 without writing when
    /// roleData or its list is null.
    /// </summary>
    public static int getDefaultDbib()
    {
        string key = string.Format("horseDefault_{0}", GameGlobal.Data.RoleID);
        int @int = PlayerPrefs.GetInt(key, 0);
        int result = 0;
        if (GameGlobal.Data.roleData == null)
        {
            return result;
        }
        if (GameGlobal.Data.roleData.MountDataList != null)
        {
            for (int i = 0; i < GameGlobal.Data.roleData.MountDataList.Count; i++)
            {
                MountData mountData = GameGlobal.Data.roleData.MountDataList[i];
                if (mountData.unlockType != -1)
                {
                    result = mountData.DbID;
                    if (result == @int)
                    {
                        return result;
                    }
                }
            }
            PlayerPrefs.SetInt(key, result);
            PlayerPrefs.Save();
        }
        return result;
    }

    /// <summary>
    /// Opens the acquisition guide for the goods of the unlock option GetUnlockType picks.
    /// </summary>
    private void btnHuoquCallback()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        int goodsid = 0;
        this.GetUnlockType(out goodsid);
        UISystem.Push(new GonglueGuideUIViewContent(goodsid), false);
    }

    /// <summary>
    /// Sends the purchase for the selected mount with the type and goods of the chosen option. The
    /// reply arrives in CMD_SPR_MOUNTUNLOCK.
    /// </summary>
    private void btnJiesuoCallback()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        int goodsid;
        int unlockType = this.GetUnlockType(out goodsid);
        GameNetworkManager.SpriteBuyMount(this.currentHouse.ID, unlockType, goodsid);
    }

    /// <summary>
    /// Turns the model around Y by minus one degree per pixel of horizontal movement, so dragging
    /// 30 pixels right turns it by -30 degrees. The rotation multiplies on the left, so it applies
    /// in the parent's space. oldRole must exist.
    /// </summary>
    private void DragModel(PointerEventData eventdata)
    {
        Vector2 dragDelta = new Vector2(eventdata.position.x - this._dragStartPos.x, eventdata.position.y - this._dragStartPos.y);
        this._dragStartPos = eventdata.position;
        this.oldRole.transform.localRotation = Quaternion.Euler(0f, -0.5f * dragDelta.x * 2f, 0f) * this.oldRole.transform.localRotation;
    }

    private void DragModelBegin(PointerEventData eventdata)
    {
        this._dragStartPos = eventdata.position;
    }

    /// <summary>
    /// Handles the reply to the request sent in OnEnter. roleData receives the same list instance,
    /// so later in-place edits are seen by both, and ReadXml then rebuilds the item list.
    /// </summary>
    public void CMD_SPR_GET_ROLEMOUNTLIST(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        MountListToClient mountListToClient = e.protoObj as MountListToClient;
        this.currentdata = null;
        this.currentdata = mountListToClient;
        GameGlobal.Data.roleData.MountDataList = this.currentdata.mountDataList;
        this.ReadXml();
    }

    /// <summary>
    /// Ride-change handler. The fields are converted in order, so at least six must be present.
    /// Only a change by the local player refreshes the selected mount's panel, which updates its
    /// ride label; currentHouse must be set.
    /// </summary>
    public void CMD_SPR_MOUNTRIDE(NetworkEventArgs e)
    {
        int num = Convert.ToInt32(e.fields[0]);
        int rideRoleID = Convert.ToInt32(e.fields[1]);
        int num3 = Convert.ToInt32(e.fields[2]);
        int num4 = Convert.ToInt32(e.fields[3]);
        int num5 = Convert.ToInt32(e.fields[4]);
        int num6 = Convert.ToInt32(e.fields[5]);
        if (GameGlobal.Data.RoleID == rideRoleID)
        {
            this.ResInfo(this.currentHouse, this.GetMountData(this.currentHouse.ID));
        }
    }

    /// <summary>
    /// Inserts md into the cached list, or replaces the entry with the same MountID. The replace
    /// path returns before the roleData assignment; roleData still sees the change as long as both
    /// refer to the list shared in CMD_SPR_GET_ROLEMOUNTLIST.
    /// </summary>
    public void GenxinShuju(MountData md)
    {
        if (this.currentdata.mountDataList == null)
        {
            this.currentdata.mountDataList = new List<MountData>();
            this.currentdata.mountDataList.Add(md);
        }
        else
        {
            for (int i = 0; i < this.currentdata.mountDataList.Count; i++)
            {
                if (this.currentdata.mountDataList[i].MountID == md.MountID)
                {
                    this.currentdata.mountDataList[i] = md;
                    return;
                }
            }
            this.currentdata.mountDataList.Add(md);
        }
        GameGlobal.Data.roleData.MountDataList = this.currentdata.mountDataList;
    }

    /// <summary>
    /// Handles the unlock reply. ret 0 stores the mount, refreshes the panel, shows a hint, clears
    /// the lock icon and rebuilds the list with the same mount selected. The hint includes the day
    /// count, except for type 999. Codes -1 to -6 each show their own localized hint; any other
    /// code shows nothing.
    /// </summary>
    public void CMD_SPR_MOUNTUNLOCK(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        MountToClient mountToClient = e.protoObj as MountToClient;
        this.current = null;
        this.current = mountToClient;
        int ret = mountToClient.ret;
        switch (ret)
        {
            case 0:
                this.GenxinShuju(mountToClient.mountData);
                this.ResInfo(this.currentHouse, mountToClient.mountData);
                switch (mountToClient.mountData.unlockType)
                {
                    case 999:
                        HintMsgView.Hint(string.Concat(new object[]
                        {
                                GameGlobal.GetLang("恭喜您，成功永久解锁坐骑"),
                                "：【",
                                GameGlobal.GetLang(this.currentHouse.Name),
                                "】"
                        }));
                        break;
                    default:
                        HintMsgView.Hint(string.Concat(new object[]
                        {
                                GameGlobal.GetLang("恭喜您，成功解锁坐骑"),
                                "：【",
                                GameGlobal.GetLang(this.currentHouse.Name),
                                "】",
                                mountToClient.mountData.unlockType,
                                GameGlobal.GetLang("天")
                        }));
                        break;
                }
                // Acts on currentGameobject, the item selected before ReadXml destroys and
                // rebuilds the list.
                this.RefLock(false);
                // Makes the rebuild select _lastSelectID again instead of the ridden or default
                // mount.
                this.isUnlock = true;
                this.ReadXml();
                // The new mount is already in the list here, so getDefaultDbib may pick and save
                // it itself; setDefaultDbid runs only when it still returns 0.
                int defaultDbib = HouseView.getDefaultDbib();
                if (defaultDbib == 0)
                {
                    HouseView.setDefaultDbid(mountToClient.mountData.DbID);
                }
                break;
            case -1:
                HintMsgView.Hint(GameGlobal.GetLang("没有找到坐骑数据"));
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("不存在的解锁类型"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("解锁的物品不符"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("背包没有指定道具"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("道具数量不足"));
                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("道具存储失败"));
                break;
        }
    }

    /// <summary>
    /// Linear search of the server list by MountID. It returns null for an unknown ID or a null
    /// list, and currentdata must be non-null.
    /// </summary>
    public MountData GetMountData(int ID)
    {
        if (this.currentdata.mountDataList == null)
        {
            return null;
        }
        for (int i = 0; i < this.currentdata.mountDataList.Count; i++)
        {
            if (this.currentdata.mountDataList[i].MountID == ID)
            {
                return this.currentdata.mountDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Parses the config only once per view instance; a non-empty list means it has already run. A
    /// missing ID attribute gives -1, and GetHouseDataByID must return data for every ID, or the
    /// Quality read throws.
    /// </summary>
    private void TryParseMountProperties()
    {
        if (this._horseSimpleData.Count > 0)
        {
            return;
        }
        XElement gameResXml = GameGlobal.GetGameResXml("Config/MountProperties.xml");
        if (gameResXml == null)
        {
            NKDebugTool.LogError("MountProperties.xml == .xml");
            return;
        }
        XElement xElement = GameGlobal.GetXElement(gameResXml, "Config");
        List<XElement> xElementList = GameGlobal.GetXElementList(xElement, "Mount");
        for (int i = 0; i < xElementList.Count; i++)
        {
            XElement xelement = xElementList[i];
            HouseView.HorseSimpleData item = default(HouseView.HorseSimpleData);
            item.ID = GameGlobal.GetXElementAttributeInt(xelement, "ID", -1, false);
            item.IsGot = 0;
            item.Quality = GlobalMethod.GetHouseDataByID(GameGlobal.GetXElementAttributeInt(xelement, "ID", -1, false)).Quality;
            this._horseSimpleData.Add(item);
        }
    }

    /// <summary>
    /// Rebuilds the list. It sorts the config entries, creates one item per entry and grays the
    /// locked ones. It then picks one item, clicks it in code so the panels and model match, and
    /// scrolls it into view.
    /// </summary>
    private void ReadXml()
    {
        GameObject selectObj = null;
        int offsetIndex = 0;
        int preferredDbID = 0;
        // The ridden mount takes priority over the stored default when choosing the selection.
        if (GameGlobal.Data.roleData.HorseDbID > 0)
        {
            preferredDbID = GameGlobal.Data.roleData.HorseDbID;
        }
        else
        {
            preferredDbID = HouseView.getDefaultDbib();
        }
        UIUtility.DestroyAllChild(this.content.transform);
        this.TryParseMountProperties();
        this.sortList();
        for (int i = 0; i < this._horseSimpleData.Count; i++)
        {
            HouseView.HorseSimpleData args = this._horseSimpleData[i];
            // Reset for every item so the code click at the end is not ignored as a repeat of the
            // old name and does not touch the highlight of a destroyed item.
            this.currentItemName = string.Empty;
            this.lastSelect = null;
            HouseData hd = GlobalMethod.GetHouseDataByID(args.ID);
            GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.prefab);
            go.transform.SetParent(this.content.transform);
            // args is a struct copy, so the object is stored only in this iteration's copy and in
            // its click closure.
            args.m_Go = go;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
            go.transform.localScale = Vector3.one;
            go.transform.Find("icon").gameObject.LoadSprite("goods", hd.MountIcon, false);
            GlobalMethod.GetQualityLine(hd.Quality, go.transform.Find("qualityLine").GetComponent<Image>());
            // A click on the already selected item returns at once. A click within
            // _changeHorseCdTime of the last accepted one shows a hint and returns; this also
            // applies to the code click at the end of ReadXml. Otherwise it moves the highlight,
            // records the selection, rebuilds the model and refreshes the lock icon and panels.
            go.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (HouseView.PlayHouseSound)
                {
                    GlobalMethod.PlayUISound("ui_4", "ui");
                }
                if (this.currentItemName == go.gameObject.name)
                {
                    return;
                }
                if (Time.time - this._lastLoadHorseTime < this._changeHorseCdTime)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("操作频繁，请稍后再试！"));
                    return;
                }
                this._lastLoadHorseTime = Time.time;
                if (this.lastSelect != null)
                {
                    this.lastSelect.SetActive(false);
                }
                this.lastSelect = go.transform.Find("select").gameObject;
                this.lastSelect.SetActive(true);
                this.currentItemName = go.gameObject.name;
                this.currentHouse = hd;
                this.currentGameobject = go;
                this._lastSelectID = args.ID;
                this.ShowRoleModel();
                MountData mountData = this.GetMountData(hd.ID);
                if (mountData == null)
                {
                    this.RefLock(true);
                }
                else if (mountData.unlockType == 7 || mountData.unlockType == 30 || mountData.unlockType == 999 || mountData.unlockType == 3)
                {
                    this.RefLock(false);
                }
                else
                {
                    this.RefLock(true);
                }
                this.ResInfo(hd, mountData);
                this.yongjiujiesuowuyongjiutime.text = string.Empty;
                this.weiyongjiutime.text = string.Empty;
            });
            // The index name is what currentItemName compares, so names are unique within one
            // build.
            go.name = i.ToString();
            MountData mountData2 = this.GetMountData(hd.ID);
            if (mountData2 == null)
            {
                Image iconImage = go.transform.Find("icon").GetComponent<Image>();
                iconImage.SetGray(true);
                go.transform.Find("Image").gameObject.SetActive(true);
            }
            else if (mountData2.unlockType == 7 || mountData2.unlockType == 30 || mountData2.unlockType == 999 || mountData2.unlockType == 3)
            {
                Image iconImage = go.transform.Find("icon").GetComponent<Image>();
                iconImage.SetGray(false);
                go.transform.Find("Image").gameObject.SetActive(false);
            }
            else
            {
                Image iconImage = go.transform.Find("icon").GetComponent<Image>();
                iconImage.SetGray(true);
                go.transform.Find("Image").gameObject.SetActive(true);
            }
            // The first item is the fallback selection when no rule below matches.
            if (i == 0)
            {
                selectObj = go;
                offsetIndex = 0;
            }
            // The rules apply by priority: a context goods ID first, then a just-unlocked mount,
            // then the ridden or default mount. With a goods ID, the last matching item wins and
            // the scroll offset stays 0. The goods ID is the second field of the first entry:
            // "7:500:2|999:500:10" gives 500.
            if (this.materialGoodsId != 0)
            {
                int firstGoodsId = int.Parse(hd.Unlock.Split(new char[]
                {
                    '|'
                })[0].Split(new char[]
                {
                    ':'
                })[1]);
                if (this.materialGoodsId == firstGoodsId)
                {
                    selectObj = go;
                }
            }
            else if (this.isUnlock)
            {
                if (this._lastSelectID == args.ID)
                {
                    offsetIndex = i;
                    selectObj = args.m_Go;
                }
            }
            else if (mountData2 != null && mountData2.DbID == preferredDbID && mountData2.unlockType > 0)
            {
                selectObj = go;
                offsetIndex = i;
            }
        }
        // Needs at least one config mount; with none, selectObj is null.
        selectObj.GetComponent<Button>().onClick.Invoke();
        this.isUnlock = false;
        this.materialGoodsId = 0;
        // Stops a pending scroll from an earlier rebuild so only the latest offset applies.
        this.StopCoroutine("delayMove");
        this.StartCoroutine("delayMove", offsetIndex);
        HouseView.PlayHouseSound = true;
    }

    /// <summary>
    /// Shows the ActivityTipIcon of o when one goods stack holds at least the count of the first
    /// unlock entry and the role has no entry for this mount with unlockType other than -1. Stacks
    /// are checked one at a time, not summed, and the icon is only ever switched on. Example: with
    /// "7:500:2", a stack of goods 500 holding 3 and no mount data turns it on.
    /// </summary>
    public static void RefreshRedIcon(HouseData hd, GameObject o)
    {
        int needCount = int.Parse(hd.Unlock.Split(new char[]
        {
                '|'
        })[0].Split(new char[]
        {
                ':'
        })[2]);
        int id = int.Parse(hd.Unlock.Split(new char[]
        {
                '|'
        })[0].Split(new char[]
        {
                ':'
        })[1]);
        GameObject gameObject = o.transform.Find("ActivityTipIcon").gameObject;
        foreach (GoodsData goodsData in GameGlobal.Data.roleData.GoodsDataList)
        {
            if (goodsData.GoodsID == id && goodsData.GCount >= needCount)
            {
                bool notOwned = true;
                if (GameGlobal.Data.roleData.MountDataList != null)
                {
                    foreach (MountData mountData in GameGlobal.Data.roleData.MountDataList)
                    {
                        if (mountData.MountID == hd.ID && mountData.unlockType != -1)
                        {
                            notOwned = false;
                        }
                    }
                }
                if (notOwned)
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Puts owned mounts first and the rest after. A mount is owned when its type is 999 or when
    /// unlockTime plus effTime has not yet passed the corrected local time. When nothing is owned,
    /// unowned mounts are split into those whose first entry the bag can pay for, by total count,
    /// and the rest; each group is ordered by ID, affordable first. Otherwise owned mounts use
    /// HaveDataSort and the rest are ordered by ID.
    /// </summary>
    private void sortList()
    {
        this._haveData.Clear();
        this._noHaveData.Clear();
        for (int i = 0; i < this._horseSimpleData.Count; i++)
        {
            HouseView.HorseSimpleData item = this._horseSimpleData[i];
            MountData mountData = this.GetMountData(item.ID);
            if (this.GetMountData(item.ID) == null)
            {
                item.IsGot = 0;
                this._noHaveData.Add(item);
            }
            else if (mountData.unlockType == 999)
            {
                item.IsGot = 1;
                this._haveData.Add(item);
            }
            else if (mountData.unlockTime + mountData.effTime >= TimeManager.GetCorrectLocalTimeTick())
            {
                item.IsGot = 1;
                this._haveData.Add(item);
            }
            else
            {
                item.IsGot = 0;
                this._noHaveData.Add(item);
            }
        }
        this._horseSimpleData.Clear();
        if (this._haveData.Count == 0)
        {
            List<HouseView.HorseSimpleData> affordableList = new List<HouseView.HorseSimpleData>();
            List<HouseView.HorseSimpleData> unaffordableList = new List<HouseView.HorseSimpleData>();
            for (int j = 0; j < this._noHaveData.Count; j++)
            {
                HouseData houseDataByID = GlobalMethod.GetHouseDataByID(this._noHaveData[j].ID);
                string[] unlockEntries = houseDataByID.Unlock.Split(new char[]
                {
                        '|'
                });
                string[] firstEntryFields = unlockEntries[0].Split(new char[]
                {
                        ':'
                });
                int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(int.Parse(firstEntryFields[1]));
                int needCount = int.Parse(firstEntryFields[2]);
                if (totalGoodsCountByID >= needCount)
                {
                    affordableList.Add(this._noHaveData[j]);
                }
                else
                {
                    unaffordableList.Add(this._noHaveData[j]);
                }
            }
            affordableList.Sort(new Comparison<HouseView.HorseSimpleData>(this.NoHaveDataSort));
            unaffordableList.Sort(new Comparison<HouseView.HorseSimpleData>(this.NoHaveDataSort));
            this._noHaveData.Clear();
            for (int k = 0; k < affordableList.Count; k++)
            {
                this._noHaveData.Add(affordableList[k]);
            }
            for (int l = 0; l < unaffordableList.Count; l++)
            {
                this._noHaveData.Add(unaffordableList[l]);
            }
        }
        else
        {
            this._haveData.Sort(new Comparison<HouseView.HorseSimpleData>(this.HaveDataSort));
            this._noHaveData.Sort(new Comparison<HouseView.HorseSimpleData>(this.NoHaveDataSort));
        }
        for (int m = 0; m < this._haveData.Count; m++)
        {
            this._horseSimpleData.Add(this._haveData[m]);
        }
        for (int n = 0; n < this._noHaveData.Count; n++)
        {
            this._horseSimpleData.Add(this._noHaveData[n]);
        }
    }

    /// <summary>
    /// Orders higher Quality first, then lower ID. Example: (Q3, ID5), (Q3, ID2) and (Q1, ID1) sort
    /// to ID2, ID5, ID1.
    /// </summary>
    private int HaveDataSort(HouseView.HorseSimpleData data, HouseView.HorseSimpleData data1)
    {
        if (data.Quality > data1.Quality)
        {
            return -1;
        }
        if (data.Quality < data1.Quality)
        {
            return 1;
        }
        if (data.ID < data1.ID)
        {
            return -1;
        }
        if (data.ID > data1.ID)
        {
            return 1;
        }
        return 0;
    }

    private int NoHaveDataSort(HouseView.HorseSimpleData data, HouseView.HorseSimpleData data1)
    {
        return data.ID.CompareTo(data1.ID);
    }

    /// <summary>
    /// Waits one frame so the new items are in the content before the widths are read, then scrolls
    /// toward offsetIndex. offsetIndex / 2 is integer division, so pairs of items share a step.
    /// Index 5 with content 1400, viewport 600 and itemSpace 100 gives 2 * 100 / 700 ≈ 0.286.
    /// </summary>
    private IEnumerator delayMove(int offsetIndex)
    {
        yield return null;
        float contentWidth = this.content.GetComponent<RectTransform>().sizeDelta.x;
        float sclWidth = this.scl_items.GetComponent<RectTransform>().sizeDelta.x;
        this.scl_items.horizontalNormalizedPosition = offsetIndex / 2 * (itemSpace / (contentWidth - sclWidth - itemSpace));
        yield break;
    }

    /// <summary>
    /// Replaces the character clone under zuoqipos with a fresh one and starts the mount-up
    /// coroutine for the selected mount. DestroyImmediate removes the old clone at once, so only
    /// one model sits under zuoqipos when the new one is made.
    /// </summary>
    private void ShowRoleModel()
    {
        RoleData roleData = GameGlobal.Data.CurrentSession.roleData;
        List<ClothesNode> openClothesByGoodsData = GameGlobal.GetOpenClothesByGoodsData(GameGlobal.Data.roleData.DressList, GameGlobal.Data.roleData.DressShowList);
        if (this.oldRole == null)
        {
            GameObject gameObjByWorldPlayer = NKRolesSpore.Instance.OnClone3DLeaderPlayer(this.zuoqipos.transform, 180f, 180f, false);
            this.oldRole = gameObjByWorldPlayer;
        }
        else
        {
            UnityEngine.Object.DestroyImmediate(this.oldRole);
            GameObject gameObjByWorldPlayer2 = NKRolesSpore.Instance.OnClone3DLeaderPlayer(this.zuoqipos.transform, 180f, 180f, false);
            this.oldRole = gameObjByWorldPlayer2;
        }
        if (this.oldRole != null)
        {
            RoleInfo playerSelf = WorldSystem.Instance.PlayerSelf;
            // PlayerSelf must be non-null with a non-empty ActionList, since its last entry is
            // looked up.
            ActionNode actionXmlNodeByID = DataTableManager.Get<ConfigAction>().GetActionXmlNodeByID(playerSelf.ActionList[playerSelf.ActionList.Count - 1]);
            // MountModel must contain an underscore followed by digits and then a dot; for
            // example, "m_12.prefab" yields 12. Otherwise the index or int.Parse throws.
            TeldeRia.Common.Enum.Animation_Type mountActionWithRoleId = GameGlobal.GetMountActionWithRoleId(0, true, int.Parse(this.currentHouse.MountModel.Split(new char[]
            {
                    '_'
            })[1].Split(new char[]
            {
                '.'
            })[0]));
            string text = this.GetOccPre();
            if (text == "DV_Stand")
            {
                text = this.GetRideAnimName(playerSelf);
            }
            ActorAnimatorController actorAnimatorController = ActorAnimatorController.Get(this.oldRole);
            if (actorAnimatorController != null)
            {
                actorAnimatorController.SetRide(text, true);
                // Clears any rotation left by dragging and starts the clone at zero scale before
                // LeaderShangMa runs. The coroutine is started on WorldSystem, so its lifetime is
                // tied to that object, not to this view.
                this.oldRole.transform.localRotation = Quaternion.identity;
                this.oldRole.transform.localScale = Vector3.zero;
                WorldSystem.Instance.StartCoroutine(GlobalMethod.LeaderShangMa(GameGlobal.Data.roleData.RoleID, this.currentHouse, true, this.oldRole, true));
            }
            else
            {
                // Without an ActorAnimatorController, the plain Animator plays the stand
                // animation, and the clone is dismounted before the selected mount is put on.
                Animator roleAnimator = this.oldRole.GetComponent<Animator>();
                roleAnimator.Play(text);
                this.oldRole.transform.localRotation = Quaternion.identity;
                this.oldRole.transform.localScale = Vector3.zero;
                GlobalMethod.LeaderXiama(GameGlobal.Data.RoleID, false, this.oldRole);
                WorldSystem.Instance.StartCoroutine(GlobalMethod.LeaderShangMa(GameGlobal.Data.roleData.RoleID, this.currentHouse, true, this.oldRole, true));
            }
        }
    }

    /// <summary>
    /// Builds the stand animation name from the mount's StandAni with a prefix per occupation 0 to
    /// 3; occupation 2 with StandAni "Ride" gives "GS_Ride". Any other occupation gives an empty
    /// string.
    /// </summary>
    private string GetOccPre()
    {
        string standAni = GlobalMethod.GetHouseDataByID(this.currentHouse.ID).StandAni;
        int occupation = GameGlobal.Data.roleData.Occupation;
        if (occupation == 0)
        {
            return "ZS_" + standAni;
        }
        if (occupation == 1)
        {
            return "FS_" + standAni;
        }
        if (occupation == 2)
        {
            return "GS_" + standAni;
        }
        if (occupation != 3)
        {
            return string.Empty;
        }
        return "ZL_" + standAni;
    }

    /// <summary>
    /// Sex values 0 and 1 map occupations 0 to 3 to the same "_Stand_A1" names; any other sex or
    /// occupation gives null.
    /// </summary>
    private string GetRideAnimName(RoleInfo roleinfo)
    {
        int roleSex = roleinfo.RoleData.RoleSex;
        int occupation = roleinfo.RoleData.Occupation;
        if (roleSex == 0)
        {
            if (occupation == 0)
            {
                return "ZS_Stand_A1";
            }
            if (occupation == 1)
            {
                return "FS_Stand_A1";
            }
            if (occupation == 2)
            {
                return "GS_Stand_A1";
            }
            if (occupation == 3)
            {
                return "ZL_Stand_A1";
            }
        }
        if (roleSex == 1)
        {
            if (occupation == 0)
            {
                return "ZS_Stand_A1";
            }
            if (occupation == 1)
            {
                return "FS_Stand_A1";
            }
            if (occupation == 2)
            {
                return "GS_Stand_A1";
            }
            if (occupation == 3)
            {
                return "ZL_Stand_A1";
            }
        }
        return null;
    }

    /// <summary>
    /// Shows the left arrow only after the list is scrolled past the start, and the right arrow
    /// only before the end, with a 0.01 tolerance on each side.
    /// </summary>
    private void Update()
    {
        this.left.gameObject.SetActive(this.scl_items.horizontalNormalizedPosition > 0.01f);
        this.right.gameObject.SetActive(this.scl_items.horizontalNormalizedPosition < 0.99f);
    }

    /// <summary>
    /// Grays the selected item's icon and shows its lock image when isshow is true, and clears both
    /// otherwise. currentGameobject must already be set by a click.
    /// </summary>
    public void RefLock(bool isshow = false)
    {
        if (isshow)
        {
            this.currentGameobject.transform.Find("icon").GetComponent<Image>().SetGray(true);
            this.currentGameobject.transform.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            this.currentGameobject.transform.Find("icon").GetComponent<Image>().SetGray(false);
            this.currentGameobject.transform.Find("Image").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses the panel from md. No data or type -1 shows the locked panel, and 999 the unlocked
    /// one. Types 3, 7 and 30 are compared with the type of the last Unlock entry: equal shows the
    /// unlocked panel, different shows the timed panel offering that last option. Both start the
    /// countdown. Example: Unlock "7:500:2|30:500:5" with type 7 shows the timed panel offering 30.
    /// Other types keep the current panel.
    /// </summary>
    public void ResInfo(HouseData hd, MountData md)
    {
        if (md == null)
        {
            this.RefWeijiesuo(hd, md);
        }
        else
        {
            switch (md.unlockType)
            {
                case -1:
                    if (this.timer != null)
                    {
                        this.timer.Dispose();
                    }
                    this.RefWeijiesuo(hd, md);
                    break;
                case 3:
                case 7:
                case 30:
                    {
                        string[] unlockEntries = hd.Unlock.Split(new char[]
                        {
                            '|'
                        });
                        if (unlockEntries.Length == 0)
                        {
                            return;
                        }
                        int lastUnlockType = int.Parse(unlockEntries[unlockEntries.Length - 1].Split(new char[]
                        {
                            ':'
                        })[0]);
                        if (lastUnlockType == md.unlockType)
                        {
                            this.RefYongjiuweiyongjiu(hd, md);
                        }
                        else
                        {
                            this.RefWeiyongjiu(hd, md);
                        }
                        this.AsyncChangeDesc(md);
                        break;
                    }
                case 999:
                    if (this.timer != null)
                    {
                        this.timer.Dispose();
                    }
                    this.RefYongjiuweiyongjiu(hd, md);
                    break;
            }
        }
        // For any positive type, shows either the default marker or the button that makes this
        // mount the default.
        if (md != null && md.unlockType > 0)
        {
            if (md.DbID == HouseView.getDefaultDbib())
            {
                this.obj_default.SetActive(true);
                this.btn_setDefault.gameObject.SetActive(false);
            }
            else
            {
                this.obj_default.SetActive(false);
                this.btn_setDefault.gameObject.SetActive(true);
                // Drops the handler of the previously shown mount before binding this mount's
                // DbID, captured in temp.
                this.btn_setDefault.onClick.RemoveAllListeners();
                int temp = md.DbID;
                this.btn_setDefault.onClick.AddListener(delegate ()
                {
                    HouseView.setDefaultDbid(temp);
                    this.obj_default.SetActive(true);
                    this.btn_setDefault.gameObject.SetActive(false);
                    HintMsgView.Hint(GameGlobal.GetLang("设置默认坐骑成功"));
                });
            }
        }
        else
        {
            this.obj_default.SetActive(false);
            this.btn_setDefault.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the name, colored by Quality 0 to 4, plus the two unsaddle rates and the speed bonus,
    /// each followed by a percent sign. A Quality outside that range leaves the color string empty.
    /// </summary>
    public void RefMiaoshu(HouseData hd)
    {
        string qualityColor = string.Empty;
        switch (hd.Quality)
        {
            case 0:
                qualityColor = "E8DF91FF";
                break;
            case 1:
                qualityColor = "71D3AAFF";
                break;
            case 2:
                qualityColor = "65C2E9FF";
                break;
            case 3:
                qualityColor = "F77676FF";
                break;
            case 4:
                qualityColor = "B47BF4FF";
                break;
        }
        this.zjname.text = string.Format("<color=#{0}>{1}</color>", qualityColor, GameGlobal.GetLang(hd.Name));
        this.shoujiText.text = string.Concat(new object[]
        {
                GameGlobal.GetLang("受怪物攻击落马率:"),
                hd.MUnsaddleRate,
                "%"
        });
        this.shoujiTextRen.text = string.Concat(new object[]
        {
                GameGlobal.GetLang("受玩家攻击落马率:"),
                hd.PUnsaddleRate,
                "%"
        });
        this.yidongText.text = string.Concat(new object[]
        {
                GameGlobal.GetLang("移动速度增加:"),
                hd.Speed,
                "%"
        });
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children keep their indexes while this
    /// loop walks them.
    /// </summary>
    private void ClearToggle()
    {
        if (this.toggle.transform.childCount > 0)
        {
            for (int i = 0; i < this.toggle.transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(this.toggle.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Shows the unlocked panel alone. Type 999 hides the countdown label; other types show it,
    /// with a description holding the day count. The ride label depends on whether md is the ridden
    /// mount.
    /// </summary>
    public void RefYongjiuweiyongjiu(HouseData hd, MountData md)
    {
        this.weijiesuo.gameObject.SetActive(false);
        this.weiyongjiu.gameObject.SetActive(false);
        this.yongjiujiesuo.gameObject.SetActive(false);
        this.yongjiujiesuowuyongjiu.gameObject.SetActive(true);
        this.ClearToggle();
        this.RefMiaoshu(hd);
        if (md.unlockType == 999)
        {
            this.txt_des.text = GameGlobal.GetLang("已解锁永久坐骑");
            this.yongjiujiesuowuyongjiutime.gameObject.SetActive(false);
        }
        else
        {
            this.txt_des.text = string.Format(GameGlobal.GetLang("已解锁{0}日坐骑"), md.unlockType);
            this.yongjiujiesuowuyongjiutime.gameObject.SetActive(true);
        }
        if (GameGlobal.Data.roleData.HorseDbID != md.DbID)
        {
            this.yongjiujiesuowuyongjiuqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("骑乘");
        }
        else
        {
            this.yongjiujiesuowuyongjiuqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("卸下");
        }
    }

    /// <summary>
    /// Returns the unlock type of the chosen option and its goods ID through goodsid. It matches
    /// each active toggle's name, set in RefWeijiesuo, against the first field of every entry. With
    /// no match, for example when the timed panel has cleared the toggles, it uses the last entry.
    /// Example: toggle "30" on with "7:500:2|30:500:5" returns 30 with goods 500.
    /// </summary>
    private int GetUnlockType(out int goodsid)
    {
        string[] unlockEntries = this.currentHouse.Unlock.Split(new char[]
        {
                '|'
        });
        if (unlockEntries.Length == 0)
        {
            goodsid = -1;
            return -1;
        }
        IEnumerable<Toggle> enumerable = this.toggle.GetComponent<ToggleGroup>().ActiveToggles();
        foreach (Toggle toggle in enumerable)
        {
            for (int i = 0; i < unlockEntries.Length; i++)
            {
                if (toggle.name == unlockEntries[i].Split(new char[]
                {
                    ':'
                })[0])
                {
                    goodsid = int.Parse(unlockEntries[i].Split(new char[]
                    {
                        ':'
                    })[1]);
                    return int.Parse(toggle.name);
                }
            }
        }
        goodsid = int.Parse(unlockEntries[unlockEntries.Length - 1].Split(new char[]
        {
                ':'
        })[1]);
        return int.Parse(unlockEntries[unlockEntries.Length - 1].Split(new char[]
        {
                ':'
        })[0]);
    }

    /// <summary>
    /// Refreshes the locked panel's cost when matId is the goods in costStr1. If the bag total is
    /// below the count, the count turns red and the button opens the acquisition guide; otherwise
    /// the button unlocks. Example: "7:500:2" with 1 in the bag shows 1/2 in red.
    /// </summary>
    private void setCost1(int matId)
    {
        if (this.costStr1 == string.Empty)
        {
            return;
        }
        string[] costFields = this.costStr1.Split(new char[]
        {
                ':'
        });
        if (matId != int.Parse(costFields[1]))
        {
            return;
        }
        this.weijiesuodaoju1.text = GlobalMethod.GetGoodsNameByID(int.Parse(costFields[1]), false);
        int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(int.Parse(costFields[1]));
        int needCount = int.Parse(costFields[2]);
        if (totalGoodsCountByID < needCount)
        {
            this.weijiesuoBtnText.text = GameGlobal.GetLang("获取途径");
            this.weijiesuodaoju1count.text = string.Format("<color=#F77676FF>{0}</color>/{1}", totalGoodsCountByID, needCount);
            this.weijiesuojiesuo.onClick.RemoveAllListeners();
            this.weijiesuojiesuo.onClick.AddListener(new UnityAction(this.btnHuoquCallback));
        }
        else
        {
            this.weijiesuoBtnText.text = GameGlobal.GetLang("解锁");
            this.weijiesuodaoju1count.text = string.Format("{0}/{1}", totalGoodsCountByID, needCount);
            this.weijiesuojiesuo.onClick.RemoveAllListeners();
            this.weijiesuojiesuo.onClick.AddListener(new UnityAction(this.btnJiesuoCallback));
        }
    }

    /// <summary>
    /// Shows the locked panel and builds one toggle per unlock entry in the shared ToggleGroup.
    /// Turning a toggle on stores its entry in costStr1 and refreshes the cost.
    /// </summary>
    public void RefWeijiesuo(HouseData hd, MountData md)
    {
        this.weijiesuo.gameObject.SetActive(true);
        this.weiyongjiu.gameObject.SetActive(false);
        this.yongjiujiesuo.gameObject.SetActive(false);
        this.yongjiujiesuowuyongjiu.gameObject.SetActive(false);
        this.ClearToggle();
        this.type = -10;
        this.RefMiaoshu(hd);
        string[] unlockEntries = hd.Unlock.Split(new char[]
        {
                '|'
        });
        for (int i = 0; i < unlockEntries.Length; i++)
        {
            GameObject gameObject = UIManager.Instance.LoadUiGameObject("View/ToggleItemCommon", null, false);
            gameObject.transform.SetParent(this.toggle.transform);
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.one;
            Text toggleLabel = gameObject.transform.Find("Text").GetComponent<Text>();
            Toggle entryToggle = gameObject.GetComponent<Toggle>();
            entryToggle.group = this.toggle.GetComponent<ToggleGroup>();
            // Copied per iteration so each listener keeps its own entry.
            string costStr1Temp = unlockEntries[i];
            entryToggle.onValueChanged.AddListener(delegate (bool b)
            {
                if (b)
                {
                    this.costStr1 = costStr1Temp;
                    this.setCost1(int.Parse(costStr1Temp.Split(new char[]
                    {
                            ':'
                    })[1]));
                    GlobalMethod.PlayUISound("ui_6", "ui");
                }
            });
            // Checked in this order because an entry starting with "30" also starts with "3".
            // Anything that starts with none of 7, 30 or 3 is named and labelled as the 999
            // option.
            if (unlockEntries[i].StartsWith("7"))
            {
                gameObject.name = "7";
                toggleLabel.text = GameGlobal.GetLang("限时7日");
            }
            else if (unlockEntries[i].StartsWith("30"))
            {
                gameObject.name = "30";
                toggleLabel.text = GameGlobal.GetLang("限时30日");
            }
            else if (unlockEntries[i].StartsWith("3"))
            {
                gameObject.name = "3";
                toggleLabel.text = GameGlobal.GetLang("限时3日");
            }
            else
            {
                gameObject.name = "999";
                toggleLabel.text = GameGlobal.GetLang("永久解锁");
            }
            if (i == 0)
            {
                // Setting false first makes the change to true fire onValueChanged even if the
                // prefab starts on, so the first entry's cost is always shown.
                entryToggle.isOn = false;
                entryToggle.isOn = true;
            }
            else
            {
                entryToggle.isOn = false;
            }
        }
    }

    /// <summary>
    /// Replaces any running countdown with a new one-second timer for the selected mount, after
    /// requesting a time sync. A negative unlockTime or unlockType starts no timer.
    /// </summary>
    private void AsyncChangeDesc(MountData md)
    {
        if (this.timer != null)
        {
            this.timer.Dispose();
        }
        if (md.unlockTime < 0L || md.unlockType < 0)
        {
            return;
        }
        GameNetworkManager.SpriteGetSYNCTime();
        this.timer = new NKTimer("HouseView");
        this.timer.Interval = TimeSpan.FromSeconds(1.0);
        this.timer.Tick = new DispatcherTimerEventHandler(this.RefreshTaskLeftTimer);
        this.timer.Start();
    }

    /// <summary>
    /// Each tick requests a time sync and recomputes the remaining time of whichever mount is
    /// selected at that moment. Times are milliseconds, multiplied by 10000 to get DateTime ticks.
    /// Missing data stops the timer and clears both labels; expiry stops it and shows the locked
    /// panel.
    /// </summary>
    public void RefreshTaskLeftTimer(object o, object e)
    {
        GameNetworkManager.SpriteGetSYNCTime();
        MountData mountData = this.GetMountData(this.currentHouse.ID);
        if (mountData == null)
        {
            this.timer.Dispose();
            this.weiyongjiutime.text = string.Empty;
            this.yongjiujiesuowuyongjiutime.text = string.Empty;
            return;
        }
        long expireTime = 0L;
        DateTime dateTime = new DateTime(mountData.unlockTime * 10000L);
        expireTime = mountData.unlockTime + mountData.effTime;
        DateTime correctLocalDateTime = PlayerInfo.onDoubleTime;
        long nowMs = correctLocalDateTime.Ticks / 10000L;
        long remainMs = expireTime - nowMs;
        if (remainMs <= 0L)
        {
            this.timer.Dispose();
            this.RefWeijiesuo(this.currentHouse, mountData);
            return;
        }
        DateTime remainTime = new DateTime(remainMs * 10000L);
        // Whole days; the hour, minute and second come from the time of day of the remaining span.
        // Example: 90,061,000 ms gives 1 day and 01:01:01.
        int daysLeft = (int)(remainMs / 1000L / 24L / 3600L);
        int hour = remainTime.Hour;
        int minute = remainTime.Minute;
        int second = remainTime.Second;
        string countdownText = string.Empty;
        string dayText;
        if (daysLeft < 10)
        {
            dayText = "0" + daysLeft.ToString();
        }
        else
        {
            dayText = daysLeft.ToString();
        }
        string hourText;
        if (hour < 10)
        {
            hourText = "0" + hour.ToString();
        }
        else
        {
            hourText = hour.ToString();
        }
        string minuteText;
        if (minute < 10)
        {
            minuteText = "0" + minute.ToString();
        }
        else
        {
            minuteText = minute.ToString();
        }
        string secondText;
        if (second < 10)
        {
            secondText = "0" + second.ToString();
        }
        else
        {
            secondText = second.ToString();
        }
        countdownText = string.Format("{0}:{1}:{2}", hourText, minuteText, secondText);
        // The day count is prefixed only when at least one whole day remains.
        if (daysLeft > 0)
        {
            countdownText = GameGlobal.GetLang("剩余:") + daysLeft + string.Format(GameGlobal.GetLang("天{0}"), countdownText);
        }
        else
        {
            countdownText = string.Format(GameGlobal.GetLang("剩余:{0}"), countdownText);
        }
        // Only the timed types 3, 7 and 30 show the countdown text.
        if (mountData.unlockType == 7 || mountData.unlockType == 3 || mountData.unlockType == 30)
        {
            this.yongjiujiesuowuyongjiutime.text = countdownText;
            this.weiyongjiutime.text = countdownText;
        }
        else
        {
            this.yongjiujiesuowuyongjiutime.text = string.Empty;
            this.weiyongjiutime.text = string.Empty;
        }
    }

    /// <summary>
    /// Works like setCost1, but for the timed panel and costStr2. The goods name is set in
    /// RefWeiyongjiu, and the button rebound is weiyongjiuhuoqu.
    /// </summary>
    private void setCost2(int matId)
    {
        if (this.costStr2 == string.Empty)
        {
            return;
        }
        string[] costFields = this.costStr2.Split(new char[]
        {
                ':'
        });
        if (matId != int.Parse(costFields[1]))
        {
            return;
        }
        int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(matId);
        int needCount = int.Parse(costFields[2]);
        if (totalGoodsCountByID < needCount)
        {
            this.weiyongjiuhuoquBtnText.text = GameGlobal.GetLang("获取途径");
            this.weiyongjiudaoju1count.text = string.Format("<color=#F77676FF>{0}</color>/{1}", totalGoodsCountByID, needCount);
            this.weiyongjiuhuoqu.onClick.RemoveAllListeners();
            this.weiyongjiuhuoqu.onClick.AddListener(new UnityAction(this.btnHuoquCallback));
        }
        else
        {
            this.weiyongjiuhuoquBtnText.text = GameGlobal.GetLang("解锁");
            this.weiyongjiudaoju1count.text = string.Format("{0}/{1}", totalGoodsCountByID, needCount);
            this.weiyongjiuhuoqu.onClick.RemoveAllListeners();
            this.weiyongjiuhuoqu.onClick.AddListener(new UnityAction(this.btnJiesuoCallback));
        }
    }

    /// <summary>
    /// Shows the timed panel with the last Unlock entry as the offer: a title with its day count,
    /// or the permanent label for 999, plus its goods name and its cost through setCost2.
    /// </summary>
    public void RefWeiyongjiu(HouseData hd, MountData md)
    {
        this.weijiesuo.gameObject.SetActive(false);
        this.weiyongjiu.gameObject.SetActive(true);
        this.yongjiujiesuo.gameObject.SetActive(false);
        this.yongjiujiesuowuyongjiu.gameObject.SetActive(false);
        this.ClearToggle();
        this.RefMiaoshu(hd);
        string[] unlockEntries = hd.Unlock.Split(new char[]
        {
                '|'
        });
        if (unlockEntries.Length == 0)
        {
            return;
        }
        // Kept in costStr2 so later goods changes can refresh this panel's count and button.
        this.costStr2 = unlockEntries[unlockEntries.Length - 1];
        int lastUnlockType = int.Parse(this.costStr2.Split(new char[]
        {
                ':'
        })[0]);
        if (lastUnlockType != 999)
        {
            this.txt_title.text = string.Format(GameGlobal.GetLang("{0}日解锁"), lastUnlockType);
        }
        else
        {
            this.txt_title.text = GameGlobal.GetLang("永久解锁");
        }
        this.weiyongjiudaoju1.text = GlobalMethod.GetGoodsNameByID(int.Parse(this.costStr2.Split(new char[]
        {
                ':'
        })[1]), false);
        this.setCost2(int.Parse(this.costStr2.Split(new char[]
        {
                ':'
        })[1]));
        if (GameGlobal.Data.roleData.HorseDbID != md.DbID)
        {
            this.weiyongjiuqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("骑乘");
        }
        else
        {
            this.weiyongjiuqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("卸下");
        }
    }

    /// <summary>
    /// Shows the yongjiujiesuo panel alone, with the ride label for md.
    /// </summary>
    public void RefYongjiu(HouseData hd, MountData md)
    {
        this.weijiesuo.gameObject.SetActive(false);
        this.weiyongjiu.gameObject.SetActive(false);
        this.yongjiujiesuo.gameObject.SetActive(true);
        this.yongjiujiesuowuyongjiu.gameObject.SetActive(false);
        this.ClearToggle();
        this.RefMiaoshu(hd);
        if (GameGlobal.Data.roleData.HorseDbID != md.DbID)
        {
            this.yongjiujiesuoqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("骑乘");
        }
        else
        {
            this.yongjiujiesuoqicheng.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("卸下");
        }
    }

    /// <summary>
    /// Close handler given to the coin banner in Awake. It clears the selected name and stops the
    /// countdown before popping the view.
    /// </summary>
    public void BtnCloseCallBack()
    {
        this.currentItemName = string.Empty;
        if (this.timer != null)
        {
            this.timer.Dispose();
        }
        UISystem.Pop(UIType.HouseView, true);
    }

    /// <summary>
    /// Silences the automatic first selection, requests the mount list whose reply builds the list,
    /// and reads the goods ID to preselect. context.ViewType.Data must be a boxed int.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        HouseView.PlayHouseSound = false;
        GameNetworkManager.SpriteGetRoleMount(0);
        this.materialGoodsId = (int)context.ViewType.Data;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        GameActivityTipsManager.OnChangeItemCountValue(5600, 0);
    }

    /// <summary>
    /// A value type, so entries read from the lists are copies; m_Go is set only on those copies
    /// during ReadXml.
    /// </summary>
    private struct HorseSimpleData
    {
        public int ID;

        public int Quality;

        public int IsGot;

        public GameObject m_Go;
    }
}

/*
 * Owns the client side of the game world as one lazily created MonoBehaviour singleton. It holds
 * the role, NPC and pet managers, all bound to one shared SceneContextInfo, along with the
 * player's own role and pet. It also handles target selection, scene loading and teardown,
 * per-tick character updates, auto-fight, auto-drink and route finding across maps. A map change
 * runs as a coroutine chain: LoadScene waits for enableMutiChangeMap, LoadSceneP clears the old
 * scene and unloads bundles, LoadEmptyScene downloads the map resources, InitSceneRes loads the
 * config, settings and scene bundles, and LoadSceneFinish switches the Unity scene. Tick is
 * throttled to 40 ms and creates the player through LoadRole once a load has finished, before
 * updating characters and automatic combat. Flags such as _isSceneLoading, enableChangeMap,
 * enableMutiChangeMap and IsWaitRoomServerConnect are shared between these steps, so the order in
 * which they are set matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Client.Entity;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Goods;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Network;
using TeldeRia.ClientConcurrent;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Gameplay.Camera;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Client.Scene
{
    /// <summary>
    /// Unity adds this component to a GameObject that Instance builds itself. The private
    /// constructor therefore runs only through AddComponent, and the field initializers and manager
    /// wiring happen once per component.
    /// </summary>
    public class WorldSystem : MonoBehaviour
    {
        /// <summary>
        /// Backing store for Instance. It is null until the first access; after that, Start keeps
        /// its GameObject alive across scene loads.
        /// </summary>
        private static WorldSystem instance_;

        public bool PowerSavingMode;

        /// <summary>
        /// Seconds that isTransformation stays true after being set true. Update clears it once
        /// Time.time passes the stamp plus this value: set at 10.0 s, it is cleared on the first
        /// Update after 13.5 s.
        /// </summary>
        private float IsTransformation_cd_time = 3.5f;
        private bool _isTransformation;

        /// <summary>
        /// Time.time captured by IsTransformation_reset_cd; it only means something while
        /// begineTransformation_cd is true.
        /// </summary>
        private float IsTransformation_cd_currenttime;
        private bool begineTransformation_cd;

        /// <summary>
        /// Setting true restarts the 3.5 s countdown. Setting false leaves begineTransformation_cd
        /// untouched, so a countdown already running still fires later and writes false again.
        /// </summary>
        public bool isTransformation
        {
            get
            {
                return _isTransformation;
            }
            set
            {
                if (value)
                {
                    IsTransformation_reset_cd();
                }
                _isTransformation = value;
            }
        }

        /// <summary>
        /// Arms the countdown that Update checks every frame.
        /// </summary>
        void IsTransformation_reset_cd()
        {
            begineTransformation_cd = true;
            IsTransformation_cd_currenttime = Time.time;
        }

        /// <summary>
        /// Map code of the scene being built. LoadSceneP sets it before any resource stage, and
        /// InitSceneRes, InitTeleports and InitNPCs all read it, so it must not change in the
        /// middle of a load.
        /// </summary>
        private int sceneID_;
        /// <summary>
        /// Only honoured inside the editor; see IsUsedLocalConfig.
        /// </summary>
        private bool m_IsUsedLocalConfig;

        public bool EnableFullView = true;
 
        private bool _isUsedNewConfigLoad;

        /// <summary>
        /// Characters passed to SelectTargetCharInfo. ClearTargetCharInfo empties it, and
        /// ChangeTargetCharInfo skips every character it holds.
        /// </summary>
        private List<NKCharacterInfo> SelectedList = new List<NKCharacterInfo>();
        /// <summary>
        /// Objects registered by AddGameObje under a key chosen by the caller, and released by
        /// DelGameObje.
        /// </summary>
        private Dictionary<int, GameObject> EffectGameObjects = new Dictionary<int, GameObject>();

        private bool isSkillTest_;

        /// <summary>
        /// Loading progress from 0 to 1. ShowLoading, InitSceneRes, Update and LoadSceneFinish
        /// write it; it is read through LoadPercent.
        /// </summary>
        private float loadPercent_;
        /// <summary>
        /// True from LoadSceneP until LoadSceneFinish completes the scene switch. LoadSceneP
        /// refuses a second load while it is set.
        /// </summary>
        public bool _isSceneLoading; //是否地图载入中
        private bool sceneLoadCompleted_;

        private string statusMessage_ = string.Empty;

        /// <summary>
        /// Download handles for the loading stages. While wwwSceneAB_ is non-null, Update maps its
        /// progress into the upper half of loadPercent_.
        /// </summary>
        private WWW wwwGameResAB_;
        private WWW wwwIsolateResAB_;
        private WWW wwwSceneConfigAB_;
        private WWW wwwMapSettingsAB_;
        private WWW wwwSceneAB_;

        /// <summary>
        /// Bundle request picked up from NKAssetBundleLoadMgr while InitSceneRes waits, so that
        /// Update can show its progress. It is reset to null when the wait ends.
        /// </summary>
        private AssetBundleCreateRequest SceneABbundleReq;
        private string LastSceneABpath;
        /// <summary>
        /// Set by OnLevelCallback; InitSceneRes polls it each frame to learn that the scene bundle
        /// has arrived.
        /// </summary>
        private bool SceneABLoadDone;

        /// <summary>
        /// Callback the caller passed to LoadSceneP; LoadSceneFinish invokes it once the scene is
        /// active.
        /// </summary>
        private Action loadSceneCompleted_;
        /// <summary>
        /// The current target. SelectTargetCharInfo sets it; ClearTargetCharInfo, ClearScene and
        /// the range and death checks in Tick clear it.
        /// </summary>
        private NKCharacterInfo m_TragetCharInfo;
        /// <summary>
        /// Category last pushed by useSkill. kNone means no skill is in flight, so the next request
        /// is taken as it is. ResetAutofightState puts it back to kNone.
        /// </summary>
        private SkillCategory currentUseSkillCategory;

        public bool CtoSStartPlayGameIng = false;
        
        /// <summary>
        /// Raised by updateAutoFightDeco with the new auto-fight state.
        /// </summary>
        public delegate void OnAutoFightEvent(bool result);
        public OnAutoFightEvent AutoFightEvent;
        /// <summary>
        /// Multiplier for the wait between server monster searches: AutoFightWithMonsters waits
        /// findTargetInterval * 5 seconds, so 1 gives 5000 ms and 3 gives 15000 ms.
        /// serverFindMonster raises it when the reply points at the player's own spot, and resets
        /// it to 1 otherwise.
        /// </summary>
        private int findTargetInterval = 1;
        private int autoFightTargetID = -1;
        private int attackingSelfTargetID = -1;
        /// <summary>
        /// Monster count last reported by the server. It is int.MaxValue until a reply arrives, and
        /// again after resetAutoFightState.
        /// </summary>
        private int currentMapMonsterNums = int.MaxValue;
        /// <summary>
        /// Gate for LoadSceneIEnumerator. ClearScene sets it false and LoadSceneFinish sets it
        /// true, so a queued load waits until the previous scene switch has finished.
        /// </summary>
        public  bool enableMutiChangeMap = true;
        /// <summary>
        /// Number of NPC entries read from npcs.xml by InitNPCs.
        /// </summary>
        public int LoadNpcCount = 0;

        /// <summary>
        /// Progress callback handed to the resource downloader in LoadEmptyScene.
        /// </summary>
        public static Action<int, int> dyLoadUpdateCallback;

        public bool hebingTex;

        long LastAutoUseSkillManagerTick = 100;

        /// <summary>
        /// Hint flags cleared by resetAutoFightState when auto-fight starts.
        /// </summary>
        private bool isHintNoMagic;
        private bool isHintGoHome;
        /// <summary>
        /// Local time in ms of the last server monster search; it is compared against
        /// findTargetInterval.
        /// </summary>
        private long lastFindTargetTime;

        /// <summary>
        /// False from ClearScene until LoadSceneFinish. While it is false, serverFindMonster and
        /// serverFindPetMonster drop server replies, so no movement is issued into a scene being
        /// torn down.
        /// </summary>
        private bool enableChangeMap;

        /// <summary>
        /// True means the next checkAutoDrinkState call opens a new timing window by stamping
        /// autoDrinkCheckTicks.
        /// </summary>
        private bool bAutoDrinkState = true;

        /// <summary>
        /// Reserve potion ids, filled lazily from system parameters by initAutoFightGoodsList.
        /// </summary>
        private int[] lifeGoodsID;
        private int[] magicGoodsID;

        /// <summary>
        /// Potion ids copied from the role's settings at the start of each AutoDrinkOptions run; 0
        /// means none is configured.
        /// </summary>
        private int autoDrinkAddLifeVGoodsID;
        private int autoDrinkAddMagicVGoodsID;

        /// <summary>
        /// Seconds accumulated by resumeAutoFight in 0.2 s steps. It is reset to 0 whenever that
        /// coroutine ends or is cancelled.
        /// </summary>
        private float breakAutoFightTicks;
        /// <summary>
        /// Local time in ms when the current auto-drink window opened.
        /// </summary>
        private long autoDrinkCheckTicks;

        private float seed;
        /// <summary>
        /// Reset to 0 at the start of InitSceneRes.
        /// </summary>
        private float sceneSeed;

        /// <summary>
        /// DateTime tick stamps that AutoBuyGoods compares to space out purchase requests.
        /// </summary>
        private long last_drink_hp;
        private long last_drink_mp;

        //世界BOSS活动的采集对象的位置和ID
        private int wbCaiJiObjID;
        /// <summary>
        /// Position and id of a gather target the player is walking to. SelectTargetCharInfo sets
        /// them; Update publishes the gather event on arrival and then resets them. A zero vector
        /// or an id of 0 means nothing is pending.
        /// </summary>
        private Vector3 wbCaiJiObjPos = Vector3.zero;

        //主城丹药活动
        private int MainCityLiBaoID = 0;
        /// <summary>
        /// Same arrival protocol as the world boss gather target, used for NPC type 2900.
        /// </summary>
        private Vector3 MainCityLiBaoPos = Vector3.zero;

        //副本宝箱
        private int FuBenBoxID = 0;
        /// <summary>
        /// Same arrival protocol, used for NPC type 1601.
        /// </summary>
        private Vector3 FuBenBoxPos = Vector3.zero;

        public bool bGameConfigCompleted = true;
        /// <summary>
        /// Time.time stamped at each stage of a scene load.
        /// </summary>
        private float _fLoadingMarkedTime;
        
        //新手教练大师示范
        public bool InBattleGuide;
        public int guideSkillID1;
        public int guideSkillID2;

        /// <summary>
        /// Cached result of the scene lookup in DataObjRoot.
        /// </summary>
        private GameObject _dataObjRoot;
        public const bool IsYunVaOverSea = true;  //是否是云娃海外版本

        /// <summary>
        /// Earliest Time.time at which the low-memory handler may unload assets again.
        /// </summary>
        private float nextFreeTime;

        /// <summary>
        /// Invoked at the end of loadFinishCallBack.
        /// </summary>
        public Action actionLoadConfigCompleted;

        /// <summary>
        /// Squared distance to an NPC target of type 101 at the previous logic tick; 0 means no
        /// sample yet. Tick drops the target only when this distance grows between two samples.
        /// SelectTargetCharInfo resets it so a new target starts fresh.
        /// </summary>
        private float lastSqrDistance;

        /// <summary>
        /// The field initializers have already built the three managers and the context; this
        /// constructor links them in both directions. RoleManager gets no context here, because
        /// CreateRole sets the context on each role instead.
        /// </summary>
        private WorldSystem()
        {
            m_SceneContext.NpcManager = m_NpcMgr;
            m_SceneContext.RoleManager = m_RoleMgr;
            m_SceneContext.RolePetManager = m_RolePetMgr;
            m_NpcMgr.SetSceneContext(m_SceneContext);
            m_RolePetMgr.SetSceneContext(m_SceneContext);
        }

        /// <summary>
        /// Builds a GameObject named WorldSystem and adds this component on first access. Unity's
        /// object API needs the main thread, so that first access must come from it.
        /// </summary>
        public static WorldSystem Instance
        {
            get
            {
                if (instance_ == null)
                {
                    GameObject go = new GameObject();
                    go.name = "WorldSystem";
                    go.SetActive(true); 
                    instance_ = go.AddComponent<WorldSystem>();
                }

                return instance_;
            }
        }
      
        public int SceneID
        {
            get { return sceneID_; }
            set { sceneID_ = value; }
        }
        

        /// <summary>
        /// Outside the editor this is always false, whatever value was stored.
        /// </summary>
        public bool IsUsedLocalConfig
        {
            get { return (Application.isEditor && m_IsUsedLocalConfig); }
            set { m_IsUsedLocalConfig = value; }
        }

        /// <summary>
        /// Outside the editor this is always true; only the editor can switch it off.
        /// </summary>
        public bool isUsedNewConfigLoad
        {
            get { return (!Application.isEditor || _isUsedNewConfigLoad); }
            set
            {
                _isUsedNewConfigLoad = value;
            }
        }

        /// <summary>
        /// Picks the initial status text by GameGlobal.currentLanguage. A language not listed keeps
        /// the default text assigned first.
        /// </summary>
        private void Awake()
        {
            statusMessage_ = "正在初始化...";
            switch (GameGlobal.currentLanguage)
            {
                case "ChineseTraditional": statusMessage_ = "正在初始化..."; break;
                case "Thai": statusMessage_ = "กำลังกำหนดค่าเริ่มต้น..."; break;
                case "English": statusMessage_ = "Initializing..."; break;
                case "Korean": statusMessage_ = "초기화 중 ..."; break;
            }

        }

        public string StatusMessage
        {
            get { return statusMessage_; }
            set { statusMessage_ = value; }
        }

        public float LoadPercent
        {
            get { return loadPercent_; }
            set { loadPercent_ = value; }
        }

        public bool SceneLoadCompleted
        {
            get { return sceneLoadCompleted_; }
            set { sceneLoadCompleted_ = value; }
        }

        public NKCharacterInfo TragetCharInfo
        {
            get { return m_TragetCharInfo; }
            set { m_TragetCharInfo = value; }
        }

        /// <summary>
        /// Looks the object up by name once and caches it. If no object named DataObject exists
        /// yet, null is returned and the search repeats on the next access.
        /// </summary>
        public GameObject DataObjRoot
        {
            get
            {
                if (_dataObjRoot == null)
                {
                    _dataObjRoot = GameObject.Find("DataObject");
                }
                return _dataObjRoot;
            }
        }

        private void Start()
        {
            // Keeps this GameObject through the SceneManager.LoadSceneAsync call in
            // LoadSceneFinish; without it, the world state would be destroyed on every map change.
            DontDestroyOnLoad(this.gameObject);
            //处理手机闪退 低内存回收
            Application.lowMemory += () => 
            {
                if (Time.time > nextFreeTime)
                {
                    nextFreeTime = Time.time + 20;
                    Resources.UnloadUnusedAssets();
                    Debug.Log("freeMem");
                }
            };
        }

        /// <summary>
        /// Overwrites any object already stored under the key, without destroying the old one.
        /// </summary>
        public void AddGameObje(int auto, GameObject obj)
        {
            EffectGameObjects[auto] = obj;
        }

        public void DelGameObje(int autoId)
        {
            // The entry is removed before the object is recycled and destroyed. A destroyed object
            // compares equal to null in Unity, so a stale entry is simply dropped.
            if (EffectGameObjects.ContainsKey(autoId))
            {
                GameObject obj = EffectGameObjects[autoId];
                EffectGameObjects.Remove(autoId);
                if (null != obj)
                {
                    ResourceSystem.RecycleObject(obj);
                    Destroy(obj);
                }
            }
        }

        /// <summary>
        /// Builds the route-search entry for one map from its teleports.xml. A missing file still
        /// yields a MapTeleports with an empty list, so the map counts as one with no exits rather
        /// than an unknown map. Missing attributes read as -1.
        /// </summary>
        protected MapTeleports InitMapTeleports(int mapCode)
        {
            MapTeleports mapTeleports = new MapTeleports { MapID = mapCode, TeleportsList = new List<TeleportItem>() };

            string fileName = string.Format("teleports.xml");
            XElement mapSettingsXml = GameGlobal.GetGameMapSettingsXml(mapCode, fileName);
            if (null == mapSettingsXml)
            {
                return mapTeleports;
            }

            // Teleport elements are read from under a Teleports element; a null list leaves the
            // entry empty.
            List<XElement> teleportsList = GameGlobal.GetXElementList(GameGlobal.GetXElement(mapSettingsXml, "Teleports"),
                                                                "Teleport");
            if (null != teleportsList)
            {
                for (int i = 0; i < teleportsList.Count; ++i)
                {
                    XElement teleportItem = teleportsList[i];
                    TeleportItem tp = new TeleportItem
                    {
                        TeleportKey = GameGlobal.GetXElementAttributeInt(teleportItem, "Key", -1, false),
                        TeleportPos = new NKPoint(GameGlobal.GetXElementAttributeInt(teleportItem, "X", -1, false),
                                                GameGlobal.GetXElementAttributeInt(teleportItem, "Y", -1, false)),
                        ToMapID = GameGlobal.GetXElementAttributeInt(teleportItem, "To", -1, false),
                        ToMapPos = new NKPoint(
                            GameGlobal.GetXElementAttributeInt(teleportItem, "ToX", -1, false),
                            GameGlobal.GetXElementAttributeInt(teleportItem, "ToY", -1, false))
                    };
                    mapTeleports.TeleportsList.Add(tp);
                }
            }

            return mapTeleports;
        }

        public void LoadGameConfigAB(Action actionLoadConfigCompleted)
        {
           
        }

        /// <summary>
        /// Returns the smaller of 5 and the number of non-null attackable characters: 3 candidates
        /// give 3, and 8 give 5.
        /// </summary>
        private int GetMaxSelectTargetNum()
        {
            int maxTargetNum = 5;
            int aliveNum = 0;

            List<NKCharacterInfo> AllCanAttackCharInfo = GetAllCanAttackCharacterInfos();
            if (AllCanAttackCharInfo != null && AllCanAttackCharInfo.Count > 0)
            {
                foreach (NKCharacterInfo character in AllCanAttackCharInfo)
                {
                    if (null != character)
                    {
                        aliveNum ++;
                    }
                }
            }
            if (aliveNum < maxTargetNum)
            {
                maxTargetNum = aliveNum;
            }
            return maxTargetNum;
        }

        /// <summary>
        /// Makes traget the current target and announces it. Null targets and targets without a
        /// GameObj are ignored entirely, which lets callers pass a failed search straight through.
        /// Reselecting the character that is already the target skips the clear and the UI click
        /// events. The NPC-type actions for gather points and task monsters still run in that case.
        /// </summary>
        public void SelectTargetCharInfo(NKCharacterInfo traget, bool isManualSelect = false)
        {
            if (null != traget && null != traget.GameObj)
            {
                bool isLast = false;

                // isLast compares by Id, so a recreated entity with the same id counts as the same
                // target.
                if (m_TragetCharInfo != null && m_TragetCharInfo.Id == traget.Id)
                    isLast = true;

                // The add happens before ClearTargetCharInfo below, which empties the list.
                // Entries therefore stay only when the same target is selected again.
                SelectedList.Add(traget);

				//点到一个NPC上 把最近的怪物的闪白解除 支持不自动炸的情况的
                if(!isLast)
                   ClearTargetCharInfo();

                // Dead pets and NPCs are never made the target; a dead role still is.
                bool bSelTarget = true;
                

                if (null == traget)
                {
                    bSelTarget = false;
                }
                else if ((traget.IsPet || traget.IsNpc) && traget.IsDead())
                {
                        bSelTarget = false;
                }

                if (bSelTarget)
                {
                    m_TragetCharInfo = traget;

                    // Roles and pets give null here and take the else branch. Types 1, 101, 201,
                    // 301 and 2800 raise the click-monster UI event, and 401 and 2100 raise the
                    // click-boss event, each only for a new target. The other listed types start a
                    // gather or collect flow.
                    NpcInfo tagetNpcInfo = m_TragetCharInfo.CastNpcInfo();
                    if (tagetNpcInfo != null)
                    {
                        switch (tagetNpcInfo.NpcType)
                        {
                            case 1:
                            case 101:
                            case 201:
                            case 301:
                            case 2800:
                                if (!isLast)
                                {
                                    LogicEvnetSystem.Publish(LogicEventName.EvE_ClickMonster, LogicEventName.GROUP_UI, m_TragetCharInfo);
                                }
                                break;
                            case 401:
                            case 2100:
                                if (!isLast)
                                {
                                    LogicEvnetSystem.Publish(LogicEventName.EvE_ClickBoss, LogicEventName.GROUP_UI, m_TragetCharInfo);
                                }
                                break;
                            // Within distance 1 the gather request is published at once. Otherwise
                            // the player walks there with offset 1000. Update then publishes the
                            // request once the player is within AutoRoadOffset * 0.001 = 1 unit,
                            // and clears the stored position and id.
                            case 2200:
                            case 2500:
                                wbCaiJiObjPos = tagetNpcInfo.Pos;
                                wbCaiJiObjID = tagetNpcInfo.Id;
                                if (GameGlobal.GetTargetDistance((tagetNpcInfo.Pos), 1))
                                {
                                    LogicEvnetSystem.Publish("WorldBossCaiJi", "WorldBoss", tagetNpcInfo.Id);
                                }
                                else
                                {
                                    AutoFindRoad(GameGlobal.Data.roleData.MapCode, wbCaiJiObjPos, 1000, ExtActionTypes.EXTACTION_NONE);
                                }

                                break;
                            // Same walk-then-publish flow as above, tracked by FuBenBoxPos and
                            // FuBenBoxID.
                            case 1601://副本宝箱
                                FuBenBoxPos = tagetNpcInfo.Pos;
                                FuBenBoxID = tagetNpcInfo.Id;
                                if (GameGlobal.GetTargetDistance((tagetNpcInfo.Pos), 1))
                                {
                                    LogicEvnetSystem.Publish(LogicEventType.EVE_CaJiLiBao, tagetNpcInfo.Id);
                                }
                                else
                                {
                                    AutoFindRoad(GameGlobal.Data.roleData.MapCode, FuBenBoxPos, 1000, ExtActionTypes.EXTACTION_NONE);
                                }
                                break;
                            // Same flow, tracked by MainCityLiBaoPos and MainCityLiBaoID; it
                            // publishes the same event type as the chest.
                            case 2900://主城采集丹药
                                MainCityLiBaoPos = tagetNpcInfo.Pos;
                                MainCityLiBaoID = tagetNpcInfo.Id;
                                if (GameGlobal.GetTargetDistance((tagetNpcInfo.Pos), 1))
                                {
                                    LogicEvnetSystem.Publish(LogicEventType.EVE_CaJiLiBao, tagetNpcInfo.Id);
                                }
                                else {
                                    AutoFindRoad(GameGlobal.Data.roleData.MapCode, MainCityLiBaoPos, 1000, ExtActionTypes.EXTACTION_NONE);
                                }
                                break;
                            // Published on every selection of such a monster, including a repeat
                            // of the current target.
                            case 2300://可采集任务需要的怪物
                                LogicEvnetSystem.Publish("AutoCollectMonster", "TaskManager", tagetNpcInfo);                                    
                                break;
                        }
                    }
                    else if (!isLast)
                    {
                        // Non-NPC targets raise the pet event when they cast to a role pet, and
                        // the click-monster event otherwise, even when the target is a role.
                        var rolepet = m_TragetCharInfo.CastRolePetInfo();
                        if (null != rolepet)
                        {
                            LogicEvnetSystem.Publish(LogicEventName.Eve_ClickPet, LogicEventName.GROUP_UI, m_TragetCharInfo);
                        }
                        else
                        {
                            LogicEvnetSystem.Publish(LogicEventName.EvE_ClickMonster, LogicEventName.GROUP_UI, m_TragetCharInfo);
                        }
                    }
                }
                // Restarts the moving-away check in Tick for whatever is now targeted.
                lastSqrDistance = 0f;
            }
        }

        /// <summary>
        /// Picks a friendly role for a support skill. With deaduse, the nearest dead ally within
        /// range wins. Without it, the living ally with the lowest Hp / HpMAX wins; the ratio must
        /// be below 1, so allies at full health are never chosen (allies at 80% and 50% give the
        /// 50% one). Which roles count as allies depends first on the scene class and then on the
        /// PK mode. The chosen role is announced as a click event.
        /// </summary>
        public NKCharacterInfo FindTargetCharInfoBySkillType(GameObject obj, bool deaduse)
        {
            float minDistance = 999;
            float minLifeRatio = 1f;
            NKCharacterInfo targetInfo = null;

            SceneUIClasses sceneClass = GameGlobal.GetMapSceneUIClass(-1);
            //竞技场只限选择自己的队友
            if (sceneClass == SceneUIClasses.JingJiChang)
            {
                // In the arena only the player itself is returned, and the PK-mode search below is
                // skipped.
                targetInfo = Instance.PlayerSelf;
            }
            //目前世界BOOS和激情战场都是对战模式，如果其他模式不限制都会受到影响
            else if (sceneClass == SceneUIClasses.WorldBossMini || sceneClass == SceneUIClasses.AncientBattle)
            {
                // In these battle scenes, allies are roles on the player's BattleWhichSide, and
                // dead allies must be within 30 units.
                minDistance = 30;
                foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                {
                    RoleInfo info = ri.Value;
                    if (info == null || info.RoleData == null)
                        continue;
                    if (info.Id == Instance.PlayerSelfId)
                        continue;
                    if (info.RoleData.BattleWhichSide == GameGlobal.Data.roleData.BattleWhichSide)
                    {
                        if (deaduse)
                        {
                            if (!info.IsDead())
                                continue;

                            // Distance is measured from obj, the caster's GameObject, not from
                            // PlayerSelf.
                            float distance = this.Distance(obj.transform.position, info.Pos);
                            if (distance < minDistance)
                            {
                                targetInfo = info;
                                minDistance = distance;
                            }
                        }
                        else
                        {
                            if (info.IsDead())
                                continue;
                            if ((info.Hp / (float) info.HpMAX) < minLifeRatio)
                            {
                                targetInfo = info;
                                minLifeRatio = (info.Hp / (float) info.HpMAX);
                            }
                        }
                    }
                               
                }
            }
            
            //支持分开，在非竞技场和世界
            if (targetInfo == null)
            {
                // Runs whenever the scene search found nobody, with the dead-ally radius reset to
                // 30. In every mode the dead-ally branch also requires PKModeManager to report
                // that the role cannot be attacked, so only non-hostile corpses qualify.
                minDistance = 30f;
                int pkMode = GameGlobal.Data.roleData.PKMode;
                
                //和平模式
                switch (pkMode)
                {
                    // Mode 0 considers every other role in the scene.
                    case 0:
                        foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                        {
                            RoleInfo info = ri.Value;
                            if (info == null || info.RoleData == null)
                                continue;
                            if (info.Id == Instance.PlayerSelfId)
                                continue;
                            if (deaduse)
                            {
                                if (!info.IsDead())
                                    continue;

                                float distance = this.Distance(obj.transform.position, info.Pos);

                                if (distance < minDistance
                                    && !PKModeManager.Instance.CheckTargetCanAttack(info)
                                    )
                                {
                                    targetInfo = info;
                                    minDistance = distance;
                                }
                            }
                            else
                            {
                                if (info.IsDead())
                                    continue;
                                if ((info.Hp / (float) info.HpMAX) < minLifeRatio)
                                {
                                    targetInfo = info;
                                    minLifeRatio = (info.Hp / (float) info.HpMAX);
                                }
                            }
                        }
                        break;

                    //队友
                    case 1:
                        {
                            // Mode 1 considers only team members; a member whose character is not
                            // in the scene is skipped.
                            TeamData td = GameGlobal.Data.CurrentTeamData;
                            if (td != null && td.TeamRoles != null)
                            {
                                for (int i = 0; i < td.TeamRoles.Count; i++)
                                {
                                    TeamMemberData trd = td.TeamRoles[i];

                                    if (trd.RoleID == Instance.PlayerSelfId)
                                        continue;

                                    NKCharacterInfo info = Instance.GetCharacterById(trd.RoleID);
                                    if (info == null)
                                        continue;

                                    if (deaduse)
                                    {
                                        if (!info.IsDead())
                                            continue;

                                        float distance = this.Distance(obj.transform.position, info.Pos);

                                        if (distance < minDistance
                                            && !PKModeManager.Instance.CheckTargetCanAttack(info)
                                            )
                                        {
                                            targetInfo = info;
                                            minDistance = distance;
                                        }
                                    }
                                    else
                                    {
                                        if (info.IsDead())
                                            continue;
                                        if ((info.Hp / (float) info.HpMAX) < minLifeRatio)
                                        {
                                            targetInfo = info;
                                            minLifeRatio = (info.Hp / (float) info.HpMAX);
                                        }
                                    }
                                }
                            }
                            break;
                        }

                    //联盟 队友
                    case 2:
                        {
                            // Mode 2 tries team members first, and falls back to faction members
                            // only if none qualified.
                            TeamData td = GameGlobal.Data.CurrentTeamData;
                            if (td != null && td.TeamRoles != null)
                            {
                                for (int i = 0; i < td.TeamRoles.Count; i++)
                                {
                                    TeamMemberData trd = td.TeamRoles[i];

                                    if (trd.RoleID == Instance.PlayerSelfId)
                                        continue;

                                    NKCharacterInfo info = Instance.GetCharacterById(trd.RoleID);
                                    if (info == null)
                                        continue;

                                    if (deaduse)
                                    {
                                        if (!info.IsDead())
                                            continue;

                                        float distance = this.Distance(obj.transform.position, info.Pos);

                                        if (distance < minDistance
                                            && !PKModeManager.Instance.CheckTargetCanAttack(info)
                                            )
                                        {
                                            targetInfo = info;
                                            minDistance = distance;
                                        }
                                    }
                                    else
                                    {
                                        if (info.IsDead())
                                            continue;
                                        if ((info.Hp / (float) info.HpMAX) < minLifeRatio)
                                        {
                                            targetInfo = info;
                                            minLifeRatio = (info.Hp / (float) info.HpMAX);
                                        }
                                    }
                                }
                            }

                            //没有队伍的 判断 联盟成员
                            if (targetInfo == null)
                            {
                                foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                                {
                                    RoleInfo info = ri.Value;
                                    if (info == null || info.RoleData == null)
                                        continue;
                                    if (info.Id == Instance.PlayerSelfId)
                                        continue;
                                    // Faction 0 means none, so a role without a faction never
                                    // matches, even when the player also has none.
                                    if (info.RoleData.Faction == 0
                                        || info.RoleData.Faction != GameGlobal.Data.roleData.Faction)
                                        continue;

                                    if (deaduse)
                                    {
                                        if (!info.IsDead())
                                            continue;

                                        float distance = this.Distance(obj.transform.position, info.Pos);

                                        if (distance < minDistance
                                            && !PKModeManager.Instance.CheckTargetCanAttack(info)
                                            )
                                        {
                                            targetInfo = info;
                                            minDistance = distance;
                                        }
                                    }
                                    else
                                    {
                                        if (info.IsDead())
                                            continue;
                                        if ((info.Hp / (float) info.HpMAX) < minLifeRatio)
                                        {
                                            targetInfo = info;
                                            minLifeRatio = (info.Hp / (float) info.HpMAX);
                                        }
                                    }
                                }
                            }
                            break;
                        }

                    //军团
                    case 3:

                        // Mode 3 adds no candidates, so only the scene-class search above can
                        // yield a target.
                        break;

                    //全体模式
                    case 4:
                        // Mode 4 considers every other role except those PKModeManager marks with
                        // a red name.
                        foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                        {
                            RoleInfo info = ri.Value;
                            if (info == null || info.RoleData == null)
                                continue;
                            if (info.Id == Instance.PlayerSelfId)
                                continue;
                            if (PKModeManager.Instance.CheckRoleInNameColor(NameColor.Red, info.Id))
                                continue;
                            if (deaduse)
                            {
                                if (!info.IsDead())
                                    continue;

                                float distance = this.Distance(obj.transform.position, info.Pos);

                                if (distance < minDistance
                                    && !PKModeManager.Instance.CheckTargetCanAttack(info)
                                    )
                                {
                                    targetInfo = info;
                                    minDistance = distance;
                                }
                            }
                            else
                            {
                                if (info.IsDead())
                                    continue;
                                if ((info.Hp / (float) info.HpMAX) < minLifeRatio)
                                {
                                    targetInfo = info;
                                    minLifeRatio = (info.Hp / (float) info.HpMAX);
                                }
                            }
                        }

                        break;
                }
            }

            if (targetInfo != null)
            {

                // The chosen role is announced to the UI like a clicked target, but it is not
                // stored as m_TragetCharInfo.
                var targetRolePetInfo = targetInfo.CastRolePetInfo();
                if (null != targetRolePetInfo)
                {
                    LogicEvnetSystem.Publish(LogicEventName.Eve_ClickPet, LogicEventName.GROUP_UI, targetInfo);
                }
                else
                {
                    LogicEvnetSystem.Publish(LogicEventName.EvE_ClickMonster, LogicEventName.GROUP_UI, targetInfo);
                }
            }

            return targetInfo;
        }

        /// <summary>
        /// Finds and selects the nearest hostile for obj. Outside auto-fight, a living PK attack
        /// target on an attack map takes priority; otherwise the candidate set depends on the scene
        /// class. With autoFightState, the current target is kept while it is a living combat NPC,
        /// and a new one is accepted only within AutoFightData.FightRadius of the player. The
        /// result goes to SelectTargetCharInfo, which ignores null.
        /// </summary>
        public NKCharacterInfo FindTargetCharInfo(GameObject obj, bool autoFightState = false)
        {
            float minDistance = 999;
            NKCharacterInfo targetInfo = null;

            RoleInfo attacktarget = PKModeManager.Instance.GetPKAttackTarget();
            bool bAttackCurMap = false;

            // A PK target that is the player itself, or is dead, falls through to the normal
            // search.
            if (PKModeManager.Instance.IsAttackCurMap() && attacktarget != null)
            {
                if (!autoFightState)
                {
                    if (attacktarget != null)
                    {
                        if (attacktarget.RoleData.RoleID != GameGlobal.Data.CurrentSession.RoleID)
                        {
                            if (!attacktarget.IsDead())
                            {
                                targetInfo = attacktarget;
                                bAttackCurMap = true;
                            }
                        }
                    }
                   
                }
            }
            
            if (!bAttackCurMap)
            {
                SceneUIClasses sceneClass = GameGlobal.GetMapSceneUIClass(-1);
                if (sceneClass == SceneUIClasses.AncientBattle)
                {
                    // Ancient battle: the nearest living role of another BattleWhichSide within 30
                    // units.
                    minDistance = 30;
                    foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                    {
                        RoleInfo info = ri.Value;
                        if (info == null || info.RoleData == null)
                            continue;
                        if (info.IsDead())
                            continue;
                       
                        if (info.RoleData.BattleWhichSide != GameGlobal.Data.roleData.BattleWhichSide)
                        {
                            float distance = this.Distance(obj.transform.position, info.Pos);
                            if (distance < minDistance)
                            {
                                targetInfo = info;
                                minDistance = distance;
                            }
                        }
                    }
                }
                else if (sceneClass == SceneUIClasses.GuildSence)
                {
                    // Guild scene: roles on side 998 are preferred at any distance below 999, and
                    // combat NPCs are considered only when there are none. Dead side-998 roles are
                    // not filtered out here.
                    var finded = false;
                    foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                    {
                        RoleInfo info = ri.Value;
                        if (info == null || info.RoleData == null)
                            continue;
                        if (info.RoleData.BattleWhichSide != 998)
                            continue;
                        float distance = this.Distance(obj.transform.position, info.Pos);
                        if (distance < minDistance)
                        {
                            targetInfo = info;
                            minDistance = distance;
                            finded = true;
                        }
                    }
                    if (!finded)
                    {
                        // NPCs in camp 1 are never targeted by these searches.
                        foreach (KeyValuePair<int, NpcInfo> n in m_NpcMgr.Npcs)
                        {
                            NpcInfo info = n.Value;
                            if (info != null && info.m_monsterNode != null && info.m_monsterNode.Camp == 1)
                                continue;
                            if (info != null && info.IsCombatNpc() && !info.IsDead())
                            {
                                float distance = this.Distance(obj.transform.position, info.Pos);
                                if (distance < minDistance)
                                {
                                    targetInfo = info;
                                    minDistance = distance;
                                }
                            }
                        }
                    }
                }
                else if (sceneClass == SceneUIClasses.JingJiChang)
                {
                    // Arena: the nearest role other than the player, with no side or death filter.
                    foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                    {
                        RoleInfo info = ri.Value;
                        if (info == null || info.RoleData == null)
                            continue;
                        if (info.RoleData.RoleID != GameGlobal.Data.CurrentSession.RoleID)
                        {
							float distance = this.Distance(obj.transform.position, info.Pos);
                            if (distance < minDistance)
                            {
                                targetInfo = info;
                                minDistance = distance;
                            }
                        }
                    }
                }
                else if (sceneClass == SceneUIClasses.WorldBossMini)
                {
                    // World boss mini scene, radius 100. Roles on side 1 come first, then roles on
                    // any other side if none was found. The NPC pass that follows keeps the
                    // reduced minDistance, so a combat NPC replaces the role only if it is nearer.
                    minDistance = 100;
                    foreach (KeyValuePair<int, RoleInfo> ri in this.m_RoleMgr.Roles)
                    {
                        RoleInfo info = ri.Value;
                        if (info == null || info.RoleData == null)
                            continue;
                        if (info.IsDead())
                            continue;
                        if (info.RoleData.BattleWhichSide == 1)
                        {
                            float distance = this.Distance(obj.transform.position, info.Pos);
                            if (distance < minDistance)
                            {
                                targetInfo = info;
                                minDistance = distance;
                            }
                        }
                        
                    }

                    if (targetInfo == null)
                    {
                        foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
                        {
                            RoleInfo info = ri.Value;
                            if (info == null || info.RoleData == null)
                                continue;
                            if (info.IsDead())
                                continue;
                            if (info.RoleData.BattleWhichSide != GameGlobal.Data.roleData.BattleWhichSide)
                            {
                                float distance = this.Distance(obj.transform.position, info.Pos);
                                if (distance < minDistance)
                                {
                                    targetInfo = info;
                                    minDistance = distance;
                                }
                            }
                            
                        }
                    }

                  
                    foreach (KeyValuePair<int, NpcInfo> n in this.m_NpcMgr.Npcs)
                    {
                        NpcInfo info = n.Value;
                        if (!info.isMonsterActive)
                            continue;
                        if (info != null && info.m_monsterNode != null && info.m_monsterNode.Camp == 1)
                            continue;
                        if (info != null && info.IsCombatNpc() && !info.IsDead())
                        {
                            float distance = this.Distance(obj.transform.position, info.Pos);
                            if (distance < minDistance)
                            {
                                targetInfo = info;
                                minDistance = distance;
                            }
                        }
                    }
                }
                else
                {
                    //默认 
                    foreach (KeyValuePair<int, NpcInfo> n in m_NpcMgr.Npcs)
                    {
                        // Default scenes: the nearest combat NPC that is alive, past its birth
                        // animation (isMonsterActive) and not in camp 1.
                        NpcInfo info = n.Value;
                        if (!info.isMonsterActive)
                            continue;
                        if (info != null && info.m_monsterNode != null && info.m_monsterNode.Camp == 1)
                            continue;
                        if (info != null && info.IsCombatNpc() && !info.IsDead())
                        {
                            float distance = this.Distance(obj.transform.position, info.Pos);
                            if (distance < minDistance)
                            {
                                targetInfo = info;
                                minDistance = distance;
                            }
                        }
                    }
                }
            }

            if (autoFightState)
            {
                // An existing live combat target is kept even when a nearer one exists, so
                // auto-fight does not hop between monsters.
                if (m_TragetCharInfo != null && !m_TragetCharInfo.IsDead()
                    && m_TragetCharInfo.CastNpcInfo() != null
                    && m_TragetCharInfo.CastNpcInfo().IsCombatNpc())
                {
                    //降低训练值的攻击对象优先级
                    NpcInfo npcTarget = m_TragetCharInfo as NpcInfo;
                    // A kept target in camp 1 is swapped for the nearest candidate.
                    // m_TragetCharInfo is assigned first, so SelectTargetCharInfo sees the same id
                    // and skips the clear and click events. If the candidate is null, the target
                    // simply becomes null.
                    if (npcTarget != null && npcTarget.m_monsterNode != null && npcTarget.m_monsterNode.Camp == 1)
                    {
                        m_TragetCharInfo = targetInfo;
                        SelectTargetCharInfo(targetInfo);
                    }

                    return m_TragetCharInfo;
                }
                else
                {
                    if (targetInfo == null)
                        return null;

                    // FightRadius is in world units: a radius of 10 rejects a monster 12 units
                    // away, which leaves the server search in AutoFightWithMonsters to find one.
                    int fightRadius = GameGlobal.Data.AutoFightData.FightRadius;
                    float distance = Distance(Instance.PlayerSelf.Pos, targetInfo.Pos);
                    if (distance > fightRadius)
                        return null;

                    SelectTargetCharInfo(targetInfo);
                    return targetInfo;
                }
            }
            // Manual search: the result is selected even when null. In that case
            // SelectTargetCharInfo does nothing and the old target stays.
            SelectTargetCharInfo(targetInfo);
            return targetInfo;
        }

        /// <summary>
        /// Selects the nearest NPC of type 1 within 999 units; if there is none, nothing is
        /// selected and null is returned.
        /// </summary>
        public NKCharacterInfo FindTaskNPCCharInfo(GameObject obj)
        {
            float minDistance = 999;
            NKCharacterInfo targetInfo = null;
            foreach (KeyValuePair<int, NpcInfo> n in m_NpcMgr.Npcs)
            {
                NpcInfo info = n.Value;

                if (info != null && info.NpcType == 1)
                {
                    float distance = this.Distance(obj.transform.position, info.Pos);
                    if (distance < minDistance)
                    {
                        targetInfo = info;
                        minDistance = distance;
                    }
                }
            }
            SelectTargetCharInfo(targetInfo);
            return targetInfo;
        }

        /// <summary>
        /// Cycles to the nearest attackable character not in SelectedList. Without a current
        /// target, it falls back to FindTargetCharInfo from GameSystem's player object. In the
        /// ancient battle scene the search is limited to 30 units. If nothing qualifies,
        /// SelectTargetCharInfo(null) leaves the target unchanged.
        /// </summary>
        public void ChangeTargetCharInfo(GameObject obj)
        {
            NKCharacterInfo targetInfo = null;
            float minDistance = 999;
            SceneUIClasses sceneClass = GameGlobal.GetMapSceneUIClass(-1);
            
            if (sceneClass == SceneUIClasses.AncientBattle)
            {
                minDistance = 30;
            }

            if (m_TragetCharInfo == null)
            {
                FindTargetCharInfo(Kernel.GameSystem.Instance.PlayerSelf);
                return;
            }

            List<NKCharacterInfo> AllCanAttackCharInfo = GetAllCanAttackCharacterInfos();
            if (AllCanAttackCharInfo != null && AllCanAttackCharInfo.Count > 0)
            {
                foreach (NKCharacterInfo character in AllCanAttackCharInfo)
                {
                    if(character != null && !SelectedList.Contains(character))
                    {
                        float distance = this.Distance(obj.transform.position, character.Pos);
                        if (distance < minDistance)
                        {
                            targetInfo = character;
                            minDistance = distance;
                        }
                    }
                }

                SelectTargetCharInfo(targetInfo);
            }
        }

        /// <summary>
        /// Collects every character the player may attack: other roles PKModeManager marks as
        /// attackable, living combat NPCs outside camp 1, and pets of other players whose master is
        /// attackable. The player's own role and pets are left out. A new list is built on each
        /// call.
        /// </summary>
        private List<NKCharacterInfo> GetAllCanAttackCharacterInfos()
        {
            List<NKCharacterInfo> retAllCanAttackCharInfo = new List<NKCharacterInfo>();
            if (null != m_RoleMgr && null != m_RoleMgr.Roles && m_RoleMgr.Roles.Count > 0)
            {
                foreach (var item in m_RoleMgr.Roles)
                {
                    if (PKModeManager.Instance.GetStateIsAttacked(item.Value))
                    {
                        if (null != item.Value)
                        {
                            if (GameGlobal.Data.CurrentSession.RoleID != item.Value.RoleData.RoleID)
                            {
                                retAllCanAttackCharInfo.Add(item.Value);
                            }
                        }
                    }
                }
            }

            if (null != m_NpcMgr && null != m_NpcMgr.Npcs && m_NpcMgr.Npcs.Count > 0)
            {
                foreach (var item in m_NpcMgr.Npcs)
                {
                    NpcInfo npc = item.Value;
                    if (null != npc && npc.IsCombatNpc() && !npc.IsDead() && npc.m_monsterNode.Camp != 1)
                    {
                        retAllCanAttackCharInfo.Add(item.Value);
                    }
                }
            }

            if (null != m_RolePetMgr && null != m_RolePetMgr.RolePets && m_RolePetMgr.RolePets.Count > 0)
            {
                foreach (var item in m_RolePetMgr.RolePets)
                {
                    // A pet is judged by its master's id, so all of one player's pets get the same
                    // verdict.
                    int roleid = item.Value.PetMonsterData.MasterRoleID;
                    if (GameGlobal.Data.CurrentSession.RoleID != roleid)
                    {
                        if (PKModeManager.Instance.GetPetStateIsAttacked(roleid))
                        {
                            retAllCanAttackCharInfo.Add(item.Value);
                        }
                    }
                }
            }

            return retAllCanAttackCharInfo;
        }

        /// <summary>
        /// Publishes the old target before nulling it, so listeners can hide its UI. It then
        /// empties SelectedList and the queued skills; the skill queue is cleared only while a
        /// player exists.
        /// </summary>
        public void ClearTargetCharInfo()
        {
            LogicEvnetSystem.Publish(LogicEventName.EvE_DiatanceJudage, LogicEventName.GROUP_UI, m_TragetCharInfo);
            LogSystem.Debug("ClearTargetCharInfo");
            m_TragetCharInfo = null;
            SelectedList.Clear();

            if (Instance.PlayerSelf != null)
            {
                GameModule.Skill.GameSkillSystem.Instance.ClearSkill();
            }
        }

        public void ClearHurtMonsterInfoBlood(NpcInfo npcinfo, bool isHide = false)
        {
            // Asks the UI to hide or reset the blood bar of npcinfo; isHide is passed through
            // unchanged.
            LogicEvnetSystem.Publish(LogicEventType.Eve_HideHurtMonsterBlood, npcinfo, isHide);
        }

        public void ClearHurtOtherPlayerInfoBlood(int roleid = -1, bool isHide = false)
        {
            // The player's own id is ignored, so the player's bar is never hidden through this
            // method.
            if (roleid == GameGlobal.Data.roleData.RoleID)
        	    return;
            LogicEvnetSystem.Publish(LogicEventType.Eve_HideHurtOtherPlayerBlood, roleid, isHide);
        }

        public float Distance(Vector3 sec, Vector3 to)
        {		
            // Converts both Unity vectors to the script runtime's vector type, so the range checks
            // here share Geometry.Distance.
            return Geometry.Distance(new ScriptRuntime.Vector3(sec.x, sec.y, sec.z), new ScriptRuntime.Vector3(to.x, to.y, to.z));
        }
        public void progressCallBack(float value) {   }

        /// <summary>
        /// Called when the config bundles finish loading. It stops the ShowLoading repeat,
        /// publishes the config-over event and then calls actionLoadConfigCompleted.
        /// </summary>
        public void loadFinishCallBack()
        {
            this.IsLoadABfinish = true;
            NKDebugTool.LogError("------->加载完成");
            // isStartXML and fxmlTime are reset so that a stray ShowLoading call does nothing.
            this.isStartXML = false;
            this.fxmlTime = 0;
            CancelInvoke("ShowLoading");

            LogicEvnetSystem.Publish(LogicEventType.EVE_LoadConfigOver, null);

            if (actionLoadConfigCompleted != null)
            {
                actionLoadConfigCompleted();
            }
        }

        /// <summary>
        /// Advances a simulated progress bar while config loads. Each call adds flerpValue * 5 =
        /// 0.05 to fxmlTime and divides by fTotalValue = 7, so after 100 calls the bar shows 5 / 7,
        /// about 71%. It stops at 0.97 after 136 calls, so the bar never reaches 100% before
        /// loadFinishCallBack runs.
        /// </summary>
        void ShowLoading()
        {
            if (this.isStartXML)
            {
                this.fxmlTime += this.flerpValue * 5f;
                this.fxmlValue = this.fxmlTime / this.fTotalValue;

                if (fxmlValue > 0.97f)
                {
                    fxmlValue = 0.97f;
                    this.isStartXML = false;
                    this.fxmlTime = 0;
                }


                loadPercent_ = fxmlValue;
                string defaultMsg = "正在加载配置数据[{0:P0}],加载不消耗流量...";

                switch (GameGlobal.currentLanguage)
                {
                    case "ChineseTraditional":
                        defaultMsg = "正在載入配置資料[{0:P0}],載入不消耗流量..."; break;
                    case "Thai": defaultMsg = "กำลังดาวน์โหลดข้อมูลกำหนดค่า[{0:P0}] การดาวน์โหลดไม่ต้องเสียปริมาณเน็ต..."; break;
                    case "English": defaultMsg = "Loading configuration data [{0:P0}], loading does not consume traffic..."; break;
                    case "Korean": defaultMsg = "구성 데이터 [{0:P0}]을 (를)로드하는 중 트래픽을 소비하지 않습니다 ..."; break;
                }

                // The message template is localized and filled with fxmlValue as a percentage; 0.5
                // shows as 50%.
                statusMessage_ = StringUtils.substitute(GameGlobal.GetLang(defaultMsg), fxmlValue);
            }
        }



        private IEnumerator test()
        {
            yield return new WaitForSeconds(0.01f);
        }
        /// <summary>
        /// Starts true so that ShowLoading advances from its first call.
        /// </summary>
        private bool isStartXML = true;

        private bool isLoadGameres;
        private bool isLoadIsolateres;
        private bool isLoadStart;

        private float loadTime = 0;
        /// <summary>
        /// Per-call step and total used by the simulated progress in ShowLoading.
        /// </summary>
        private float flerpValue = 0.01f;
        private float fTotalValue = 7f;
        private bool isFocus = true;
        private Coroutine coroutineLoadGameConfig;
        private AssetBundle assetBundleGameres;
        private AssetBundle assetIsolateres;
        private AssetBundleCreateRequest assetBundleCreateRequest;

        private Coroutine coroutineUpdatePercent;
        private float fxmlTime = 0;
        private float fxmlValue = 0;

        /// <summary>
        /// Records whether the application has focus.
        /// </summary>
        void OnApplicationFocus(bool bFocus)
        {
            this.isFocus = bFocus;
        }
        /// <summary>
        /// Public entry point for a map change. The coroutine waits for any earlier load to finish
        /// before it starts.
        /// </summary>
        public void LoadScene(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir, Action loadCompleted = null)
        {
            StartCoroutine(LoadSceneIEnumerator(mapCode, PlayerSelfX, PlayerSelfY, dir, loadCompleted));
        }
        public IEnumerator LoadSceneIEnumerator(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir, Action loadCompleted = null)
        {
            // Polls once per frame until enableMutiChangeMap is true.
            while (!enableMutiChangeMap)
            {
                yield return null;
            }
            LoadSceneP(mapCode, PlayerSelfX, PlayerSelfY, dir, loadCompleted);
        }
        /// <summary>
        /// Starts loading a map the server has already moved the role to. mapCode must equal
        /// roleData.MapCode, and the method returns if a load is already in progress. It records
        /// the spawn position and direction, clears the old scene, unloads the config and settings
        /// bundles, and then hands off to LoadEmptyScene.
        /// </summary>
        public void LoadSceneP(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir, Action loadCompleted = null)
        {
            if (GameGlobal.Data.roleData.MapCode != mapCode)
            {
                NKDebugTool.LogError("要求加载的场景mapCode与玩家的 MapCode不一样 玩家MapCode=" + GameGlobal.Data.roleData.MapCode + "要加载的mapCode= "+ mapCode);
                return;
            }

            if (_isSceneLoading)
            {
                NKDebugTool.LogError("加载场景中再次加载接口LoadSceneP 再次加载的场景  ID == " + mapCode);
                return;
            }

            _isSceneLoading = true;
            SceneLoadCompleted = false;
            // Position and direction are stored in roleData, so ReCreateSelf, which LoadRole runs
            // later, places the player there.
            GameGlobal.Data.roleData.PosX = PlayerSelfX;
            GameGlobal.Data.roleData.PosY = PlayerSelfY;
            GameGlobal.Data.roleData.RoleDirection = dir;
            loadSceneCompleted_ = loadCompleted;
            sceneID_ = mapCode;
            _fLoadingMarkedTime = Time.time;
            // ClearScene stops every coroutine on this component. That is why LoadEmptyScene is
            // started only afterwards, at the end of this method.
            ClearScene();
            // DontRequireReceiver lets the camera ignore the message if no script on it handles
            // it.
            GameGlobal.MainCamera.gameObject.SendMessage("OnDeepClearScene", SendMessageOptions.DontRequireReceiver);
            // The global is nulled before Unload, so nothing reads a bundle that is being
            // unloaded; Unload(true) also frees the assets loaded from it. InitSceneRes reloads
            // these bundles because their globals are null.
            if (null != GameGlobal.currentSceneConfigAB)
            {
                AssetBundle ab = GameGlobal.currentSceneConfigAB;
                GameGlobal.currentSceneConfigAB = null;
                ab.Unload(true);
                ab = null;
            }

            if (null != GameGlobal.currentMapSettingsAB)
            {
                AssetBundle ab1 = GameGlobal.currentMapSettingsAB;
                GameGlobal.currentMapSettingsAB = null;
                ab1.Unload(true);
                ab1 = null;
            }

            // The scene bundle reference is only dropped here, not unloaded.
            if (null != GameGlobal.currentSceneAB)
            {
                GameGlobal.currentSceneAB = null;
            }

            AssetbundleLoader.OnSceneChange();

            _fLoadingMarkedTime = Time.time;

            StartCoroutine(LoadEmptyScene());
        }
        /// <summary>
        /// Waits a frame after ClearScene, pulses the WaitClean flag of PoolManagerControll, then
        /// asks the downloader for the map's resources. InitSceneRes starts only from the download
        /// callback, after the downloader's loading counter has been reset.
        /// </summary>
        private IEnumerator LoadEmptyScene()
        {
            yield return null;

            Singleton<PoolManagerControll>.Instance.WaitClean = true;
            Singleton<PoolManagerControll>.Instance.WaitClean = false;
            DyFile.DyResDownloader.instance.Load("Map/" + GameGlobal.GetMap3DResNameByCode(sceneID_), () => {
                DyFile.DyResDownloader.loading = 0;
                StartCoroutine(InitSceneRes());
            }, dyLoadUpdateCallback);


            
            yield return null;
        }
        /// <summary>
        /// Loads the map config bundle, the map settings bundle and the scene bundle in that order,
        /// each only if its global is null, then switches scenes through LoadSceneFinish. A failed
        /// download sets an error status and ends the coroutine at that stage.
        /// </summary>
        private IEnumerator InitSceneRes()
        {
            _fLoadingMarkedTime = Time.time;

            string url = string.Empty;
            sceneSeed = 0;
            //载入地图配置
            if (null == GameGlobal.currentSceneConfigAB)
            {
                // Config bundles are named by the map's picture code, so several maps can share
                // one; the settings bundles below use sceneID_ itself.
                string path = StringUtils.substitute("MapConfig/MapConfig{0}.unity3d", GameGlobal.GetMapPicCodeByCode(sceneID_));
                url = GameGlobal.WebPath(path);
                // When dynamic download is active, the file is fetched first so the cache call
                // below finds it.
                if (DyFile.DyResDownloader.active)
                {
                    yield return DyFile.DyResDownloader.instance.DyLoad(path);
                }

                // LoadFromCacheOrDownload is called with version 0; the using block disposes the
                // WWW once its bundle has been stored.
                using (wwwSceneConfigAB_ = WWW.LoadFromCacheOrDownload(url, 0))
                {
                    yield return wwwSceneConfigAB_;
                    if (!string.IsNullOrEmpty(wwwSceneConfigAB_.error))
                    {
                        DebugTool.Error("Load mapConfig failed!:" + url);
                        NKLog.Debug("Load mapConfig failed!:" + url);
                        statusMessage_ = GameGlobal.GetLang("加载场景配置失败0");
                        yield break;
                    }
                    GameGlobal.currentSceneConfigAB = wwwSceneConfigAB_.assetBundle;
                }
                wwwSceneConfigAB_ = null;
            }

            //载入地图设置
            if (null == GameGlobal.currentMapSettingsAB)
            {
                string path = StringUtils.substitute("gamesite/local/map/{0}.unity3d", sceneID_);
                if (DyFile.DyResDownloader.active)
                {
                    yield return DyFile.DyResDownloader.instance.DyLoad(path);
                }
                url = GameGlobal.WebPath(path);

                using (wwwMapSettingsAB_ = WWW.LoadFromCacheOrDownload(url, 0))
                {
                    yield return wwwMapSettingsAB_;
                    if (!string.IsNullOrEmpty(wwwMapSettingsAB_.error))
                    {
                        DebugTool.Error("Load mapConfig failed!:" + url);
                        NKLog.Debug("Load mapConfig failed!:" + url);
                        statusMessage_ = GameGlobal.GetLang("加载场景配置失败1");
                        yield break;
                    }
                    GameGlobal.currentMapSettingsAB = wwwMapSettingsAB_.assetBundle;

                    // Registers the seven settings files of this map with GameXmlManager under
                    // sceneID_.
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "MapConfig.xml");
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "Monsters.xml");
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "npcs.xml");
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "teleports.xml");
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "SenceTextCollision.xml");
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "SenceSealCollision.xml");
                    GameXmlManager.SetMapConfigs(GameGlobal.currentMapSettingsAB, sceneID_, "NpcActionTrigger.xml");
                }

                this.wwwMapSettingsAB_ = null;
            }

            //载入地图资源
            if (null == GameGlobal.currentSceneAB)
            {
                // The scene bundle goes through NKAssetBundleLoadMgr; OnLevelCallback stores it
                // and sets SceneABLoadDone.
                string path = StringUtils.substitute("Map/{0}", GameGlobal.GetMap3DResNameByCode(sceneID_));

                SceneABLoadDone = false;
                Debug.Log("load scene from assetbundle");
                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, new NKAssetBundleLoadRequest.loadDoneFunc(OnLevelCallback), false, null, false, false);
                LastSceneABpath = path;

                statusMessage_ = GameGlobal.GetLang("正在加载场景资源, 请稍候...");
                loadPercent_ = 0f;


                // Polls every frame. The request object is fetched as soon as it exists, so that
                // Update can report its progress.
                while (!(SceneABLoadDone))
                {
                    if (null == SceneABbundleReq)
                    {
                        NKAssetBundleLoadRequest req = NKAssetBundleLoadMgr.Instance.GetNKAssetBundleLoadRequest(path);
                        if (null != req)
                        {
                            SceneABbundleReq = req.m_bundleReq;
                        }
                    }
                    yield return null;
                }

                _fLoadingMarkedTime = Time.time;

                url = GameGlobal.WebPath(path);

                // Both progress sources are cleared so that Update stops rewriting the status
                // text.
                wwwSceneAB_ = null;
                SceneABbundleReq = null;

                // The Unity scene name is the file name of the bundle URL without its extension.
                string levelName = GetLevelName(url);

                _fLoadingMarkedTime = Time.time;

                yield return LoadSceneFinish(levelName, url);
            }

            // Runs after the scene-switch coroutine returns.
            NDKSporeMgr.Instance.InitImpactSys();
        }

        /// <summary>
        /// Load-done callback registered in InitSceneRes.
        /// </summary>
        void OnLevelCallback(NKAssetBundleLoadRequest req)
        {
            GameGlobal.currentSceneAB = req.m_assetbundle;
            SceneABLoadDone = true;
        }
        /// <summary>
        /// 清除资源加载计数
        /// </summary>
        private void ClearResourcesTurn()
        {
            // Counts 1, 2, 3, 4, 5 and then wraps to 0, because reaching 6 resets the counter.
            m_nClearCount++;
            if (m_nClearCount > 5)
            {
                m_nClearCount = 0;
            }
        }
        private int m_nClearCount = 0;

        public void StopMyAllCoroutines()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Tears down everything tied to the current map. It stops this component's coroutines and
        /// clears skill, effect, pool, damage, loader and audio state. It then destroys the views
        /// of roles, NPCs and pets, resets the three managers and the cached role and monster data,
        /// and releases cached bundles. The player's view survives unless NDKSporeMgr asks for it
        /// to be destroyed. enableChangeMap and enableMutiChangeMap stay false until
        /// LoadSceneFinish sets them again.
        /// </summary>
        public void ClearScene()
        {
            // Coroutines are stopped first, so a running download or move-sync coroutine cannot
            // touch the objects destroyed below.
            StopMyAllCoroutines();

            NKSkillInterface.Instance.OnClear();
            NDKRoleSpore.Instance.OnCleanUp();
            TeldeRiaObjectPoolMgr.Instance.Destroy();
            ClearResourcesTurn();
            GameObject avatarObj = NKForeverCachMgr.Instance.GetLeaderAvatarModel();
            if (avatarObj != null)
            {
                GameGlobal.ClearRoleEff(avatarObj.transform, false,false);
            }
            LogSystem.Debug("WorldSystem.Reset Destory Objects...");

            GameDropPack.loadQueue.Clear();

            DemageManager.Instance.Clear();

            RoleLoader.ReadList.Clear();
            AudioSourceLoader.Instance.Clear();

            foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
            {
                RoleInfo info = ri.Value;
                if (info != null)
                {
                    // Destory roleview
                    if (!NDKSporeMgr.Instance.m_bDestroyPlayerSelf)
                    {
                        // The player's own entity keeps its view and context across the change, so
                        // only other roles lose them.
                        if (info.Id != PlayerSelfId)
                        {
                            EntityManager.Instance.DestroyRoleView(info.Id);
                            info.SceneContext = null;
                        }
                    }
                    else
                    {
                        EntityManager.Instance.DestroyRoleView(info.Id);
                        info.SceneContext = null;
                    }
                }
            }

            foreach (KeyValuePair<int, NpcInfo> n in m_NpcMgr.Npcs)
            {
                NpcInfo info = n.Value;
                if (info != null)
                {
                    info.Reset();

                    EntityManager.Instance.DestroyNpcView(info.Id);
                }
            }
            NDKPetSpore.Instance.RemoveAllNetEvent();
            foreach (KeyValuePair<int, PetsInfo> pi in m_RolePetMgr.RolePets)
            {
                PetsInfo info = pi.Value;
                if (info != null)
                {
                    // Pet objects are kept for reuse. They are moved to the origin, their effect
                    // roots are emptied, and every child of Dummy001 whose name lacks Bip is
                    // destroyed, which leaves the bone hierarchy intact.
                    GameObject go = GameSystem.Instance.GetGameObject(info.RoleID);
                    if (null != go)
                    {
                        go.transform.position = Vector3.zero;
                        GameSystem.Instance.CleanChildEffect(go.transform.Find("Effectroot").transform);
                        GameSystem.Instance.CleanChildEffect(go.transform.Find("Skilleffect").transform);
                        GameSystem.Instance.CleanChildEffect(go.transform.Find("Hiteffect").transform);
                        var root = go.transform.Find("Dummy001");
                        for (int i = 0; i < root.childCount; i++)
                        {
                            var child = root.GetChild(i);
                            if (!child.name.Contains("Bip"))
                            {
                                Destroy(child.gameObject);
                            }
                        }
                    }

                    info.Reset();

                    // Destory petview
                    EntityManager.Instance.DestroyPetView(info.RoleID);
                }
            }

            // Destroy is deferred to the end of the frame, so childCount does not shrink while
            // this loop runs.
            for (int i = 0; i < PetRoot.transform.childCount; i++)
            {
                Destroy(PetRoot.transform.GetChild(i).gameObject);
            }

            // The managers are reset only after the loops above, because those loops enumerate the
            // managers' dictionaries.
            LogSystem.Debug("WorldSystem.Reset Destory Objects Finish.");

            // Reset Role Manager.
            m_RoleMgr.Reset();
            // Reset Npc Manager
            m_NpcMgr.Reset();
            // Reset RolePetManager
            m_RolePetMgr.Reset();
            // Reset ShowNum
            m_ShowNum = 0;

            GameModule.Skill.GameSkillSystem.Instance.ClearSkill();
            ResourceManager.Instance.CleanAll();
            GameGlobal.Data.SystemMonsters.Clear();
            GameGlobal.Data.OtherRoles.Clear();
            GameGlobal.Data.OtherRolesByName.Clear();

            // The target is dropped without calling ClearTargetCharInfo, so no UI event is
            // published.
            m_TragetCharInfo = null;
            enableChangeMap = false;
            enableMutiChangeMap = false;

            GameCacheAssetBundleManager.ReleaseAllAssetBundle();

            GameMonsterResCacheManager.ClearCachingItems();

            GameMonsterResCacheManager.ClearObjectCachingItems();

            SceneEffectMgr.Instance.OnDestroyScene();

            DeadObjManager.Mgr.Clear();
            NKPaintedAvatarMgr.Instance.Destroy();
            GameSystem.Instance.OnDestroyShuihua();
        }

        /// <summary>
        /// Returns the text between the last '/' and the last '.', so a/Map/Town.unity3d gives
        /// Town. With no slash or no dot it returns an empty string. The last dot must come after
        /// the last slash, or Substring receives a negative length and throws.
        /// </summary>
        string GetLevelName(string url)
        {
            int start = url.LastIndexOf('/');
            if (start < 0)
            {
                return string.Empty;
            }

            int end = url.LastIndexOf('.');
            if (end < 0)
            {
                return string.Empty;
            }

            return url.Substring(start + 1, end - start - 1);
        }

        /// <summary>
        /// Switches Unity to the loaded scene by name. When LoadSceneAsync returns an operation,
        /// the coroutine waits for it, then marks the load complete and raises
        /// IsWaitRoomServerConnect, so the next LoadRole in Tick creates the player.
        /// </summary>
        IEnumerator LoadSceneFinish(string levelName, string url)
        {
            WWW www = null;

            AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
            if (null == async)
            {
                statusMessage_ = GameGlobal.GetLang("正在加载地图场景资源, 请稍候......");
                loadPercent_ = 0f;

                AssetBundle ab = GameGlobal.currentSceneAB;
                if (null != ab)
                {
                    ab.Unload(true);
                }

                GameGlobal.currentSceneAB = null;

                if (null == www || !string.IsNullOrEmpty(www.error))
                {
                    NKLog.Debug("Load Map failed!:" + url);
                    yield break;
                }
                GameGlobal.currentSceneAB = www.assetBundle;
            }
            else if (null != async)
            {
                yield return async;
                statusMessage_ = StringUtils.substitute(GameGlobal.GetLang("正在加载场景资源[{0:P0}],加载不消耗流量..."), loadPercent_);
                GameGlobal.UICamera.depth = 0;

                // The flags are set before the caller's callback runs, so the callback already
                // sees a finished load and may start another.
                IsWaitRoomServerConnect = true;
                SceneLoadCompleted = true;
                enableChangeMap = true;
                enableMutiChangeMap = true;
                _isSceneLoading = false;
                if (loadSceneCompleted_ != null)
                {
                    loadSceneCompleted_();
                }

                // loadPercent_ is set to 1 only after the callback.
                loadPercent_ = 1f;

                _fLoadingMarkedTime = Time.time;
                GameGlobal.enbaleMainCamera(true);
            }
        }

        /// <summary>
        /// Does the post-load work. LoadSceneFinish raises both flags and this method clears
        /// IsWaitRoomServerConnect, so the work runs once per load. It notifies the server unless
        /// this is a skill test, rebuilds the player, adds teleports, and builds seal colliders on
        /// one map. The return value is PlayerSelf as it was read before any rebuild.
        /// </summary>
        private RoleInfo LoadRole()
        {
            RoleInfo roleInfo = PlayerSelf;
            if (IsWaitRoomServerConnect && SceneLoadCompleted)
            {
                if (!IsSkillTest)
                {
                    TCPGameManager.Instance.StartPlayGame();
                }

                // The player is rebuilt when ClearScene destroyed it or when none exists yet.
                if (NDKSporeMgr.Instance.m_bDestroyPlayerSelf)
                {
                    ReCreateSelf(true);
                }
                else if (PlayerSelf == null)
                {
                    ReCreateSelf(true);
                }

                IsWaitRoomServerConnect = false;
                // Order matters here: InitTeleports runs after ReCreateSelf(true) has cleared
                // GameObjectManager, so the new teleport objects are not wiped.
                loadAB();
                InitTeleports();
                if (sceneID_ == (int)NDemoMap.Map_CangYingWangZuo)
                {
                    InitSenceSealCollision();
                }
            }
            return roleInfo;
        }

        public Dictionary<int, RoleInfo> Roles
        {
            get { return RoleMgr.Roles; }
        }

        public Dictionary<int, PetsInfo> RolePets
        {
            get { return RolePetMgr.RolePets; }
        }

        public Dictionary<int, NpcInfo> Npcs
        {
            get { return NpcMgr.Npcs; }
        }

        public NpcManager NpcMgr
        {
            get { return m_NpcMgr; }
            set { m_NpcMgr = value; }
        }

        private NpcManager m_NpcMgr = new NpcManager(0x100);

        public bool IsAlreadyNotifyMeetObstacle
        {
            get { return m_IsAlreadyNotifyMeetObstacle; }
            set { m_IsAlreadyNotifyMeetObstacle = value; }
        }

        public bool IsWaitRoomServerConnect
        {
            get { return m_IsWaitRoomServerConnect; }
            set { m_IsWaitRoomServerConnect = value; }
        }

        public bool IsSkillTest
        {
            get { return isSkillTest_; }
            set { isSkillTest_ = value; }
        }

        /// <summary>
        /// Queue of delayed actions; Tick calls HandleActions(5) on it on every logic tick.
        /// </summary>
        private ClientDelayActionProcessor m_DelayActionProcessor = new ClientDelayActionProcessor();

        public RoleInfo PlayerSelf
        {
            get { return m_PlayerSelf; }
            set { m_PlayerSelf = value; }
        }



        public PetsInfo PetSelf
        {
            get { return m_PetSelf; }
            set { m_PetSelf = value; }
        }

        /// <summary>
        /// -1 means the player has no pet in the scene. CreatePetEntity sets it and
        /// DestroyCharacterById clears it.
        /// </summary>
        private int m_PetSelfID = -1;

        public int PetSelfID
        {
            get { return m_PetSelfID; }
        }

        public RoleManager RoleMgr
        {
            get { return m_RoleMgr; }
            set { m_RoleMgr = value; }
        }

        public PetsManager RolePetMgr
        {
            get { return m_RolePetMgr; }
            set { m_RolePetMgr = value; }
        }

        public int PlayerSelfId
        {
            get { return m_PlayerSelfId; }
        }

        /// <summary>
        /// Never lets the count go below 0.
        /// </summary>
        public void SubShowRole()
        {
            m_ShowNum--;
            m_ShowNum = Math.Max(m_ShowNum, 0);
        }
        public bool IsLoadABfinish
        {
            get { return m_IsLoadABfinish; }
            set { m_IsLoadABfinish = value; }
        }
        public NKCharacterInfo GetNpcByTypeId(int id)
        {
            NKCharacterInfo monsterInfo = null;
            if (null != m_NpcMgr)
            {
                monsterInfo = m_NpcMgr.GetNpcInfoByTypeId(id);
            }
            return monsterInfo;
        }
        /// <summary>
        /// Checks pets, then NPCs, then roles, and returns the first hit, so an id present in two
        /// managers resolves to the pet or the NPC. The profiler sample wraps the whole lookup.
        /// </summary>
        public NKCharacterInfo GetCharacterById(int id)
        {
            NDKSporeMgr.Instance.ProfierBeginSample("GetCharacterById");
            NKCharacterInfo ret = null;
            if (RolePetMgr != null && ret == null)
            {
                ret = RolePetMgr.GetRolePetInfo(id);
            }
            if (m_NpcMgr != null && ret == null)
            {
                ret = m_NpcMgr.GetNpcInfo(id);
            }
            if (RoleMgr != null && ret == null)
            {
                ret = RoleMgr.GetRoleInfo(id);
            }
            NDKSporeMgr.Instance.ProfierEndSample();
            return ret;
        }

        /// <summary>The role, NPC or pet placed as that unit of the map, or null.</summary>
        public NKCharacterInfo GetCharacterByUnitId(int unitId)
        {
            // Searches NPCs, then roles, then pets; this order differs from GetCharacterById.
            NKCharacterInfo ret = DictionaryExtension.FindValue(Npcs, (NpcInfo n) => n.UnitId == unitId);
            if (ret == null)
                ret = DictionaryExtension.FindValue(Roles, (RoleInfo n) => n.UnitId == unitId);
            if (ret == null)
                ret = DictionaryExtension.FindValue(RolePets, (PetsInfo n) => n.UnitId == unitId);
            return ret;
        }

        /// <summary>
        /// Context shared with every role and with the NPC and pet managers. Replacing it through
        /// SceneContext does not rewire the managers.
        /// </summary>
        private SceneContextInfo m_SceneContext = new SceneContextInfo();

        public SceneContextInfo SceneContext
        {
            get { return m_SceneContext; }
            set { m_SceneContext = value; }
        }

        /// <summary>
        /// The id is stored after CreateRole, so during CreateRole PlayerSelfId still holds the
        /// previous value.
        /// </summary>
        internal RoleInfo CreatePlayerSelf(int id, int resId, int lev, int sexindex = 0)
        {
            PlayerSelf = CreateRole(id, resId, lev, sexindex);
            this.m_PlayerSelfId = id;
            return PlayerSelf;
        }

        /// <summary>
        /// AddRole may return null; in that case no context or skill controller is set and null is
        /// returned. Every role gets a SwordManSkillController, whatever its class.
        /// </summary>
        public RoleInfo CreateRole(int id, int resId, int lev, int sexindex = 0)
        {
            RoleInfo roleInfo = RoleMgr.AddRole(id, resId, lev, sexindex);
            if (roleInfo != null)
            {
                roleInfo.SceneContext = m_SceneContext;
                roleInfo.SkillController = new TeldeRia.Client.Skill.SwordManSkillController(roleInfo, GameModule.Skill.GameSkillSystem.Instance);
                roleInfo.SkillController.Init();
            }

            return roleInfo;
        }

        /// <summary>
        /// Logic tick, run at most once every 40 ms of corrected local time, which is 25 times per
        /// second. With the last tick at 1000 ms, a call at 1030 returns early, and a call at 1045
        /// runs and stores 1045. A time of 0 runs the tick without storing it. A running tick first
        /// drops a stale target, then creates the player if a load just finished, then updates
        /// characters, NPCs, auto-fight and auto-drink in that order.
        /// </summary>
        internal void Tick()
        {
            const long ClientLogicUpdateFrameTime = 40; //25帧
            long curLocalTime = TimeManager.GetCorrectLocalTime();
            if (m_LastLogicTickTime + ClientLogicUpdateFrameTime <= curLocalTime)
            {
                if (curLocalTime != 0)
                {
                    m_LastLogicTickTime = curLocalTime;
                }
            }
            else
            {
                if (m_LastLogicTickTime + ClientLogicUpdateFrameTime * 4 < curLocalTime)
                {
                    m_LastLogicTickTime = curLocalTime;
                }
                return;
            }

            if (m_TragetCharInfo != null && WorldSystem.Instance.TragetCharInfo != null)
            {
                //距离过大 消除当前攻击目标
                if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null
                    && WorldSystem.Instance.TragetCharInfo.IsNpc && WorldSystem.Instance.TragetCharInfo.CastNpcInfo()!=null
                    && WorldSystem.Instance.TragetCharInfo.CastNpcInfo().NpcType ==101)
                {
                    // Squared distances avoid a square root: maxRdiusSqr 9 is 3 units and 36 is 6
                    // units.
                    float curSqrDistance =
                        Vector3.SqrMagnitude(WorldSystem.Instance.PlayerSelf.GameObj.transform.position -
                                             WorldSystem.Instance.TragetCharInfo.GameObj.transform.position);

                    float maxRdiusSqr = 9;
                    switch (WorldSystem.Instance.PlayerSelf.Occupation)
                    {
                        case 0: //剑士
                            maxRdiusSqr = 9;
                            break;
                        case 1: //魔法师
                            maxRdiusSqr	= 36;
                            break;
                        case 2: //弓箭手
                            maxRdiusSqr = 9;
                            break;
                        case 3: //牧师
                            maxRdiusSqr = 36;
                            break;
                    }

                    // The target is dropped only when a previous sample exists, the distance is
                    // beyond the radius, and it grew since the last tick. With a squared radius of
                    // 36, going from 40 to 45 drops it; going from 45 to 40 does not.
                    if (lastSqrDistance != 0 && curSqrDistance > maxRdiusSqr && curSqrDistance > lastSqrDistance)
                    {
                        //已经有目标 远离目标  取消隐藏
                        NpcInfo ni = WorldSystem.Instance.TragetCharInfo.CastNpcInfo();
                        if (ni != null)
                        {
                            WorldSystem.Instance.ClearHurtMonsterInfoBlood(ni);
                        }

                        RoleInfo ri = WorldSystem.Instance.TragetCharInfo.CastRoleInfo();
                        if (ri != null)
                        {
                            WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood(ri.Id);
                        }


                        // After clearing, the tick ends early, and the rest runs on the next tick.
                        WorldSystem.Instance.ClearTargetCharInfo();
                        lastSqrDistance = 0;
                        return;
                    }
                    else
                    {
                        lastSqrDistance = curSqrDistance;
                    }

                }

                // A dead pet or NPC target is cleared. A living NPC with LayersHp publishes the
                // loseTarget event on every tick while it is targeted.
                if (WorldSystem.Instance.TragetCharInfo.IsPet || WorldSystem.Instance.TragetCharInfo.IsNpc)
                {
                    if (WorldSystem.Instance.TragetCharInfo.IsDead())
                    {
                        //怪物死了清除目标
                        LogicEvnetSystem.Publish("SetBossBloodNotDispear", "BossFaceUI");
                        WorldSystem.Instance.ClearTargetCharInfo();
                    }
                    else
                    {
                        NpcInfo ni = WorldSystem.Instance.TragetCharInfo.CastNpcInfo();
                        if (ni != null)
                        {
                            if (ni.m_monsterNode != null && ni.m_monsterNode.LayersHp != 0)
                            {
                                LogicEvnetSystem.Publish("BossAttackTarget", "loseTarget");
                            }
                        }
                    }
                }
            }
            // LoadRole runs before the updates, so the player exists on the very tick after a load
            // completes.
            LoadRole();
            m_DelayActionProcessor.HandleActions(5);
            NDKSporeMgr.Instance.ProfierBeginSample("UpdateChars");
            UpdateChars();
            NDKSporeMgr.Instance.ProfierEndSample();
            NDKSporeMgr.Instance.ProfierBeginSample("TickUsers");
            TickUsers();
            NDKSporeMgr.Instance.ProfierEndSample();
            NDKSporeMgr.Instance.ProfierBeginSample("TickNPCs");
            DeadObjManager.Mgr.Update();
            TickNPCs();
            NDKSporeMgr.Instance.ProfierEndSample();

            NDKSporeMgr.Instance.ProfierBeginSample("AutoFightManager");
            AutoFightManager();
            NDKSporeMgr.Instance.ProfierEndSample();

            NDKSporeMgr.Instance.ProfierBeginSample("checkAutoFightState");
            // Passes 3 seconds as the wait before auto-fight resumes.
            checkAutoFightState(3f);
            NDKSporeMgr.Instance.ProfierEndSample();

            NDKSporeMgr.Instance.ProfierBeginSample("checkAutoDrinkState");
            // The default of 10 makes auto-drink checks run about every 10 seconds.
            checkAutoDrinkState();
            NDKSporeMgr.Instance.ProfierEndSample();
        }

        /// <summary>
        /// Lets the next useSkill call take its category unconditionally.
        /// </summary>
        public void ResetAutofightState()
        {
            currentUseSkillCategory = SkillCategory.kNone;
        }

        /// <summary>
        /// Per-tick NPC pass. It runs skill controllers, activates monsters whose birth animation
        /// has ended, and handles each NPC's first tick of death. Dead NPCs are collected in a
        /// pooled list and removed after the loop, because removing from Npcs inside the foreach
        /// would invalidate the enumerator.
        /// </summary>
        private void TickNPCs()
        {
            List<NpcInfo> deletes = ListCache<NpcInfo>.Acquire(16);
            foreach (KeyValuePair<int, NpcInfo> n in m_NpcMgr.Npcs)
            {
                NpcInfo info = n.Value;
                if (info.SkillController != null)
                {
                    info.SkillController.OnTick();
                }

                // Activation fires once. A monster with createTick 5000 and BornAnimTimeMs 800
                // becomes active at 5800 ms and gets the Monster tag and layer. The default and
                // world boss searches in FindTargetCharInfo skip NPCs that are still inactive.
                if (info.NpcType != 1 && info.Monster_Data != null
                    && info.createTick > info.Monster_Data.BirthTicks
                    && info.BornAnimTimeMs + info.createTick <= TimeManager.GetCorrectLocalTimeTick()
                    && !info.isMonsterActive)
                {
                    info.isMonsterActive = true;
                    GameUtility.ReplaceTagInChildren(info.GameObj, "Monster", null);
                    GameUtility.ReplaceLayerInChildren(info.GameObj, LayerMask.NameToLayer("Monster"), null);
                }

                // DeadTime <= 0 means the death has not been handled yet. The NPC is removed from
                // the manager at the end of this tick, so this block runs once.
                if (info.IsDead() && info.DeadTime <= 0)
                {
                    CharacterView view = EntityManager.Instance.GetCharacterViewById(info.Id);
                    if (view != null && !GameGlobal.Data.SysSetting.CloseGameAudio && !string.IsNullOrEmpty(info.m_DieSound))
                    {
                        GameSystem.PlaySound(view.Actor, StringUtils.substitute("gamemusic/die/{0}", info.m_DieSound), info.MovementStateInfo.GetFaceDir());
                    }
                }

                if (info.IsDead() && info.DeadTime <= 0)
                {
                    if (NDKSporeMgr.Instance.m_bUseClientFight)
                    {
                        AIMonsterMachineMgr.Instance.OnRemoveMonsterStg(info.Id);
                    }
                    LogicEvnetSystem.Publish("MapCell", "Remove", info.Id);

                    // An NPC with a death skill casts it with UltraArmor. Other NPCs have their
                    // current skill interrupted and their impacts removed, and get a dead impact
                    // unless a control impact holds them; in that case only stiffness still gets
                    // one.
                    if (info.DeadSkillId > 0)
                    {
                        info.DeadTime = TimeManager.GetCorrectLocalTime();
                        info.SkillStateInfo.RemoveAllImpact();
                        info.UltraArmor = true;
                        info.SkillController.ForceStartSkill(info.DeadSkillId, null);
                    }
                    else
                    {
                        CharacterView view = EntityManager.Instance.GetCharacterViewById(info.Id);
                        if (view != null)
                        {
                            if (view.ObjectInfo.IsDead || !info.SkillStateInfo.IsImpactControl())
                            {
                                info.DeadTime = TimeManager.GetCorrectLocalTime();
                                info.UltraArmor = false;
                                if (info.SkillStateInfo.IsSkillActivated())
                                {
                                    info.SkillController.ForceInterruptCurSkill();
                                }
                                info.SkillStateInfo.RemoveAllImpact();
                                SendDeadImpact(info);
                            }
                            else if (info.IsHaveGameStateFlag(GameCharacterState_Type.Stiffness))
                            {
                                SendDeadImpact(info);
                            }
                            view.SetDeadState();
                        }
                    }
                    // GameSystem receives the dead object's death time, release time and monster
                    // node after the object is removed here.
                    deletes.Add(info);
                    GameSystem.Instance.AddDeadGameObject(info.Id, TimeManager.GetCorrectLocalTime(), info.ReleaseTime, info.m_monsterNode);
                }
            }

            if (deletes.Count > 0)
            {
                for (int i = 0; i < deletes.Count; i++)
                {
                    int id = deletes[i].Id;
                    NpcMgr.RemoveNpc(id);
                }
            }
            ListCache<NpcInfo>.Release(ref deletes);
        }

        /// <summary>
        /// Per-tick role pass. It runs skill controllers, hides the player's indicator, interrupts
        /// the skills of dead roles that are animating, and handles other roles' first tick of
        /// death. It then resets the player's multi-hit counter once its break time has passed, and
        /// records the player's own death once.
        /// </summary>
        private void TickUsers()
        {
            List<NpcInfo> deletes = ListCache<NpcInfo>.Acquire(16);
            foreach (KeyValuePair<int, RoleInfo> ri in m_RoleMgr.Roles)
            {
                NDKSporeMgr.Instance.ProfierBeginSample("TickUsers.SkillController.OnTick");
                RoleInfo info = ri.Value;
                if (info.SkillController != null)
                {
                    info.SkillController.OnTick();
                }
                NDKSporeMgr.Instance.ProfierEndSample();

                if (info.Id == m_PlayerSelfId)
                {
                    RoleView roleView = EntityManager.Instance.GetRoleViewById(info.Id);
                    if (roleView != null)
                    {
                        roleView.SetIndicatorInfo(false, 0f, 1);
                    }
                }

                if (info.IsDead() && info.ObjInfo.IsSkillGameAnimation)
                {
                    info.SkillController.ForceInterruptCurSkill();
                }

                // The player's own death is handled separately below, so it is excluded here.
                if (info.IsDead() && info.Id != m_PlayerSelfId && info.DeadTime <= 0)
                {
                    CharacterView view = EntityManager.Instance.GetCharacterViewById(info.Id);
                    if (view != null && !GameGlobal.Data.SysSetting.CloseGameAudio && !string.IsNullOrEmpty(info.m_DieSound))
                    {
                        GameSystem.PlaySound(view.Actor, StringUtils.substitute("gamemusic/die/{0}", info.m_DieSound), info.MovementStateInfo.GetFaceDir());
                    }
                    info.DeadTime = TimeManager.GetCorrectLocalTime();

                    List<NpcInfo> summons = info.SkillStateInfo.GetSummonObject();
                    if (summons != null)
                    {
                        foreach (NpcInfo summon in summons)
                        {
                            if (summon.FollowSummonerDead)
                            {
                                deletes.Add(summon);
                            }
                        }
                    }
                }
            }

            NDKSporeMgr.Instance.ProfierBeginSample("TickUsers.deletes");
            if (deletes.Count > 0)
            {
                deletes.Clear();
            }
            ListCache<NpcInfo>.Release(ref deletes);

            if (m_PlayerSelf != null)
            {
                long curTime = TimeManager.GetCorrectLocalTime();
                CombatStatisticInfo combatInfo = m_PlayerSelf.CombatStatisticInfo;
                // When the multi-hit window has expired, the count resets to 0 and the UI hit
                // counter is told to show 0.
                if (combatInfo.MultiHitCount > 0 && combatInfo.HitCountBreakTime < curTime)
                {
                    combatInfo.MultiHitCount = 0;
                    GameSystem.PublishGameEvent("ge_hitcount", "ui", 0);
                }
            }

            RoleInfo playerSelf = Instance.PlayerSelf;
            // Setting DeadTime makes the death count rise only once per death; DeadTime must
            // return to 0 before the next death is counted.
            if (playerSelf != null && playerSelf.Hp <= 0 && playerSelf.DeadTime <= 0)
            {
                playerSelf.CombatStatisticInfo.AddDeadCount(1);
                if (playerSelf.SkillController != null)
                {
                    playerSelf.SkillController.ForceInterruptCurSkill();
                }
                playerSelf.DeadTime = TimeManager.GetCorrectLocalTime();
            }
            NDKSporeMgr.Instance.ProfierEndSample();
        }

        /// <summary>
        /// Ticks all pet skill controllers only while the player has its own pet. It records that
        /// pet's death once, the same way TickUsers does for the player.
        /// </summary>
        private void TickPet()
        {
            NDKSporeMgr.Instance.ProfierBeginSample("TickPet.SkillController.OnTick");
            if (Instance.PetSelf == null)
            {
                return;
            }

            foreach (KeyValuePair<int, PetsInfo> pi in m_RolePetMgr.RolePets)
            {
                PetsInfo info = pi.Value;
                if (info != null && info.SkillController != null)
                {
                    info.SkillController.OnTick();
                }
            }

            PetsInfo petSelf = Instance.PetSelf;
            if (petSelf != null && petSelf.Hp <= 0 && petSelf.DeadTime <= 0)
            {
                petSelf.CombatStatisticInfo.AddDeadCount(1);
                if (petSelf.SkillController != null)
                {
                    petSelf.SkillController.ForceInterruptCurSkill();
                }
                petSelf.DeadTime = TimeManager.GetCorrectLocalTime();
            }
            NDKSporeMgr.Instance.ProfierEndSample();
        }

        private void OnNpcKilled(NpcInfo info)
        {
        }

        /// <summary>
        /// Only combat NPCs with a view receive the dead impact.
        /// </summary>
        private void SendDeadImpact(NpcInfo npc)
        {
            if (npc.IsCombatNpc())
            {
                CharacterView view = EntityManager.Instance.GetCharacterViewById(npc.Id);
                if (view != null)
                {
                    GameModule.Impact.GameImpactSystem.Instance.SendDeadImpact(view.Actor);
                }
            }
        }

        /// <summary>
        /// Removes an NPC entirely. Combat NPCs have DeadTime reset and any skill interrupted; then
        /// the view is destroyed and the entity is dropped through DestroyCharacterById.
        /// </summary>
        private void DestroyNpc(NpcInfo ni)
        {
            if (ni.IsCombatNpc())
            {
                ni.DeadTime = 0;
                if (ni.SkillController != null)
                {
                    ni.SkillController.ForceInterruptCurSkill();
                }
            }
            EntityManager.Instance.DestroyNpcView(ni.Id);
            Instance.DestroyCharacterById(ni.Id);
        }

        /// <summary>
        /// Updates the view and then the logic of every role, NPC and pet while holding
        /// GameSystem.SyncLock, so code that also locks it cannot run during the pass. delta is the
        /// last frame's Time.deltaTime, not the time since the previous logic tick.
        /// </summary>
        internal void UpdateChars()
        {
            lock (GameSystem.SyncLock)
            {
                float delta = Time.deltaTime;
                foreach (KeyValuePair<int, RoleInfo> ri in Roles)
                {
                    RoleInfo info = ri.Value;
                    if (info != null && info.View != null)
                    {
                        info.View.Update(delta);
                    }
                    if (info != null)
                    {
                        info.Update();
                    }
                }

                foreach (KeyValuePair<int, NpcInfo> n in Npcs)
                {
                    NpcInfo info = n.Value;
                    if (info != null && info.View != null)
                    {
                        info.View.Update(delta);
                    }
                    if (info != null)
                    {
                        info.Update();
                    }
                }

                foreach (KeyValuePair<int, PetsInfo> pi in RolePets)
                {
                    PetsInfo info = pi.Value;
                    if (info != null && info.View != null)
                    {
                        info.View.Update(delta);
                    }
                    if (info != null)
                    {
                        info.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Silences LogSystem output and subscribes the teleport and goods-group handlers.
        /// OnDestroy removes the same handlers, so Init is meant to run once per instance.
        /// </summary>
        internal void Init()
        {
            LogSystem.OnOutput = (Log_Type type, string msg) => { };
            LogicEvnetSystem.Subscribe<int>(LogicEventName.EVE_TELEPORT_MAP, LogicEventName.GROUP_LOBBY, MapConversionByTeleportCode);
            LogicEvnetSystem.AddSubScribe(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, ChangeRole);
        }

        // The world's events leave with it.
        private void OnDestroy()
        {
            LogicEvnetSystem.DeSubscribe<int>(LogicEventName.EVE_TELEPORT_MAP, LogicEventName.GROUP_LOBBY, MapConversionByTeleportCode);
            LogicEvnetSystem.RemoveSubScribe(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, ChangeRole);
        }

        public void LoadData()
        {

        }

        /// <summary>
        /// Matches by GameObj reference, checking roles, then NPCs, then pets.
        /// </summary>
        public NKCharacterInfo GetCharInfoByObj(GameObject obj)
        {
            NKCharacterInfo info = DictionaryExtension.FindValue(Roles, (RoleInfo n) => n.GameObj == obj);
            if (info == null)
            {
                info = DictionaryExtension.FindValue(Npcs, (NpcInfo n) => n.GameObj == obj);
            }
            if (info == null)
            {
                info = DictionaryExtension.FindValue(RolePets, (PetsInfo n) => n.GameObj == obj);
            }
            return info;
        }

        /// <summary>
        /// Checks roles and then pets, skipping NPCs.
        /// </summary>
        public NKCharacterInfo GetPetCharInfoByObj(GameObject obj)
        {
            NKCharacterInfo info = DictionaryExtension.FindValue(Roles, (RoleInfo n) => n.GameObj == obj);
            if (info == null)
            {
                info = DictionaryExtension.FindValue(RolePetMgr.RolePets, (PetsInfo n) => n.GameObj == obj);
            }
            return info;
        }

        /// <summary>
        /// Finds a character by its view's actor id. With no roles at all it returns null without
        /// checking NPCs or pets. As a side effect, every NPC without a view that the search
        /// reaches is destroyed.
        /// </summary>
        internal NKCharacterInfo GetCharInfoByActorID(int ActorID)
        {
            if (Roles.Count > 0)
            {
                NKCharacterInfo info = DictionaryExtension.FindValue(Roles, (RoleInfo n) => n.m_view != null ? n.m_view.Actor == ActorID : false);
                if (info == null)
                {
                    // A copy is searched, since an NPC without a view is destroyed, and so taken out
                    // of Npcs, on the way.
                    info = DictionaryExtension.FindValue(new Dictionary<int, NpcInfo>(Npcs), (NpcInfo n) =>
                    {
                        if (n.m_view != null)
                        {
                            return n.m_view.Actor == ActorID;
                        }
                        DestroyNpc(n);
                        return false;
                    });
                }
                if (info == null)
                {
                    info = DictionaryExtension.FindValue(RolePets, (PetsInfo n) => n.m_view != null && n.m_view.Actor == ActorID);
                }
                return info;
            }
            return null;
        }

        internal void SyncGameNpcInfo(int objId)
        {
            NpcInfo info = NpcMgr.GetNpcInfo(objId);
            if (info != null)
            {
                NpcView view = EntityManager.Instance.GetNpcViewById(info.Id);
            }
        }

        /// <summary>
        /// Returns the player's scene object through its view's actor id, or null when either is
        /// missing.
        /// </summary>
        internal GameObject GetPlayerObj()
        {
            if (PlayerSelf == null)
            {
                return null;
            }
            CharacterView view = EntityManager.Instance.GetCharacterViewById(PlayerSelf.Id);
            if (view != null)
            {
                return GameSystem.Instance.GetGameObject(view.Actor);
            }
            return null;
        }

        internal void NotifyMoveMeetObstacle(bool force)
        {
            // Sets the obstacle flag only once; force sets it again. Nothing changes while no
            // player exists.
            if (!IsAlreadyNotifyMeetObstacle || force)
            {
                if (m_PlayerSelf != null)
                {
                    IsAlreadyNotifyMeetObstacle = true;
                }
            }
        }

        public static RoleInfo GetRoleInfo()
        {
            return Instance.PlayerSelf;
        }

        public RoleInfo GetRoleInfo(int id)
        {
            RoleInfo info;
            // TryGetValue leaves info null for an unknown id.
            Roles.TryGetValue(id, out info);
            return info;
        }

        public RoleData GetOtherRoleInfo(int id)
        {
            RoleData data;
            GameGlobal.Data.OtherRoles.TryGetValue(id, out data);
            return data;
        }

        public PetsInfo GetRolePetInfo(int roleid)
        {
            PetsInfo info = null;
            RolePets.TryGetValue(roleid, out info);
            return info;
        }

        /// <summary>
        /// Per-frame work: ends the transformation countdown, mirrors scene-bundle progress into
        /// the status text, and completes walk-to-gather actions on arrival.
        /// </summary>
        private void Update()
        {
            if (begineTransformation_cd && IsTransformation_cd_currenttime + IsTransformation_cd_time < Time.time)
            {
                begineTransformation_cd = false;
                _isTransformation = false;
            }

            if (null != wwwSceneAB_)
            {
                // Download progress fills the second half of the bar: progress 0.4 shows as 0.4 *
                // 0.5 + 0.5 = 70%.
                loadPercent_ = wwwSceneAB_.progress * 0.5f + 0.5f;
                NKLog.Debug("SceneAB:[{0:P0}]", loadPercent_);
                statusMessage_ = StringUtils.substitute(GameGlobal.GetLang("正在加载场景资源[{0:P0}],加载不消耗流量..."), loadPercent_);
            }
            if (null != SceneABbundleReq)
            {
                loadPercent_ = SceneABbundleReq.progress * 0.5f + 0.5f;
                NKLog.Debug("SceneAB:[{0:P0}]", loadPercent_);
                statusMessage_ = StringUtils.substitute(GameGlobal.GetLang("正在加载场景资源[{0:P0}],加载不消耗流量..."), loadPercent_);
            }

            // While a route walk runs, each pending gather target is checked against
            // AutoRoadOffset * 0.001 units, which is 1 unit for an offset of 1000. On arrival the
            // walk stops, the gather event is published and the pending target is cleared, so each
            // event fires once.
            if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
            {
                if (wbCaiJiObjPos != Vector3.zero && wbCaiJiObjID != 0)
                {
                    if (GameGlobal.GetTargetDistance((wbCaiJiObjPos), GameGlobal.Data.AutoRoadOffset * 0.001f))
                    {
                        GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
                        WorldSystem.Instance.StopAutoFindRoad();
                        //发送采集世界BOss采集协议
                        LogicEvnetSystem.Publish("WorldBossCaiJi", "WorldBoss", wbCaiJiObjID);
                        wbCaiJiObjPos = Vector3.zero;
                        wbCaiJiObjID = 0;
                    }
                }

            }

            if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
            {
                if (MainCityLiBaoPos != Vector3.zero && MainCityLiBaoID != 0)//主城丹药宝箱
                {
                    if (GameGlobal.GetTargetDistance((MainCityLiBaoPos), GameGlobal.Data.AutoRoadOffset * 0.001f))
                    {
                        GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
                        WorldSystem.Instance.StopAutoFindRoad();
                        LogicEvnetSystem.Publish(LogicEventType.EVE_CaJiLiBao, MainCityLiBaoID);
                        MainCityLiBaoPos = Vector3.zero;
                        MainCityLiBaoID = 0;
                    }
                }

            }
            if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
            {
                if (FuBenBoxPos != Vector3.zero && FuBenBoxID != 0)//副本宝箱
                {
                    if (GameGlobal.GetTargetDistance((FuBenBoxPos), GameGlobal.Data.AutoRoadOffset * 0.001f))
                    {
                        GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
                        WorldSystem.Instance.StopAutoFindRoad();
                        LogicEvnetSystem.Publish(LogicEventType.EVE_CaJiLiBao, FuBenBoxID);
                        FuBenBoxPos = Vector3.zero;
                        FuBenBoxID = 0;
                    }
                }

            }
        }

        #region PetRoot
        /// <summary>
        /// Created on first access and kept across scene loads. ClearScene destroys its children
        /// but keeps the root.
        /// </summary>
        public GameObject PetRoot
        {
            get
            {
                if (_petRoot == null)
                {
                    _petRoot = new GameObject();
                    _petRoot.name = "PetRoot";

                    DontDestroyOnLoad(_petRoot);
                }
                return _petRoot;
            }
        }
        GameObject _petRoot;
        #endregion

        /// <summary>
        /// Corrected local time in ms of the last logic tick that ran.
        /// </summary>
        private long m_LastLogicTickTime = 0;

        private long m_SceneStartTime = 0;
        private bool m_IsAlreadyNotifyMeetObstacle = false;
        private bool m_IsWaitRoomServerConnect = false;

        /// <summary>
        /// The player's own role. It is null between DestroyCharacterById and the next ReCreateSelf
        /// or StartGame.
        /// </summary>
        private RoleInfo m_PlayerSelf = null;
        private PetsInfo m_PetSelf = null;
        private RoleManager m_RoleMgr = new RoleManager(16);
        /// <summary>
        /// -1 until CreatePlayerSelf runs.
        /// </summary>
        private int m_PlayerSelfId = -1;
        private PetsManager m_RolePetMgr = new PetsManager(16);
        /// <summary>
        /// Number of other roles counted as shown. ReCreateOther increments it for non-team roles,
        /// SubShowRole decrements it, and ClearScene zeroes it.
        /// </summary>
        public int m_ShowNum = 0; //正在显示场景里的玩家数量
        private bool m_IsLoadABfinish = false;


        #region 星魂

        /// <summary>
        /// Rebuilds the player's role from GameGlobal.Data. It keeps the old facing (π/2 radians
        /// when there was no role), destroys the old entity, and optionally clears
        /// GameObjectManager. The model comes from the occupation table and is overridden by the
        /// transfiguration's player id while transformed. Positions in roleData are thousandths of
        /// a unit, so PosX 12500 becomes x 12.5.
        /// </summary>
        public void ReCreateSelf(bool isClearTeleports = true)
        {
            RoleInfo roleInfo = PlayerSelf;
            float dir = 1.5707964f;
            if (roleInfo != null)
            {
                dir = roleInfo.ObjInfo.FaceDir;

                DestroyCharacterById(roleInfo.Id);
            }

            if (isClearTeleports)
            {
                // Teleport objects are cleared along with everything else in GameObjectManager.
                GameObjectManager.Clear();
            }

            int occp = GameGlobal.Data.roleData.Occupation;
            PlayerNode play = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(GameGlobal.Data.roleData.Occupation);
            if (null != play)
            {
                //这里的枚举既对应ModelID 又对应Occupation 需修改表程
                occp = play.Id;
            }

            int tid = GameGlobal.GetTransfigrationId();
            if (tid > 0)
            {
                TransfigueNode tnode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(tid);
                occp = tnode.PlayerID;
            }
            // Creation sets PlayerSelf and PlayerSelfId before stats, data and position are copied
            // in, and the view is created only after the position is set.
            roleInfo = CreatePlayerSelf(GameGlobal.Data.RoleID, occp, 1, GameGlobal.Data.RoleSex);

            roleInfo.Hp = GameGlobal.Data.roleData.LifeV;
            roleInfo.HpMAX = GameGlobal.Data.roleData.MaxLifeV;
            roleInfo.Energy = GameGlobal.Data.roleData.MagicV;
            roleInfo.EnergyMAX = GameGlobal.Data.roleData.MaxMagicV;
            roleInfo.RoleData = GameGlobal.Data.roleData;

            roleInfo.MovementStateInfo.SetPosition(GameGlobal.Data.roleData.PosX / 1000.0f, 0.0f,
                                                   GameGlobal.Data.roleData.PosY / 1000.0f);

            EntityManager.Instance.CreatePlayerSelfView(roleInfo.Id, dir);

            roleInfo.SetCampId((int)IFF.Friendly);

            // Registers the player's name color for the PK checks.
            PKModeManager.Instance.AddNameColor(GameGlobal.Data.roleData);

            //add to team messager
            LogicEvnetSystem.Publish("viewUpdateTeamTag", "Team");

            LogicEvnetSystem.Publish("updateWBKeyTag", "WorldBoss", GameGlobal.Data.roleData.RoleID, GameGlobal.Data.roleData.IsKeyGoods); 
        }
        
        /// <summary>
        /// Replaces an NPC with a new monster built from monsterData at the old x and z, with the
        /// height sampled again from the terrain.
        /// </summary>
        public void ReCreateMonster(NpcInfo info, MonsterData monsterData)
        {
            Vector3 pos = info.Pos;
            float curX = pos.x;
            float curY = pos.z;

            int id = info.Id;

            NpcMgr.RemoveNpc(id);

            GameSystem.DestroyGameObject(id);

            CreateMonsterEntity(monsterData, curX, curY);
        }

        /// <summary>
        /// Records another player from roleData and, on the current map, rebuilds it. A role is
        /// accepted when forced, when there is room under ShowRoleCount and other roles are not
        /// hidden, when its id is below 1000, when the player has no shared info, or when it is a
        /// teammate. With a limit of 20 and 20 shown, non-team role 5000 is rejected and not
        /// recorded. Returns false for the player's own id or a rejected role, and true otherwise.
        /// </summary>
        public bool ReCreateOther(RoleData roleData, bool musteCreate = false)
        {
            SharedGameObjectInfo info = GameSystem.Instance.GetSharedGameObjectInfoById(WorldSystem.Instance.PlayerSelfId);
            bool showRole = !GameGlobal.Data.SysSetting.HideOtherRoles && RoleMgr.GetRoleShowNum() < GameGlobal.Data.SysSetting.ShowRoleCount; //是否显示别的角色
            bool sameTeam = true;
            if (info != null)
            {
                sameTeam = info.InSameTeam(roleData.RoleID);
            }

            if (musteCreate || showRole || roleData.RoleID < 1000 || info == null || sameTeam == true)
            {
                if (musteCreate)
                {
                    MustCreateRoleList.Add(roleData.RoleID);
                }
                // Only non-team other roles count toward the shown total.
                if (roleData.RoleID > 1 && GameGlobal.Data.RoleID != roleData.RoleID && info != null && !sameTeam)
                {
                    Instance.m_ShowNum++;
                }

                if (roleData.RoleID == GameGlobal.Data.RoleID)
                {
                    return false;
                }

                // OtherRoles and OtherRolesByName are upserted, so a repeated call refreshes the
                // stored data. The name key comes from GameGlobal.FormatRoleName.
                if (!GameGlobal.Data.OtherRoles.ContainsKey(roleData.RoleID))
                {
                    GameGlobal.Data.OtherRoles.Add(roleData.RoleID, roleData);
                    if (GameGlobal.Data.OtherRolesByName.ContainsKey(GameGlobal.FormatRoleName(roleData)))
                        GameGlobal.Data.OtherRolesByName[GameGlobal.FormatRoleName(roleData)] = roleData;
                    else
                        GameGlobal.Data.OtherRolesByName.Add(GameGlobal.FormatRoleName(roleData), roleData);
                }
                else
                {
                    GameGlobal.Data.OtherRoles[roleData.RoleID] = roleData;
                    if (GameGlobal.Data.OtherRolesByName.ContainsKey(GameGlobal.FormatRoleName(roleData)))
                        GameGlobal.Data.OtherRolesByName[GameGlobal.FormatRoleName(roleData)] = roleData;
                    else
                        GameGlobal.Data.OtherRolesByName.Add(GameGlobal.FormatRoleName(roleData), roleData);
                }
                // Roles on another map are only recorded. On this map, any existing role, NPC or
                // object with the same id is removed first, so a repeated call replaces the entity
                // instead of duplicating it.
                if (roleData.MapCode == GameGlobal.Data.roleData.MapCode)
                {
                    // Destory  
                    RoleMgr.RemoveUser(roleData.RoleID);
                    Instance.NpcMgr.RemoveNpc(roleData.RoleID);

                    GameSystem.DestroyGameObject(roleData.RoleID);

                    int occp = roleData.Occupation;
                    int playerid = occp;

                    // The occupation maps to a model id through the player table, and an active
                    // transfiguration overrides it.
                    PlayerNode play = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(occp);
                    if (null != play)
                    {
                        //这里的枚举既对应ModelID 又对应Occupation 需修改表程
                        playerid = play.Id;
                    }

                    int tid = GameGlobal.GetTransfigrationId(0, roleData);
                    if (tid > 0)
                    {
                        TransfigueNode tnode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(tid);
                        playerid = tnode.PlayerID;
                    }

                    RoleInfo roleInfo = CreateRole(roleData.RoleID, playerid, roleData.Level, roleData.RoleSex);
                    if (roleInfo != null)
                    {
                        roleInfo.RoleData = roleData;

                        // The height comes from the terrain at the role's x and z, unlike
                        // ReCreateSelf, which uses 0.
                        roleInfo.MovementStateInfo.SetPosition(roleData.PosX / 1000.0f,
                                                               GameSystem.Instance.SampleTerrainHeight(
                                                                   roleData.PosX / 1000.0f, roleData.PosY / 1000.0f),
                                                               roleData.PosY / 1000.0f);

                        roleInfo.MovementStateInfo.SetFaceDir(1.5707964f);


                        EntityManager.Instance.CreateOtherPlayerSelfView(roleData, roleData.RoleID);
                    }
                }

                return true;
            }

            return false;
        }

        private void loadAB()
        {

        }


        #endregion

        /// <summary>
        /// Goods-group event handler. The work is deferred to a coroutine because the player may
        /// not exist yet.
        /// </summary>
        private void ChangeRole(LogicEventType eventid, object[] t)
        {
            StartCoroutine(cr());
        }

        /// <summary>
        /// Waits for PlayerSelf, checking once a second and giving up after 10 waits. It then
        /// refreshes the role's data, adds its buffs and creates its game object.
        /// </summary>
        IEnumerator cr()
        {
            RoleInfo role = PlayerSelf;
            float timer = 0;
            while (role == null)
            {
                timer++;
                if (timer > 10)
                {
                    break;
                }
                yield return new WaitForSeconds(1f);
                role = PlayerSelf;
            }

            if (role == null)
            {
                yield break;
            }

            role.m_IsCompleted = true;
            if (role.m_IsCompleted)
            {
                role.RoleData = GameGlobal.Data.roleData;//更新数值
                if (GameGlobal.Data.roleData.BufferDataList != null)
                {
                    foreach (BufferData buf in GameGlobal.Data.roleData.BufferDataList)
                    {
                        role.AddBuff(buf);
                    }
                }
                GameSystem.CreateGameObject(role.Id, role.Model, role.ObjInfo, role.Pos, role.MovementStateInfo.GetFaceDir());
            }
        }

        /// <summary>
        /// Builds teleport objects from the map's teleports.xml when none exist; otherwise it
        /// reactivates the existing objects whose names contain Teleport. A missing file is
        /// recorded as an error message.
        /// </summary>
        public void CheckInitTeleport(int mapCode)
        {
            List<IGameObject> teleportList = GameObjectManager.GetObjectsList();

            if (teleportList.Exists(q => q is GameTeleportObj) == false)
            {
                string fileName = StringUtils.substitute("teleports.xml");
                XElement mapSettingsXml = GameGlobal.GetGameMapSettingsXml(mapCode, fileName);
                if (null == mapSettingsXml)
                {
                    GameErrorInfo.AddErrMsg(string.Format(GameGlobal.GetLang("加载地图传送点文件失败CheckInitTeleport: {0}"), fileName));
                    return;
                }

                List<XElement> teleportsList = GameXmlManager.GetXElementList(mapSettingsXml, "Teleport");
                if (null == teleportsList)
                {
                    return;
                }

                for (int i = 0; i < teleportsList.Count; ++i)
                {
                    XElement teleportItem = teleportsList[i];

                    GameTeleportObj teleport = GameGlobal.GetTeleport(teleportItem, 0);
                    GameObjectManager.Add(teleport);
                    teleport.Start();
                }
            }
            else
            {
                teleportList = GameObjectManager.GetObjectsList();
                for (int i = 0; i < teleportList.Count; ++i)
                {
                    if (teleportList[i].Name.Contains("Teleport") && null != teleportList[i].The3DGameObject)
                    {
                        teleportList[i].The3DGameObject.SetActive(true);
                    }
                }
            }
        }

        private void InitTeleports()
        {
            // Skipped entirely on one demo map. On other maps, each Teleport element becomes a
            // teleport object that is added and started.
            if (sceneID_ == (int)NDemoMap.Map_51ring)
            {
                return;
            }
            // Each loaded map's teleports join the route search's graph (FindAutoRoadItems).
            if (null == GameGlobal.Data.MapTeleportsDict)
            {
                GameGlobal.Data.MapTeleportsDict = new Dictionary<int, MapTeleports>();
            }
            GameGlobal.Data.MapTeleportsDict[sceneID_] = InitMapTeleports(sceneID_);
            string fileName = StringUtils.substitute("teleports.xml");
            XElement mapSettingsXml = GameGlobal.GetGameMapSettingsXml(sceneID_, fileName);
            if (null == mapSettingsXml)
            {
                GameErrorInfo.AddErrMsg(string.Format(GameGlobal.GetLang("加载地图传送点文件失败: {0}"), fileName));
                return;
            }

            List<XElement> teleportsList = GameXmlManager.GetXElementList(mapSettingsXml, "Teleport");
            if (null == teleportsList)
            {
                return;
            }

            for (int i = 0; i < teleportsList.Count; ++i)
            {
                XElement teleportItem = teleportsList[i];

                GameTeleportObj teleport = GameGlobal.GetTeleport(teleportItem, 0);
                GameObjectManager.Add(teleport);
                teleport.Start();
            }
        }

        /// <summary>
        /// Builds trigger boxes from SenceSealCollision.xml. BirthPoint, ToDirection and Radius
        /// each need three comma-separated integers in thousandths, so 1500,0,-2000 gives (1.5, 0,
        /// -2); fewer parts or non-numbers throw. ToDirection is used as Euler angles in degrees
        /// and Radius as the box size. Each box is named SenceSeal plus its id, and id 1 sets
        /// transTri.
        /// </summary>
        private void InitSenceSealCollision()
        {
            string fileName = StringUtils.substitute("SenceSealCollision.xml");
            XElement mapSettingsXml = GameGlobal.GetGameMapSettingsXml((int)NDemoMap.Map_CangYingWangZuo, fileName);
            if (null == mapSettingsXml)
            {
                return;
            }

            List<XElement> teleportsList = GameXmlManager.GetXElementList(mapSettingsXml, "TextCollision");
            if (null == teleportsList)
            {
                return;
            }

            for (int i = 0; i < teleportsList.Count; ++i)
            {
                XElement teleportItem = teleportsList[i];

                int teid = GameGlobal.GetXElementAttributeInt(teleportItem, "ID", -1, false);

                string teBirthPoint = GameGlobal.GetXElementAttributeStr(teleportItem, "BirthPoint", string.Empty, false);
                string[] teStrBirthPoint = teBirthPoint.Split(new char[] { ',' });
                Vector3 teV3BirthPointt = new Vector3(int.Parse(teStrBirthPoint[0]) * 0.001f, int.Parse(teStrBirthPoint[1]) * 0.001f, int.Parse(teStrBirthPoint[2]) * 0.001f);

                string teToDirection = GameGlobal.GetXElementAttributeStr(teleportItem, "ToDirection", string.Empty, false);
                string[] teStrToDirection = teToDirection.Split(new char[] { ',' });
                Vector3 teV3ToDirection = new Vector3(int.Parse(teStrToDirection[0]) * 0.001f, int.Parse(teStrToDirection[1]) * 0.001f, int.Parse(teStrToDirection[2]) * 0.001f);

                string teRadius = GameGlobal.GetXElementAttributeStr(teleportItem, "Radius", string.Empty, false);
                string[] teStrRadius = teRadius.Split(new char[] { ',' });
                Vector3 teV3Radius = new Vector3(int.Parse(teStrRadius[0]) *0.001f , int.Parse(teStrRadius[1]) * 0.001f , int.Parse(teStrRadius[2]) * 0.001f);

                GameObject teleportedGameObject = new GameObject();
                teleportedGameObject.transform.position = teV3BirthPointt;
                teleportedGameObject.transform.rotation = Quaternion.Euler(teV3ToDirection);
                BoxCollider collider = teleportedGameObject.AddComponent<BoxCollider>();
                collider.size = teV3Radius;
                teleportedGameObject.layer = LayerMask.NameToLayer("SceneApha");

                collider.isTrigger = true;

                teleportedGameObject.name = "SenceSeal" + teid.ToString();
                SenceSealCollide senceSeal = teleportedGameObject.AddComponent<SenceSealCollide>();
                if (teid == 1)
                {
                    senceSeal.transTri = true;
                }

            }
        }

        /// <summary>
        /// Creates an NPC entity for each NPC element in npcs.xml, with positions in thousandths.
        /// It stops early when the NPC table is empty. Every Code must exist in that table, because
        /// indexing a missing key throws KeyNotFoundException.
        /// </summary>
        private void InitNPCs()
        {

            string fileName = StringUtils.substitute("npcs.xml");
            XElement mapSettingsXml = GameGlobal.GetGameMapSettingsXml(sceneID_, fileName);
            if (null == mapSettingsXml)
            {
                GameErrorInfo.AddErrMsg(string.Format(GameGlobal.GetLang("加载地图NPCS文件失败: {0}"), fileName));
                return;
            }

            List<XElement> npcsList = GameXmlManager.GetXElementList(mapSettingsXml, "NPC");
            if (null == npcsList)
            {
                return;
            }
            LoadNpcCount = npcsList.Count;

            for (int i = 0; i < npcsList.Count; ++i)
            {
                XElement npcItem = npcsList[i];

                int resId = GameGlobal.GetXElementAttributeInt(npcItem, "Code", -1, false);
                int x = GameGlobal.GetXElementAttributeInt(npcItem, "X", -1, false);
                int y = GameGlobal.GetXElementAttributeInt(npcItem, "Y", -1, false);
                float dir = GameGlobal.GetXElementAttributeFloat(npcItem, "Dir", -1, false);
                if (DataTableManager.Get<ConfigNPCs>().XmlNodeDic.Count == 0)
                {
                    break;
                }
                XElement xelm = DataTableManager.Get<ConfigNPCs>().XmlNodeDic[resId];

                CreateNpcEntity(resId, x * 0.001f, y * 0.001f, dir);
            }
        }

        
        #region sportnet

        public NpcInfo GetNpcInfo(int id)
        {
            NpcInfo ni;
            Npcs.TryGetValue(id, out ni);
            return ni;
        }

        public NKCharacterInfo GetAutoFightInfo(int id)
        {
            // NPC ids win. A role counts only if it is on side 998 or, in the world boss mini
            // scene, on a different side from the player.
            NKCharacterInfo character = GetNpcInfo(id);
            if (character == null)
            {
                RoleInfo role = GetRoleInfo(id);
                if (role != null)
                {
                    if (role.RoleData.BattleWhichSide == 998)
                    {
                        character = role;
                    }
                    if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.WorldBossMini)
                    {
                        if (role.RoleData.BattleWhichSide != GameGlobal.Data.roleData.BattleWhichSide)
                        {
                            character = role;
                        }
                    }
                }
            }

            return character;
        }


        /// <summary>
        /// Creates the player with the fixed model id 8 at a fixed position, without the map data
        /// that ReCreateSelf uses.
        /// </summary>
        internal RoleInfo StartGame(int roleId=0,int heroId =0 , int lev = 0)
        {
            RoleInfo roleInfo = PlayerSelf;
            if (roleInfo != null)
            {
                EntityManager.Instance.DestroyRoleView(roleInfo.Id);
                DestroyCharacterById(roleInfo.Id);
            }
            roleInfo = CreatePlayerSelf(GameGlobal.Data.RoleID, 8, 1, GameGlobal.Data.RoleSex);
           
            EntityManager.Instance.CreatePlayerSelfView(roleInfo.Id, 1.5707964f);

            roleInfo.SetCampId((int)IFF.Friendly);

            roleInfo.MovementStateInfo.SetPosition(60, 70, 80);
            GameSystem.UpdateGameObjectLocalPosition(roleInfo.ObjInfo.m_ActorId, 60, 70 , 80);
            return roleInfo;
        }



        /// <summary>
        /// Adds a pet from server data, placed in thousandths on the terrain, and gives it a skill
        /// controller and a view. It is marked as the player's own pet when its master is the
        /// player. Its buffs are applied and an HP-change event announces it.
        /// </summary>
        public void CreatePetEntity(PetClientData petData, MonsterData monsterData)
        {
            float posX = float.Parse(monsterData.PosX.ToString());
            float posZ = float.Parse(monsterData.PosY.ToString());
            float tempY = GameSystem.Instance.SampleTerrainHeight((posX) * 0.001f, (posZ) * 0.001f);

            PetsInfo info = m_RolePetMgr.AddPet(petData, monsterData);
            Vector3 pos = new Vector3(posX * 0.001f, tempY, posZ * 0.001f);
            info.MovementStateInfo.SetPosition(pos.x, pos.y,
                                               pos.z);
            info.MovementStateInfo.SetFaceDir(90);

            if (info != null)
            {
                info.SceneContext = m_SceneContext;
                info.SkillController = new TeldeRia.Client.Skill.SwordManSkillController(info,GameModule.Skill.GameSkillSystem.Instance);
                info.SkillController.Init();

                EntityManager.Instance.CreatePetSelfView(petData, monsterData.RoleID);
            }
            info.SetCampId((int)IFF.Friendly);
            info.OwnerId = monsterData.MasterRoleID;
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.RoleID == monsterData.MasterRoleID) //找到玩家自己
            {
                this.m_PetSelfID = info.Id;
                this.PetSelf = info;
            }

            if (monsterData.BufferDataList != null)//加入宠物个人信息里的BUFF
            {    
                foreach (BufferData buf in monsterData.BufferDataList)
                {
                    info.AddBuff(buf);
                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, info.Id);

        }

        //内插NPC
        public int CreateNpcEntity(int resId, float x, float z, float dir, NPCRole npcRole = null)
        {

            // Returns the new NPC's id, or 0 when the manager refuses it; the height is sampled
            // from the terrain.
            int npcId = 0;
            float tempY = GameSystem.Instance.SampleTerrainHeight((x), (z));
            NpcInfo npcInfo = m_NpcMgr.AddNpc(resId, new ScriptRuntime.Vector3(x, tempY, z), npcRole, dir);
            if (npcInfo!=null)
            {
                NKDebugTool.Log("++++通知显示NPC++SetNewNpc+++3+++" + npcId);

                EntityManager.Instance.CreateNpcView(npcInfo.Id);
                npcId = npcInfo.Id;
            }
            return npcId;

        }
        /// <summary>
        /// Samples the terrain height and defers to the Vector3 overload, whose autoSetHigh default
        /// samples the same point again.
        /// </summary>
        public int CreateMonsterEntity(MonsterData monsterData, float x, float z)
        {
            float tempY = GameSystem.Instance.SampleTerrainHeight((x), (z));
            Vector3 pos = new Vector3(x, tempY, z);

            return CreateMonsterEntity(monsterData, pos);
        }

        /// <summary>
        /// Positions from monsterData are thousandths of a unit. Monsters get a skill controller
        /// before their view is created.
        /// </summary>
        public int CreateMonsterEntity(MonsterData monsterData)
        {
            int npcId = 0;
            float tempY = GameSystem.Instance.SampleTerrainHeight((monsterData.PosX * 0.001f), (monsterData.PosY * 0.001f));
            NpcInfo npcInfo = m_NpcMgr.AddMonster(monsterData, new ScriptRuntime.Vector3(monsterData.PosX * 0.001f, tempY, monsterData.PosY * 0.001f), false);
            if (npcInfo != null)
            {
                npcInfo.SkillController = new TeldeRia.Client.Skill.SwordManSkillController(npcInfo, GameModule.Skill.GameSkillSystem.Instance);
                npcInfo.SkillController.Init();

                EntityManager.Instance.CreateNpcView(npcInfo.Id);
                npcId = npcInfo.Id;
            }
            return npcId;
        }
        public int CreateMonsterEntity(MonsterData monsterData, Vector3 pos, bool autoSetHigh = true, bool isNeedGuide = false)
        {

            int npcId = 0;
            // autoSetHigh false keeps pos.y, for callers that already know the height.
            float tempY = (autoSetHigh) ? GameSystem.Instance.SampleTerrainHeight(pos.x, pos.z) : pos.y;
            NpcInfo npcInfo = m_NpcMgr.AddMonster(monsterData, new ScriptRuntime.Vector3(pos.x, tempY, pos.z), isNeedGuide);
            if (npcInfo != null)
            {
                npcInfo.SkillController = new TeldeRia.Client.Skill.SwordManSkillController(npcInfo, GameModule.Skill.GameSkillSystem.Instance);
                npcInfo.SkillController.Init();



                EntityManager.Instance.CreateNpcView(npcInfo.Id);
                npcId = npcInfo.Id;
            }
            return npcId;
        }

        /// <summary>
        /// Removes an id from the NPC and role managers and clears PlayerSelf or PetSelf if the id
        /// matches. Pets are not removed from the pet manager here.
        /// </summary>
        public void DestroyCharacterById(int id)
        {
            if (m_NpcMgr.Npcs.ContainsKey(id))
            {
                m_NpcMgr.RemoveNpc(id);
            }
            if (m_PlayerSelfId == id)
            {
                PlayerSelf = null;
            }
            if (m_PetSelfID == id)
            {
                PetSelf = null;
                m_PetSelfID = -1;
            }
            RoleInfo ri;
            if (m_RoleMgr.Roles.TryGetValue(id, out ri))
            {
                ri.SceneContext = null;
                m_RoleMgr.RemoveUser(id);
            }
        }

        #endregion
        #region others

        public IGameObject FindName(string name)
        {
            return GameObjectManager.FindSprite(name);
        }
        /// <summary>
        /// map transit by teleport id
        /// </summary>
        /// <param name="teleportCode">teleport id</param>
        private void MapConversionByTeleportCode(int teleportCode)
        {
            // Teleports are looked up by the name Teleport followed by the code.
            GameTeleportObj teleport = FindName(StringUtils.substitute("Teleport{0}", teleportCode)) as GameTeleportObj;
            MapConversionByTeleportCodeEventArgs e = new MapConversionByTeleportCodeEventArgs();
            e.Teleport = teleport;
            MapConversion(this, e);
        }

        /// <summary>
        /// map transit by teleport object
        /// </summary>
        /// <param name="sender">stage</param>
        /// <param name="e">teleport object</param>
        public void MapConversion(System.Object sender, MapConversionByTeleportCodeEventArgs e)
        {
            // Ignores requests while a map change is already pending. Otherwise it stops the
            // player's agent, sets WaitingForMapChange and sends the request; that flag is what
            // blocks repeated teleport triggers.
            NKDebugTool.LogError("MapConversion: GameGlobal.Data.WaitingForMapChange == " + GameGlobal.Data.WaitingForMapChange);
            if (GameGlobal.Data.WaitingForMapChange == true)
            {
                return;
            }
            if (PlayerSelf == null)
            {
                return;
            }
            Agent rcm = PlayerSelf.GameObj.GetComponent<Agent>();
            if (rcm != null)
            {
                rcm.Stop(true);
            }
            GameGlobal.Data.WaitingForMapChange = true;

            ToMapConversionByTeleportCode(e.Teleport.Key);
        }
        public void ToMapConversionByTeleportCode(int teleportCode)
        {
            GameTeleportObj teleport = FindName(StringUtils.substitute("Teleport{0}", teleportCode)) as GameTeleportObj;

            // The target map, position and direction come from the teleport object; the direction
            // is cast from double to int.
            int toMapCode = teleport.To;
            int toX = (int)teleport.ToX;
            int toY = (int)teleport.ToY;
            double angle = teleport.ToDirection;

            TCPGameManager.Instance.SpriteMapConversion(teleportCode, toMapCode, toX, toY, (int)angle);
        }
        /// <summary>
        /// Compares levels combined as ChangeLifeCount * 400 + Level. One rebirth at level 50 gives
        /// 450: that passes a map needing 0 rebirths and level 400, but not one needing 1 rebirth
        /// and level 60, which is 460.
        /// </summary>
        private bool CanMapConversionByTeleportCode(int teleportCode)
        {
             GameTeleportObj teleport = FindName(StringUtils.substitute("Teleport{0}", teleportCode)) as GameTeleportObj;
            int conditionLevel = 0;
            int conditionZhuanSheng = 0;
            GameGlobal.GetMapMinLevelAndZhuanSheng(teleport.To,out conditionLevel,out conditionZhuanSheng);
            if(GameGlobal.Data.roleData.ChangeLifeCount*400+GameGlobal.Data.roleData.Level < conditionZhuanSheng*400 + conditionLevel)
            {
                return false;
            }

            return true;
        }


		public void AutoFindRoad(int mapCode, NKPoint pos, int offset, ExtActionTypes extActionType)
		{
			// Builds a route with FindAutoRoadItems and walks to the first leg's point. A null or
			// empty route changes nothing except the cancel counter. Otherwise the route settings
			// are stored and IsAutoFinding is set.
			NKPoint a = pos;
			GameGlobal.Data.AutoRoadItemsList = FindAutoRoadItems(mapCode, a);//获取最后的路线

			//取消寻路次数
			GameGlobal.Data.AutoRoadCancelNum = 0;
			if (null == GameGlobal.Data.AutoRoadItemsList || GameGlobal.Data.AutoRoadItemsList.Count <= 0)
			{
				return;
			}
			GameGlobal.Data.AutoRoadMapCode = mapCode;
			GameGlobal.Data.AutoRoadOffset = offset;
			GameGlobal.Data.AutoRoadExtActionType = extActionType;
			GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
			GameSystem.Instance.SetLeaderDestinationImpl(GameGlobal.Data.AutoRoadItemsList[0].ToPos.X, GameGlobal.Data.AutoRoadItemsList[0].ToPos.Y);
			
		}
        /// <summary>
        /// 寻找目标pos为Vector
        /// </summary>
        public void AutoFindRoad(int mapCode, Vector3 pos, int offset, ExtActionTypes extActionType)
        {
            // Walks straight to pos on mapCode without computing a route; only x and z are used.
            GameGlobal.Data.AutoRoadMapCode = mapCode;
            GameGlobal.Data.AutoRoadOffset = offset;
            GameGlobal.Data.AutoRoadExtActionType = extActionType;
            GameGlobal.Data.AutoRoadPoint = pos;

            GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
            GameSystem.Instance.SetLeaderDestinationImpl(pos.x, pos.z);
        }

        public void StopAutoFindRoad(bool bStopAction = true)
        {
            // Stops any route walk and the player's agent, and also its current action unless
            // bStopAction is false.
            GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
            RoleInfo role = WorldSystem.Instance.PlayerSelf;
            if (role == null)
            {
                return;
            }
            GameObject go = GameSystem.Instance.GetGameObject(role.Id);
            if (null != go)
            {
                Agent rcm = go.GetComponent<Agent>();
                if (null != rcm && rcm.enabled)
                {
                    rcm.Stop(true);
                }
                if (bStopAction)
                {
                    GameSystem.StopAction(role.Id, false);
                }
            }

        }

        /// <summary>
        /// 过图查找路径
        /// </summary>
        /// <param name="toMapCode"></param>
        /// <returns></returns>
        public static List<RoadItem> FindAutoRoadItems(int toMapCode, NKPoint pos)
        {
            // On the current map the route is a single item; otherwise a depth-first search
            // through MapTeleportsDict runs. Without any teleport data the result is null, and
            // with no path it is an empty list.
            if (null == GameGlobal.Data.MapTeleportsDict)
            {
                return null;
            }
            List<RoadItem> roadItemsList = new List<RoadItem>();
            if (toMapCode == GameGlobal.Data.roleData.MapCode)
            {
                RoadItem roadItem = new RoadItem()
                {
                    MapID = toMapCode,
                    ToPos = pos,
                };
                roadItemsList.Add(roadItem);

                return roadItemsList;
            }


            Dictionary<int, bool> mapDict = new Dictionary<int, bool>();
            FintRoadItems(GameGlobal.Data.roleData.MapCode, toMapCode, pos, roadItemsList, mapDict);

            return roadItemsList;
        }

        /// <summary>
        /// Depth-first search from currentMapCode. A teleport that leads directly to toMapCode ends
        /// the search with two items: that teleport and the final point, with TeleportKey -1.
        /// Otherwise each unvisited neighbour is tried in list order; its teleport is pushed before
        /// recursing and popped on failure. A to C through B gives [A's teleport to B, B's teleport
        /// to C, point on C]. The first route found is returned, which is not necessarily the
        /// shortest.
        /// </summary>
        static bool FintRoadItems(int currentMapCode, int toMapCode, NKPoint pos, List<RoadItem> roadItemsList, Dictionary<int, bool> mapDict)
        {
            MapTeleports teleports = null;
            // A map whose teleports were never loaded is a dead end.
            if (!GameGlobal.Data.MapTeleportsDict.TryGetValue(currentMapCode, out teleports))
            {
                return false;
            }
            //先看看能否直接到达
            for (int i = 0; i < teleports.TeleportsList.Count; i++)
            {
                if (toMapCode == teleports.TeleportsList[i].ToMapID)
                {
                    RoadItem roadItem = new RoadItem()
                    {
                        MapID = currentMapCode,
                        ToPos = teleports.TeleportsList[i].TeleportPos,
                        TeleportKey = teleports.TeleportsList[i].TeleportKey
                    };
                    roadItemsList.Add(roadItem);
                    //找到了，最后添加目标点,把终点坐标加上  
                    roadItem = new RoadItem()
                    {
                        MapID = toMapCode,
                        ToPos = pos,
                        TeleportKey = -1
                    };
                    roadItemsList.Add(roadItem);

                    return true;
                }
            }


            for (int i = 0; i < teleports.TeleportsList.Count; i++)
            {
                //已经到过的地图不再进去查找
                if (GameGlobal.Data.roleData.MapCode == teleports.TeleportsList[i].ToMapID)
                {
                    // The starting map is never entered again, and mapDict marks every map already
                    // expanded, so each map is searched at most once.
                    continue;
                }
                if (mapDict.ContainsKey(teleports.TeleportsList[i].ToMapID))
                {
                    continue;
                }
                mapDict[teleports.TeleportsList[i].ToMapID] = true;

                RoadItem ri = new RoadItem()
                {
                    MapID = currentMapCode,
                    ToPos = teleports.TeleportsList[i].TeleportPos,
                    TeleportKey = teleports.TeleportsList[i].TeleportKey
                };

                roadItemsList.Add(ri);
                if (FintRoadItems(teleports.TeleportsList[i].ToMapID, toMapCode, pos, roadItemsList, mapDict) == true)
                {
                    return true;
                }

                //如果不到就把刚会送的路径剔除，路线List里就不会记录多余的路线寻路节点
                roadItemsList.RemoveAt(roadItemsList.Count - 1);
            }

            return false;
        }

        /// <summary>
        /// Keeps one move coroutine per role; a new destination stops the previous coroutine first.
        /// </summary>
        public void SyncOtherRoleMove(int rid, Vector2 des, float speedxishu = 1)
        {
            if (dicOtherRoleMoveCrt.ContainsKey(rid) && dicOtherRoleMoveCrt[rid] != null)
            {
                StopCoroutine(dicOtherRoleMoveCrt[rid]);
            }

            Coroutine othermovecoroutine = StartCoroutine(trySyncOtherRoleMove(rid, des, speedxishu));
            if (dicOtherRoleMoveCrt.ContainsKey(rid))
                dicOtherRoleMoveCrt[rid] = othermovecoroutine;
            else
                dicOtherRoleMoveCrt.Add(rid, othermovecoroutine);
        }

        /// <summary>
        /// Moves another role's agent toward des, which is in thousandths with des.y used as world
        /// z. It waits up to four frames for the role's object and gives up on the fifth. A role
        /// under move control waits 0.1 s once. A breakable skill is interrupted, and a role under
        /// an impact move control stores the point in WaitMove instead of moving.
        /// </summary>
        private IEnumerator trySyncOtherRoleMove(int rid, Vector2 des, float speedxishu = 1)
        {
            int tryied = 0;
            GameObject otherRole = GameSystem.Instance.GetGameObject(rid);
            while (otherRole == null)
            {

                yield return null;

                tryied++;
                if (tryied == 5)
                {
                    yield break;
                }

                otherRole = GameSystem.Instance.GetGameObject(rid);
            }

            NKCharacterInfo cb = Instance.GetCharacterById(rid);
            if (null == cb)
            {
                yield break;
            }

            if (cb.View.ObjectInfo.IsGameMoveControl)
            {
                yield return new WaitForSeconds(0.1f);
                tryied++;
                if (tryied == 500)
                {
                    yield break;
                }
            }

            if (cb.SkillStateInfo.IsSkillActivated() && cb.SkillController.IsCurSkillCanBreak(Client.Skill.SwordManSkillController.MOVE_BREAK_TYPE))
            {
                cb.SkillController.ForceInterruptCurSkill();
            }

            float my = GameSystem.Instance.SampleTerrainHeight(des.x / 1000f, des.y / 1000f);

            if (cb == null || cb.View == null || cb.View.ObjectInfo == null || otherRole == null)
            {
                yield break;
            }

            if (cb.View.ObjectInfo.IsImpactGameMoveControl)
            {
                this._trySyncOtherRoleMovePos.Set(des.x / 1000f, my, des.y / 1000f);//顺序是XZY
                // Vector3 is a struct, so the shared field's value is copied into WaitMove.
                cb.WaitMove = _trySyncOtherRoleMovePos;
                yield break;
            }

            Agent ag = otherRole.GetComponent<Agent>();
            if (null != ag)
            {
                this._trySyncOtherRoleMovePos.Set(des.x / 1000f, my, des.y / 1000f);

                otherRole.GetComponent<Agent>().SetDestination(_trySyncOtherRoleMovePos, false, speedxishu);
            }
        }

        #endregion
        #region 转盘      
        /// <summary>
        /// Runs AutoDrinkOptions once every checkTime seconds. The first call opens a window; a
        /// call whose elapsed ms divided by 1000 reaches checkTime runs the check and reopens the
        /// window. Integer division means 9999 ms counts as 9 seconds. Nothing happens while the
        /// player is missing or dead.
        /// </summary>
        public void checkAutoDrinkState(float checkTime = 10)
        {
            if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.IsDead() ||
                GameGlobal.Data.roleData == null)
            {
                return;
            }

            if (bAutoDrinkState == true)
            {
                bAutoDrinkState = false;
                autoDrinkCheckTicks = TimeManager.GetCorrectLocalTime();
            }

            long curTicks = TimeManager.GetCorrectLocalTime();
            long diffTicks = curTicks - autoDrinkCheckTicks;
            if (diffTicks > 0 && diffTicks / 1000 >= checkTime)
            {	
                AutoDrinkOptions();
                bAutoDrinkState = true;
            }
        }

        public void checkAutoFightState(float resumeTime = 2f)
        {
            // Schedules a resume of auto-fight after it was broken off. This happens only when not
            // fighting, not following a leader, idle, with the break flag set, not deliberately
            // stopped by the player, and with no route walk running. Clearing the break flag keeps
            // it from scheduling twice, and some scene classes never resume.
            if (GameGlobal.Data.AutoFightData.Fighting == false && GameGlobalData.IsToFollowLeader == false
                && isIdleLeader()
                && GameGlobal.Data.isBreakAutoFightState == true
                && GameGlobal.Data.isSelfControlAutoFight == false
                && GameGlobalData.AutoFindRoadSetting.IsAutoFinding == false)
            {
                SceneUIClasses sceneClass = GameGlobal.GetMapSceneUIClass(-1);
                if(sceneClass != SceneUIClasses.WorldBoss &&  sceneClass != SceneUIClasses.AncientBattle && sceneClass != SceneUIClasses.JingJiChang)
                {
                    //副本中无法被恢复
                    GameGlobal.Data.isBreakAutoFightState = false;
                    // Started by name, so StopCoroutine("resumeAutoFight") elsewhere can cancel
                    // it.
                    StartCoroutine("resumeAutoFight", resumeTime);
                }
            }
        }

        /// <summary>
        /// Waits in 0.2 s steps while the player stays idle. After about resumeTime / 0.2 steps (15
        /// for 3 s) it re-checks the conditions and starts auto-fight. Either way the break flag
        /// ends up true again, because breakAutoFightTicks is 0 or below resumeTime when the loop
        /// exits, so checkAutoFightState can schedule another resume.
        /// </summary>
        private IEnumerator resumeAutoFight(float resumeTime = 2f)
        {
            if (!GameGlobal.Data.PlayGame)
            {
                yield break;
            }

            while (GameGlobal.Data.AutoFightData.Fighting == false && isIdleLeader() && GameGlobal.Data.isSelfControlAutoFight == false
                && GameGlobalData.AutoFindRoadSetting.IsAutoFinding == false)
            {

                yield return new WaitForSeconds(0.2f);
                breakAutoFightTicks += 0.2f;
                if (breakAutoFightTicks >= resumeTime)
                {

                    StopCoroutine("resumeAutoFight");
                    breakAutoFightTicks = 0;

                    //回头再检测一下状态
                    if (GameGlobal.Data.AutoFightData.Fighting == false && isIdleLeader() && GameGlobal.Data.isSelfControlAutoFight == false && GameGlobalData.AutoFindRoadSetting.IsAutoFinding == false)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, StringUtils.substitute(GameGlobal.GetLang("恢复挂机")));

                        GameGlobal.Data.isResumeAutoFight = true;
                        StartAutoFight();
                    }
                    break;
                }
            }
            if (breakAutoFightTicks < resumeTime)
            {
                StopCoroutine("resumeAutoFight");
                breakAutoFightTicks = 0;

                GameGlobal.Data.isBreakAutoFightState = true;
            }


            yield return null;
        }

        /// <summary>
        /// Starts auto-fight only for a living player that is not already auto-fighting or
        /// following a leader; any route walk is stopped first. The fight point is the player's
        /// position truncated to whole units, and the server is sent mode 1 with the collect flag.
        /// </summary>
        public void StartAutoFight(int targetID = -1)
        {
            //死亡不允许挂机
            if (WorldSystem.Instance.PlayerSelf == null)
            {
                return;
            }
            //死亡不允许挂机
            if (WorldSystem.Instance.PlayerSelf.IsDead())
            {
                return;
            }

            StopAutoFindRoad();

            if (!GameGlobal.IsAutoFighting() && !GameGlobalData.AutoFindRoadSetting.IsFollowLeader)
            {
                resetAutoFightState();

                // 复位技能状态。
                WorldSystem.Instance.ResetAutofightState();

                int collectFlag = GameGlobal.getAutoFightCollectFlag(GameGlobal.Data.AutoFightData);


                GameGlobal.Data.AutoFightData.FightStartTicks = GameGlobal.GetCorrectLocalTime();
                GameGlobal.Data.AutoFightData.FightPoint = new NKPoint((int)WorldSystem.Instance.PlayerSelf.Pos.x,
                                                                   (int)WorldSystem.Instance.PlayerSelf.Pos.z);
                GameGlobal.Data.AutoFightData.IsGoingBackOnOutOfRange = false;
                TCPGameManager.Instance.StartAutoFight(1, collectFlag);
            }
        }

        /// <summary>
        /// Cancels any pending resume even when not fighting. If fighting, it resets state, clears
        /// the lock target, sends mode 3 with type, and stops the player's storyboard and agent.
        /// </summary>
        public void CancelAutoFight(int type = 0)
        {
            breakAutoFightTicks = 0;
            StopCoroutine("resumeAutoFight");



            //没有挂机状态
            if (!GameGlobal.IsAutoFighting())
            {
                return;
            }

            WorldSystem.Instance.ResetAutofightState();
            GameGlobal.Data.AutoFightData.Fighting = false;
            GameGlobal.Data.isBreakAutoFightState = true;
            GameGlobal.Data.AutoFightData.CancelFightingNum = 0;
            WorldSystem.Instance.PlayerSelf.lockTargetID = 0;
            TCPGameManager.Instance.StartAutoFight(3,type);
            //取消挂机后角色居然还在移动
            if (GameGlobal.FindStoryboard(WorldSystem.Instance.PlayerSelf.Name) != null)
            {
                int sbRes = GameGlobal.StopStoryboard(WorldSystem.Instance.PlayerSelf.Name);
                if (sbRes > 0 && WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                   Agent rcm = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
                    if(rcm != null)
                    {
                        rcm.Stop(true); 
                    }
                }
            }
             
        }

        /// <summary>
        /// True when transformed into a form whose SkillSet is empty; AutoFightManager then skips
        /// all automatic actions.
        /// </summary>
        private bool cantUseSkillInTrans()//是否只能使用普攻不能用挂机！
        {
            int tid = GameGlobal.GetTransfigrationId();

            TransfigueNode tnode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(tid);
            if (tnode != null && string.IsNullOrEmpty(tnode.SkillSet))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Per-tick automatic combat. AutoAttackManager runs first and serves manual auto-attack
        /// only. The auto-fight steps run only while auto-fighting, with IsAutoAttack forced off so
        /// the two modes do not both push skills.
        /// </summary>
        public void AutoFightManager()
        {
            if (WorldSystem.Instance.PlayerSelf == null || (WorldSystem.Instance.PlayerSelf.IsDead() || GameGlobal.Data.roleData == null
             || WorldSystem.Instance.PlayerSelf.IsHaveNoSkillBuff() || cantUseSkillInTrans()))
            {
                return;
            }
            AutoAttackManager();

            if (!GameGlobal.IsAutoFighting())
            {
                return;
            }
            GameGlobal.Data.AutoFightData.IsAutoAttack = false;
            AutoFightWithMonsters();
            AutoUseSkillManager();
            AutoFightWithOption();
        }

        /// <summary>
        /// Server reply to FindMonsterPos, giving a monster position in thousandths. Replies for
        /// other roles, with no monsters, outside FightRadius or during a map change are ignored.
        /// If the target equals the player's whole-unit position (a player at 12.7 and toX 12000
        /// both give 12), findTargetInterval grows and slows the next search; otherwise it resets
        /// to 1. The agent then walks there at the role's move speed.
        /// </summary>
        public void serverFindMonster(int roleID, int toX, int toY, int totalMonsterNums)
        {
            if (!enableChangeMap)
            {
                return;
            }
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelfId == roleID)
            {
                if (GameGlobal.IsAutoFighting())
                {
                    if (totalMonsterNums <= 0)
                    {
                        return;
                    }

                    int fightRadius = GameGlobal.Data.AutoFightData.FightRadius;
                    float distance = Distance(WorldSystem.Instance.PlayerSelf.Pos, new Vector3(toX / 1000f, WorldSystem.Instance.PlayerSelf.Pos.y, toY / 1000f));
                    if (distance > fightRadius)
                    {
                        return;
                    }

                    if ((int)(WorldSystem.Instance.PlayerSelf.Pos.x) == toX / 1000f && (int)(WorldSystem.Instance.PlayerSelf.Pos.z) == toY / 1000f)
                    {
                        findTargetInterval++;
                    }
                    else
                    {
                        findTargetInterval = 1;
                    }

                    currentMapMonsterNums = totalMonsterNums;
                    Agent rcm = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
                    rcm.SetDestination(new Vector3(toX / 1000f, WorldSystem.Instance.PlayerSelf.Pos.y, toY / 1000f), false, Instance.PlayerSelf.RoleData.roleProp.MoverSpeed);
                }
            }
        }
        /// <summary>
        /// Same as serverFindMonster, but moves the player's own pet, at speed factor 1.
        /// </summary>
        public void serverFindPetMonster(int petid, int toX, int toY, int totalMonsterNums)
        {
            if (!enableChangeMap)
            {
                return;
            }
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PetSelf != null && GameGlobal.Data.CurrentSession.roleData.PetDbID == petid)
            {
                if (GameGlobal.IsAutoFighting())
                {
                    if (totalMonsterNums <= 0)
                    {
                        return;
                    }


                    int fightRadius = GameGlobal.Data.AutoFightData.FightRadius;
                    float distance = Distance(WorldSystem.Instance.PetSelf.Pos, new Vector3(toX / 1000f, WorldSystem.Instance.PetSelf.Pos.y, toY / 1000f));
                    if (distance > fightRadius)
                    {
                        return;
                    }

                    if ((int)(WorldSystem.Instance.PetSelf.Pos.x) == toX / 1000f && (int)(WorldSystem.Instance.PetSelf.Pos.z) == toY / 1000f)
                    {
                        findTargetInterval++;
                    }
                    else
                    {
                        findTargetInterval = 1;
                    }

                    currentMapMonsterNums = totalMonsterNums;
                    Agent rcm = WorldSystem.Instance.PetSelf.GameObj.GetComponent<Agent>();
                    rcm.SetDestination(new Vector3(toX / 1000f, WorldSystem.Instance.PetSelf.Pos.y, toY / 1000f), false, 1f);
                }
            }
        }



		/// <summary>
		/// Picks a target through FindTargetCharInfo in auto-fight mode. If there is none, on an
		/// attack map and while idle, it asks the server for a monster near the fight point at most
		/// once per findTargetInterval * 5 s, with coordinates and radius scaled by 1000. A found
		/// target that passes the attack options becomes lockTargetID; in a city, only if it is
		/// within FightRadius.
		/// </summary>
		private void AutoFightWithMonsters()
		{
			if (GameGlobal.Data.AutoFightData.IsGoingBackOnOutOfRange)
			{
				return;
			}

			NKCharacterInfo target = FindTargetCharInfo(GameSystem.Instance.PlayerSelf, true);
			if (target == null)
			{
				if (PKModeManager.Instance.IsAttackCurMap())
				{
					long curTicks = GameGlobal.GetCorrectLocalTime();
					if (curTicks - lastFindTargetTime >= findTargetInterval * 5 * 1000)
					{
						if (isIdleLeader())
						{
							autoFightTargetID = -1;
							lastFindTargetTime = curTicks;
							int toX = GameGlobal.Data.AutoFightData.FightPoint.X;
							int toY = GameGlobal.Data.AutoFightData.FightPoint.Y;
							int fightRadius = GameGlobal.Data.AutoFightData.FightRadius;
							TCPGameManager.Instance.FindMonsterPos(toX * 1000, toY * 1000, fightRadius * 1000);
						}
					}
				}
				return;
			}

			SharedGameObjectInfo targetInfo = target.ObjInfo;
			if (targetInfo != null && canAttackTargetWithOption(targetInfo))

			{
				float distance = Distance(WorldSystem.Instance.PlayerSelf.Pos, target.Pos);

				int fightRadius = GameGlobal.Data.AutoFightData.FightRadius;

				if (GameGlobal.GetMapType(GameGlobal.Data.roleData.MapCode) == MapType.City)
				{ // 主城内需要控制距离
					if (distance <= fightRadius)
					{
						WorldSystem.Instance.PlayerSelf.lockTargetID = targetInfo.m_ActorId;
					}
				}
				else
				{ // 非主城不需要判断距离
					WorldSystem.Instance.PlayerSelf.lockTargetID = targetInfo.m_ActorId;
				}
			}
		}


        /// <summary>
        /// Ends auto-fight after MaxFightSecs; 3600 s becomes 3,600,000 ms. Going back is requested
        /// only when AutoGoBack is on and the map is a city.
        /// </summary>
        private void AutoFightWithOption()
        {
            long curTicks = GameGlobal.GetCorrectLocalTime();
            if (curTicks - GameGlobal.Data.AutoFightData.FightStartTicks >= GameGlobal.Data.AutoFightData.MaxFightSecs * 1000)
            {
                int back = (!GameGlobal.Data.AutoFightData.AutoGoBack) ? 0 : 1;
                if (GameGlobal.GetMapType(SceneID) != MapType.City)
                {
                    back = 0;
                }
                CancelAutoFight(back);
                LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, StringUtils.substitute(GameGlobal.GetLang("自动战斗时间结束")));
            }
        }

        /// <summary>
        /// Repeats basic attacks on the locked target while auto-attack is on and auto-fight is
        /// off. A dead or vanished target turns auto-attack off.
        /// </summary>
        private void AutoAttackManager()
        {
            if (GameGlobal.Data.AutoFightData.IsAutoAttack == false)
            {
                return;
            }
            if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.Hp <= 0)
                return;

            if (WorldSystem.Instance.PlayerSelf.lockTargetID == 0 || GameGlobal.IsAutoFighting())
            {
                return;
            }
            NKCharacterInfo targetCharInfo = Client.Kernel.GameSystem.Instance.GetAutoFightInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);
            if (targetCharInfo != null)
            {
                if (targetCharInfo.IsDead())
                {
                    GameGlobal.Data.AutoFightData.IsAutoAttack = false;
                }
                else
                {
                    AutoAttack(targetCharInfo);
                }
            }
            else
            {
                GameGlobal.Data.AutoFightData.IsAutoAttack = false;
            }
        }


        /// <summary>
        /// Uses an auto-fight skill on the locked target if it is within FightRadius.
        /// </summary>
        private void AutoUseSkillManager()
        {
            long curTicks = GameGlobal.GetCorrectLocalTime();
            LastAutoUseSkillManagerTick = curTicks;

            if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.Hp <= 0)
            {
                return;
            }

            if (WorldSystem.Instance.PlayerSelf.lockTargetID == 0 || !GameGlobal.IsAutoFighting())
            {
                return;
            }

            NKCharacterInfo targetCharInfo = Client.Kernel.GameSystem.Instance.GetAutoFightInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);

            if (targetCharInfo != null)
            {
                int fightRadius = GameGlobal.Data.AutoFightData.FightRadius;
                float distance = Distance(WorldSystem.Instance.PlayerSelf.Pos, targetCharInfo.Pos);

               if (distance > fightRadius)
                {
                    return;
                }

                autoUseSkillWithAutoFight(targetCharInfo);
            }
        }

        /// <summary>
        /// Resolves lockTargetID to an NPC, or to a role only if that role is on side 998.
        /// </summary>
        private NKCharacterInfo GetAutoFight()
        {
            NKCharacterInfo character = Client.Kernel.GameSystem.Instance.GetNPCInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);
            if (character == null)
            {
                RoleInfo role = Client.Kernel.GameSystem.Instance.GetRoleInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);
                if (role != null)
                {
                    if (role.RoleData.BattleWhichSide == 998)
                    {
                        character = role;
                    }
                }
            }

            return character;
        }

        /// <summary>
        /// Auto-drink: life below its threshold (default 60%) or magic below its threshold (default
        /// 30%) uses the configured potion. This requires the role's level to allow it, the scene
        /// not to be the arena, and MinAutoDrinkInterval to have passed since the last drink. For
        /// example, 500 of 1000 life is 50%, below 60. If no potion could be used and auto-purchase
        /// is on, a buy is requested, life before magic.
        /// </summary>
        private void AutoDrinkOptions()
        {
            bool addNeedLife = false;
            bool addNeedMagic = false;
            long curTicks = GameGlobal.GetCorrectLocalTime();
            int lifePercent = 0;
            int magicPercent = 0;

            if (GameGlobal.Data.roleData.SettingParmDict == null)
            {
                return;
            }

            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey((int)SettingTag.AutoAddLifeGoodID))
            {
                autoDrinkAddLifeVGoodsID = GameGlobal.Data.roleData.SettingParmDict[(int)SettingTag.AutoAddLifeGoodID];
            }
            else
            {
                autoDrinkAddLifeVGoodsID = 0;
            }

            if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey((int)SettingTag.AutoAddMagicGoodID))
            {
                autoDrinkAddMagicVGoodsID = GameGlobal.Data.roleData.SettingParmDict[(int)SettingTag.AutoAddMagicGoodID];
            }
            else
            {
                autoDrinkAddMagicVGoodsID = 0;
            }

            if (GameGlobal.Data.roleData.MaxLifeV > 0)
            {
                // Percentages are truncated integers; a zero maximum leaves the percentage at 0.
                lifePercent = (int)(GameGlobal.Data.roleData.LifeV * 100f / GameGlobal.Data.roleData.MaxLifeV);
            }
            if (GameGlobal.Data.roleData.MaxMagicV > 0)
            {
                magicPercent = (int)(GameGlobal.Data.roleData.MagicV * 100f / GameGlobal.Data.roleData.MaxMagicV);
            }

            if (autoDrinkAddLifeVGoodsID != 0
                && GameGlobal.Data.roleData.SettingParmDict.ContainsKey((int)SettingTag.AutoAddLife)
                && GameGlobal.Data.roleData.SettingParmDict[(int)SettingTag.AutoAddLife] == 1)
            {
                int percentage = 60;
                if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey((int)SettingTag.AutoAddLifeLimitTime))
                {
                    percentage = GameGlobal.Data.roleData.SettingParmDict[(int)SettingTag.AutoAddLifeLimitTime];
                }
                if (lifePercent < percentage && curTicks >=
                    GameGlobal.Data.LastAddLifeTicks + GameGlobal.MinAutoDrinkInterval)
                {
                    bool used = false;
                    //吃药
                    GoodsData goods = GameGlobal.GetGoodsDataFristBindingGoodsByID(autoDrinkAddLifeVGoodsID);
                    if (goods != null)
                    {
                        int needLoveLv = int.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods.GoodsID).needLevel);
                        if (needLoveLv <= GameGlobal.Data.roleData.Level && GameGlobal.GetMapSceneUIClass(-1) != SceneUIClasses.JingJiChang)
                        {
                            if (ToUseDrags(goods))

                            {
                                GameGlobal.Data.LastAddLifeTicks = curTicks;
                                used = true;
                            }
                        }
                    }
                    if (used == false)
                    {
                        addNeedLife = true;
                    }
                }
            }

            if (autoDrinkAddMagicVGoodsID != 0
                && GameGlobal.Data.roleData.SettingParmDict.ContainsKey((int)SettingTag.AutoAddMagic)
                && GameGlobal.Data.roleData.SettingParmDict[(int)SettingTag.AutoAddMagic] == 1)
            {
                int percentage = 30;
                if (GameGlobal.Data.roleData.SettingParmDict.ContainsKey((int)SettingTag.AutoAddMagicLimitTime))
                {
                    percentage = GameGlobal.Data.roleData.SettingParmDict[(int)SettingTag.AutoAddMagicLimitTime];
                }
                if (magicPercent < percentage && curTicks >=
                    GameGlobal.Data.LastAddMagicTicks + GameGlobal.MinAutoDrinkInterval)
                {
                    bool used = false;
                    GoodsData goods = GameGlobal.GetGoodsDataFristBindingGoodsByID(autoDrinkAddMagicVGoodsID);
                    if (goods != null)
                    {
                        int needLevel = int.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods.GoodsID).needLevel);
                        if (needLevel <= GameGlobal.Data.roleData.Level && GameGlobal.GetMapSceneUIClass(-1) != SceneUIClasses.JingJiChang)
                        {
                            if (ToUseDrags(goods))

                            {
                                GameGlobal.Data.LastAddMagicTicks = curTicks;

                                used = true;
                            }
                        }
                    }
                    if (used == false)
                    {
                        addNeedMagic = true;
                    }
                }
            }

            int toBuyGoodsID = 0;

            if (GameGlobal.Data.AutoFightData.AutoPurpase)
            {
                if (addNeedLife)
                {
                    toBuyGoodsID = autoDrinkAddLifeVGoodsID;
                    AutoBuyGoods(0, toBuyGoodsID);
                }
                else if (addNeedMagic)
                {
                    toBuyGoodsID = autoDrinkAddMagicVGoodsID;
                    AutoBuyGoods(1, toBuyGoodsID);
                }
            }
        }

        /// <summary>
        /// Requests a purchase of 99 of a potion only when the role holds none of it and has more
        /// gold than its sale price. DateTime ticks are 100 ns, so dividing by 1,000,000 gives
        /// tenths of a second, and the check passes once at least 10.1 s have passed since the
        /// stored stamp.
        /// </summary>
        private void AutoBuyGoods(int type, int goods_id)
        {
            long last_drink = type == 0 ? last_drink_hp : last_drink_mp;
            System.DateTime now = System.DateTime.Now;
            long diffTicks = now.Ticks - last_drink;
            if (diffTicks / 1000000L > 100)
            {
                GoodsData goods_data = GameGlobal.GetGoodsDataByID(goods_id);
                if (goods_id > 0 && goods_data == null)
                {
                    GoodNode goods = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goods_id);
                    if (GameGlobal.Data.roleData.Money1 + GameGlobal.Data.roleData.YinLiang > goods.salegold)
                        TCPGameManager.Instance.autoBuyNPCShopGood(goods_id, 99, 120);
                    else
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, StringUtils.substitute(GameGlobal.GetLang("金币不足无法自动购买药品")));
                        last_drink = DateTime.Now.Ticks;
                        last_drink_hp = (type == 0 ? last_drink_hp : 0);
                        last_drink_mp = (type == 0 ? 0 : last_drink_mp);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a use request and returns true when the goods id is not cooling down. True means
        /// the request was sent, not that the server applied it. Null goods or an unknown id return
        /// false.
        /// </summary>
        public bool ToUseDrags(GoodsData goodsData, int nTargetID = 0, string targetName = "")
        {
            if (null == goodsData)
            {
                return false;
            }

            bool ret = false;



            GoodNode goodNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
            if (null == goodNode)
            {
                return false;
            }



            if (!RoleGoodCoolDownMgr.Mgr.GoodsCoolDown(goodsData.GoodsID))
            {
                TCPGameManager.Instance.SpriteUseGoods(GameGlobal.Data.CurrentSession.RoleID, goodsData.Id, goodsData.GoodsID, nTargetID, targetName, 1);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Picks the best item the role's level allows from goodIds, which must be in ascending
        /// level order. Above the last item's level, the last item is returned; otherwise the loop
        /// covers all but the last and keeps the last allowed one. With levels 1, 30 and 60: level
        /// 45 gives the second, 70 gives the third, and exactly 60 gives the second. Below every
        /// level it returns 0.
        /// </summary>
        private int GetSuitLevelGood(int[] goodIds)
        {
            int level = GameGlobal.Data.roleData.Level;
            int goodid = 0;
            int maxlevel = int.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodIds[goodIds.Length - 1]).needLevel);

            if (level > maxlevel)
            {
                goodid = goodIds[goodIds.Length - 1];
            }
            else
            {
                for (int i = 0; i < goodIds.Length - 1; ++i)
                {
                    GoodNode goodnode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodIds[i]);
                    int needLevel = int.Parse(goodnode.needLevel);

                    if (needLevel <= level)
                    {
                        goodid = goodnode.ID;
                    }
                    else
                    {
                        break;
                    }
                }
            }


            return goodid;
        }

        /// <summary>
        /// Uses the first goods in the list that is not negative, is held, is off cooldown and is
        /// allowed by level; it stops after the first successful use.
        /// </summary>
        private void AutoUseFightUseGoods(int[] goodsID)
        {
            if (goodsID == null)
            {
                return;
            }
            for (int i = 0; i < goodsID.Length; ++i)
            {
                if (goodsID[i] < 0)
                {
                    continue;
                }

                if (GameGlobal.GetTotalGoodsCountByID(goodsID[i]) <= 0)
                {
                    continue;
                }

                if (RoleGoodCoolDownMgr.Mgr.GoodsCoolDown(goodsID[i]))
                {
                    continue;
                }

                GoodsData dataGood;

                dataGood = GameGlobal.GetGoodsDataByID(goodsID[i]);

                int needLevel = int.Parse(TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(dataGood.GoodsID).needLevel);

                if (needLevel <= GameGlobal.Data.roleData.Level)
                {
                    if (Client.Goods.Goods.Instance.ToUseGoods(dataGood))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads each reserve list once; later calls keep the cached arrays.
        /// </summary>
        private void initAutoFightGoodsList()
        {
            if (lifeGoodsID == null)
            {
                lifeGoodsID = GameGlobal.GetSystemParamIntArrayByName("LifeReserveGoodsIDs");
            }
            if (magicGoodsID == null)
            {
                magicGoodsID = GameGlobal.GetSystemParamIntArrayByName("MagicReserveGoodsIDs");
            }
        }

		/// <summary>
		/// Returns the shared info of targetID's character if it is alive, opposed to the player
		/// and allowed by the attack options; otherwise returns null.
		/// </summary>
		private SharedGameObjectInfo seekAttackingSelfTarget(int targetID = 0)
		{
			SharedGameObjectInfo target = null;
			NKCharacterInfo nKCharacterINfotemp = GetCharacterById(targetID);
			if (nKCharacterINfotemp != null)
			{
				SharedGameObjectInfo info = nKCharacterINfotemp.ObjInfo;
				if (info == null)
				{
					attackingSelfTargetID = -1;
					return null;
				}
				if (targetID != -1)
				{
					if (info.ExtensionID != targetID)
					{
						return null;
					}
				}

				if (info.VLife <= 0)
				{
					return null;
				}
				if (!info.IsOpposition)
				{
					return null;
				}

				if (!canAttackTargetWithOption(info))
				{
					return null;
				}
				target = info;
			}

			return target;
		}

		/// <summary>
		/// Requires an opposing target. In a city with DontAttackBigBoss set, NPC types 401 and 301
		/// are refused.
		/// </summary>
		private bool canAttackTargetWithOption(SharedGameObjectInfo target)
		{
			bool ok = true;
			if (!target.IsOpposition)
			{
				ok = false;
			}
			if (GameGlobal.Data.AutoFightData.DontAttackBigBoss && GameGlobal.GetMapType(GameGlobal.Data.roleData.MapCode) == MapType.City)
			{
				if (GameSystem.Instance.GetNPCInfo(target.m_ActorId).NpcType == 401//BOSS类型
                    || GameSystem.Instance.GetNPCInfo(target.m_ActorId).NpcType == 301)//精英类型
                {
                    ok = false;
                }
            }
            return ok;
        }
        #endregion 转盘      

        /// <summary>
        /// Clears the auto-fight bookkeeping so a new session searches at once: lastFindTargetTime
        /// 0 lets the first server search pass its interval check.
        /// </summary>
        private void resetAutoFightState()
        {
            isHintNoMagic = false;
            isHintGoHome = false;

            lastFindTargetTime = 0;
            findTargetInterval = 1;
            autoFightTargetID = -1;
            currentMapMonsterNums = int.MaxValue;
        }

        public void updateAutoFightDeco(bool state)
        {
            if (AutoFightEvent != null)
            {
                AutoFightEvent(state);
            }
        }

        /// <summary>
        /// True only when the player's view and info exist, the animation is idle and no game
        /// animation is playing.
        /// </summary>
        public bool isIdleLeader()
        {
            bool ok = false;
            if (WorldSystem.Instance.PlayerSelf != null &&
                WorldSystem.Instance.PlayerSelf.View != null &&
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsIdle() &&
                WorldSystem.Instance.PlayerSelf.ObjInfo != null &&
                !WorldSystem.Instance.PlayerSelf.ObjInfo.IsGameAnimation)
            {
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Pushes a basic attack when it is off cooldown and the controller accepts input.
        /// </summary>
        private void AutoAttack(NKCharacterInfo target)
        {
            TeldeRia.Client.Skill.SwordManSkillController skillCtl = WorldSystem.Instance.PlayerSelf.SkillController;
            if (!skillCtl.IsCategorySkillInCD(SkillCategory.kAttack))
            {
                if (skillCtl.CanInput(SkillCategory.kAttack))
                    useSkill(SkillCategory.kAttack, target);
            }
        }

        /// <summary>
        /// Chooses a category through the auto-fight rules and aims it by its head node's
        /// TargetType: enemy skills at the target, friend and self skills at the player, and All
        /// skills not at all. A category without a head node is aimed at the target.
        /// </summary>
        private void autoUseSkillWithAutoFight(NKCharacterInfo target)
        {
			TeldeRia.Client.Skill.SwordManSkillController skillCtl = WorldSystem.Instance.PlayerSelf.SkillController;
			SkillCategory skillInputCategory = getValidSkillWithAutoFightRule();

            if (!skillCtl.IsCategorySkillInCD(skillInputCategory) && skillCtl.CanInput(skillInputCategory))
            {
                TeldeRia.Client.Skill.SkillNode node = skillCtl.GetHead(skillInputCategory);
                if (null != node)
                {
                    switch ((GameModule.Skill.TargetType)node.TargetType)
                    {
                        case GameModule.Skill.TargetType.Enemy:
                            useSkill(skillInputCategory, target);
                            break;
                        case GameModule.Skill.TargetType.Friend:
                        case GameModule.Skill.TargetType.Self:
                            useSkill(skillInputCategory, WorldSystem.Instance.PlayerSelf);
                            break;
                        case GameModule.Skill.TargetType.All:
                            break;
                    }
                }
                else
                {
                    useSkill(skillInputCategory, target);
                }
            }
        }

        /// <summary>
        /// Only updates currentUseSkillCategory, using the same chaining rule as useSkill but with
        /// the pet's skill state.
        /// </summary>
        private void usePetSkill(SkillCategory category, Vector3 targetPos)
        {
            NpcInfo targetNpcInfo = GameSystem.Instance.GetNPCInfo(WorldSystem.Instance.PetSelf.lockTargetID);
            if (currentUseSkillCategory != SkillCategory.kNone)
            {
                SkillInfo skillInfo = WorldSystem.Instance.PetSelf.SkillStateInfo.GetCurSkillInfo();
                if (skillInfo == null || skillInfo.NextSkillId > 0
                    || (targetNpcInfo != null && targetNpcInfo.IsDead()))//没有技能在运行，或者技能可以和另一技能相连接
                {
                    currentUseSkillCategory = category;
                }
            }
            else
            {
                currentUseSkillCategory = category;
            }
        }

        /// <summary>
        /// With client-side fight, the category always replaces the current one. Otherwise it
        /// replaces it only when no skill is running, the running skill chains into another, or the
        /// locked NPC is dead; in all other cases the previous category is pushed again. The chosen
        /// category is then pushed at target.
        /// </summary>
        private void useSkill(SkillCategory category, NKCharacterInfo target)
        {
            if (NDKSporeMgr.Instance.m_bUseClientFight)
            {
                currentUseSkillCategory = category;
            }
            else
            {
                NpcInfo targetNpcInfo = GameSystem.Instance.GetNPCInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);
                if (currentUseSkillCategory != SkillCategory.kNone)
                {
                    SkillInfo skillInfo = WorldSystem.Instance.PlayerSelf.SkillStateInfo.GetCurSkillInfo();
                    if (skillInfo == null || skillInfo.NextSkillId > 0
                        || (targetNpcInfo != null && targetNpcInfo.IsDead()))//没有技能在运行，或者技能可以和另一技能相连接
                    {
                        currentUseSkillCategory = category;
                    }
                }
                else
                {
                    currentUseSkillCategory = category;
                }
            }
            GameModule.Skill.GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, currentUseSkillCategory,
                target, 0);
        }
        /// <summary>
        /// Always returns kAttack.
        /// </summary>
        private SkillCategory getPetValidSkillWithAutoFightRule()
        {
            SkillCategory curSkillCategory = SkillCategory.kNone;
			TeldeRia.Client.Skill.SwordManSkillController gsm = WorldSystem.Instance.PetSelf.SkillController;
			TeldeRia.Client.Skill.SkillCannotCastType cannotNastType = TeldeRia.Client.Skill.SkillCannotCastType.kUnknow;

            if (curSkillCategory == SkillCategory.kNone)
            {
                curSkillCategory = SkillCategory.kAttack;
            }
            return curSkillCategory;
        }
        /// <summary>
        /// Returns the first category on the skill page that passes every check: page -1 when
        /// transformed, 1 otherwise. The category must be off cooldown, owned unless transformed,
        /// able to start, and not effect 35. Effects 33 and 37 count only at 40% health or less, so
        /// at 30% health an effect 33 skill is chosen. With no match it falls back to kAttack.
        /// </summary>
        private SkillCategory getValidSkillWithAutoFightRule()
        {
            SkillCategory curSkillCategory = SkillCategory.kNone;
			TeldeRia.Client.Skill.SwordManSkillController gsm = WorldSystem.Instance.PlayerSelf.SkillController;
			TeldeRia.Client.Skill.SkillCannotCastType cannotNastType = TeldeRia.Client.Skill.SkillCannotCastType.kUnknow;

            int skillID = GameGlobal.GetTransfigrationId();

            bool InTransFig = skillID > 0;

            List<SkillCategory> sevenSkillCategoryList = GameGlobal.GetCategoryListByEquipPage(InTransFig ? -1 : 1, true);
            
            for (int i = 0; i < sevenSkillCategoryList.Count; ++i)
            {
                TeldeRia.Client.Skill.SkillNode item = gsm.GetHead(sevenSkillCategoryList[i]);
                if (gsm.IsCategorySkillInCD(sevenSkillCategoryList[i]))
                {
                    curSkillCategory = SkillCategory.kNone;
					continue;
                }

                if(!GameGlobal.HasSkillByCategory(sevenSkillCategoryList[i]) && GameGlobal.GetTransfigrationId() <= 0)
                {
					curSkillCategory = SkillCategory.kNone;
					continue;
                }


				if (!gsm.IsSkillCanStart(item, out cannotNastType))
                {
                    curSkillCategory = SkillCategory.kNone;
					continue;
                }

                if (item != null)
                {
                    if (item.EffectType == 33 || item.EffectType == 37)
                    {
                        if (WorldSystem.Instance.PlayerSelf.Hp * 100f / WorldSystem.Instance.PlayerSelf.HpMAX > 40f)
                        {
                            curSkillCategory = SkillCategory.kNone;
                            continue;
                        }
                    }
                }
                if (item != null && (item.EffectType == 35))//自动挂机到脱离战斗状态时，直接使用恢复技能，否则使用buff攻击状态就开启了（包括主动buff和被动buff触发开启攻击状态的情况）
                {
                    curSkillCategory = SkillCategory.kNone;
                }
                else
                {
                    curSkillCategory = sevenSkillCategoryList[i];
                    break;
                }
            }

            if (curSkillCategory == SkillCategory.kNone)
            {
                curSkillCategory = SkillCategory.kAttack;
            }
            return curSkillCategory;
        }

        public void StopLeader()
        {
            GameSystem.Instance.StopLeader();
        }

        /// <summary>
        /// Spawns the use effect of a goods item at the player's feet, 1 unit above, 3 units ahead
        /// along the facing, or on the UI layer under TopRoot. A negative effectType shows nothing.
        /// goodsEffectDone schedules the effect's removal once it has loaded.
        /// </summary>
        public void updateGoodsEffect(int goodsID)
        {
            GoodNode goodsNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
            if (goodsNode.effectType >= 0)
            {
                UseGoodsEffect effecType = (UseGoodsEffect)goodsNode.effectType;
                GameObject emptyLoader = null;
                switch (effecType)
                {
                    case UseGoodsEffect.UseGoodsEffectWithBottom:
                       string path1 = goodsNode.Effectpath;
                        
                        //加载资源
                        emptyLoader = GameUtility.GetEmptyLoader("GoodsEffect",
                                                               path1,
                                                               false/*保留*/, false/*异步*/, null/*完成回调*/, null/*遮挡路径*/, -1/*整体权重*/, goodsEffectDone, -1,
                                                               1f, true, false, 1f, true, false);
                       
                        GameUtility.AddChild(DataObjRoot, emptyLoader);
                        emptyLoader.transform.localPosition = WorldSystem.Instance.PlayerSelf.Pos;

                        break;
                    case UseGoodsEffect.UseGoodsEffectWithTop:
                         string path = goodsNode.Effectpath;
                        
                        //加载资源
                        emptyLoader = GameUtility.GetEmptyLoader("GoodsEffect",
                                                               path, 
                                                               false/*保留*/, false/*异步*/, null/*完成回调*/, null/*遮挡路径*/, -1/*整体权重*/, goodsEffectDone, -1,
                                                               1f, true, false, 1f, true, false);
                       
                        GameUtility.AddChild(DataObjRoot, emptyLoader);
                        emptyLoader.transform.localPosition = new Vector3(WorldSystem.Instance.PlayerSelf.Pos.x, WorldSystem.Instance.PlayerSelf.Pos.y+1, WorldSystem.Instance.PlayerSelf.Pos.z);

                        break;
                    case UseGoodsEffect.UseGoodsEffectWithForward:
                            string path2 = goodsNode.Effectpath;
                        
                        //加载资源
                            emptyLoader = GameUtility.GetEmptyLoader("GoodsEffect",
                                                               path2,
                                                               false/*保留*/, false/*异步*/, null/*完成回调*/, null/*遮挡路径*/, -1/*整体权重*/, goodsEffectDone, -1,
                                                               1f, true, false, 1f, true, false);

                        GameUtility.AddChild(DataObjRoot, emptyLoader);
                        // Facing is in radians, with 0 along +z. The offset is 3 * sin on x and 3
                        // * cos on z, so a facing of π/2 puts the effect 3 units along +x.
                        float direction = WorldSystem.Instance.PlayerSelf.ObjInfo.FaceDir;

                        float cosA = Mathf.Cos(direction);
                        float sinA = Mathf.Sin(direction);
                        emptyLoader.transform.localPosition = new Vector3((3 * sinA) + WorldSystem.Instance.PlayerSelf.Pos.x, WorldSystem.Instance.PlayerSelf.Pos.y, (3 * cosA) + WorldSystem.Instance.PlayerSelf.Pos.z);

                        break;
                    case UseGoodsEffect.UseGoodsEffectWithUI:
                          string path3 = goodsNode.Effectpath;
                        
                        //加载资源
                            emptyLoader = GameUtility.GetEmptyLoader("GoodsEffect",
                                                               path3,
                                                               false/*保留*/, false/*异步*/, null/*完成回调*/, null/*遮挡路径*/, -1/*整体权重*/, goodsEffectDone, LayerMask.NameToLayer("UI"),
                                                               1f, true, false, 1f, true, false);

                        GameUtility.AddChild(GameObject.Find("UIRoot/UICamera/TopRoot"), emptyLoader);

                        break;
                }
            }
        }
        /// <summary>
        /// Called by the loader with the spawned object; a null object means there is nothing to
        /// remove.
        /// </summary>
        private void goodsEffectDone(ABLoaderData loader, GameObject go)
        {
            if (go != null)
            {
                StartCoroutine(updateGoodsEffect(go, 10));
            }
        }
        /// <summary>
        /// Waits about liveTime seconds in 0.1 s steps, then immediately destroys the parent of
        /// obj.
        /// </summary>
        IEnumerator updateGoodsEffect(GameObject obj, float liveTime)
        {
            for (float effectTime = 0; effectTime < liveTime; effectTime += 0.1f)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (obj != null)
            {
                UnityEngine.Object.DestroyImmediate(obj.transform.parent.gameObject);
            }
        }
        #region derived from AutoFightManager
        /// <summary>
        /// Loads and registers the settings of another map without switching to it.
        /// </summary>
        public void LoadMapConfig2(int mapcode)
        {
            StartCoroutine(ExtraLoadMapConfig(mapcode));
        }

        /// <summary>
        /// Works like the settings stage of InitSceneRes, but the bundle is unloaded right after
        /// its seven files are registered. It uses its own WWW field, so it can run alongside a
        /// scene load.
        /// </summary>
        private IEnumerator ExtraLoadMapConfig(int mapcode2)
        {
            //载入地图设置
            {
                string path = StringUtils.substitute("gamesite/local/map/{0}.unity3d", mapcode2);
                if (DyFile.DyResDownloader.active)
                {
                    yield return DyFile.DyResDownloader.instance.DyLoad(path);
                }
                string url = GameGlobal.WebPath(path);

                using (wwwMapSettingsAB2 = WWW.LoadFromCacheOrDownload(url, 0))
                {
                    yield return wwwMapSettingsAB2;
                    if (!string.IsNullOrEmpty(wwwMapSettingsAB2.error))
                    {
                        DebugTool.Error("Load mapConfig failed!:" + url);
                        NKLog.Debug("Load mapConfig failed!:" + url);
                        yield break;
                    }

                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "MapConfig.xml");

                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "Monsters.xml");
                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "npcs.xml");
                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "teleports.xml");
                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "SenceTextCollision.xml");
                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "SenceSealCollision.xml");
                    GameXmlManager.SetMapConfigs(wwwMapSettingsAB2.assetBundle, mapcode2, "NpcActionTrigger.xml");

                    wwwMapSettingsAB2.assetBundle.Unload(true);

                    this.wwwMapSettingsAB2 = null;
                }
            }
        }

        UnityEngine.WWW wwwMapSettingsAB2;

        #endregion

        #region config
        /// <summary>
        /// Role ids that ReCreateOther was forced to create.
        /// </summary>
        public List<int> MustCreateRoleList = new List<int>();

        public Dictionary<int, Vector3> OtherRoleWaitMovePos = new Dictionary<int, Vector3>();
        #endregion

        #region ddo

        /// <summary>
        /// Move coroutine per role id; SyncOtherRoleMove uses it to stop the previous one.
        /// </summary>
        private Dictionary<int, Coroutine> dicOtherRoleMoveCrt = new Dictionary<int, Coroutine>();
        /// <summary>
        /// Reused buffer for destinations in trySyncOtherRoleMove.
        /// </summary>
        Vector3 _trySyncOtherRoleMovePos = new Vector3();
        #endregion

#region effGuide
        public List<IGameObject> imageDropObjList = new List<IGameObject>();
        public List<GameObject> imageEffectObjList = new List<GameObject>();
#endregion
    }
}

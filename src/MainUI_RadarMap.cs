/*
 * Drives the minimap widget in the main UI. Awake caches child widgets, wires the buttons and
 * subscribes to events. Setting CurMapCode rebuilds the static layer of NPC and teleport icons
 * under the map image. The event handlers add, move, retype or remove dynamic icons for monsters,
 * bosses and other players, keyed by id in m_MapCells. Every icon is taken from RadarMapObjPool
 * through AddEntity and handed back through RecycleCell. Update scrolls the map image so the local
 * player stays at the widget centre and turns the player arrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DG.Tweening;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

public class MainUI_RadarMap : MonoBehaviour
{
    /// <summary>
    /// Static, so once any instance's Start has done the one-time pass over roles and queued
    /// bosses, later instances skip that pass while it stays true.
    /// </summary>
    public static bool isLoad = false;
    /// <summary>
    /// Queued bosses keyed by NPC id. They are fed to AddBoss during that one-time pass in Start
    /// and then cleared.
    /// </summary>
    public static Dictionary<int, NPCRole> dic_load_list = new Dictionary<int, NPCRole>();
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static MainUI_RadarMap shared;
    private Text txtPos;
    private Dictionary<int, XElement> mapDict = new Dictionary<int, XElement>();
    private float interval = 0.1f;
    private float lasttime = 1f;
    /// <summary>
    /// Last seen local position and rotation of the player; Update compares against them to detect
    /// movement.
    /// </summary>
    private Vector3 m_LastPosition;
    private Quaternion m_LastRotation;
    private Text txtMapName;
    private Text txtFps;
    private Text txtLine;
    private Button btnLine;
    private Transform img_lineUp = null;

    #region vars
    private Button btnMap;
    private Image imgMap;
    private Image imgMapBg;

    /// <summary>
    /// The player arrow on the minimap, rotated in Update to follow the player's heading.
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Template cell found at "Map/MapCell". AddEntity falls back to it when the pool yields no
    /// object.
    /// </summary>
    private GameObject mapCell;
    private Dictionary<int, UnityEngine.GameObject> monsterDict = new Dictionary<int, UnityEngine.GameObject>();
    /// <summary>
    /// Resolved lazily in Update from GameSystem.Instance.PlayerSelf, because the player object may
    /// not exist yet when this widget starts.
    /// </summary>
    private Transform playerTransform;
    /// <summary>
    /// Scene size of the current map, taken from the config width and height divided by 1000.
    /// </summary>
    private Vector2 mapSize;
    /// <summary>
    /// Pixel size of the map image, captured in Awake and passed with mapSize to every icon so
    /// positions scale between scene and UI.
    /// </summary>
    private Vector2 miniMapSize;
    private GameObject buttonDown_;
    private GameObject buttonUp_;
    private List<UnityEngine.GameObject> npc_go_list = new List<UnityEngine.GameObject>();
    /// <summary>
    /// Looked up on first use and cached, so the Find runs again only after the cached object has
    /// been destroyed.
    /// </summary>
    private GameObject buttonDown
    {
        get
        {
            if (buttonDown_ == null)
            {
                buttonDown_ = transform.Find("Button/Down").gameObject;
            }

            return buttonDown_;
        }
    }

    private GameObject buttonUp
    {
        get
        {
            if (buttonUp_ == null)
            {
                buttonUp_ = transform.Find("Button/Up").gameObject;
            }

            return buttonUp_;
        }
    }

    /// <summary>
    /// Dynamic icons for monsters, bosses and players, keyed by their id. Static NPC and teleport
    /// icons are not stored here.
    /// </summary>
    private Dictionary<int, MapCell> m_MapCells = null;
    #endregion

    #region props
    public bool OpenMap
    {
        get
        {

            return openMap;
        }
        set
        {
            openMap = value;
            buttonDown.SetActive(!value);
            buttonUp.gameObject.SetActive(value);

            // Finishing any running tween first makes a rapid toggle jump the previous slide to
            // its end before the new slide starts, instead of stacking tweens from a midway point.
            btnMap.transform.DOComplete();
            imgMapBg.transform.DOComplete();
            // Open slides the button to local y 14 and the background to 13; closed slides them to
            // 200 and 199; both over 0.3 seconds.
            btnMap.transform.DOLocalMoveY(value ? 14 : 200, 0.3f, false);
            imgMapBg.transform.DOLocalMoveY(value ? 13 : 199, 0.3f, false);

            // The map button is clickable only while the minimap is shown.
            btnMap.interactable = value;

            LogicEvnetSystem.Publish("setTopIconBoxShow", "mainui", value);
        }
    }
    private bool openMap;
    /// <summary>
    /// The setter pushes text through LanguagesManager only when the name changes, but it refreshes
    /// the fps label on every set. Update assigns the same name each frame, so in practice this
    /// keeps the fps readout current.
    /// </summary>
    public string CurMapName
    {
        get
        {
            return mapname;
        }
        set
        {
            if (mapname != value)
            {
                mapname = value;
                LanguagesManager.Instance.SetText(txtMapName, mapname);
            }
            txtFps.text = string.Format("{0}{1}", "fps:", MainGame.fps);
        }
    }
    private string mapname = string.Empty;
    /// <summary>
    /// -1 means the map has no branch line. Any other value is a zero-based index and is shown to
    /// the player plus one.
    /// </summary>
    private static int branchLine = -1;
    public static int BranchLine
    {
        get { return branchLine; }
        set { branchLine = value; }
    }
    private int curMapCode;
    /// <summary>
    /// The setter rebuilds the static layer: clear the map image, read the map config, load the
    /// picture, then place configured NPC and teleport icons.
    /// </summary>
    public int CurMapCode
    {
        get
        {
            return curMapCode;
        }
        set
        {
            // Every current child of the map image, static or dynamic, goes back to the pool
            // before the new map is drawn.
            RecycleFromParent(imgMap.transform);

            float width = 0;
            float height = 0;
            string code = string.Empty;
            string sname = string.Empty;

            SettingNode node = null;
            // When the code has no config entry, the setter logs and returns before curMapCode is
            // assigned, so the old code stays and the map image stays empty.
            if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(value, out node))
            {
                // The config sizes are scaled by 1000, like the coordinates read below; for
                // example a MapWidth of 256000 gives 256.
                width = node.MapWidth / 1000;
                height = node.MapHeight / 1000;
                code = node.PicCode.ToString();
                sname = node.Name;
            }
            else
            {
                NKDebugTool.LogError("加载 地图 配置表失败");
                return;
            }
            curMapCode = value;
            npc_go_list.Clear();
            // A non-empty guild name from FubenSystemUIView replaces the configured map name.
            if (string.IsNullOrEmpty(FubenSystemUIView.guildName))
            {
            }
            else
            {
                sname = FubenSystemUIView.guildName;
            }
            CurMapName = sname;
            mapSize = new Vector2(width, height);
            // Loads the picture named by PicCode from the "map" group into imgMap.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(imgMap, "map", code, false, false);

            // A null NPC list logs and returns, so teleport icons are not built either.
            var list = MapView.GetNpcConfigList(value);

            if (null == list)
            {
                NKDebugTool.LogError("加载 NPC 配置表失败value=" + value);
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                var npcinfo = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(GameGlobal.GetXElementAttributeInt(list[i], "Code", -1, false));
                // NPCs missing from ConfigNPCs, or whose MiniMapDisplay is 0, get no icon.
                if (npcinfo == null || npcinfo.MiniMapDisplay == 0) //小地图不显示
                    continue;
                // A missing X or Y attribute defaults to -1, which becomes -0.001 here.
                float x = GameGlobal.GetXElementAttributeInt(list[i], "X", -1, false) / 1000f;
                float y = GameGlobal.GetXElementAttributeInt(list[i], "Y", -1, false) / 1000f;
                // x and y are in scene units, so this gives back the raw value, e.g. X 12345 ->
                // 12.345 -> 12345.
                var posTable = new Vector2(x * 1000, y * 1000); // 这是要反序列化回去
                string _name = string.Empty;
                _name = npcinfo.SName;
                // AddEntity places the icon from scene coordinates. SetCellPostion then receives
                // the raw config values.
                GameObject add = AddEntity(MapView.SelectType.Npc, imgMap.transform,
                                            new Vector2(x, y), mapSize, miniMapSize, _name);
                if (npc_go_list.Contains(add))
                {
                    Debug.LogError("-------------------->");
                }
                MapCell _mapCell = add.GetComponent<MapCell>();
                if (_mapCell != null)
                {
                    _mapCell.RoleId = npcinfo.ID;
                    _mapCell.type = MapView.SelectType.Npc;
                    _mapCell.MapSize = mapSize;
                    _mapCell.MiniMapSize = miniMapSize;
                    _mapCell.SetCellPostion(posTable);
                }
                // Kept so that ClearBaoTuNpc can recycle these NPC icons later.
                npc_go_list.Add(add);
            }

            // Teleport icons are not added to npc_go_list, so they survive ClearBaoTuNpc.
            list = MapView.GetTeleportConfigList(value);
            if (null == list)
            {
                NKDebugTool.LogError("加载 传送点 配置表失败");
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                string _name = GameGlobal.GetXElementAttributeStr(list[i], "Tip", string.Empty, false);
                float x = GameGlobal.GetXElementAttributeInt(list[i], "X", -1, false) / 1000f;
                float y = GameGlobal.GetXElementAttributeInt(list[i], "Y", -1, false) / 1000f;
                var posTable = new Vector2(x * 1000, y * 1000); // 这是要反序列化回去
                GameObject add = AddEntity(MapView.SelectType.Teleport, imgMap.transform,
                                            new Vector2(x, y), mapSize, miniMapSize, _name);
                MapCell _mapCell = add.GetComponent<MapCell>();
                if (_mapCell != null)
                {
                    // Teleports carry RoleId 0 because they are not tied to any role or NPC.
                    _mapCell.RoleId = 0;
                    _mapCell.type = MapView.SelectType.Teleport;
                    _mapCell.MapSize = mapSize;
                    _mapCell.MiniMapSize = miniMapSize;
                    _mapCell.SetCellPostion(posTable);
                }
            }
        }
    }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Every Find below uses a fixed child path, so the prefab layout must match these names or the
    /// lookups fail.
    /// </summary>
    void Awake()
    {
        shared = this;
        m_MapCells = new Dictionary<int, MapCell>();
        txtPos = transform.Find("ButtonLine/Pos").GetComponent<Text>();
        txtLine = transform.Find("ButtonLine/Line").GetComponent<Text>();
        img_lineUp = this.transform.Find("ButtonLine/Up");
        btnLine = transform.Find("ButtonLine").GetComponent<Button>();
        txtMapName = transform.Find("MapName").GetComponent<Text>();
        txtFps = transform.Find("Fps").GetComponent<Text>();
        imgMap = transform.Find("Map/Image").GetComponent<Image>();
        imgMapBg = transform.Find("bg").GetComponent<Image>();
        mapCell = transform.Find("Map/MapCell").gameObject;
        player = transform.Find("Map/Player").gameObject;

        btnMap = transform.Find("Map").GetComponent<Button>();
        // The sound plays on press, before the click is handled.
        EventTriggerListener.Get(btnMap.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("open_map", "ui");
        };

        // A shared static array filled only while it is null, so the first instance loads the six
        // sprites and every later instance reuses them.
        if (MapView._Sprites == null)
        {
            MapView._Sprites = new Sprite[6];
            MapView._Sprites[0] = UIManager.Instance.LoadSprite(gameObject, "map", "Icon_Npc");
            MapView._Sprites[1] = UIManager.Instance.LoadSprite(gameObject, "map", "Icon_Gw");
            MapView._Sprites[2] = UIManager.Instance.LoadSprite(gameObject, "map", "Icon_Csm");
            MapView._Sprites[3] = UIManager.Instance.LoadSprite(gameObject, "map", "Icon_Wjzb");
            MapView._Sprites[4] = UIManager.Instance.LoadSprite(gameObject, "map", "Icon6");
            MapView._Sprites[5] = UIManager.Instance.LoadSprite(gameObject, "map", "baoxiang");
        }

        // Opens the full map on the role's current map. It does nothing without game data, and
        // shows a hint instead in DramaCopy scenes.
        btnMap.onClick.AddListener(() =>
        {
            if (GameGlobal.Data == null)
            {
                return;
            }
            if (GameGlobal.Data.roleData == null)
            {
                NKDebugTool.LogError("mainui_radarMap: Awake : GameGlobal.Data.roleData == null");
                return;
            }
            if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.DramaCopy)
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前场景无法使用地图传送，请完成主线任务离开当前场景。"));
                return;
            }

            MapViewData data = new MapViewData
            {
                MapCode = GameGlobal.Data.roleData.MapCode,
                openType = MapView.OpenType.LocalMap
            };
            UISystem.Push(new MapContext(data), false);
        });
        EventTriggerListener.Get(transform.Find("Button").gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_2", "ui");
        };
        // The collapse button flips OpenMap, which runs the slide and button swap in its setter.
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenMap = !OpenMap;
        });
        // The line button only sends a request for map line data to the server.
        btnLine.onClick.AddListener(() =>
        {
            GameNetworkManager.Request_GetMapLineData();
        });
        // Captured before OpenMap and before Start sets CurMapCode, because every icon placement
        // reads miniMapSize.
        miniMapSize = imgMap.GetComponent<RectTransform>().sizeDelta;

        // The widget starts open; this also sets the button states and publishes the top icon
        // event.
        OpenMap = true;
        RegisterOperateMapCell();
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ChangeLang, refreshNameLang);
    }
    /// <summary>
    /// 刷新地图名称语言
    /// </summary>
    /// <param name="e"></param>
    /// <param name="t"></param>
    void refreshNameLang(LogicEventType e, object[] t)
    {
        // Reapplies the same name under the new language. Assigning CurMapName would skip SetText
        // here, because the name has not changed.
        LanguagesManager.Instance.SetText(txtMapName, mapname);
    }
    /// <summary>
    /// 清场
    /// </summary>
    public void ClearLastScene()
    {
        // Only forgets the dictionary entries. The icon objects stay under the map image until the
        // next CurMapCode change recycles them.
        if (null != m_MapCells)
        {
            m_MapCells.Clear();
        }
    }
    /// <summary>
    /// 注册地图Cell展示和操作事件监听
    /// </summary>
    private void RegisterOperateMapCell()
    {
        // 关闭小地图
        MonoEventManager.Subscribe<bool>(gameObject, "setOpen", "radarMap", setOpen);
        MonoEventManager.Subscribe<int>(gameObject, "AddMonster", "Monster", AddMonster);
        //清除宝图任务注入的npc
        MonoEventManager.Subscribe<int>(gameObject, "MapView", "ClearBaoTuNpc", ClearBaoTuNpc);
        MonoEventManager.Subscribe<int>(gameObject, "MapView", "AddMember", AddMember);
        MonoEventManager.Subscribe<NPCRole, int>(gameObject, "AddBoss", "Boss", AddBoss);
        //分线
        MonoEventManager.Subscribe<int>(gameObject, "ServerBranchLine", "radarMap", ServerBranchLine);

        // The Move, Remove and Change handlers act only on ids already in m_MapCells; unknown ids
        // are ignored.
        MonoEventManager.Subscribe<int, Vector2>(gameObject, "MapCell", "Move", OnMove);
        MonoEventManager.Subscribe<int>(gameObject, "MapCell", "Remove", OnRemove);
        MonoEventManager.Subscribe<int, MapView.SelectType>(gameObject, "MapCell", "Change", OnChangeType);
    }

    /// <summary>
    /// 地图Cell移动
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="toPos"></param>
    private void OnMove(int roleId, Vector2 toPos)
    {
        MapCell _mapCell = null;
        if (m_MapCells.TryGetValue(roleId, out _mapCell) && (null != _mapCell))
        {
            _mapCell.SetCellPostion(toPos);
        }
    }
    /// <summary>
    /// 改变地图Cell显示类型
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="_type"></param>
    private void OnChangeType(int roleId, MapView.SelectType _type)
    {
        MapCell _mapCell = null;
        if (m_MapCells.TryGetValue(roleId, out _mapCell) && (null != _mapCell))
        {
            _mapCell.ChangeType(_type);
        }
    }

    /// <summary>
    /// 移除地图Cell
    /// </summary>
    /// <param name="roleId"></param>
    private void OnRemove(int roleId)
    {
        MapCell _mapCell = null;
        if (m_MapCells.TryGetValue(roleId, out _mapCell) && (null != _mapCell))
        {
            // The entry is removed before recycling. SetNotUpdate(true) stops the cell from
            // updating while it sits in the pool.
            m_MapCells.Remove(roleId);
            _mapCell.SetNotUpdate(true);
            RecycleCell(_mapCell.gameObject);
        }
    }

    /// <summary>
    /// Acts only for result 0 or -1, in a BaoTuCopy scene with an active BaoTu task. It then
    /// recycles the configured NPC icons, sets the ClearBaoTuNpc flag and announces the change.
    /// </summary>
    private void ClearBaoTuNpc(int result)
    {
        if (result == 0 || result == -1)
        {
            if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.BaoTuCopy && TaskManager.GetTaskData(TaskClasses.BaoTuTask, 0) != null)
            {
                foreach (GameObject item in npc_go_list)
                {
                    if (null != item)
                    {
                        RecycleCell(item);
                    }
                }
                npc_go_list.Clear();
                LogicEvnetSystem.Publish("NpcShow", "Show");
                TeldeRia.Common.Data.GameGlobal.Data.ClearBaoTuNpc = true;
                LogicEvnetSystem.Publish(LogicEventType.EVE_ClearBaoTuNPC, null);
            }
        }
    }

    private void setOpen(bool op)
    {
        OpenMap = op;
    }
    /// <summary>
    /// On a fresh instance curMapCode is 0, so the map is built here unless the role's map code is
    /// also 0.
    /// </summary>
    void Start()
    {
        if (CurMapCode != GameGlobal.Data.roleData.MapCode)
            CurMapCode = GameGlobal.Data.roleData.MapCode;
        //分线
        img_lineUp.gameObject.SetActive(branchLine == -1 ? false : true);
        btnLine.interactable = (branchLine == -1 ? false : true);
        txtLine.gameObject.SetActive(branchLine == -1 ? false : true);
        // For example, branchLine 2 shows the localized branch-line label followed by 3.
        txtLine.text = branchLine == -1 ? string.Empty : (GameGlobal.GetLang("分线") + string.Format("{0}", branchLine + 1));
        if (isLoad == false)
        {
            // AddMember skips the local player and does nothing while this object is inactive in
            // the hierarchy.
            foreach (KeyValuePair<int, RoleInfo> _roleInfo in WorldSystem.Instance.Roles)
            {
                if (_roleInfo.Value != null)
                {
                    if (_roleInfo.Value.RoleData != null)
                    {
                        AddMember(_roleInfo.Value.RoleData.RoleID);
                    }
                }
            }
            foreach (KeyValuePair<int, NPCRole> _pair in dic_load_list)
            {
                AddBoss(_pair.Value, _pair.Key);
            }
            dic_load_list.Clear();
            isLoad = true;
        }
    }
    /// <summary>
    /// 分线
    /// </summary>
    /// <param name="id"></param>
    private void ServerBranchLine(int id)
    {
        BranchLine = id;
        txtLine.gameObject.SetActive(branchLine == -1 ? false : true);
        img_lineUp.gameObject.SetActive(branchLine == -1 ? false : true);
        btnLine.interactable = (branchLine == -1 ? false : true);
        txtLine.text = branchLine == -1 ? string.Empty : (GameGlobal.GetLang("分线") + string.Format("{0}", branchLine + 1));
    }
    // 根据怪物编号获取NPC信息,参数：怪物编号
    public void AddMonster(int monsterId)
    {
        NDKSporeMgr.Instance.ProfierBeginSample("AddMonster");
        NpcInfo _monster = null;
        if (WorldSystem.Instance.Npcs.TryGetValue(monsterId, out _monster))
        {
            if (!m_MapCells.ContainsKey(monsterId))
            {
                // The world x and z become the minimap's 2D position; height is dropped.
                Vector2 _pos = new Vector2(_monster.Pos.x, _monster.Pos.z);
                GameObject _go = AddEntity(MapView.SelectType.Monster, imgMap.transform,
                                            _pos, mapSize, miniMapSize, _monster.Name);
                var _mapCell = _go.GetComponent<MapCell>();
                if (null != _mapCell)
                {
                    _mapCell.RoleId = monsterId;
                    _mapCell.type = MapView.SelectType.Monster;
                    _mapCell.MapSize = mapSize;
                    _mapCell.MiniMapSize = miniMapSize;
                }
                m_MapCells[monsterId] = _mapCell;
                _mapCell.name = monsterId.ToString();
            }
            if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.BaoTuCopy)
            {
                // In a BaoTuCopy scene each monster add calls ClearBaoTuNpc(0), which acts only
                // while a BaoTu task exists.
                ClearBaoTuNpc(0); //动态刷出的怪物要检测是否是藏宝怪
            }
        }
        NDKSporeMgr.Instance.ProfierEndSample();
    }
    // 根据NPC编号获取NPC信息，参数：NPC编号
    public void AddBoss(NPCRole npcRole, int id)
    {
        NDKSporeMgr.Instance.ProfierBeginSample("AddBoss");
        NpcInfo _npcInfo = null;
        if (null != npcRole && WorldSystem.Instance.Npcs.TryGetValue(id, out _npcInfo))
        {
            if (!m_MapCells.ContainsKey(id))
            {
                Vector2 _pos = new Vector2(npcRole.PosX / 1000, npcRole.PosY / 1000);
                // Looks the template cell up again if the cached reference has been lost.
                if (mapCell == null)
                {
                    mapCell = transform.Find("Map/MapCell").gameObject;
                    if (mapCell == null)
                    {
                        NKDebugTool.Log("小地图图标加载失败");
                    }
                }
                GameObject _go = AddEntity(MapView.SelectType.Coin_Boss, imgMap.transform,
                                            _pos, mapSize, miniMapSize, _npcInfo.Name);
                var _mapCell = _go.GetComponent<MapCell>();
                if (null != _mapCell)
                {
                    _mapCell.RoleId = id;
                    _mapCell.type = MapView.SelectType.Coin_Boss;
                    _mapCell.MapSize = mapSize;
                    _mapCell.MiniMapSize = miniMapSize;
                }
                m_MapCells[id] = _mapCell;
            }
        }
        NDKSporeMgr.Instance.ProfierEndSample();
    }
    // 根据玩家编号获取玩家信息，参数：玩家编号
    public void AddMember(int roleId)
    {
        if (roleId != GameGlobal.Data.RoleID && gameObject.activeInHierarchy)
        {
            IEAddMember(roleId);
        }
    }
    private void RecycleFromParent(Transform parent)
    {
        // Children are copied to a list first, because recycling reparents each one to the pool
        // root, which would shift indices and childCount during a direct loop.
        List<Transform> _ts = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform _child = parent.GetChild(i);
            _ts.Add(_child);
        }
        foreach (var _t in _ts)
        {
            RecycleCell(_t.gameObject);
        }
    }
    /// <summary>
    /// A null object is ignored. Others are deactivated before they enter the pool.
    /// </summary>
    private void RecycleCell(GameObject obj)
    {
        if (null == obj)
        {
            return;
        }
        obj.SetActive(false);
        RadarMapObjPool.Instance.Recycle(obj);
    }
    /// <summary>
    /// Always builds a new icon. If the id already had one, OnRemove recycles the old icon before
    /// the new one is stored, so re-adding a player replaces its icon.
    /// </summary>
    public void IEAddMember(int roleId)
    {
        NDKSporeMgr.Instance.ProfierBeginSample("AddRole");
        RoleInfo _roleInfo = null;
        if (WorldSystem.Instance.Roles.TryGetValue(roleId, out _roleInfo))
        {
            Vector2 _pos = new Vector2(_roleInfo.Pos.x, _roleInfo.Pos.z);
            // The icon type is PlayerAttacked only when both PK checks hold; otherwise it is
            // Player.
            MapView.SelectType _mapType = PKModeManager.Instance.GetStateIsAttacked(_roleInfo) && PKModeManager.Instance.IsAttackCurMap() ? MapView.SelectType.PlayerAttacked : MapView.SelectType.Player;
            GameObject _go = AddEntity(_mapType, imgMap.transform, _pos,
                                        mapSize, miniMapSize, _roleInfo.Name);
            var _mapCell = _go.GetComponent<MapCell>();
            if (null != _mapCell)
            {
                _mapCell.RoleId = roleId;
                _mapCell.MapSize = mapSize;
                _mapCell.MiniMapSize = miniMapSize;
                _mapCell.type = _mapType;
            }
            if (m_MapCells.ContainsKey(roleId))
                OnRemove(roleId);
            m_MapCells[roleId] = _mapCell;
        }
    }
    /// <summary>
    /// 增加一个地图实体
    /// </summary>
    /// <param name="sType"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <param name="mapSize"></param>
    /// <param name="miniMapSize"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    private GameObject AddEntity(MapView.SelectType sType, Transform parent,
                                 Vector2 pos, Vector2 mapSize, Vector2 miniMapSize, string name = "")
    {
        GameObject _add = null;
        bool IsFirst = RadarMapObjPool.Instance.Spwaner(out _add);
        if (null == _add)
        {
            _add = mapCell;
        }
        _add = MapView.AddEntity(sType, imgMap.transform, _add, pos, mapSize, miniMapSize, name, IsFirst);
        return _add;
    }
    /// <summary>
    /// 当前寻路行走，角色位置改变过程中，取消快速加入组队
    /// </summary>
    private void RolePositionChange()
    {
        if (null != TaskManager.shared)
        {
            TaskManager.shared.StartAutoCancelQuickJionTeam();
        }
    }
    /// <summary>
    /// Refreshes the fps label every frame. All other work stops while the local role's LifeV is 0
    /// or below, and a frame that finds no cached player transform only tries to resolve it.
    /// </summary>
    void Update()
    {
        CurMapName = mapname;
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.LifeV <= 0)
        {
            return;//死了
        }
        if (playerTransform == null)
        {
            UnityEngine.GameObject _player = GameSystem.Instance.PlayerSelf;
            playerTransform = null != _player ? _player.transform : null;
            return;
        }
        var scb = StringBuilderCache.Acquire(32);

        // The casts truncate toward zero; a position of (12.7, 0, -34.2) shows as "12,-34".
        StringBuilderCache.AppendInt(scb, (int)playerTransform.localPosition.x);
        scb.Append(',');
        StringBuilderCache.AppendInt(scb, (int)playerTransform.localPosition.z);
        txtPos.text = StringBuilderCache.GetStringAndRelease(scb);
        // Moves the map image by the negated UI position of the player, so the player's point
        // stays at the widget centre.
        imgMap.transform.localPosition = -MapView.WorldPos2UIPos(playerTransform.localPosition, mapSize, miniMapSize);
        if (m_LastPosition != playerTransform.localPosition || m_LastRotation != playerTransform.rotation)
        {
            RolePositionChange();
            m_LastRotation = playerTransform.rotation;
            m_LastPosition = playerTransform.localPosition;
            // The arrow's z angle is 45 minus the yaw; a yaw of 0 gives 45 and a yaw of 90 gives
            // -45.
            player.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -playerTransform.rotation.eulerAngles.y + 45));
        }
    }

    #endregion
}

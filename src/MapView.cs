/*
 * A two-panel map screen. Panel1 shows a world map of clickable map cells that can start a map
 * change. Panel2 shows a local map of the current map, with NPCs, monsters, teleports and dig
 * spots placed by scaling world coordinates onto the mini-map rect. OnEnter reads MapViewData and
 * sets Type, whose setter refreshes the chosen panel. If the local map's XML lists are not loaded,
 * RefreshLocalMap downloads them in a coroutine and calls itself again. Update moves the player
 * arrow, turns map clicks into auto-pathing tasks, and redraws the navigation path every interval.
 * Label text is spread over a coarse grid so that names do not overlap.
 */
using UnityEngine;
using System.Collections;
using UIFramework;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using System;
using TeldeRia.Common;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;

/// <summary>
/// A UI view that owns both map panels. Its static members (sprites, coordinate conversion and the
/// label cell list) are shared by every instance.
/// </summary>
public class MapView : BaseView {
    /// <summary>
    /// Panel1 and Panel2, found in Awake. OnEnter and the two switch buttons keep exactly one of
    /// them active.
    /// </summary>
    Transform transWorldMap;
    Transform transLocalMap;
    public enum OpenType {
        WorldMap,
        LocalMap
    }
    /// <summary>
    /// The setter reruns the matching refresh every time it is assigned, even with the same value.
    /// onRefreshMapView relies on this by assigning Type = type to force a redraw.
    /// </summary>
    public OpenType Type {
        get {
            return type;
        }
        set {
            type = value;
            switch (value) {
                case OpenType.WorldMap:
                    RefreshWorldMap();
                    break;
                case OpenType.LocalMap:
                    RefreshLocalMap();
                    break;
            }
        }
    }
    /// <summary>
    /// Keys are localized category labels; values are entries of the form "name,typeCode,index".
    /// OnViceToggleInstantiate parses these entries. Type codes 0, 1 and 2 equal the numeric values
    /// of SelectType.Npc, Monster and Teleport.
    /// </summary>
    Dictionary<string, List<string>> _LocalMapIndexNames = new Dictionary<string, List<string>>();

    /// <summary>
    /// Filled by InitNpcInfos in the same order as npcList. Failed config lookups are kept as null
    /// so that positions stay aligned with npcList rows.
    /// </summary>
    List<NPCInfoNode> _curMapNpcs = new List<NPCInfoNode>();
    /// <summary>
    /// Holds only monsters whose config exists and has MiniMapDisplay set, so it can be shorter
    /// than monsterList.
    /// </summary>
    List<MonsterNode> _curMapMonsters = new List<MonsterNode>();
    /// <summary>
    /// Tip texts of the teleports, one for each row of teleportList, in the same order.
    /// </summary>
    List<string> _curProtalGatewayNames = new List<string>();

    /// <summary>
    /// 本地地图-小地图
    /// </summary>
    GameObject localMapToggleCell;
    Transform localMapToggleCellParent;
    RectTransform localMapToggleCellContent;
    /// <summary>
    /// 本地地图-大地图
    /// </summary>
    GameObject localMapEntityCell;
    /// <summary>
    /// Template for dig-spot markers, used instead of localMapEntityCell for SelectType.WaBao
    /// entries.
    /// </summary>
    GameObject localMapEntityWaBaoCell;
    /// <summary>
    /// Background map image. Its rect size sets the label grid dimensions, and Update accepts
    /// clicks only when this object is the selected one.
    /// </summary>
    Transform imgMap;
    Transform localMapEntityCellParent;
    /// <summary>
    /// Hidden text template that is cloned for the camp and occupy-point labels placed under
    /// tr_detail.
    /// </summary>
    GameObject obj_text;
    Transform tr_detail;
    /// <summary>
    /// Player arrow on the local map. Update repositions and rotates it every frame once mapSize is
    /// known.
    /// </summary>
    GameObject localMapTransPlayerCell;
    /// <summary>
    /// NPC 数据
    /// </summary>
    List<XElement> npcList;
    /// <summary>
    /// 怪物数据
    /// </summary>
    List<XElement> monsterList;
    /// <summary>
    /// 传送点数据
    /// </summary>
    List<XElement> teleportList;
    Toggle tog_npc;
    Toggle tog_monster;
    Toggle tog_teleport;
    /// <summary>
    /// Two-level toggle list. Main toggles are categories and vice toggles are the entries; its
    /// instantiate callbacks are set in AwakeLocalMap.
    /// </summary>
    MiDoubleToggle _MapIndexToggles;
    /// <summary>
    /// Looked up lazily in Update because the player object may not exist yet when the view is
    /// created.
    /// </summary>
    Transform playerTransform;
    /// <summary>
    /// World size of the current map in units (config value / 1000). It stays zero until the first
    /// successful RefreshLocalMap, and Update skips its work while it is zero.
    /// </summary>
    Vector2 mapSize = Vector2.zero;
    /// <summary>
    /// Target rect size that world positions are scaled into; it is taken from MapParent's
    /// sizeDelta.
    /// </summary>
    Vector2 miniMapSize = Vector2.zero;
    /// <summary>
    /// Navigation agent of the local player. The corners of its current path are drawn as the route
    /// line.
    /// </summary>
    Agent _agent;
    /// <summary>
    /// Route line. Its positions are mini-map coordinates in the line's local space.
    /// </summary>
    LineRenderer lineList;
    GameObject target_obj;

    /// <summary>
    /// Handle of the running download, so that loadingMapData can stop an earlier load before
    /// starting a new one.
    /// </summary>
    Coroutine m_loadingMapDataCor;

    Transform RouteCanvas;

    private OpenType type;
    private MapViewData m_curMapViewData;
    /// <summary>
    /// Set when the map code changes, so the category toggles are rebuilt once for the new map.
    /// </summary>
    private bool needInit;
    /// <summary>
    /// Starts at -1, so the first refresh sets needInit unless the map code itself is -1.
    /// </summary>
    private int lastMapCode = -1;

    /// <summary>
    /// Font size of the entity cell's Text. It also serves as the edge length of one label-grid
    /// cell.
    /// </summary>
    static int fontSize;
    //放置地图上NPC，怪物，传送点等信息的范围
    Vector2 imgMapSize;
    Vector2 imgMapCenter;


    MiDoubleToggle _testToggle;
    Transform transMapParent;
    GameObject objMapCell;

    Button btn_worldInLocal;
    Button btn_localInWorld;
    Button smallBtn;
    Text _Text_Tittle;
    SelectType sType;

    AssetBundle m_wwwMapSettingsAB = null;
    public enum SelectType {
        Npc,
        Monster,
        Teleport,
        Route,
        Role_G, //己方玩家队友 
        Role_R, //敌方玩家
        Coin_Boss, //唐初之虎血星,
        WaBao, // 挖宝地点
        None = -1, // no entity, a marker that stays where it was put
        Player = Role_G, // a role on the radar map, with the teammate icon
        PlayerAttacked = Role_R // a role that attacks the player, with the enemy icon
    }
    /// <summary>
    /// Icon sprites indexed 0 to 5 by AddEntity. GetSprite indexes this array directly, so it must
    /// be allocated and filled before entities are added.
    /// </summary>
    public static Sprite[] _Sprites;
    /// <summary>
    /// Flat row-major grid. Row 0 is the top row (GridY = halfMapHeight), and column 0 is the
    /// leftmost (GridX = -halfMapWidth).
    /// </summary>
    GridMapName[] gridMapNames;
    int gridSize;
    int mapWidth;
    int mapHeight;
    int halfMapWidth;
    int halfMapHeight;
    /// <summary>
    /// How many horizontal shifts left and right are tried on each row while searching for a free
    /// label slot.
    /// </summary>
    int setOffice = 3;
    /// <summary>
    /// How many rows above and below a marker are tried while searching for a free label slot.
    /// </summary>
    int gridRadius = 3;
    /// <summary>
    /// Mirrors gridMapNames, keyed by grid coordinate. Keys hash through the nested Vector2Int's
    /// GetHashCode.
    /// </summary>
    Dictionary<Vector2Int, GridMapName> dict = new Dictionary<Vector2Int, GridMapName>();
    /// <summary>
    /// Seconds between route redraws. lasttime starts equal to interval, so the first LocalMap
    /// Update redraws at once.
    /// </summary>
    float interval = 0.1f;
    float lasttime = 0.1f;

    public MapView() {
    }

    /// <summary>
    /// Caches the local-panel parts. fontSize and imgMapSize must be read before initGridAll,
    /// because the grid is sized from them.
    /// </summary>
    void AwakeLocalMap() {
        localMapToggleCell = transLocalMap.transform.Find("Scroll View/Cell").gameObject;
        localMapToggleCellContent = transLocalMap.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        localMapToggleCellParent = transLocalMap.transform.Find("Scroll View/Viewport/Content/Cells");

        localMapEntityCell = transLocalMap.transform.Find("MapCell").gameObject;
        Text font_ = localMapEntityCell.transform.Find("Text").GetComponent<Text>();
        // Must be set before initGridAll at the next step, which copies it into gridSize.
        fontSize = font_.fontSize;
        localMapEntityWaBaoCell = transLocalMap.transform.Find("MapCell_Wabao").gameObject;

        imgMap = transLocalMap.transform.Find("Map");
        imgMapSize = imgMap.rectTransform().rect.size;
        imgMapCenter = imgMap.rectTransform().rect.center;
        // Builds the label grid from the imgMap size read above. It is called only here, which
        // matters because initGridAll enlarges imgMapSize in place.
        initGridAll();
        localMapEntityCellParent = transLocalMap.transform.Find("MapParent");
        obj_text = transLocalMap.transform.Find("obj_text").gameObject;
        tr_detail = transLocalMap.transform.Find("tr_detail");
        localMapTransPlayerCell = transLocalMap.Find("RouteCanvas/Player").gameObject;
        lineList = transLocalMap.Find("RouteCanvas/RouteLine").GetComponent<LineRenderer>();
        target_obj = transLocalMap.Find("RouteCanvas/TargetCell").gameObject;
        RouteCanvas = transLocalMap.Find("RouteCanvas");
        _MapIndexToggles = transform.Find("Panel2/MapIndexToggles").GetComponent<MiDoubleToggle>();
        _MapIndexToggles.OnMainToggleInstantiate = OnMainToggleInstantiate;
        _MapIndexToggles.OnViceToggleInstantiate = OnViceToggleInstantiate;
        // Every WorldPos2UIPos call in this view maps into this size, so markers, route and player
        // share one coordinate space.
        miniMapSize = localMapEntityCellParent.GetComponent<RectTransform>().sizeDelta;

        // The templates are hidden so that only their clones appear on the map.
        localMapToggleCell.SetActive(false);
        localMapEntityCell.SetActive(false);
        target_obj.SetActive(false);
        // The player's game object may not exist yet. In that case _agent stays null and Update
        // retries through onRefreshMapView.
        RoleInfo role_info = WorldSystem.Instance.PlayerSelf;
        GameObject play_obj = GameSystem.Instance.GetGameObject(role_info.Id);
        if (play_obj != null) {
            _agent = play_obj.GetComponent<Agent>();
        }

        // Local space is used so that the SetPosition values, which are mini-map coordinates, line
        // up with the markers' localPositions.
        lineList.useWorldSpace = false;
        // Clearing the treasure-map NPCs redraws the local map.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ClearBaoTuNPC, ClearBaotuNpc);
    }

    private void ClearBaotuNpc(LogicEventType e, object[] T) {
        // Called with false, so missing map XML starts a download instead of silently returning.
        RefreshLocalMap(false);
    }

    List<GameObject> routeList = new List<GameObject>();
    /// <summary>
    /// Must run after InitAllRoleInfos, because the three Get...Name methods read the _cur lists
    /// that it fills.
    /// </summary>
    void InitLocalMapIndexToggle() {
        _LocalMapIndexNames[GameGlobal.GetLang("传送点")] = GetPortalGateWayName();
        _LocalMapIndexNames[GameGlobal.GetLang("怪物")] = GetMonsterName();
        _LocalMapIndexNames[GameGlobal.GetLang("NPC")] = GetNpcNames();
        // 清除NPC
        if (GameGlobal.Data.ClearBaoTuNpc) {
            List<string> npcArr = new List<string>();
            _LocalMapIndexNames[GameGlobal.GetLang("NPC")] = npcArr;
        }
        // The old toggles are cleared first so that a rebuild does not stack a second set.
        _MapIndexToggles.Clear();
        _MapIndexToggles.Init(_LocalMapIndexNames);
    }

    /// <summary>
    /// Category toggles show only the text before the first comma. Category keys contain no comma
    /// here, so the whole label is shown.
    /// </summary>
    private void OnMainToggleInstantiate(GameObject go, Toggle tog, string name) {
        Text CellTxt = go.transform.Find("Text").GetComponent<Text>();

        string[] tArr = name.Split(new char[] { ',' });
        string txt = tArr[0];
        go.name = txt;
        CellTxt.text = txt;
    }

    /// <summary>
    /// Parses an entry such as "Guard,0,3" into text "Guard", SelectType.Npc and row 3. A name that
    /// itself contains a comma shifts the fields, and Int32.Parse then throws.
    /// </summary>
    private void OnViceToggleInstantiate(GameObject go, Toggle tog, string name) {
        Text CellTxt = go.transform.Find("Text").GetComponent<Text>();

        string[] tArr = name.Split(new char[] { ',' });
        string txt = tArr[0];
        go.name = txt;
        CellTxt.text = txt;


        if (null != tog) {
            // The cast works because the codes written by the Get...Name templates (0, 1, 2) are
            // the enum values of Npc, Monster and Teleport.
            SelectType type = (SelectType)Int32.Parse(tArr[1]);
            int index = Int32.Parse(tArr[2]);
            // type and index are locals of this call, so each toggle's lambda keeps its own pair.
            tog.onValueChanged.AddListener((bool isOn) => { SelectTarget(isOn, type, index); });
        }
    }

    void InitAllRoleInfos() {
        InitNpcInfos();
        InitMonsterInfos();
        InitPortalGateWayInfoNames();
    }

    public override void OnExit(BaseContext context) {
        base.OnExit(context);
    }

    /// <summary>
    /// Index i here equals the row index in npcList, so the index that GetNpcNames writes can be
    /// used directly on npcList in SelectTarget.
    /// </summary>
    void InitNpcInfos() {
        _curMapNpcs.Clear();
        for (int i = 0; i < npcList.Count; ++i) {
            NPCInfoNode tempConfig = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(GameGlobal.GetXElementAttributeInt(npcList[i], "Code"));
            _curMapNpcs.Add(tempConfig);
        }
    }

    /// <summary>
    /// Skipping hidden monsters breaks index alignment with monsterList. That is why GetMonsterName
    /// searches monsterList for the row index.
    /// </summary>
    void InitMonsterInfos() {
        _curMapMonsters.Clear();
        for (int i = 0; i < monsterList.Count; ++i) {
            int monsterCode = GameGlobal.GetXElementAttributeInt(monsterList[i], "Code");
            MonsterNode node = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(monsterCode);
            // 不需要显示小地图
            if (null == node || 0 == node.MiniMapDisplay) {
                continue;
            }

            _curMapMonsters.Add(node);
        }
    }

    /// <summary>
    /// One name per teleport row, so index i matches teleportList[i].
    /// </summary>
    void InitPortalGateWayInfoNames() {
        _curProtalGatewayNames.Clear();
        for (int i = 0; i < teleportList.Count; ++i) {
            string descName = GameGlobal.GetXElementAttributeStr(teleportList[i], "Tip");
            _curProtalGatewayNames.Add(descName);
        }
    }

    /// <summary>
    /// Builds "name,0,index" entries. For example, row 2 with Function "Smith" and SName "Guard"
    /// gives "Smith·Guard,0,2"; with no Function it gives "Guard,0,2". Hidden or unknown NPCs are
    /// skipped, but the remaining entries keep their original row indices.
    /// </summary>
    List<string> GetNpcNames() {
        string nameTemplate = "{0},0,{1}";
        List<string> infos = new List<string>();
        for (int i = 0; i < _curMapNpcs.Count; ++i) {
            NPCInfoNode info = _curMapNpcs[i];

            if (null == info || 0 == info.MiniMapDisplay) {
                continue;
            }

            string name = string.Empty;
            if (string.IsNullOrEmpty(info.Function)) {
                name = GameGlobal.GetLang(info.SName);
            } else {
                name = string.Format("{0}·{1}", GameGlobal.GetLang(info.Function), GameGlobal.GetLang(info.SName));
            }

            string txt = string.Format(nameTemplate, name, i);
            infos.Add(txt);
        }
        return infos;
    }

    /// <summary>
    /// Builds "localizedTip,2,index" entries, one for each teleport, with index equal to the
    /// teleportList row.
    /// </summary>
    List<string> GetPortalGateWayName() {
        string nameTemplate = "{0},2,{1}";
        List<string> infos = new List<string>();
        for (int i = 0; i < _curProtalGatewayNames.Count; ++i) {
            string txt = string.Format(nameTemplate, GameGlobal.GetLang(_curProtalGatewayNames[i]), i);
            infos.Add(txt);
        }
        return infos;
    }

    List<string> GetMonsterName() {
        // Only the first monster of each ID is listed, but its index still points at its own row,
        // so SelectTarget walks to that first spawn. The index is the row's position in
        // monsterList, even when monsters were skipped in InitMonsterInfos.
        string nameTemplate = "{0},1,{1}";
        List<string> infos = new List<string>();
        List<int> alreadyAddIds = new List<int>();
        for (int i = 0; i < _curMapMonsters.Count; ++i) {
            MonsterNode info = _curMapMonsters[i];
            if (null != info) {
                int id = info.ID;
                if (alreadyAddIds.Contains(id)) {
                    continue;
                }
                alreadyAddIds.Add(id);

                // FindIndex returns the first monsterList row whose Code equals id.
                string txt = string.Format(nameTemplate, GameGlobal.GetLang(_curMapMonsters[i].SName), monsterList.FindIndex(e => GameGlobal.GetXElementAttributeInt(e, "Code") == id));
                infos.Add(txt);
            }
        }
        return infos;
    }

    /// <summary>
    /// Runs every frame. It finds the player first, then draws the arrow. On the local map only, it
    /// handles clicks and redraws the route at most once per interval.
    /// </summary>
    void Update() {
        if (playerTransform == null) {
            GameObject PlayerSelf = GameSystem.Instance.PlayerSelf;
            playerTransform = PlayerSelf != null ? PlayerSelf.transform : null;
        } else {
            // Without this guard, WorldPos2UIPos would divide by a zero mapSize before the first
            // successful refresh.
            if (miniMapSize == Vector2.zero || mapSize == Vector2.zero || localMapTransPlayerCell == null) {
                return;
            }

            //重新设置小红点的坐标
            Vector3 listoalPos = WorldPos2UIPos(playerTransform.localPosition, mapSize, miniMapSize);
            //由小地图转换回真实地图位置
            Vector2 reLocalPos = UIPos2WorldPos(listoalPos, mapSize, miniMapSize);
            //保存在uiselfloc上的uis是小地图的坐标
            listoalPos.z = -1;
            // A z of -1 puts the arrow in front of the map layer, like the target marker.
            localMapTransPlayerCell.transform.localPosition = listoalPos;
            // Converts the player's heading into a UI rotation. For example, a yaw of 90 degrees
            // gives z = -90 + 45 = -45 degrees.
            localMapTransPlayerCell.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -playerTransform.rotation.eulerAngles.y + 45));


            // Both positions are mini-map coordinates. The target marker hides once the arrow is
            // within 1 UI unit of it on every axis.
            if (IsArrivalDestination(localMapTransPlayerCell.transform.localPosition, target_obj.transform.localPosition)) {
                target_obj.SetActive(false);
            }
            if (Type == OpenType.LocalMap) {
                // Clicks do nothing in dig mode, where the route canvas is hidden.
                if (Input.GetMouseButtonDown(0) && m_curMapViewData != null && !m_curMapViewData.isShowWaBao) {
                    //当点击小地图时不在小地图范围内时，点到前景的画布上，则画布走动
                    GameObject curClickGo = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                    // Only clicks that left the map image as the selected object count. Clicks on
                    // icons, buttons or the background are ignored.
                    if (curClickGo != imgMap.gameObject) {
                        return;
                    }

                    // The map's total offset inside the view: MapParent's local position plus its
                    // parent's.
                    Vector3 imageMapLocalPos = localMapEntityCellParent.localPosition + localMapEntityCellParent.parent.localPosition;
                    Vector3 mousePosition = Input.mousePosition / MainGame.scaleFactor;
                    // Turns the mouse position into coordinates relative to the screen centre,
                    // minus the map offset, divided by 1.2. For example, a click at the screen
                    // centre with zero offset gives (0,0), which UIPos2WorldPos maps to mapSize /
                    // 2, the middle of the map.
                    var x_ = (mousePosition.x - MainGame.screenW / 2 - imageMapLocalPos.x) / 1.2f;
                    var y_ = (mousePosition.y - MainGame.screenH / 2 - imageMapLocalPos.y) / 1.2f;
                    // Only points inside the mini-map's half extents start pathing.
                    if (Math.Abs(x_) <= miniMapSize.x / 2 && Math.Abs(y_) <= miniMapSize.y / 2) {
                        Vector2 worldPos = UIPos2WorldPos(new Vector2(x_, y_), mapSize, miniMapSize);
                        TaskManager.TaskInfo gotoInfo = new TaskManager.TaskInfo();
                        gotoInfo.mapCode = m_curMapViewData.MapCode;
                        gotoInfo.actionType = ExtActionTypes.EXTACTION_NONE;
                        // UI y becomes world z; the height is left at 0.
                        gotoInfo.point = new Vector3(worldPos.x, 0, worldPos.y);
                        // Clears any selected task target so that the manual destination replaces
                        // it.
                        GameGlobal.Data.selectTargetTask = null;
                        TaskManager.AutoFindRoad(gotoInfo, 2);
                    }
                }

                // Accumulates frame time, so the costlier route redraw below runs about every 0.1
                // s instead of every frame.
                lasttime += Time.deltaTime;
                if (lasttime >= interval) {
                    // While the agent is missing, onRefreshMapView is called each interval. It
                    // reassigns Type, so the whole local map is rebuilt until the agent is found.
                    if (_agent == null) {
                        onRefreshMapView();
                    }
                    if (_agent != null && _agent.agent.hasPath) {
                        // The last corner is the path's destination and receives the target
                        // marker.
                        Vector3[] output = _agent.agent.path.corners;
                        if (output.Length > 0) {
                            Vector3 targetMarkerPos = WorldPos2UIPos(new Vector3(output[output.Length - 1].x, 0, output[output.Length - 1].z), mapSize, miniMapSize);
                            //保存在uiselfloc上的uis是小地图的坐标
                            targetMarkerPos.z = -1;
                            target_obj.transform.localPosition = targetMarkerPos;
                            target_obj.SetActive(true);
                        }

                        // The count is set before the loop so that every SetPosition index is in
                        // range.
                        lineList.positionCount = output.Length;
                        for (var i = 0; i < output.Length; i++) {
                            var v2_0 = new Vector2(output[i].x, output[i].z);
                            lineList.SetPosition(i, WorldPos2UIPos(new Vector3(v2_0.x, 0, v2_0.y), mapSize, miniMapSize));
                        }
                    } else {
                        // With no agent or no path, both the line and the target marker are
                        // removed.
                        ClearRoute();
                    }
                    // Reset so that the next redraw waits a full interval.
                    lasttime = 0;
                }
            }

        }
    }

    /// <summary>
    /// Per-axis test with tolerance 1. For example, a difference of (0.5, -0.8, 0) returns true,
    /// and (1.5, 0, 0) returns false.
    /// </summary>
    bool IsArrivalDestination(Vector3 startPos, Vector3 endPos) {
        var diff = startPos - endPos;
        int dist = 1;
        if (Math.Abs(diff.x) <= dist && Math.Abs(diff.y) <= dist && Math.Abs(diff.z) <= dist) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Empties the route line and hides the destination marker.
    /// </summary>
    void ClearRoute() {
        lineList.positionCount = 0;
        target_obj.SetActive(false);
    }
    /// <summary>
    /// Rebuilds the local map: XML lists, role lists, index toggles, background, camp labels,
    /// entity markers and finally label placement. isloading is true only when called from the
    /// download coroutine.
    /// </summary>
    void RefreshLocalMap(bool isloading = false) {

        if (m_curMapViewData == null) {
            NKDebugTool.LogError("MapView.LocalMap: RefreshLocalMap : m_curMapViewData == null");
            return;
        }


        // A different map code forces the category toggles to be rebuilt below.
        if (lastMapCode != m_curMapViewData.MapCode) {
            needInit = true;
        }
        lastMapCode = m_curMapViewData.MapCode;

        npcList = GetNpcConfigList(m_curMapViewData.MapCode);
        monsterList = GetMonsterConfigList(m_curMapViewData.MapCode);
        teleportList = GetTeleportConfigList(m_curMapViewData.MapCode);

        // On a normal call, missing XML starts the download and returns. The coroutine calls back
        // with isloading true. If the data is still missing then, this returns so the download is
        // not retried endlessly.
        if (!isloading) {
            if (npcList == null || monsterList == null || teleportList == null) {
                loadingMapData();
                return;
            }
        } else {
            if (npcList == null || monsterList == null || teleportList == null) {
                return;
            }
        }

        // Refills the _cur lists from the freshly read XML on every refresh.
        InitAllRoleInfos();
        // 初始化地图菜单索引
        if (needInit) {
            InitLocalMapIndexToggle();
            needInit = false;
        }

        // In the treasure-map copy scene, the index toggles are rebuilt on every refresh, so
        // changes to the NPC list show up.
        if (!needInit && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.BaoTuCopy) {
            InitLocalMapIndexToggle();
        }
        // The route canvas (line, arrow and target) is hidden while dig spots are shown.
        if (m_curMapViewData.isShowWaBao) {
            RouteCanvas.gameObject.SetActive(false);
        } else {
            RouteCanvas.gameObject.SetActive(true);
        }

        if (m_curMapViewData.isShowWaBao && !isloading) {
            if (npcList == null || monsterList == null || teleportList == null) {
                loadingMapData();
                return;
            }
        }

        float mapWidth;
        float mapHeight;
        string imgPath;

        SettingNode configSetting = null;
        // Config sizes are in thousandths of a world unit. For example, a MapWidth of 256000 gives
        // a width of 256.
        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(m_curMapViewData.MapCode, out configSetting)) {
            mapWidth = configSetting.MapWidth / 1000;
            mapHeight = configSetting.MapHeight / 1000;
            imgPath = configSetting.PicCode.ToString();
        } else {
            NKDebugTool.LogError("加载配置表失败");
            return;
        }
        if (npcList == null || monsterList == null || teleportList == null) {
            NKDebugTool.LogError("加载配置表失败");
            return;
        }
        mapSize = new Vector2(mapWidth, mapHeight);

        // Swaps the background image to the map's PicCode sprite.
        spriteLoaderExt.LoadSprite(imgMap, "map", imgPath);
        // Removes the previous camp labels before they may be re-added below.
        tr_detail.DestroyChildren();

        //藏宝阁下面的签名
        if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.AncientBattle) {
            Image img_btm = new GameObject().AddComponent<Image>();
            img_btm.raycastTarget = false;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_btm, "map", "gaodi", false);
            img_btm.transform.SetParent(tr_detail, false);
            img_btm.transform.localPosition = new Vector3(-22, 2);

            Text txt = UnityEngine.Object.Instantiate(obj_text).GetComponent<Text>();
            txt.gameObject.SetActive(true);
            txt.text = string.Format("<color={0}>{1}</color>", AncientBattleManager.Instance.CampColor_1, GameGlobal.GetLang(AncientBattleManager.Instance.CampName_1));
            txt.transform.SetParent(tr_detail, false);
            txt.transform.localPosition = new Vector3(-143, -20);

            // Cloned from txt, so it keeps txt's active state and font; only its text and position
            // change.
            Text txt_ = UnityEngine.Object.Instantiate(txt.gameObject).GetComponent<Text>();
            txt_.GetComponent<Text>().text = string.Format("<color={0}>{1}</color>", AncientBattleManager.Instance.CampColor_2, GameGlobal.GetLang(AncientBattleManager.Instance.CampName_2));
            txt_.transform.SetParent(tr_detail, false);
            txt_.transform.localPosition = new Vector3(111, -12);

            // txt3 and txt4 are cloned from this clone, so they inherit its font size of 20.
            Text txt2 = UnityEngine.Object.Instantiate(txt.gameObject).GetComponent<Text>();
            txt2.fontSize = 20;
            txt2.text = GameGlobal.GetLang(AncientBattleManager.Instance.occupyPoints[1].name);
            txt2.transform.SetParent(tr_detail, false);
            txt2.transform.localPosition = new Vector3(-30, 154);

            Text txt3 = UnityEngine.Object.Instantiate(txt2.gameObject).GetComponent<Text>();
            txt3.text = GameGlobal.GetLang(AncientBattleManager.Instance.occupyPoints[0].name);
            txt3.transform.SetParent(tr_detail, false);
            txt3.transform.localPosition = new Vector3(-20, -14);

            Text txt4 = UnityEngine.Object.Instantiate(txt2.gameObject).GetComponent<Text>();
            txt4.text = GameGlobal.GetLang(AncientBattleManager.Instance.occupyPoints[2].name);
            txt4.transform.SetParent(tr_detail, false);
            txt4.transform.localPosition = new Vector3(-16, -184);
        }

        // Markers and the static label list are cleared together. mapNameCells only grows in
        // AddEntity, so without this, old labels would still claim grid cells.
        UIUtility.DestroyAllChild(localMapEntityCellParent);
        mapNameCells.Clear();
        if (GameGlobal.Data.ClearBaoTuNpc) {
            npcList.Clear();
        }
        for (int i = 0; i < npcList.Count; i++) {
            NPCInfoNode tempConfig = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(GameGlobal.GetXElementAttributeInt(npcList[i], "Code"));
            // 不需要展示小地图
            if (null == tempConfig || 0 == tempConfig.MiniMapDisplay) {
                continue;
            }

            // X and Y are stored in thousandths. Y is the world z axis, which WorldPos2UIPos reads
            // from the vector's z.
            float posX = GameGlobal.GetXElementAttributeInt(npcList[i], "X") / 1000f;
            float posY = GameGlobal.GetXElementAttributeInt(npcList[i], "Y") / 1000f;
            string nameNPCAcyAb = string.Empty;
            // NPC cells get a name only on the battle map. Elsewhere the name stays empty, so
            // setMapTextAll skips their labels.
            if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.AncientBattle) {
                //藏宝阁npc名称由配置表取
                nameNPCAcyAb = tempConfig.SName;
            }
            AddEntity(SelectType.Npc, localMapEntityCellParent, localMapEntityCell, new Vector2(posX, posY), mapSize, miniMapSize, nameNPCAcyAb);
        }

        // Only the first spawn row of each monster code gets a marker, matching the single entry
        // per ID in GetMonsterName.
        List<int> alreadyAddMonsterIDs = new List<int>();
        for (int i = 0; i < monsterList.Count; i++) {
            int monsterCode = GameGlobal.GetXElementAttributeInt(monsterList[i], "Code");
            MonsterNode node = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(monsterCode);
            if (node == null || alreadyAddMonsterIDs.Contains(monsterCode) || 0 == node.MiniMapDisplay) {
                continue;
            }
            float posX = GameGlobal.GetXElementAttributeInt(monsterList[i], "X") / 1000f;
            float posY = GameGlobal.GetXElementAttributeInt(monsterList[i], "Y") / 1000f;
            AddEntity(SelectType.Monster, localMapEntityCellParent, localMapEntityCell, new Vector2(posX, posY), this.mapSize, miniMapSize, GameGlobal.GetLang(node.SName));
            alreadyAddMonsterIDs.Add(monsterCode);
        }

        // Teleports are not filtered: every row gets a marker labelled with its Tip.
        for (int i = 0; i < teleportList.Count; i++) {
            string descName = GameGlobal.GetXElementAttributeStr(teleportList[i], "Tip");
            float posX = GameGlobal.GetXElementAttributeInt(teleportList[i], "X") / 1000f;
            float posY = GameGlobal.GetXElementAttributeInt(teleportList[i], "Y") / 1000f;
            AddEntity(SelectType.Teleport, localMapEntityCellParent, localMapEntityCell, new Vector2(posX, posY), this.mapSize, miniMapSize, descName);
        }

        //挖宝位置
        if (m_curMapViewData.isShowWaBao) {
            // Dig spots appear only when the view was opened with isShowWaBao. Each spot's button
            // starts a dig trip.
            List<ConfigShanHeTu.WaBaoPosition> dataList = DataTableManager.Get<ConfigShanHeTu>().GetWaBaoPosition(m_curMapViewData.MapCode);
            for (int i = 0; i < dataList.Count; i++) {
                string diglocationName = string.Empty;
                // Positions are converted from thousandths to world units, as for the XML
                // entities.
                float posX = dataList[i].positionX / 1000;
                float posY = dataList[i].positionY / 1000;
                GameObject moblie_map_obj = AddEntity(SelectType.WaBao, localMapEntityCellParent, localMapEntityWaBaoCell, new Vector2(posX, posY), mapSize, miniMapSize, diglocationName);

                Button btn = moblie_map_obj.transform.GetComponentInChildren<Button>();
                // A fresh local for each iteration. The for-loop's i is shared by all lambdas, so
                // capturing dataList[i] directly would read the final i.
                ConfigShanHeTu.WaBaoPosition item = dataList[i];
                if (btn != null) {
                    btn.onClick.AddListener(() => { ClickWabao(item); });
                }
            }
        }

        // Label placement runs after every marker has been registered in mapNameCells.
        setMapTextAll();
    }

    /// <summary>
    /// Closes the view, then auto-paths to the dig spot with a dig action. The position is
    /// converted from thousandths, and the spot itself is attached as expandObj.
    /// </summary>
    void ClickWabao(ConfigShanHeTu.WaBaoPosition item) {
        UISystem.Pop(UIType.MapView, true);
        TaskManager.TaskInfo gotoTaskInfo = new TaskManager.TaskInfo();
        gotoTaskInfo.mapCode = item.mapCode;
        gotoTaskInfo.targetID = DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs();
        gotoTaskInfo.actionType = ExtActionTypes.EXTACTION_DIG;
        gotoTaskInfo.autoFindRoldTargetName = GameGlobal.GetLang("仔细搜索");
        gotoTaskInfo.point = new Vector3(item.positionX / 1000f, 0f, item.positionY / 1000f);
        gotoTaskInfo.expandObj = item;
        TaskManager.AutoFindRoad(gotoTaskInfo, 2);
    }

    /// <summary>
    /// Toggle callback from the entity list. Switching off does nothing. Only Npc, Monster and
    /// Teleport resolve an XML row; other types return at the null check.
    /// </summary>
    void SelectTarget(bool isOn, SelectType type, int index) {
        XElement xe = null;
        if (!isOn) return;
        switch (type) {
            case SelectType.Npc:  //npc
                // index comes from the toggle entry. For monsters it is the row of the first
                // spawn, found by GetMonsterName.
                xe = npcList[index];
                break;
            case SelectType.Monster: //怪物
                xe = monsterList[index];
                break;
            case SelectType.Teleport: //传送点
                xe = teleportList[index];
                break;
        }
        if (xe == null) return;

        // Converts thousandths to world units. The XML Y becomes the world z of the destination.
        float x = GameGlobal.GetXElementAttributeInt(xe, "X") * 0.001f;
        float y = GameGlobal.GetXElementAttributeInt(xe, "Y") * 0.001f;
        TaskManager.TaskInfo gotoInfo = new TaskManager.TaskInfo();
        gotoInfo.mapCode = m_curMapViewData.MapCode;
        Vector3 gotoPos = new Vector3(x, 0, y);

        if (type == SelectType.Npc) {
            // NPC targets use the click-NPC action. GetNpcPosOffset adjusts gotoPos by ref, using
            // 0.5 as its distance argument.
            NPCInfoNode config = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(GameGlobal.GetXElementAttributeInt(xe, "Code"));
            gotoInfo.actionType = ExtActionTypes.EXTACTION_CLICKNPC;
            gotoInfo.targetID = config.ID;
            TaskManager.GetNpcPosOffset(gotoInfo.mapCode, gotoInfo.targetID, 0.5f, ref gotoPos);
        }
        else {
            gotoInfo.actionType = ExtActionTypes.EXTACTION_NONE;
        }
        gotoInfo.point = gotoPos;
        GameGlobal.Data.selectTargetTask = null;
        // Marks the movement as player-controlled before pathing starts.
        GameGlobal.Data.isSelfControlAutoFight = true;
        // Teleports are pathed with 500 as the second AutoFindRoad argument; all other types use
        // 2000.
        if (type == SelectType.Teleport) {
            TaskManager.AutoFindRoad(gotoInfo, 500);
        }
        else {
            TaskManager.AutoFindRoad(gotoInfo, 2000);
        }

        Vector2 uiPos = WorldPos2UIPos(new Vector3(x, 0, y), mapSize, miniMapSize);

    }




    /// <summary>
    /// Keeps at most one download running. A new request stops the previous coroutine, so only the
    /// latest map's load completes.
    /// </summary>
    void loadingMapData() {
        if (m_loadingMapDataCor != null) {
            StopCoroutine(m_loadingMapDataCor);
            m_loadingMapDataCor = null;
        }
        if (m_curMapViewData != null) {
            m_loadingMapDataCor = StartCoroutine(loadingMapDatas(m_curMapViewData.MapCode));
        }
    }

    /// <summary>
    /// Downloads the map's bundle, registers its four XML files with GameXmlManager, unloads the
    /// bundle, then refreshes with isloading true. On a download error it logs and stops without
    /// refreshing.
    /// </summary>
    IEnumerator loadingMapDatas(int mapCode) {
        string url = GameGlobal.WebPath(StringUtils.substitute("gamesite/local/map/{0}.unity3d", mapCode));
        WWW wwwMapSettingsAB_ = null;
        // The using block disposes the WWW request when the block ends, including on the error
        // path.
        using (wwwMapSettingsAB_ = new WWW(url)) {
            yield return wwwMapSettingsAB_;
            if (!string.IsNullOrEmpty(wwwMapSettingsAB_.error)) {
                NKDebugTool.LogError("Load mapConfig failed!:" + url);
                yield break;
            }
            m_wwwMapSettingsAB = wwwMapSettingsAB_.assetBundle;
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "MapConfig.xml");
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "Monsters.xml");
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "npcs.xml");
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "teleports.xml");
        }
        if (wwwMapSettingsAB_ != null) {
            wwwMapSettingsAB_ = null;
        }
        if (m_wwwMapSettingsAB != null) {
            // Unload(true) also destroys assets loaded from the bundle, so the SetMapConfigs calls
            // above must take what they need first.
            m_wwwMapSettingsAB.Unload(true);
            m_wwwMapSettingsAB = null;
        }
        //配置表获取回来之后再刷新
        RefreshLocalMap(true);
    }

    /// <summary>
    /// Returns null while the map's npcs.xml is not available. RefreshLocalMap treats that null as
    /// the signal to download. Otherwise it returns every child element of the NPCs node.
    /// </summary>
    public static List<XElement> GetNpcConfigList(int mapCode) {
        XElement xe = GameGlobal.GetGameMapSettingsXml(mapCode, "npcs.xml");
        if (xe == null) {
            return null;
        }
        return GameGlobal.GetXElementList(GameGlobal.GetXElement(xe, "NPCs"), "*");
    }

    /// <summary>
    /// Same pattern as GetNpcConfigList, for the Monsters node of Monsters.xml.
    /// </summary>
    public static List<XElement> GetMonsterConfigList(int mapCode) {
        XElement xe = GameGlobal.GetGameMapSettingsXml(mapCode, "Monsters.xml");
        if (xe == null) {
            return null;
        }
        return GameGlobal.GetXElementList(GameGlobal.GetXElement(xe, "Monsters"), "*");
    }

    /// <summary>
    /// Same pattern as GetNpcConfigList, for the Teleports node of teleports.xml.
    /// </summary>
    public static List<XElement> GetTeleportConfigList(int mapCode) {
        XElement xe = GameGlobal.GetGameMapSettingsXml(mapCode, "teleports.xml");
        if (xe == null) {
            return null;
        }
        return GameGlobal.GetXElementList(GameGlobal.GetXElement(xe, "Teleports"), "*");
    }

    public static void InitSpritesArr() {
    }

    /// <summary>
    /// Static list of every cell added by AddEntity since the last clear. setMapTextAll places the
    /// labels of these cells.
    /// </summary>
    static List<MapNameCell> mapNameCells = new List<MapNameCell>();

    /// <summary>
    /// 添加地图上的信息
    /// </summary>
    /// <param name="sType">Types 0NPC 1=怪物 2=传送点</param>
    /// <param name="parent"></param>
    /// <param name="cell"></param>
    /// <param name="pos"></param>
    /// <param name="mapSize"></param>
    /// <param name="miniMapSize"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    static Vector3 AddEntityPos = new Vector3();
    /// <summary>
    /// Places a marker at a world position (x, z) on the mini-map. It either clones cell or, with
    /// isoveride, reuses cell itself. It sets the name text and the icon for sType, then registers
    /// the marker for label placement.
    /// </summary>
    public static GameObject AddEntity(SelectType sType, Transform parent, GameObject cell, Vector2 pos, Vector2 mapSize, Vector2 miniMapSize, string name = "", bool isoveride = false) {
        if (cell == null || parent == null) {
            NKDebugTool.LogError("cell or parent is null");
        }
        // A shared static vector avoids an allocation. The 2D (x, y) input becomes (x, 0, z)
        // because WorldPos2UIPos reads x and z.
        AddEntityPos.Set(pos.x, 0, pos.y);
        //遍例所有点，将点转换到小地图的坐标上
        pos = WorldPos2UIPos(AddEntityPos, mapSize, miniMapSize);
        GameObject go = null;
        // The override path moves the given object itself and resets its scale instead of creating
        // a copy.
        if (isoveride) {
            go = cell;
            go.SetActive(true);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = pos;
            go.transform.localScale = Vector3.one;
        } else {
            go = UIUtility.AddCell(cell, parent, pos);
        }
        // 显示的名字
        Text txt = go.transform.Find("Text").GetComponent<Text>();

        txt.text = GameGlobal.GetLang(name);
        int spriteIndex = -1;
        // Maps types to sprite slots. Route and Role_G share slot 3, and Role_R shares slot 1 with
        // monsters. Player and PlayerAttacked are the same values as Role_G and Role_R. None
        // leaves -1, which GetSprite cannot index.
        switch (sType) {
            case SelectType.Npc:
                spriteIndex = 0;
                break;
            case SelectType.Monster:
                spriteIndex = 1;
                break;
            case SelectType.Teleport:
                spriteIndex = 2;
                break;
            case SelectType.Route:
                spriteIndex = 3;
                break;
            case SelectType.Role_G:
                spriteIndex = 3;
                break;
            case SelectType.Role_R:
                spriteIndex = 1;
                break;
            case SelectType.Coin_Boss: //唐初之虎
                spriteIndex = 4;
                break;
            case SelectType.WaBao:
                spriteIndex = 5;
                break;
        }
        Image img = go.transform.Find("Image").GetComponent<Image>();
        img.sprite = GetSprite(spriteIndex);

        // Every marker is registered, including unnamed ones; setMapTextAll skips those by their
        // empty PointName.
        mapNameCells.Add(new MapNameCell(go, txt));
        return go;
    }

    public static Sprite GetSprite(int index) {
        return _Sprites[index];
    }

    /// <summary>
    /// Load callback for one icon. m_sysUser carries the slot index, and the prefab's
    /// SpriteRenderer sprite is stored there. _Sprites must already be allocated.
    /// </summary>
    public static void GetSpriteCallBack(MeltaZoLoadAysnReq req) {
        GameObject go = req.m_loadObj as GameObject;
        int index = (int)req.m_sysUser;
        if (go != null) {
            ResourceSystem.AddLoadedPrefabs(req.m_path, go);
            _Sprites[index] = go.GetComponent<SpriteRenderer>().sprite;
        }
    }


    static Vector2 _WorldPos2UIPos;
    /// <summary>
    /// Scales world x and z into the mini-map and shifts them so that the map's centre is at (0,0).
    /// For example, with mapSize (200,100), miniMapSize (400,200) and world (50, _, 75): x = 50*2 -
    /// 200 = -100, y = 75*2 - 100 = 50.
    /// </summary>
    public static Vector2 WorldPos2UIPos(Vector3 pos, Vector2 mapSize, Vector2 miniMapSize) {
        var x_ = pos.x * (miniMapSize.x / mapSize.x) - miniMapSize.x / 2;
        var y_ = pos.z * (miniMapSize.y / mapSize.y) - miniMapSize.y / 2;
        _WorldPos2UIPos.Set(x_, y_);
        return _WorldPos2UIPos;

    }

    //小地图反算大地图
    public static Vector2 UIPos2WorldPos(Vector2 pos, Vector2 mapSize, Vector2 miniMapSize) {
        // Exact inverse of WorldPos2UIPos. The example there goes back as x = (-100 + 200) / 2 =
        // 50 and y = (50 + 100) / 2 = 75.
        var x_ = (pos.x + miniMapSize.x / 2) / (miniMapSize.x / mapSize.x);
        var y_ = (pos.y + miniMapSize.y / 2) / (miniMapSize.y / mapSize.y);
        return new Vector2(x_, y_);
    }

    /// <summary>
    /// Builds the label grid over the map image enlarged by one eighth. For example, an 800x600
    /// image with fontSize 20 becomes 900x675, giving 45→46 columns and 33→34 rows. Half sizes are
    /// 23 and 17, so GridX runs from -23 to 22 and GridY from 17 down to -16.
    /// </summary>
    void initGridAll() {
        dict = new Dictionary<Vector2Int, GridMapName>();
        imgMapSize += imgMapSize / 8f;
        gridSize = fontSize;
        mapWidth = Mathf.FloorToInt(imgMapSize.x / gridSize);
        // Even counts make the half sizes exact, so the grid is centred on (0,0) like the mini-map
        // coordinates.
        if (mapWidth % 2 != 0) {
            mapWidth++;
        }
        mapHeight = Mathf.FloorToInt(imgMapSize.y / gridSize);
        if (mapHeight % 2 != 0) {
            mapHeight++;
        }
        gridMapNames = new GridMapName[mapWidth * mapHeight];
        halfMapWidth = mapWidth / 2;
        halfMapHeight = mapHeight / 2;
        for (int y_ = 0; y_ < mapHeight; y_++) {
            for (int x_ = 0; x_ < mapWidth; x_++) {
                GridMapName GridMapName = new GridMapName();
                int x = x_ - halfMapWidth;
                int y = halfMapHeight - y_;
                GridMapName.GridX = x;
                GridMapName.GridY = y;
                GridMapName.gridPos = new Vector2Int(x, y);
                GridMapName.MapWidth = mapWidth;
                GridMapName.MapHeight = mapHeight;
                // Row-major index x_ + width*y_. getGridCell inverts the coordinate shift to reach
                // the same slot.
                gridMapNames[x_ + mapWidth * y_] = GridMapName;
                var gridpos = new Vector2Int(x, y);
                // Each coordinate occurs once, so Add never sees a duplicate key here.
                dict.Add(gridpos, GridMapName);
            }
        }
    }
    /// <summary>
    /// Finds a free grid slot for one label and moves the label text to that slot's UI position.
    /// Failure only logs, and the label stays where it is.
    /// </summary>
    void usedGrid(MapNameCell mapNameCell) {
        Vector2 reallyPos;
        GridMapName GridMapName;
        if (getGridArea(mapNameCell, out GridMapName) == true) {
            //根据网格xy位置反算真实位置
            reallyPos = getRealityPos(new Vector2Int(GridMapName.GridX, GridMapName.GridY));
            mapNameCell.setTextPos(reallyPos);
        } else {
            NKDebugTool.LogError("usedGrid使用网格位置失败" + mapNameCell.PointName);
        }
    }

    //网格的坐标系与unity中显示的坐标系有区别，这个为了将网格的坐标系转换为unity显示的坐标
    Vector2 getRealityPos(Vector2Int gridPos) {
        // Grid to UI: one grid step equals gridSize units. For example, cell (3,-2) with gridSize
        // 20 gives (60,-40).
        Vector2 reallyPos = new Vector2(gridPos.x * gridSize, gridPos.y * gridSize);
        return reallyPos;
    }

    /// <summary>
    /// 清除网格数据
    /// </summary>
    void clearGridAll() {
        if (gridMapNames != null) {
            for (int i = 0; i < gridMapNames.Length; i++) {
                gridMapNames[i].IsUsedGrid = false;
            }
        }
    }



    /// <summary>
    /// Places labels in the order they were added, so earlier markers get first pick of free cells.
    /// </summary>
    void setMapTextAll() {
        //清除网格信息
        clearGridAll();
        for (int i = 0; i < mapNameCells.Count; i++) {
            if (string.IsNullOrEmpty(mapNameCells[i].PointName)) {
                continue;
            }
            usedGrid(mapNameCells[i]);
        }
    }

    /// <summary>
    /// Wraps the radius search and adds a log line on failure.
    /// </summary>
    bool getGridArea(MapNameCell mapNameCell, out GridMapName gridMapName) {
        bool isRight = false;
        if (getgetGridAreaByRadius(mapNameCell, out gridMapName)) {
            isRight = true;
        } else {
            NKDebugTool.LogError("getGridArea网格使用失败：");
        }
        return isRight;
    }

    //用于设置地图文字所在格子
    bool getgetGridAreaByRadius(MapNameCell mapNameCell, out GridMapName gridMapName) {
        for (int x = 0; x < gridRadius; x++) {
            if (getGridCell(new Vector2Int(mapNameCell.PosX, mapNameCell.PosY + x), out gridMapName)) {
                if (setMapNameGridArea(mapNameCell, gridMapName)) {
 

                    return true;
                }
            } else {
                NKDebugTool.LogError("getgetGridAreaByRadius 获取点失败");
            }
            if (getGridCell(new Vector2Int(mapNameCell.PosX, mapNameCell.PosY - x), out gridMapName)) {
                if (setMapNameGridArea(mapNameCell, gridMapName)) {

                    return true;
                }
            } else {
                NKDebugTool.LogError("getgetGridAreaByRadius 获取点失败");
            }
            //为svmy_sevn相关的地图点做特殊处理.
            for (int j = 0; j < setOffice; j++) {
                if (getGridCell(new Vector2Int(mapNameCell.PosX + j, mapNameCell.PosY + x), out gridMapName)) {
                    if (setMapNameGridArea(mapNameCell, gridMapName)) {
                        mapNameCell.Isoffset = true;
                  
                        return true;
                    }
                }

                if (getGridCell(new Vector2Int(mapNameCell.PosX - j, mapNameCell.PosY + x), out gridMapName)) {
                    if (setMapNameGridArea(mapNameCell, gridMapName)) {
                        mapNameCell.Isoffset = true;
                  
                        return true;
                    }
                }

            }

        }

        NKDebugTool.LogError("getgetGridAreaByRadius   网格区域获取失败:" + mapNameCell.PointName);
        gridMapName = null;
        return false;
    }

    /// <summary>
    /// All-or-nothing reservation of a horizontal run of cells, one cell per character, roughly
    /// centred on the slot. For example, length 4 at GridX 5 gives position 2 and cells 3 to 6.
    /// Cells outside the grid are ignored, and any used cell rejects the whole slot.
    /// </summary>
    bool setMapNameGridArea(MapNameCell mapNameCell, GridMapName gridMapName) {
        GridMapName gridcell;
        int gridnums = mapNameCell.fontWidth; //字符串长度

        int position = Mathf.CeilToInt(gridnums / 2.0f);
        Vector2Int vector2Int;
        List<GridMapName> gridMapNameWithName = new List<GridMapName>();
        for (int j = 0; j < gridnums; j++) {
            vector2Int = new Vector2Int(gridMapName.GridX - position + j, gridMapName.GridY);
            if (getGridCell(vector2Int, out gridcell)) {
                //字符所在的两个网格，有一个被使用，就换下一个网格
                if (gridcell.IsUsedGrid) {
             
                    return false;
                } else {
                    gridMapNameWithName.Add(gridcell);
                }
            }
        }


        for (int i = 0; i < gridMapNameWithName.Count; i++) {
            gridMapNameWithName[i].IsUsedGrid = true;
        }
    
        return true;
    }

    //由XY轴坐标找到gridMapNames中对应的点
    bool getGridCell(Vector2Int gridpos, out GridMapName gridMapName) {
        int x = gridpos.x + halfMapWidth;
        int y = halfMapHeight - gridpos.y;
        if (gridpos.x < mapWidth && gridpos.y < mapHeight) {
            int index = x + mapWidth * y;
            if (gridMapNames.Length > index && index >= 0) {
                gridMapName = gridMapNames[index];
            } else {
                gridMapName = null;
                return false;
            }
            return true;
        } else {
            NKDebugTool.LogError("getGridCell获取网格点失败" + gridpos.x + "--->" + gridpos.y);
            gridMapName = null;
            return false;
        }
    }

    /// <summary>
    /// One cell of the label grid. IsUsedGrid is the only field the placement code changes after
    /// the grid is built.
    /// </summary>
    class GridMapName {
        public bool IsUsedGrid = false;
        public MapNameCell mapNameCell;
        public int GridX;
        public int GridY;
        public int MapWidth;
        public int MapHeight;
        public Vector2Int gridPos;
    }

    /// <summary>
    /// Captures one marker's label. PosX and PosY are floor(anchoredPosition / fontSize). For
    /// example, (-35, 47) with fontSize 20 gives (-2, 2).
    /// </summary>
    class MapNameCell {
        public int PosX;
        public int PosY;
        public int fontLength;
        public RectTransform rectTransform;
        public GridMapName mapNameCell;
        public int fontWidth = 0;
        public int fontHeight = 0;
        private Text text;
        public string PointName;
        public int fontSize;
        public Vector2Int pointPos;
        public bool Isoffset = false;
        /// <summary>
        /// Overwritten in the constructor with 1.5 * fontSize, the vertical lift of the label above
        /// its marker.
        /// </summary>
        private float offsetValue = 26f;

        public MapNameCell(GameObject mapCell, Text text) {
            this.rectTransform = mapCell.transform as RectTransform;
            this.text = text;
            this.PointName = text.text;
            // The label width in grid cells equals its character count.
            fontWidth = text.text.Length;
            fontSize = text.fontSize;
            fontHeight = 1;
            int x;
            Vector2 pos;
            pos = rectTransform.anchoredPosition;
            x = Mathf.FloorToInt(pos.x / fontSize);
            int y = Mathf.FloorToInt(rectTransform.anchoredPosition.y / fontSize);
            PosX = x;
            PosY = y;
            offsetValue = fontSize * 1.5f;
            pointPos = new Vector2Int(x, y);
        }

        //更改字符显示到的地方
        public void setTextPos(Vector2 pos) {
            // Converts the target slot position into the text's position relative to its marker,
            // lifted by offsetValue. Unshifted labels get x reset to 0, so they stay centred over
            // the marker; only labels that needed a column shift keep a horizontal offset.
            Vector3 labelPos = pos - rectTransform.anchoredPosition + new Vector2(0, offsetValue);
            if (!Isoffset) {
                labelPos.x = 0;
            }
            text.rectTransform.anchoredPosition = labelPos;
        }

        public void setGrid(int posx, int posy) {
            mapNameCell = new GridMapName();
        }
    }

    /// <summary>
    /// Nested struct that hides UnityEngine.Vector2Int inside MapView. Its hash is x + 1000*y.
    /// Equality is the default field-by-field comparison, so keys such as (1000,0) and (0,1) share
    /// a hash but stay distinct.
    /// </summary>
    struct Vector2Int {
        public int x, y;

        public Vector2Int(int x, int y) {
            this.x = x;
            this.y = y;
        }

        public override int GetHashCode() {
            return x + 1000 * y;
        }
    }

    #region 世界地图
    /// <summary>
    /// Caches the world-map container and the cell template that SetMapCell clones.
    /// </summary>
    void AwakeWorldMap() {
        transMapParent = transWorldMap.transform.Find("Maps").transform;
        objMapCell = transWorldMap.transform.Find("MapCell").gameObject;
    }
    #endregion

    #region 世界地图显示
    void RefreshWorldMap() {
    }
    #endregion

    /// <summary>
    /// Rebuilds the world map cells from the world-map config. Destroy takes effect at the end of
    /// the frame, so childCount stays stable during the loop. Each cell shows a name, a level label
    /// and a locked or unlocked icon, and its button runs the travel checks.
    /// </summary>
    void SetMapCell() {
        if (transMapParent.childCount > 0) {
            for (int i = 0; i < transMapParent.childCount; i++) {
                Destroy(transMapParent.GetChild(i).gameObject);
            }
        }

        Dictionary<int, WorldMapNode> worldMapNodeDic = DataTableManager.Get<ConfigWorldMap>().WorldMapXmlDic;
        // With an empty config, the old cells are removed and none are added.
        if (worldMapNodeDic.Count == 0)
            return;
        int level = GameGlobal.Data.roleData.Level;
        int NewPlayerLevel = System.Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["NewPlayerLevel"].Value);
        int newPlayerMapCode = System.Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["NewPlayerMapCode"].Value); ;  //新手地图
        string NewPlayerMap = GameGlobal.GetMapNameByCode(newPlayerMapCode);  //地图名称
        int changeLifeCount = GameGlobal.Data.roleData.ChangeLifeCount;
        foreach (WorldMapNode wordMapNode in worldMapNodeDic.Values) {
            int mapId = wordMapNode.ID;
            float posX = wordMapNode.PosX;
            float posY = wordMapNode.PosY;
            string name = GameGlobal.GetLang(wordMapNode.Name);
            int mapCode = wordMapNode.MapCode;
            string spriteName = wordMapNode.Icon;
            int limit_level = wordMapNode.Level;
            int display_lv = wordMapNode.DisplayLevel;
            // A map is closed when changeLifeCount*100 + level is below its limit. For example, 1
            // change-life and level 50 give 150, so a limit of 120 is open and a limit of 200 is
            // closed.
            bool is_map_close = (changeLifeCount * 100 + level < limit_level);
            // The icon name gets the suffix _1 for a closed map and _0 for an open one.
            string spriteName_ = string.Format("{0}_{1}", spriteName, is_map_close ? 1 : 0);
            //位置调整
            GameObject go = UIUtility.AddCell(objMapCell, transMapParent, new Vector3(posX, posY));
            go.name = mapCode.ToString();
            go.transform.Find("Name").GetComponent<Text>().text = name;

            // Closed maps show their label in red. In both branches the label shows the
            // recommended level when DisplayLevel exceeds the limit, and the limit otherwise.
            if (is_map_close) {
                if (display_lv > limit_level)
                {
                    go.transform.Find("Text").GetComponent<Text>().text = "(" + string.Format(GameGlobal.GetLang("推荐{0}级"), display_lv) + ")";  //显示为推荐
                } else {
                    go.transform.Find("Text").GetComponent<Text>().text = "(" + string.Format(GameGlobal.GetLang("限制{0}级"), limit_level) + ")";  //显示为禁止
                }

                go.transform.Find("Text").GetComponent<Text>().color = Color.red;
            } else if (display_lv > limit_level)
              {
                go.transform.Find("Text").GetComponent<Text>().text = "(" + string.Format(GameGlobal.GetLang("推荐{0}级"), display_lv) + ")";  //显示为推荐
            } else {
                go.transform.Find("Text").GetComponent<Text>().text = "(" + string.Format(GameGlobal.GetLang("限制{0}级"), limit_level) + ")";  //显示为禁止
            }
            //加载贴图代码
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(go.GetComponent<Image>(), "map", spriteName_, true);

            // level, mapCode, is_map_close and the other values are captured when the cell is
            // built. They are refreshed only when SetMapCell runs again on StartEx or OnEnter.
            go.GetComponent<Button>().onClick.AddListener(() => {
                GlobalMethod.PlayUISound("ui_4");

                // Checks run in order, and the first failing one shows a hint and stops the trip.
                if (GameGlobal.Data.roleData.nIsLoseSoul == 1) {
                    HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散状态下不允许此操作！"));
                    return;
                }
                if (level < NewPlayerLevel)  //没有达到新手等级
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("等级达到{0}级时，才能离开{1}！"), NewPlayerLevel, GameGlobal.GetLang(NewPlayerMap)));
                    return;
                }
                SceneUIClasses cur_map_class = GameGlobal.GetMapSceneUIClass();
                if (cur_map_class == SceneUIClasses.JingJiChang) {
                    HintMsgView.Hint(GameGlobal.GetLang("职业挑战不允许地图传送"));
                    return;
                }
                if (cur_map_class == SceneUIClasses.WorldBoss) {
                    HintMsgView.Hint(GameGlobal.GetLang("青铜仙殿场景，无法进行世界传送"));
                    return;
                }
                if (cur_map_class == SceneUIClasses.AncientBattle) {
                    //藏宝阁中无法操作
                    HintMsgView.Hint(GameGlobal.GetLang("仙域战场中无法传送，必须通过活动使者离开"));
                    return;
                }
                if (cur_map_class == SceneUIClasses.YiTiaoLong) {
                    HintMsgView.Hint(GameGlobal.GetLang("一条龙副本内部不允许传送"));
                    return;
                }
                if (cur_map_class == SceneUIClasses.jail) {
                    HintMsgView.Hint(GameGlobal.GetLang("监狱内不可传送，可通过狱卒离开"));
                    return;
                }                
                GotoMap(mapCode, is_map_close, limit_level, name);
            });
        }
    }

    //点击传送按钮到达地图
    void GotoMap(int mapCode, bool is_map_close, int limit_level, string mapName) {
        if (is_map_close)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}级才能前往{1}"), limit_level, mapName));
            return;
        }
        if (GameGlobal.Data.roleData.MapCode == mapCode) {
            HintMsgView.Hint(GameGlobal.GetLang("相同地图无法传送"));
            return;
        }
        if (TeamManager.IsFollowLeader()) {
            HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
            return;
        }
        //记录helper
        SystemHelpManager.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapCode);
        ChangeMapMgr.Share.ChangeMapNormal(mapCode);
        UISystem.Pop(UIType.MapView, true);
    }

    /// <summary>
    /// The panels must be found before AwakeWorldMap, AwakeLocalMap and InitButtons, which all
    /// search inside them.
    /// </summary>
    public void Awake() {
        transWorldMap = this.transform.Find("Panel1").transform;
        transLocalMap = this.transform.Find("Panel2").transform;

        _Text_Tittle = transform.Find("Panel2/Text_Tittle").GetComponent<Text>();
        this.transform.Find("BtnClose").GetComponent<Button>().onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_8");
            UISystem.Pop(UIType.MapView, true);
        });

        smallBtn = transform.Find("Btn_Guild").GetComponent<Button>();
        EventTriggerListener listener_ = EventTriggerListener.Get(smallBtn.gameObject);
        listener_.onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_5"); };
        smallBtn.onClick.AddListener(GotoGuildSence);

        NDKSporeMgr.Instance.ProfierBeginSample("AwakeWorldMap");
        AwakeWorldMap();
        NDKSporeMgr.Instance.ProfierEndSample();

        NDKSporeMgr.Instance.ProfierBeginSample("AwakeLocalMap");
        AwakeLocalMap();
        NDKSporeMgr.Instance.ProfierEndSample();

        //标题部分
        CoinViewControl cvc = UIUtility.AddCoinView(transform.Find("CoinsPos").transform);

        InitButtons();
        // A "RefreshMapView" event reruns the current panel's refresh through onRefreshMapView.
        MonoEventManager.Subscribe(this.gameObject, "RefreshMapView", "mapview", onRefreshMapView);
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Btn_Guild").GetComponent<Image>(), "map", "back_guild", false);

        LanguagesManager.Instance.OnLoadSprite(transform.Find("Panel2/Button/Image").GetComponent<Image>(), "map", "dt-zi2", false);
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Panel1/Button/Image").GetComponent<Image>(), "map", "dt-zi2", false);

    }

    /// <summary>
    /// A Faction of 0 or below means the player has no guild: the view closes and the guild screen
    /// opens. Otherwise the player is taken into the guild.
    /// </summary>
    private void GotoGuildSence() {
        if (GameGlobal.Data.roleData.Faction <= 0) {
            HintMsgView.Hint(GameGlobal.GetLang("您没有公会,快去选择一个公会加入吧！"));
            UISystem.Pop(UIType.MapView, true);
            UISystem.Push(new GuildContext(), false);
        } else {
            GuildMainPage.IntoGuild();
        }
    }

    public override void PreExit() {
        base.PreExit();
    }

    /// <summary>
    /// StartEx and OnEnter both call SetMapCell. Each call destroys the previous cells first, so
    /// the cells are not duplicated.
    /// </summary>
    public override void StartEx() {
        NDKSporeMgr.Instance.ProfierBeginSample("MapView.StartEx");
        base.StartEx();
        NDKSporeMgr.Instance.ProfierEndSample();

        NDKSporeMgr.Instance.ProfierBeginSample("SetMapCell");
        SetMapCell();
        NDKSporeMgr.Instance.ProfierEndSample();
    }

    public override void OnEnter(BaseContext context) {
        NDKSporeMgr.Instance.ProfierBeginSample("MapView.base.OnEnter");
        base.OnEnter(context);
        NDKSporeMgr.Instance.ProfierEndSample();

        NDKSporeMgr.Instance.ProfierBeginSample("MapView.SetMapCell");
        SetMapCell();
        NDKSporeMgr.Instance.ProfierEndSample();

        _Text_Tittle.text = GameGlobal.GetLang(MainUI_RadarMap.shared.CurMapName);
        // Without MapViewData the panels keep their previous state and nothing is refreshed.
        m_curMapViewData = UItype.Data as MapViewData;
        if (m_curMapViewData == null) return;
        // Assigning Type refreshes the chosen panel before the panel visibility below is updated.
        Type = m_curMapViewData.openType;
        transWorldMap.gameObject.SetActive(type == OpenType.WorldMap);
        transLocalMap.gameObject.SetActive(!(type == OpenType.WorldMap));
    }

    /// <summary>
    /// The button inside the world panel switches to the local map, and the button inside the local
    /// panel switches to the world map.
    /// </summary>
    void InitButtons() {
        btn_localInWorld = transWorldMap.Find("Button").GetComponent<Button>();
        btn_worldInLocal = transLocalMap.Find("Button").GetComponent<Button>();

        btn_localInWorld.onClick.AddListener(OnClickWorldToLocal);
        btn_worldInLocal.onClick.AddListener(OnClickLocalToWorld);
    }

    /// <summary>
    /// Assigns Type first, so the world panel is refreshed before it is shown.
    /// </summary>
    void OnClickLocalToWorld() {
        GlobalMethod.PlayUISound("ui_4");
        Type = OpenType.WorldMap;
        transWorldMap.gameObject.SetActive(true);
        transLocalMap.gameObject.SetActive(false);
    }

    /// <summary>
    /// Assigns Type first, so the local map is rebuilt before its panel becomes visible.
    /// </summary>
    void OnClickWorldToLocal() {
        GlobalMethod.PlayUISound("ui_4");
        Type = OpenType.LocalMap;
        transWorldMap.gameObject.SetActive(false);
        transLocalMap.gameObject.SetActive(true);
    }

    /// <summary>
    /// Forces a refresh of the current panel by reassigning Type, tries again to find the player's
    /// agent, then clears the route so that no stale path is shown until the next Update redraw.
    /// </summary>
    void onRefreshMapView() {
        Type = type;
        if (_agent == null) {
            RoleInfo role_info = WorldSystem.Instance.PlayerSelf;
            if (role_info != null) {
                GameObject play_obj = GameSystem.Instance.GetGameObject(role_info.Id);
                if (play_obj != null) {
                    _agent = play_obj.GetComponent<Agent>();
                }
            }
        }
        ClearRoute();
    }
}

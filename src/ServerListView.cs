/*
 * Shows the server selection screen: a left column of toggles (an entry for servers where the
 * player has roles, a recommended entry, then one per zone) and a right panel listing the servers
 * of the chosen entry. Data comes from ServerListDataManager.serverListData. FindRecommendServer
 * indexes it by sid into all_Servers and recommend_servers, JudageRoleValid drops roles whose sid
 * is not indexed, and InitLeftToggle builds the toggles whose callbacks fill the right panel. That
 * rebuild runs on OnEnter when data exists and on each UpdataServerList event, while Update asks
 * the manager for fresh data at most every 60 seconds between OnEnter and OnExit. Toggles and
 * server buttons are pooled in lists, reused and hidden when surplus.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择服务器的界面
/// </summary>
public class ServerListView : UIFramework.BaseView
{
    #region Property
    /// <summary>
    /// Read on every access, so each use sees whatever data object ServerListDataManager holds at
    /// that moment; edits made through it, such as role removal, change that shared object.
    /// </summary>
    ServerListData serverData
    {
        get
        {
            return ServerListDataManager.serverListData;
        }
    }

    #endregion

    #region Public
    #endregion

    #region Private
    Button btn_close;

    //下拉栏
    Text txt_title;
    Transform tgl_parent;
    ScrollRect scrollRect;

    /// <summary> 下拉栏 </summary>
    List<Transform> tglList = new List<Transform>();

    #region 服务器选择栏

    /// <summary> 已有角色的组容器 </summary>
    ToggleGroup tgl_group, haveRole_group, serverList_group;

    /// <summary> 服务器列表 </summary>
    List<Button> haveRoleTrans = new List<Button>();

    /// <summary> 服务器列表 </summary>
    List<Button> serverListTrans = new List<Button>();

    /// <summary> 相对左侧分组 </summary>
    Transform tgl_prefab;

    /// <summary> 已有角色的预制 </summary>
    GameObject haveRole_prefab;

    /// <summary> 服务器的预制 </summary>
    GameObject serverListItem_prefab;

    //已有角色Transform
    Transform trans_HaveRole;
    //服务器列表Transform
    Transform trans_ServerList;

    //倒三角
    Transform img_arrow;

    /// <summary> 所有服务器 </summary>
    Dictionary<int, serverItem> all_Servers = new Dictionary<int, serverItem>();
    /// <summary> 推荐服务器 </summary>
    Dictionary<int, serverItem> recommend_servers = new Dictionary<int, serverItem>();
    /// <summary>
    /// True between OnEnter and OnExit; Update does nothing while it is false, so no periodic fetch
    /// happens while the view is closed.
    /// </summary>
    bool m_IsRun;

    /// <summary>
    /// 大区刷新时间间隔 60秒
    /// </summary>
    const int DataValidUntil  = 60;

    /// <summary>
    /// 大区最后一次刷新时间
    /// </summary>
    int lastUpdateTime = 0;

    #endregion

    /// <summary>
    /// 左侧列表的Toggle，用于出海新手认证切换
    /// </summary>
    Toggle tgl_Seaout;

    /// <summary>
    /// The two right-side panels; when a toggle turns on, OnTglCallBack shows exactly one of them
    /// and hides the other.
    /// </summary>
    Transform HaveRole;
    Transform ServerListZone;

    #endregion

    #region Unity
    private void Awake()
    {
        btn_close = transform.Find("Bg/TopPanel/Btn_Close").GetComponent<Button>();

        //下拉栏数据
        txt_title = transform.Find("Bg/TopPanel/Title").GetComponent<Text>();

        //下拉栏结构
        tgl_parent = transform.Find("Bg/LeftPanel/Viewport/Content");
        tgl_group = tgl_parent.GetComponent<ToggleGroup>();
        scrollRect = transform.Find("Bg/LeftPanel").GetComponent<ScrollRect>();

        //服务器列表结构
        trans_HaveRole = transform.Find("Bg/RightPanel/HaveRole/Viewport/Content");
        haveRole_group = trans_HaveRole.GetComponent<ToggleGroup>();
        trans_ServerList = transform.Find("Bg/RightPanel/ServerListZone/Viewport/Content");
        serverList_group = trans_ServerList.GetComponent<ToggleGroup>();

        //预制体
        tgl_prefab = transform.Find("Bg/LeftPanel/Viewport/Toggle");

        HaveRole = transform.Find("Bg/RightPanel/HaveRole");
        haveRole_prefab = transform.Find("Bg/RightPanel/HaveRole/BuildingIconBg").gameObject;

        ServerListZone = transform.Find("Bg/RightPanel/ServerListZone");
        serverListItem_prefab = transform.Find("Bg/RightPanel/ServerListZone/ServerListItem").gameObject;

        img_arrow = transform.Find("Bg/LeftPanel/Arrow");
        tgl_Seaout = transform.Find("Bg/LeftPanel/Toggle").GetComponent<Toggle>();

        // Each later UpdataServerList event rebuilds both columns from the current data, so
        // refreshed data reaches an open view without reopening it.
        MonoEventManager.Subscribe(this.gameObject, MonoEventTag.UpdataServerList, "ServerListView", UpdataCurrentServerListView);
        LanguagesManager.Instance.OnLoadSprite(serverListItem_prefab.transform.Find("img_xin").GetComponent<Image>(), "serverlist", "New");
    }

    /// <summary>
    /// 界面UI事件，只绑定一次
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();

        btn_close.onClick.AddListener(() =>        //关闭
        {
            UISystem.Pop(UIFramework.UIType.ServerListView);
        });

        //默认预制状态都隐藏
        HaveRole.gameObject.SetActive(false);
        // Both panels stay hidden until a left toggle turns on and OnTglCallBack shows one.
        ServerListZone.gameObject.SetActive(false);

        //左侧新手认证切换海外入口的Toggle
        tgl_Seaout.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                HintMsgView.Hint(GameGlobal.GetLang("切到海外入口"));
            }
        });
        // The listener only acts on true, so resetting to false here shows no hint.
        tgl_Seaout.isOn = false;
    }

    private void Update()
    {
        if (!m_IsRun)
        {
            return;
        }

        // lastUpdateTime starts at 0 and is kept across OnExit. Example: at 61.5 s since startup
        // the gap 61.5 exceeds 60, lastUpdateTime becomes 61 and a fetch is requested; the next
        // fetch comes once the clock passes 121. Within the first 60 s after startup no fetch
        // starts here.
        float deltaTime = Time.realtimeSinceStartup - lastUpdateTime;
        if (deltaTime > DataValidUntil)
        {
            lastUpdateTime = (int)Time.realtimeSinceStartup;
            ServerListDataManager.Instance.GetServerListData();
        }
    }

    /// <summary>
    /// 界面开始，生命周期
    /// </summary>
    /// <param name="context"></param>
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);

        m_IsRun = true;

        // Without data nothing is built now; the view fills in once the UpdataServerList event
        // fires.
        if (serverData != null)
        {
            UpdataCurrentServerListView();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 界面消失，生命周期
    /// </summary>
    /// <param name="context"></param>
    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);

        // Halts the periodic fetch in Update while the view is hidden.
        m_IsRun = false;
    }
    #endregion

    #region Private

    /// <summary>
    /// 判断玩家携带大区数据在全服大区数据中是否能找到，如果不能则将此大区的角色数据移除
    /// </summary>
    private void JudageRoleValid()
    {
        // 判断区号是否有效（如果没有配置过该区号，则该区号无效）
        if (serverData.role != null && serverData.role.Count > 0)
        {
            // Must run after FindRecommendServer, because validity is judged against all_Servers;
            // if all_Servers is empty, every role is removed.
            int role_count = serverData.role.Count;
            List<role> deletearr = new List<role>();
            for (int i = 0; i < role_count; i++)
            {
                serverItem ss = null;
                all_Servers.TryGetValue(serverData.role[i].sid, out ss);
                if (ss == null)
                {
                    deletearr.Add(serverData.role[i]);
                }
            }
            // Removal is a second pass so the index loop above never walks a list that shrinks
            // under it. It edits serverData.role itself, so removed roles disappear from the
            // shared data as well.
            for (int i = 0; i < deletearr.Count; i++)
            {
                if (serverData.role.Exists(q => q == deletearr[i]))
                {
                    serverData.role.Remove(deletearr[i]);
                }
            }
        }

    }

    /// <summary>
    /// 初始化左侧的toggle列表
    /// </summary>
    public void InitLeftToggle()
    {
        //按区组合好数据，添加到去重数据结构容器中，恢复状态

        bool isGetToggleOn = false;
        // Runs before the role check below, so a player whose roles all pointed at unknown servers
        // gets the layout without the roles entry.
        JudageRoleValid();
        if (serverData.role != null && serverData.role.Count > 0)
        {
            // When no server is known, no toggles are built or hidden; old toggles keep stale
            // listeners and data.
            if (all_Servers.Count > 0)
            {
                //将所有需要的预制生成出来,此处存在不同情况，有角色信息，和没有角色信息
                int len = serverData.zone.Count + 2;   //已有角色的区，和推荐的两个固定区
                // Slot layout with roles: index 0 is the roles entry with null data, which
                // OnTglCallBack reads as "show roles"; index 1 is recommended, and zone k sits at
                // k + 2. With 3 zones, 5 toggles are shown.
                for (int i = 0; i < len; i++)
                {
                    Transform temptran = null;
                    if (i < tglList.Count)      //现在有可用的
                    {
                        temptran = tglList[i];
                    }
                    else  //如果没有，就需要派发
                    {
                        temptran = UIUtility.AddCell(tgl_prefab, tgl_parent);
                        tglList.Add(temptran);
                    }
                    temptran.gameObject.SetActive(true);
                    temptran.Find("Label").GetComponent<Text>().text = i == 0 ? GameGlobal.GetLang("已有角色") : (i == 1 ? GameGlobal.GetLang("推荐") : serverData.zone[i - 2].name);
                    // Data and temptran are declared inside the loop body, so each listener keeps
                    // its own values rather than those of the last iteration.
                    List<serverItem> Data = i == 0 ? null : (i == 1 ? recommend_servers.Values.ToDynList() : serverData.zone[i - 2].server);

                    //解除监听 绑定事件
                    Toggle comp = temptran.GetComponent<Toggle>();
                    // Pooled toggles still carry listeners from an earlier build; clearing them
                    // leaves one listener per toggle, bound to the current data.
                    comp.onValueChanged.RemoveAllListeners();
                    comp.group = tgl_group;
                    comp.onValueChanged.AddListener((bool isOn) =>
                    {
                        OnTglCallBack(isOn, Data, temptran);
                    });
                    // A toggle already on from an earlier build raises no new change event, so its
                    // panel is refreshed directly here with the new data.
                    if (comp.isOn)
                    {
                        OnTglCallBack(true, Data, temptran);
                        isGetToggleOn = true;
                    }
                }

                // Hides pooled toggles beyond the current count, for example after the number of
                // zones drops.
                for (int i = len; i < tglList.Count; i++)
                {
                    tglList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (all_Servers.Count > 0)  //没有玩家数据
            {
                //将所有需要的预制生成出来
                int len = serverData.zone.Count + 1;   //推荐区和各个大区
                // Without roles the roles entry is left out: index 0 is recommended and zone k
                // sits at k + 1.
                for (int i = 0; i < len; i++)
                {
                    Transform temptran = null;
                    if (i < tglList.Count)      //现在有可用的
                    {
                        temptran = tglList[i];
                    }
                    else  //如果没有，就需要派发
                    {
                        temptran = UIUtility.AddCell(tgl_prefab, tgl_parent);
                        tglList.Add(temptran);
                    }
                    temptran.gameObject.SetActive(true);
                    temptran.Find("Label").GetComponent<Text>().text = i == 0 ? GameGlobal.GetLang("推荐") : serverData.zone[i - 1].name;
                    List<serverItem> Data = i == 0 ? recommend_servers.Values.ToDynList() : serverData.zone[i - 1].server;

                    //解除监听 绑定事件
                    Toggle comp = temptran.GetComponent<Toggle>();
                    comp.onValueChanged.RemoveAllListeners();
                    comp.group = tgl_group;
                    comp.onValueChanged.AddListener((bool isOn) =>
                    {
                        OnTglCallBack(isOn, Data, temptran);
                    });
                    if (comp.isOn)
                    {
                        OnTglCallBack(true, Data, temptran);
                        isGetToggleOn = true;
                    }
                }
                for (int i = len; i < tglList.Count; i++)
                {
                    tglList[i].gameObject.SetActive(false);
                }
            }
        }
        // If no toggle was already on, turning on the first one raises Unity's onValueChanged and
        // so fills the right panel; with no toggles at all nothing is selected.
        if (!isGetToggleOn)
        {
            if (tglList != null && tglList.Count > 0)
            {
                tglList[0].GetComponent<Toggle>().isOn = true;
            }
        }

    }

    private void UpdataCurrentServerListView()
    {
        // Order matters: InitLeftToggle and JudageRoleValid depend on all_Servers and
        // recommend_servers being rebuilt first.
        FindRecommendServer();
        //改变左侧列表视图
        InitLeftToggle();
    }

    /// <summary>
    /// 计算服务器列表中推荐服务器有多少个
    /// </summary>
    public void FindRecommendServer()
    {
        //先清空缓存
        all_Servers.Clear();
        recommend_servers.Clear();

        for (int i = 0; i < serverData.zone.Count; i++)
        {
            for (int j = 0; j < serverData.zone[i].server.Count; j++)
            {
                // Dictionary.Add throws on a repeated key, so each sid may appear only once across
                // all zones. Servers with up set to true form the recommended list.
                all_Servers.Add(serverData.zone[i].server[j].sid, serverData.zone[i].server[j]);
                if (serverData.zone[i].server[j].up == true)
                {
                    recommend_servers.Add(serverData.zone[i].server[j].sid, serverData.zone[i].server[j]);
                }
            }
        }
    }

    /// <summary>
    /// 动态生成的Toggle点击回调事件    
    /// </summary>
    /// <param name="isOn">选中状态</param>
    /// <param name="lists">要显示的数据列表</param>
    /// <param name="TglObj">病选中的Toggle</param>
    private void OnTglCallBack(bool isOn, List<serverItem> lists, Transform TglObj)
    {
        //更改文本颜色(选中 RGB：16,52,93  unselect RGB: 187,219,243)
        TglObj.Find("Label").GetComponent<Text>().color = isOn == true ? new Color(16f / 255f, 52f / 255f, 93f / 255f) : new Color(187f / 255f, 219f / 255f, 243f / 255f);

        // Turning a toggle off only recolours its label; the right panel is rebuilt by whichever
        // toggle turns on.
        if (isOn == true)
        {
            // A null list marks the roles entry built by InitLeftToggle.
            if (lists == null)   //显示已有角色
            {
                HaveRole.gameObject.SetActive(true);
                ServerListZone.gameObject.SetActive(false);

                if (serverData.role != null)
                {     //如果缓存数据中有已经拥有角色的信息

                    // One role per sid, the highest-level one; each is matched to its server
                    // through all_Servers.
                    Dictionary<int, role> haveRole = GetShowRoleInfo();
                    List<role> roleInfo = haveRole.Values.ToDynList();

                    for (int i = 0; i < roleInfo.Count; i++)
                    {
                        Button temp = null;
                        if (i < haveRoleTrans.Count)      //现在有可用的
                        {
                            temp = haveRoleTrans[i];
                        }
                        else  //如果没有，就需要派发
                        {
                            temp = UIUtility.AddCell<Button>(serverListItem_prefab, trans_HaveRole);
                            haveRoleTrans.Add(temp);
                        }
                        serverItem Data = null;
                        all_Servers.TryGetValue(roleInfo[i].sid, out Data);
                        // A role whose sid is not in all_Servers gets no text, icon or click
                        // handler set in this pass.
                        if (Data != null)
                        {
                            temp.gameObject.SetActive(true);
                            temp.transform.Find("DayOfWeek").GetComponent<Text>().text = Data.name;

                            //出海添加加载图片的优化
                            spriteLoaderExt.LoadSprite(temp.transform.Find("img_serverState"), "serverlist", SetServerState(Data));

                            temp.transform.Find("img_xin").gameObject.SetActive(Data.isnew);
                            LanguagesManager.Instance.OnLoadSprite(temp.transform.Find("img_xin").GetComponent<Image>(), "serverlist", "New");

                            temp.transform.Find("RoleIcon").gameObject.SetActive(true);
                            GlobalMethod.GetRoleHead(temp.transform.Find("RoleIcon/img_head").gameObject, roleInfo[i].occupation, roleInfo[i].sex);
                            temp.transform.Find("RoleIcon/bg_level/txt_level").GetComponent<Text>().text = roleInfo[i].level.ToString();
                            temp.onClick.RemoveAllListeners();
                            temp.onClick.AddListener(() =>
                            {
                                OnServerBtnCallBack(Data);
                            });
                        }
                    }
                    // Hides role buttons beyond the number of roles shown now.
                    for (int i = roleInfo.Count; i < haveRoleTrans.Count; i++)
                    {
                        haveRoleTrans[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                HaveRole.gameObject.SetActive(false);
                ServerListZone.gameObject.SetActive(true);

                // Grows the pool so every index in lists has a button; the pool never shrinks.
                if (lists.Count > serverListTrans.Count)
                {
                    int tempCount = lists.Count - serverListTrans.Count;
                    for (int i = 0; i < tempCount; i++)
                    {
                        Button temp = UIUtility.AddCell<Button>(serverListItem_prefab, trans_ServerList);
                        serverListTrans.Add(temp);
                    }
                }
                for (int i = 0; i < lists.Count; i++)
                {
                    // Status 2 (maintenance, as OnServerBtnCallBack treats it) servers are hidden
                    // but keep their slot, so buttons stay aligned with list indices.
                    if (lists[i].status == 2)
                    {
                        serverListTrans[i].gameObject.SetActive(false);
                        continue;
                    }
                    else
                    {
                        Button temp = serverListTrans[i];
                        temp.gameObject.SetActive(true);
                        temp.transform.Find("DayOfWeek").GetComponent<Text>().text = lists[i].name;

                        //出海添加加载图片的优化
                        spriteLoaderExt.LoadSprite(temp.transform.Find("img_serverState"), "serverlist", SetServerState(lists[i]));

                        temp.transform.Find("img_xin").gameObject.SetActive(lists[i].isnew);
                        LanguagesManager.Instance.OnLoadSprite(temp.transform.Find("img_xin").GetComponent<Image>(), "serverlist", "New");
                        //说明有角色
                        role serverRole = ServerZoneRoleIcon(lists[i].sid);
                        if (serverRole != null)
                        {
                            temp.transform.Find("RoleIcon").gameObject.SetActive(true);
                            GlobalMethod.GetRoleHead(temp.transform.Find("RoleIcon/img_head").gameObject, serverRole.occupation, serverRole.sex);
                            temp.transform.Find("RoleIcon/bg_level/txt_level").GetComponent<Text>().text = serverRole.level.ToString();
                        }
                        else
                        {
                            temp.transform.Find("RoleIcon").gameObject.SetActive(false);
                        }

                        //可用区临时存储数据
                        serverItem Data = lists[i];
                        // The listener captures Data rather than lists[i], because the for
                        // variable i is shared by all iterations and would hold its final value by
                        // click time.
                        temp.onClick.RemoveAllListeners();
                        temp.onClick.AddListener(() =>
                        {
                            OnServerBtnCallBack(Data);
                        });
                    }
                }
                // Hides buttons left over from a longer list shown earlier.
                for (int i = lists.Count; i < serverListTrans.Count; i++)
                {
                    serverListTrans[i].gameObject.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// 服务器列表提交
    /// </summary>
    /// <param name="Data">服务器数据</param>
    private void OnServerBtnCallBack(serverItem Data)
    {

        //1 表示可登陆，2 表示维护不可用，3 表示即将开启
        //隐藏界面
        if (Data.status == 1)
        {
            // With a login queue open, switching servers asks first; only a dialog result of 2
            // resets the connection, closes the queue view, publishes the new server and
            // reconnects. Statuses other than 1, 2 and 3 do nothing.
            if (QueueLoginView.IsOpen())
            {
                string[] bt = new string[2] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确认") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("更换服务器后，将取消本服的排队，是否确认？"), bt,
                    (i) =>
                    {
                        if (i == 2)
                        {
                            GameNetworkManager.ResetConnection();       //停止现有角色的连接，开启新的角色连接配置
                            QueueLoginView.CloseView();
                            LogicEvnetSystem.Publish(LogicEventType.Eve_MakeSureLoginServer, Data);
                            GameSceneNode.IsLoginGameDir = false;
                            LoginView.ConnectToServer();
                        }
                    });
            }
            else
            {
                LogicEvnetSystem.Publish(LogicEventType.Eve_MakeSureLoginServer, Data);         //点击服务器标签
            }
            // Runs right after the dialog is shown or the event is published, without waiting for
            // the dialog's answer.
            UISystem.Pop(UIFramework.UIType.ServerListView); //关闭面板
        }
        else if (Data.status == 2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该服正在维护中，不可用！"));
        }
        else if (Data.status == 3)
        {
            // Status 3 still publishes the selection. The announcement request is sent only while
            // isClicking is false; it is set to true first, and while it stays true further clicks
            // only show the hint.
            LogicEvnetSystem.Publish(LogicEventType.Eve_MakeSureLoginServer, Data);
            if (ServerListDataManager.Instance.isClicking == false)
            {
                ServerListDataManager.Instance.isClicking = true;
                ServerListDataManager.Instance.GetServerlistStopAnnounce();
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
            }
        }
    }

    /// <summary>
    /// Internal classification that SetServerState turns into a sprite name.
    /// </summary>
    private enum ServerState
    {
        None, BigFull, Busy, Fluent, Maintain,
    }

    /// <summary>
    /// 设置服务器状态
    /// </summary>
    /// <param name="serverData"></param>
    /// <returns></returns>
    public static string SetServerState(serverItem serverData)
    {
        // The returned name picks the img_serverState sprite from the serverlist group. For status
        // 1: online 150 gives Fluent, 200 to 499 gives Busy, 500 or more gives BigFull. Status 3
        // gives Maintain; any other status leaves None and returns an empty string.
        string str = string.Empty;
        ServerState state = ServerState.None;

        int MaxNum = 200;       //拥挤
        int SpaceNum = 500;     //火爆

        if (serverData.status == 1) //1 表示可登陆
        {
            if (serverData.online >= 0 && serverData.online < MaxNum)
            {
                state = ServerState.Fluent;
            }

            else if (serverData.online < SpaceNum)       //=>MaxNum
            {
                state = ServerState.Busy;
            }
            else if (serverData.online >= SpaceNum)
            {
                state = ServerState.BigFull;
            }
        }
        else if (serverData.status == 3)//即将开启
        {
            state = ServerState.Maintain;
        }

        switch (state)
        {
            case ServerState.BigFull:
                str = "BigFull";
                break;
            case ServerState.Busy:
                str = "Busy";
                break;
            case ServerState.Fluent:
                str = "Fluent";
                break;
            case ServerState.Maintain:
                str = "Maintain";
                break;
        }
        return str;
    }
    #endregion
    #region 游戏结构的应用

    /// <summary>
    /// 判断该大区是否有角色，如果有返回具体的角色数据
    /// </summary>
    /// <param name="serverNum"></param>
    /// <returns></returns>
    public role ServerZoneRoleIcon(int serverNum)
    {
        role roleIcon = null;
        // Rebuilds the per-sid role map on every call, once for each listed server. Returns null
        // when there is no role data or no role on serverNum.
        Dictionary<int, role> roleInfo = serverData.role != null ? GetShowRoleInfo() : null;
        if (roleInfo != null)
        {
            if (roleInfo.TryGetValue(serverNum, out roleIcon))
            {
                return roleIcon;
            }
        }
        return roleIcon;
    }
    /// <summary>
    /// 根据sid存储等级最高的一个角色的数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, role> GetShowRoleInfo()
    {
        // Keeps the highest level for each sid; on equal levels the first role seen stays.
        // Example: roles on sid 5 at levels 10 then 30 leave the level-30 one. A null
        // serverData.role would throw, so callers check it first.
        Dictionary<int, role> temp = new Dictionary<int, role>();
        foreach (var item in serverData.role)
        {
            role role = null;
            if (temp.TryGetValue(item.sid, out role))
            {
                if (role.level < item.level)
                    temp[item.sid] = item;
            }
            else
            {
                temp[item.sid] = item;
            }
        }
        return temp;
    }
    #endregion

}

/*
 * Singleton that runs the client-side scripted events for the new-player scene. CheckInit builds
 * events only on the map named by the FreshPlayerSceneID parameter and clears them on any other
 * map. InitMapEvent creates one event per config node; it starts those with a non-negative trigger
 * type and parks the rest until CallNext. Update ticks the active events, then drains the events
 * queued by Remove and fires their end actions. ClearMapEvent drops the active and waiting events,
 * the end actions and both listener sets.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
/// <summary>
/// 客户端自定义触发器，剧，指引对话气泡
/// </summary>
public class ClientEventMgr
{
    private static ClientEventMgr _mgr;
    private List<ClientEvent> _removeList = new List<ClientEvent>();
    private List<ClientEvent> _eventList = new List<ClientEvent>();
    private Dictionary<int, Action> _endEvent = new Dictionary<int, Action>();
    private Dictionary<int, ClientEvent> _waitCallList = new Dictionary<int, ClientEvent>();
    public ClientEventMgr()
    {

    }
    /// <summary>
    /// 单利
    /// </summary>
    public static ClientEventMgr Mgr
    {
        get
        {
            if (_mgr == null)
            {
                _mgr = new ClientEventMgr();
            }
            return _mgr;
        }
    }
    private ClientTriggerFactroy factroy = new ClientTriggerFactroy();

    //检查初始化自定义事件
    public void CheckInit()
    {
        //自定义剧情无效场景
        int freshSceneID = (int)GameGlobal.GetSystemParamIntByName("FreshPlayerSceneID");
        if (GameGlobal.Data.roleData.MapCode != freshSceneID)
        {
            ClearMapEvent();
            return;
        }
        // Any pending event means this map was already set up, so a repeat call does not restart
        // events.
        if (_eventList.Count > 0 || _removeList.Count > 0 || _waitCallList.Count > 0)
        {
            return;
        }
        InitMapEvent();//开始自定义事件
    }

    /// <summary>
    /// 初始化当前场景下所有的客户端事件
    /// </summary>
    public void InitMapEvent()
    {
        // Clearing first means a re-init drops active and waiting events left from an earlier run.
        ClearMapEvent();
        initEvenList();
        for (int i = 0; i < _eventList.Count; i++)
        {
            _eventList[i].Start();
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        if (_eventList.Count > 0)
        {
            for (int i = 0; i < _eventList.Count; i++)
            {
                // Events remove themselves through Remove, which only queues them, so removal does
                // not change this list mid-loop. CallNext can add to the list, and because the
                // loop re-reads Count, an event chained here is updated in the same pass.
                _eventList[i].Update();
            }
        }
        if (_removeList.Count > 0)
        {
            // There is no increment: each pass removes the item at index 0, so the loop ends when
            // the queue is empty.
            for (int i = 0; i < _removeList.Count; )
            {
                ClientEvent ce = _removeList[i];
                checkEndEvent(ce);
                _eventList.Remove(ce);
                _removeList.Remove(ce);
            }
        }
    }

    /// <summary>
    /// 清除当前地图的剧情
    /// </summary>
    public void ClearMapEvent()
    {
        _endEvent.Clear();
        _eventList.Clear();
        _waitCallList.Clear();

        removeClientEvent = null;
        startClientEvent = null;
    }

    /// <summary>
    /// 触发剧情，新手战斗介绍
    /// </summary>
    public void CheckForNewBeeFight(ClientTriggerEventNode data)
    {
        //进入下一个新手战斗
        if (data.NewBeeFightId > 0)
        {
            NewBeeFightMgr.Mgr.Monsters.CreateMonsters();
        }
    }

    /// <summary>
    /// 手动执行剧情，必需要方法
    /// </summary>
    /// <param name="id"></param>
    public void CallNext(int id)
    {
        ClientEvent ce = null;
        // An unknown ID, or one already called, is ignored. Otherwise CallWait runs the event's
        // trigger-enter step at once, and the event then joins the active list.
        if (_waitCallList.TryGetValue(id, out ce))
        {
            ce.CallWait();
            _eventList.Add(ce);
            _waitCallList.Remove(id);
        }
    }

    /// <summary>
    /// 移除剧情
    /// </summary>
    /// <param name="ce"></param>
    public void Remove(ClientEvent ce)
    {
        // Duplicate calls are ignored. Removal listeners get the event ID right away, while the
        // actual removal waits for the next Update.
        if (!_removeList.Contains(ce))
        {
            checkRemoveLishter(ce.data.ID);
            _removeList.Add(ce);
        }
    }
    /// <summary>
    /// 仅初始化触发事件
    /// </summary>
    private void initEvenList()
    {
        int mapID = GameGlobal.Data.roleData.MapCode;
        if (NewBeeFightMgr.Mgr.PreEnter)
        {
            // While NewBeeFightMgr reports PreEnter, nodes are read for map ID 10000 instead of
            // the role's map code.
            mapID = 10000;
        }
        List<ClientTriggerEventNode> clientTriggerEvents = DataTableManager.Get<ConfigClientTriggerEvent>().GetNodesByMapId(mapID);
        if (clientTriggerEvents.Count > 0)
        {
            for (int i = 0; i < clientTriggerEvents.Count; i++)
            {
                ClientTriggerEventNode node = clientTriggerEvents[i];
                ClientEvent ce = factroy.CreatEvent(node);
                // A negative trigger type marks a node that waits for CallNext with its ID. A
                // repeated node ID overwrites the earlier waiting entry.
                if (node.TriggerTypeInt >= 0)
                {
                    _eventList.Add(ce);
                }
                else
                {
                    _waitCallList[node.ID] = ce;
                }
            }
        }
    }

    /// <summary>
    /// 增加结束事件
    /// </summary>
    /// <param name="triggerId"></param>
    /// <param name="action"></param>
    public void AddEndEvent(int triggerId, Action action)
    {
        // Unknown trigger IDs and null actions are ignored. Repeated calls for one ID combine into
        // a single multicast delegate.
        if (!DataTableManager.Get<ConfigClientTriggerEvent>().CheckTriggerId(triggerId))
        {
            return;
        }
        if (action == null) return;

        if (_endEvent.ContainsKey(triggerId))
        {
            _endEvent[triggerId] += action;
        }
        else
        {
            _endEvent[triggerId] = action;
        }
    }

    /// <summary>
    /// 检测结束事件
    /// </summary>
    /// <param name="ce"></param>
    private void checkEndEvent(ClientEvent ce)
    {
        if (_endEvent.ContainsKey(ce.data.ID))
        {
            Action action = _endEvent[ce.data.ID];
            if (action != null)
            {
                // The entry is deleted after it runs, so each end action fires at most once.
                action();
                _endEvent.Remove(ce.data.ID);
            }
        }
    }

    /// <summary>
    /// 删除剧情回掉
    /// </summary>
    Action<int> removeClientEvent = null;

    /// <summary>
    /// 增加删除监听
    /// </summary>
    /// <param name="action"></param>
    public void AddRemoveLister(Action<int> action)
    {
        removeClientEvent += action;
    }

    /// <summary>
    /// 触发客户剧情删除
    /// </summary>
    /// <param name="clientId"></param>
    private void checkRemoveLishter(int clientId)
    {
        if (removeClientEvent != null)
        {
            removeClientEvent(clientId);
        }
    }

    /// <summary>
    /// 开始时回掉
    /// </summary>
    Action<int> startClientEvent = null;

    /// <summary>
    /// Begin listeners build up until ClearMapEvent. Each CheckBeginListener call passes the
    /// triggering event's ID to all of them.
    /// </summary>
    public void AddBeginListener(Action<int> action)
    {
        if (startClientEvent == null)
        {
            startClientEvent = action;
        }
        else
        {
            startClientEvent += action;
        }
    }

    public void CheckBeginListener(int clientId)
    {
        if (startClientEvent != null)
        {
            startClientEvent(clientId);
        }
    }
}

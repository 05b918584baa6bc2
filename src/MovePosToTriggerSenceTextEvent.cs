/*
 * Turns a configured scene-text node into a trigger area whose behaviour depends on its
 * TriggerType. InitTextCollision must run first: it stores the node, subscribes to task or
 * performance events by type, loads the node's own effect, and shows the stored world effect again
 * for finished permanent task triggers. Update polls the role's distance every third frame and, on
 * each entry, setTriggerInfo sends control to a per-type handler. For types 1 to 3 the first entry
 * only starts an asynchronous load; the load callback stores LoadObj and calls setTriggerInfo
 * again, so the enter logic runs on that second pass. Exits come from the physics OnTriggerExit,
 * while OnDestroy releases LoadObj and the last requested bundle path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Client;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Config;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using JalraNia.TeldeRiaEngine;
using TeldeRiaUtils = JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Common.EvnetSystem;

public class MovePosToTriggerSenceTextEvent : MonoBehaviour
{
    /// <summary>
    /// Config node set by InitTextCollision; every handler reads it, so it must be assigned before
    /// the trigger is entered.
    /// </summary>
    [HideInInspector]
    public SenceTextObj currentNode = null;
    /// <summary>
    /// Loaded effect or model; while it is null the refreshType handlers start a load instead of
    /// running their enter logic.
    /// </summary>
    private GameObject LoadObj;
    private GameObject selfObj;
    /// <summary>
    /// Set on entry and by OnTriggerStay; GetNewTask and TaskComplete ignore events until it is
    /// true.
    /// </summary>
    private bool isTrigger = false;
    /// <summary>
    /// Entry and exit counts, checked only when the node's IsTriggerOnce is 1, so that only the
    /// first entry and the first exit are handled.
    /// </summary>
    private int m_triggerEnterCount;
    private int m_triggerExitCount;
    private NetAudioSrc netAudioSrc;
    private GameObject Leader;
    /// <summary>
    /// Holds the task node ID, or -1 once that ID is found among the role's finished scene
    /// triggers.
    /// </summary>
    private int currentTaskOnlyId = -1;
    private TaskTriggerSenceTextNode TaskTriggerNode = null;
    /// <summary>
    /// True after a task trigger applied slow-down, so TaskTriggerTextExit restores speed only for
    /// a slow-down this trigger caused.
    /// </summary>
    private bool CurrentTaskTrigger = false;
    private Animator grassAni;
    /// <summary>
    /// Last asset path requested; each load overwrites it, so OnDestroy can remove only the latest
    /// request.
    /// </summary>
    private string ABPacth;
    private BoxCollider boxcollider;
    /// <summary>
    /// Edge flag so entry logic fires once per approach rather than on every poll while inside.
    /// </summary>
    private bool isEnter = false;
    private int counter;
    private KunFishToFlyEvent kunFishToFlyEvent;
    /// <summary>
    /// Types 2 and 3 need event subscriptions because their effects react to task progress and to
    /// performance-level changes.
    /// </summary>
    public void InitTextCollision(SenceTextObj gameobj)
    {
        currentNode = gameobj;
        if (currentNode.TriggerType == 2)
        {
            MonoEventManager.Subscribe<int>(this.gameObject, "EVE_GetNew_TASK", "EVE_GROUP_TASK", GetNewTask);
            MonoEventManager.Subscribe<int>(this.gameObject, "EVE_COMPLETE_TASK", "EVE_GROUP_TASK", TaskComplete);
        }
        if (currentNode.TriggerType == 3)
            MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ChangePerformance, OnChangePerformace);
        loadTriggerSelfEffect();
        showTaskStoneWorld();
    }
    private void showTaskStoneWorld()
    {
        // Only permanent (Forver == 1) task triggers already recorded in FinishSceneTigger show
        // their effect at init, so a finished trigger stays visible when the scene is set up
        // again.
        if (currentNode.TriggerType == 2 && currentNode.Forver == 1)
        {
            if (GameGlobal.Data.roleData.FinishSceneTigger != null && GameGlobal.Data.roleData.FinishSceneTigger.Count > 0)
            {
                if (GameGlobal.Data.roleData.FinishSceneTigger.Contains(currentNode.ID))
                {
                    if (LoadObj != null)
                    {
                        if (string.IsNullOrEmpty(currentNode.FilmPath) && !string.IsNullOrEmpty(currentNode.PathEffect))
                        {
                            // Disabling and re-enabling restarts anything that starts on enable,
                            // so the effect plays from its beginning.
                            LoadObj.SetActive(false);
                            LoadObj.SetActive(true);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(currentNode.PathEffect))
                        {
                            GameUtility.GetEmptyLoader("changjing_word", currentNode.PathEffect, false, false, null, null, -1, new AssetbundleLoaderComplete(stoneWorldeffectLoadDone));
                            ABPacth = currentNode.PathEffect;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unlike effectLoadDone, this leaves the effect active and does not call setTriggerInfo,
    /// because the trigger is already finished.
    /// </summary>
    private void stoneWorldeffectLoadDone(ABLoaderData ab, GameObject go)
    {
        go.transform.SetParent(this.transform, false);
        go.name = "changjing_word";
        // Parenting with worldPositionStays false and then setting the world position places the
        // effect at EffectPoint, regardless of where this trigger sits.
        go.transform.position = currentNode.EffectPoint;
        go.transform.localScale = Vector3.one;
        go.transform.rotation = Quaternion.Euler(currentNode.Quation);
        go.gameObject.SetActive(false);
        go.gameObject.SetActive(true);
        LoadObj = go;
    }
    private void Update()
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        if (boxcollider == null)
        {
            // Cached lazily; the distance test below relies on a BoxCollider on this same object.
            boxcollider = GetComponent<BoxCollider>();
        }
        counter++;
        // Polls only on frames where counter is a multiple of 3.
        if (counter % 3 == 0)
        {
            // Horizontal distance in the XZ plane; the role's PosX and PosY are stored in
            // thousandths and PosY maps to world z. Example: PosX 12500 and PosY 3000 give the
            // point (12.5, 3.0).
            float distance = Vector2.Distance(Vector2.right * transform.position.x + Vector2.up * transform.position.z, Vector2.right * GameGlobal.Data.roleData.PosX/1000f + Vector2.up * GameGlobal.Data.roleData.PosY/1000f);
            // Inside when closer than half the scaled box width on x or on z, which is a circle
            // with the larger half-extent. Example: size.x 4 and scale.x 2 give 4, while size.z 2
            // and scale.z 1 give 1, so any point within 4 units counts.
            if (distance < boxcollider.size.x * transform.localScale.x / 2 || distance < boxcollider.size.z * transform.localScale.z / 2)
            {
                if (!isEnter)
                {
                    // These early returns skip setting isEnter, so the same checks simply repeat
                    // on later polls.
                    if (currentNode == null)
                        return;
                    if (currentNode.IsTriggerOnce == 1 && m_triggerEnterCount >= 1)
                        return;
                    Leader = WorldSystem.Instance.PlayerSelf.GameObj;
                    isTrigger = true;
                    m_triggerEnterCount++;
                    setTriggerInfo();
                }
                isEnter = true;
            }
            else
                isEnter = false;
        }
    }
    /// <summary>
    /// Called from Update on entry and again from the load callbacks; types outside 1 to 6 do
    /// nothing.
    /// </summary>
    private void setTriggerInfo()
    {
        switch (currentNode.TriggerType)
        {
            case 1:
                refreshType1();
                break;
            case 2:
                refreshType2();
                break;
            case 3:
                refreshType3();
                break;
            case 4:
                refreshType4();
                break;
            case 5:
                refreshType5();
                break;
            case 6:
                refreshType6();
                break;
        }
    }
    /// <summary>
    /// The first entry loads PathEffect, and effectLoadDone calls back here with LoadObj set, which
    /// reaches SenceTextTriggerEnter. Later entries go straight there.
    /// </summary>
    private void refreshType1()
    {
        if (LoadObj != null)
            SenceTextTriggerEnter();
        else
        {
            if (!string.IsNullOrEmpty(currentNode.PathEffect))
            {
                GameUtility.GetEmptyLoader("changjing_word", currentNode.PathEffect, false, false, null, null, -1, new AssetbundleLoaderComplete(effectLoadDone));
                ABPacth = currentNode.PathEffect;
            }
        }
    }
    /// <summary>
    /// Same two-pass load as type 1, but the enter logic is the task check in TaskTriggerTextEnter.
    /// </summary>
    private void refreshType2()
    {
        if (LoadObj != null)
            TaskTriggerTextEnter();
        else
        {
            if (!string.IsNullOrEmpty(currentNode.PathEffect))
            {
                GameUtility.GetEmptyLoader("changjing_word", currentNode.PathEffect, false, false, null, null, -1, new AssetbundleLoaderComplete(effectLoadDone));
                ABPacth = currentNode.PathEffect;
            }
        }
    }
    /// <summary>
    /// PathEffect only has to be non-empty; the bundle actually loaded is the fixed model path, and
    /// LoadModelCompete then leads to KunTriggerEnter.
    /// </summary>
    private void refreshType3()
    {
        if (LoadObj != null)
            KunTriggerEnter();
        else
        {
            if (!string.IsNullOrEmpty(currentNode.PathEffect))
            {
                ABPacth = "gamemodels/sceneobj/Monster_kun@run.unity3d";
                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(ABPacth, LoadModelCompete);
            }
        }
    }
    /// <summary>
    /// Converts this trigger's position and the target point to thousandths, truncated by the int
    /// cast, and asks DramaCopyManager to move the role. Example: x 12.3456 becomes 12345.
    /// </summary>
    private void refreshType4()
    {
        int x = (int)(transform.position.x * 1000);
        int z = (int)(transform.position.z * 1000);
        string tarx = ((int)(currentNode.TargetPoint.x * 1000)).ToString();
        string tarz = ((int)(currentNode.TargetPoint.z * 1000)).ToString();
        DramaCopyManager.Share.SpriteMovePos(GameGlobal.Data.RoleID, x, z, tarx, tarz);
    }
    /// <summary>
    /// Starts the fish drama for the first task in the role's list whose DoingTaskID is one of the
    /// first three values of the "FlyFishTask" system parameter, but only while that task is in the
    /// Doing state.
    /// </summary>
    private void refreshType5()
    {
        TaskTriggerSenceTextNode node = null;
        DataTableManager.Get<ConfigSenceText>().SenceTextDict.TryGetValue(currentNode.TaskOnlyID, out node);
        if (node == null)
            return;

        int taskid = node.TaskID;

        if (!GameGlobal.IsRoleExist())
            return;

        // Strictly greater, so a role whose completed main task equals this ID still proceeds.
        if (GameGlobal.Data.roleData.CompletedMainTaskID > taskid)
            return;


        if (GameGlobal.Data.roleData.TaskDataList != null && GameGlobal.Data.roleData.TaskDataList.Count > 0)
        {
            int[] fishTaskIds = GameGlobal.GetSystemParamIntArrayByName("FlyFishTask");
            List<TaskData> taskData = GameGlobal.Data.roleData.TaskDataList;

            for (int i = 0; i < taskData.Count; ++i)
            {
                TaskData data = taskData[i];
                if (data.DoingTaskID == fishTaskIds[0] || data.DoingTaskID == fishTaskIds[1] || data.DoingTaskID == fishTaskIds[2])
                {
                    TaskNode node1 = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(data.DoingTaskID);
                    TaskState state = TaskManager.GetTaskState(node1);
                    if (state == TaskState.Doing)
                    {
                        GameGlobal.Data.selectTargetTask = node1;

                        string tarx1 = ((int)(currentNode.TargetPoint.x * 1000)).ToString();
                        string tarz1 = ((int)(currentNode.TargetPoint.z * 1000)).ToString();

                        DramaCopyManager.Share.GoToFishDrama(node1, tarx1, tarz1);
                    }

                    // The break sits outside the state check, so the first matching task ends the
                    // search even when it is not being done.
                    break;
                }
            }
        }
    }

    private void refreshType6()
    {
    }
    private void freshType6Exit()
    {
    }
    /// <summary>
    /// Hides the new effect and then runs setTriggerInfo again. With LoadObj now set, the handler
    /// reaches its enter branch, which may show the effect again or leave it hidden while a task
    /// condition waits.
    /// </summary>
    private void effectLoadDone(ABLoaderData ab, GameObject go)
    {
        LoadObj = go;
        go.transform.SetParent(this.transform, false);
        go.name = "changjing_word";
        go.transform.position = currentNode.EffectPoint;
        go.transform.localScale = Vector3.one;
        go.transform.rotation = Quaternion.Euler(currentNode.Quation);
        go.gameObject.SetActive(false);
        setTriggerInfo();
    }
    /// <summary>
    /// Effect kept on the trigger itself, separate from LoadObj; the object comes from the shared
    /// "CommonObjPool" keyed by the request path.
    /// </summary>
    private void loadTriggerSelfEffect()
    {
        if (!string.IsNullOrEmpty(currentNode.TriggerEffect))
        {
            ABPacth = currentNode.TriggerEffect;
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack(currentNode.TriggerEffect, LoadTriggerSelfEffect);
        }
    }
    private void LoadTriggerSelfEffect(NKAssetBundleLoadRequest req)
    {
        GameObject go = req.m_loadObj as GameObject;
        if (null == go)
        {
            return;
        }
        ABPacth = req.m_path;
        NKPoolObject col = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", req.m_path, req.m_loadObj as GameObject, -1);
        selfObj = col.m_object;
        selfObj.transform.SetParent(this.transform, false);
        selfObj.transform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Replays the effect by toggling it; with SubSpeed 1 the role is also slowed until exit.
    /// </summary>
    private void SenceTextTriggerEnter()
    {
        LoadObj.gameObject.SetActive(false);
        LoadObj.gameObject.SetActive(true);
        if (currentNode.SubSpeed == 1)
        {
            SetSubSpeedState();
        }
    }
    private void SenceTextTriggerExit()
    {
        if (currentNode.SubSpeed == 1)
        {
            SetAddSpeedState();
        }
    }
    /// <summary>
    /// The model is instantiated as a root object rather than a child of this trigger, scaled 4x,
    /// rotated -158 degrees about Y, and its children are moved to the "KunFish" layer.
    /// setTriggerInfo then runs KunTriggerEnter.
    /// </summary>
    private void LoadModelCompete(NKAssetBundleLoadRequest req)
    {
        GameObject go = req.m_loadObj as GameObject;
        if (null == go)
        {
            return;
        }
        LoadObj = GameObject.Instantiate(go);
        LoadObj.name = "Kun";
        LoadObj.transform.localScale = new Vector3(4f, 4f, 4f);
        LoadObj.transform.rotation = Quaternion.Euler(new Vector3(0, -158, 0));
        LoadObj.SetActive(true);
        LoadObj.name = "Kun";
        GameUtility.ReplaceLayerInChildren(LoadObj, LayerMask.NameToLayer("KunFish"));
        setTriggerInfo();
    }
    /// <summary>
    /// Types 3, 4 and 5 need no exit work.
    /// </summary>
    private void TriggerbyTriggerTypeExit()
    {
        switch (currentNode.TriggerType)
        {
            case 1:
                SenceTextTriggerExit();
                break;
            case 2:
                TaskTriggerTextExit();
                break;
            case 3:
                break;
            case 6:
                freshType6Exit();
                break;
        }
    }
    /// <summary>
    /// Any collider staying inside sets isTrigger, not only the role.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        isTrigger = true;
    }
    void OnTriggerExit(Collider other)
    {
        // Exits count only for the collider named "Leader".
        if (other.name == "Leader")
        {
            if (currentNode.IsTriggerOnce == 1 && m_triggerExitCount >= 1)
                return;
            m_triggerExitCount++;
            TriggerbyTriggerTypeExit();
        }
    }
    /// <summary>
    /// Zero start delay and tenfold simulation speed make the particles reach their final look
    /// almost at once; used after the drama ends.
    /// </summary>
    private void setParticleSystemAtFinal()
    {
        if (LoadObj != null)
        {
            var particles = LoadObj.GetComponentsInChildren<ParticleSystem>();
            if (particles != null && particles.Length > 0)
            {
                for (int i = 0; i < particles.Length; i++)
                {
                    var particle = particles[i];
                    var main = particle.main;
                    main.startDelay = 0;
                    main.simulationSpeed = 10;
                }
            }
        }
    }
#region TaskTrigger
    /// <summary>
    /// Stores TaskTriggerNode, which GetNewTask and TaskComplete need. If the node's ID is already
    /// finished, nothing happens. Condition 2 checks the task state now, while conditions 1 and 3
    /// wait for the task events.
    /// </summary>
    private void TaskTriggerTextEnter()
    {
        if (DataTableManager.Get<ConfigSenceText>().SenceTextDict.ContainsKey(currentNode.TaskOnlyID))
        {
            TaskTriggerNode = DataTableManager.Get<ConfigSenceText>().SenceTextDict[currentNode.TaskOnlyID];
            currentTaskOnlyId = TaskTriggerNode.ID;

            if (GameGlobal.Data.roleData.FinishSceneTigger != null && GameGlobal.Data.roleData.FinishSceneTigger.Count > 0)
            {
                for (int i = 0; i < GameGlobal.Data.roleData.FinishSceneTigger.Count; i++)
                {
                    if (currentTaskOnlyId == GameGlobal.Data.roleData.FinishSceneTigger[i])
                    {
                        currentTaskOnlyId = -1;
                        return;
                    }
                }
            }

            if (TaskTriggerNode.Condition == 2)
            {
                HaveTaskDoing();
            }
        }
    }
    /// <summary>
    /// Restores speed only for a trigger that is already finished and that applied slow-down
    /// itself; clearing CurrentTaskTrigger keeps a repeated ID from restoring twice.
    /// </summary>
    private void TaskTriggerTextExit()
    {
        if (DataTableManager.Get<ConfigSenceText>().SenceTextDict.ContainsKey(currentNode.TaskOnlyID))
        {
            TaskTriggerNode = DataTableManager.Get<ConfigSenceText>().SenceTextDict[currentNode.TaskOnlyID];
            currentTaskOnlyId = TaskTriggerNode.ID;
            if (GameGlobal.Data.roleData.FinishSceneTigger != null &&
                GameGlobal.Data.roleData.FinishSceneTigger.Count > 0)
            {
                for (int i = 0; i < GameGlobal.Data.roleData.FinishSceneTigger.Count; i++)
                {
                    if (currentTaskOnlyId == GameGlobal.Data.roleData.FinishSceneTigger[i])
                    {
                        currentTaskOnlyId = -1;
                        if (currentNode.SubSpeed == 1 && CurrentTaskTrigger == true)
                        {
                            CurrentTaskTrigger = false;
                            SetAddSpeedState();
                        }
                    }

                }
            }

        }
    }
    /// <summary>
    /// Condition 1 fires when the trigger's task is received. It replays the effect, saves the
    /// trigger ID on the server, adds it to the local finished list and, with SubSpeed 1, applies
    /// slow-down.
    /// </summary>
    private void GetNewTask(int TaskId)
    {
        if (!isTrigger || TaskTriggerNode == null || TaskTriggerNode.TaskID != TaskId || LoadObj == null)
            return;
        if (TaskTriggerNode.TaskID == TaskId && TaskTriggerNode.Condition == 1)
        {
            LoadObj.SetActive(false);
            LoadObj.SetActive(true);
            GameNetworkManager.Request_SaveTriggerTaskId(TaskTriggerNode.ID);

            // The finished list is created on first use.
            if (GameGlobal.Data.roleData.FinishSceneTigger == null)
            {
                GameGlobal.Data.roleData.FinishSceneTigger = new List<int>();
            }
            GameGlobal.Data.roleData.FinishSceneTigger.Add(TaskTriggerNode.ID);

            if (currentNode.SubSpeed == 1)
            {
                CurrentTaskTrigger = true;
                SetSubSpeedState();
                GameNetworkManager.Request_SetSenceSlowDown(1);
            }
        }
    }
    /// <summary>
    /// Condition 3 counterpart of GetNewTask, fired when the trigger's task completes.
    /// </summary>
    public void TaskComplete(int TaskId)
    {
        if (!isTrigger || TaskTriggerNode == null || TaskTriggerNode.TaskID != TaskId || LoadObj == null)
            return;
        if (TaskTriggerNode.TaskID == TaskId && TaskTriggerNode.Condition == 3)
        {
            LoadObj.SetActive(false);
            LoadObj.SetActive(true);
            GameNetworkManager.Request_SaveTriggerTaskId(TaskTriggerNode.ID);
            if (GameGlobal.Data.roleData.FinishSceneTigger == null)
            {
                GameGlobal.Data.roleData.FinishSceneTigger = new List<int>();
            }
            GameGlobal.Data.roleData.FinishSceneTigger.Add(TaskTriggerNode.ID);
            if (currentNode.SubSpeed == 1)
            {
                CurrentTaskTrigger = true;
                SetSubSpeedState();
            }
        }
    }
    /// <summary>
    /// Condition 2 path: acts only if the task data exists and its state is Complete. Without a
    /// film path the effect is replayed. SubSpeed 1 slows the role, and SubSpeed 2 stops auto
    /// pathing and, when both film and effect paths are set, schedules the drama once after 0.5
    /// seconds.
    /// </summary>
    public void HaveTaskDoing()
    {
        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TaskTriggerNode.TaskID);
        TaskData data = TaskManager.GetTaskData((TaskClasses)node.TaskClass, TaskTriggerNode.TaskID);
        TaskState state = TaskManager.GetTaskState(node);
        if (data != null && state == TaskState.Complete)
        {
            if (string.IsNullOrEmpty(currentNode.FilmPath) && !string.IsNullOrEmpty(currentNode.PathEffect))
            {
                // LoadObj is set here because this runs from the enter branch, which is reached
                // only after the load.
                LoadObj.SetActive(false);
                LoadObj.SetActive(true);
            }
            GameNetworkManager.Request_SaveTriggerTaskId(TaskTriggerNode.ID);
            if (GameGlobal.Data.roleData.FinishSceneTigger == null)
            {
                GameGlobal.Data.roleData.FinishSceneTigger = new List<int>();
            }
            GameGlobal.Data.roleData.FinishSceneTigger.Add(TaskTriggerNode.ID);
            switch (currentNode.SubSpeed)
            {
                case 1:
                    CurrentTaskTrigger = true;
                    SetSubSpeedState();
                    GameNetworkManager.Request_SetSenceSlowDown(1);
                    break;
                case 2:
                    WorldSystem.Instance.StopAutoFindRoad(true);
                    if (!string.IsNullOrEmpty(currentNode.FilmPath) && !string.IsNullOrEmpty(currentNode.PathEffect))
                    {
                        NKTimer timer2 = new NKTimer("DelayEnterDramaManager214");
                        timer2.Interval = TimeSpan.FromSeconds(0.5);
                        timer2.Times = 1;
                        timer2.Tick = new DispatcherTimerEventHandler(DelayEnterDramaManager214);
                        timer2.Start();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the follow-NPC state machine to EndPostion, plays the "jingtou214" drama with
    /// Player_jinttou214_callback, and resumes automatic pathing.
    /// </summary>
    private void DelayEnterDramaManager214(object sender, EventArgs args)
    {
        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TaskTriggerNode.TaskID);

        int npcId = TaskManager.shared.npcFollowTaskNpcId;

        AIFollowNPCStateMachine npcSM = AIFollowNPCStateMachineMgr.Instance.GetNpcFollowStateMachine(npcId + 1610612736);
        npcSM.ChangeState(AIState.EndPostion);

        DramaManager.Share.StartPlay(new ClientDrama(), false, DramaManager.Share.dramaCamera, "jingtou214", null, Player_jinttou214_callback);
        TaskManager.AutoFindRoad();

    }

    /// <summary>
    /// After the drama, restarts the map music unless music is turned off, then shows the effect
    /// and jumps its particles to their final state. Task 1050 opens the NPC dialog for DestNPC;
    /// any other task resumes automatic pathing.
    /// </summary>
    void Player_jinttou214_callback(EventArgs a)
    {
        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TaskTriggerNode.TaskID);
        if (!GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            //background music
            GameGlobal.BackgroundAudio43D.PlayAudio(GameGlobal.GetMapMusicFileByCode(GameGlobal.Data.roleData.MapCode, false));
        }

        LoadObj.SetActive(true);
        setParticleSystemAtFinal();

        if (node.ID == 1050)
        {
            UISystem.SwitchRoot(false, true);
            UISystem.Push(new NPCDialogViewContext(node.DestNPC));
        }
        else
        {
            TaskManager.AutoFindRoad();
        }
    }

    /// <summary>
    /// Dismounts the role and sends slow-down flag 1; SetAddSpeedState undoes this with flag 0.
    /// </summary>
    private void SetSubSpeedState()
    {
        HouseView.DownHorse(false);
        GameNetworkManager.Request_SetSenceSlowDown(1);

    }
    /// <summary>
    /// Maps values 0 to 3 to prefixes; any other value gives an empty string.
    /// </summary>
    private string GetOccupationName(int oc)
    {
        switch (oc)
        {
            case 0:
                return "ZS_";
            case 1:
                return "FS_";
            case 2:
                return "GS_";
            case 3:
                return "ZL_";
        }
        return string.Empty;

    }
    /// <summary>
    /// Resets the player's movement state, shows the "weapon" child again if present, and clears
    /// the slow-down flag.
    /// </summary>
    private void SetAddSpeedState()
    {
        WorldSystem.Instance.PlayerSelf.MovementStateInfo.Reset();

        Transform weaponTrans = WorldSystem.Instance.PlayerSelf.GameObj.transform.Find("weapon");

        if (weaponTrans != null)
        {
            weaponTrans.gameObject.SetActive(true);
        }
        GameNetworkManager.Request_SetSenceSlowDown(0);
    }

    /// <summary>
    /// t[0] must be a PerformanceTypes value: high and medium levels show LoadObj, the low level
    /// hides it, and any other value changes nothing.
    /// </summary>
    private void OnChangePerformace(LogicEventType e, params object[] t)
    {
        TeldeRiaUtils.PerformanceTypes m_type = (TeldeRiaUtils.PerformanceTypes)t[0];
        switch (m_type)
        {
            case TeldeRiaUtils.PerformanceTypes.HiUsage:
                if (LoadObj != null)
                    LoadObj.gameObject.SetActive(true);
                break;
            case TeldeRiaUtils.PerformanceTypes.ZhongUsage:
                if (LoadObj != null)
                    LoadObj.gameObject.SetActive(true);
                break;
            case TeldeRiaUtils.PerformanceTypes.LowUsage:
                if (LoadObj != null)
                    LoadObj.gameObject.SetActive(false);
                break;
        }
    }

    void KunShowByPerformanceType(bool isShow)
    {
        if (LoadObj != null)
            LoadObj.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Matches visibility to the current performance level, puts the model at a fixed world
    /// position, and makes sure a KunFishToFlyEvent component exists before initialising it on
    /// every entry.
    /// </summary>
    void KunTriggerEnter()
    {
        if (TeldeRiaUtils.NKPerformanceControl.PerformanceType == TeldeRiaUtils.PerformanceTypes.LowUsage)
        {
            LoadObj.gameObject.SetActive(false);
        }
        else
        {
            LoadObj.gameObject.SetActive(true);
        }
        LoadObj.transform.position = new Vector3(38.7f, 80.0f, 154.3f);
        kunFishToFlyEvent = LoadObj.GetComponent<KunFishToFlyEvent>();

        if (kunFishToFlyEvent == null)
        {
            kunFishToFlyEvent = LoadObj.AddComponent<KunFishToFlyEvent>();
        }

        kunFishToFlyEvent.InitKunfishData(true);
    }
#endregion
    /// <summary>
    /// Bundle paths containing "chuansongmen_01.unity3d" keep their load request; any other
    /// recorded path has its request removed.
    /// </summary>
    void OnDestroy()
    {
        if (LoadObj != null)
        {
            Destroy(LoadObj);
        }
        if (!string.IsNullOrEmpty(ABPacth))
        {
            if (!ABPacth.Contains("chuansongmen_01.unity3d"))
            {
                NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABPacth);
            }
        }
    }
}

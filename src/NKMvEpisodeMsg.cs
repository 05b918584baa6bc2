/*
 * Manages two kinds of scripted animation through one lazily created shared instance. Episode
 * prefabs are loaded from Resources into a cache by Init, are all instantiated by OnPlay or
 * TryPlay, and are unloaded by Destroy; Init does nothing unless HaveEpisode was set true first.
 * The main-map CG is preloaded by CheckMainMapCG when the role is a few tasks before the
 * configured target task and on its map. PlayMainMapCG plays it once that exact task is completed,
 * loading it first if needed, and endCg releases it afterwards. Both CG coroutines run on
 * MainGame.currentMainGame.
 */
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

//历史剧情
public class NKMvEpisodeMsg
{
    #region data

    private static NKMvEpisodeMsg _instance;

    private GameObject cgAsset;

    private GameObject objMap01CG;

    private static GameObject root = null;
    private readonly string _rootName = "NKMvEpisodeRoot";
    private readonly string _assetName = "Prefabs/Episode-";
    /// <summary>
    /// -1 means the value has not been read yet; EpisodeCount fills it from config on first access.
    /// </summary>
    private int episodeCount = -1;
    private bool _bhaveEpisode = false;
    private int m_PlayAnimationValue = 0;
    private int openCgTaskIdOffset = 20; // 观看主城CG动画的taskid偏移值 -- 注意：要保证主线完成后任务和CGTaskid是连续的任务id


    List<GameObject> _cache = new List<GameObject>(); 
    #endregion

    #region 属性
    int _donghuaOff = -1;


    public static NKMvEpisodeMsg Instance
    {
        get
        {
            if (_instance == null)
                _instance = new NKMvEpisodeMsg();
            return _instance;
        }
    }

    public int EpisodeCount
    {
        get
        {
            // A missing or empty "EpisodeCount" param falls back to 3, and a non-numeric value
            // makes int.Parse throw.
            if (episodeCount < 0)
            {
                string valStr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("EpisodeCount");
                if (!string.IsNullOrEmpty(valStr))
                    episodeCount = int.Parse(valStr);
                else
                    episodeCount = 3;
            }

            return episodeCount;
        }
    }

    public bool HaveEpisode
    {
        get { return _bhaveEpisode; }
        set
        {
            // 动画开关
            if (_donghuaOff < 0)
            {
                string valStr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("DonghuaOff");
                if (!string.IsNullOrEmpty(valStr))
                    _donghuaOff = int.Parse(valStr);
            }

            _bhaveEpisode = (_donghuaOff > 0)?value:false;
        }
    }

    private int TargetTaskId
    {
        get 
        {
            // A missing "PlayAnimation" param returns 0 without caching it, so each access queries
            // again; only a positive value is kept.
            if (m_PlayAnimationValue <= 0)
            {
                string strVal = GameGlobal.GetSystemParamByName("PlayAnimation");
                if (string.IsNullOrEmpty(strVal))
                {
                    return 0;
                }
                m_PlayAnimationValue = int.Parse(strVal);
            }
            return m_PlayAnimationValue;
        }
    }
    #endregion

    #region 函数
    // 初始化
    public void Init()
    {
        if (!_bhaveEpisode) return;
        
        _creatRoot();
        _cache.Clear();

        // With a count of 3 this loads Prefabs/Episode-1, Episode-2 and Episode-3 in order; a
        // prefab that fails to load is still added as null.
        for(int i=1;i <= EpisodeCount; i++)
        {
            GameObject asset = Resources.Load(_assetName + i.ToString()) as GameObject;
            _cache.Add(asset);
        }

    }

    private void _creatRoot()
    {
        // An existing scene object with the root name is reused instead of creating a second one.
        GameObject tmpRoot = GameObject.Find(_rootName);
        if (tmpRoot != null)
        {
            root = tmpRoot;
            return;
        }
        
        // 创建游戏根物体，名称与预设体里面的挂接
        root = new GameObject();
        root.name = _rootName;
        root.transform.position = Vector3.zero;
        root.transform.rotation = Quaternion.identity;
    }

    // 播放全部剧情动画
    public void OnPlay()
    {
        for (int i = 0; i < _cache.Count; i++)
        {
            GameObject.Instantiate(_cache[i]);
        }
        // Clearing the flag through the setter turns later TryPlay calls into no-ops until
        // HaveEpisode is set again.
        HaveEpisode = false;

    }


    public void Destroy()
    {
        for (int i = 0; i < _cache.Count; i++)
        {
            GameObject asset = _cache[i];
            // Only the cached prefab assets are unloaded here; instances made by OnPlay are left
            // in the scene.
            Resources.UnloadAsset(asset);
        }
        _cache.Clear();
    }
    #endregion

    public void TryPlay()
    {
        if (_bhaveEpisode)
        {
            OnPlay();
        }
    }

    /// <summary>
    /// 检查主城第一次打开播放CG(角色进入场景时调用)
    /// </summary>
    public void CheckMainMapCG()
    {
        if (objMap01CG != null) return;
        if (TargetTaskId <= 0 ) return;
        // Worked example: target 120 and completed 105 give 15, inside the open range 0 to 20, so
        // preloading continues; completed 100 gives 20 and returns.
        int dis = TargetTaskId - GameGlobal.Data.roleData.CompletedMainTaskID;
        if (dis <= 0 || dis >= openCgTaskIdOffset) return;
        // 判断位置是否处于目标地图
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TargetTaskId);
        if(taskNode == null) return;
        int npcId = taskNode.DestNPC;
        int targetMapCode = TaskManager.GetTargetMapCode(npcId,taskNode);

        // The CG is preloaded only while the role stands on the map of the target task's
        // destination NPC.
        if (GameGlobal.Data.roleData.MapCode == targetMapCode)
        {
            MainGame.currentMainGame.StartCoroutine(loadMap01Cg());
        }
    }

    /// <summary>
    /// 播放主城第一次打开播放CG(主线Task Complete)
    /// </summary>
    public void PlayMainMapCG()
    {
        if (TargetTaskId <= 0)
            return;

        // Playback starts only on the exact target task, never on tasks before or after it.
        if (GameGlobal.Data.roleData.CompletedMainTaskID != TargetTaskId)
            return;

        TaskManager.shared.StopTaskAutoFindRoad(true);
        MainGame.currentMainGame.StartCoroutine(playCg());
    }

    IEnumerator loadMap01Cg()
    {
        ResourceRequest reqMap01CG = Resources.LoadAsync("CG/Map01CG");
        yield return reqMap01CG;
        // If the loaded asset is not a GameObject, nothing is instantiated and objMap01CG stays
        // null.
        cgAsset = reqMap01CG.asset as GameObject;
        if (cgAsset != null)
        {
            objMap01CG = GameObject.Instantiate(cgAsset);
            objMap01CG.name = "Map01CGRoot";
            Map01CG cg = objMap01CG.GetComponent<Map01CG>();
            if (cg != null)
            {
                cg.CheckPreLoadAsset();
            }
        }
    }

    IEnumerator playCg()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds(0.1f);
        if (objMap01CG == null)
        {
            // Yielding the nested enumerator makes this coroutine wait until the load has
            // finished.
            yield return loadMap01Cg();
        }

        Map01CG mapcg = objMap01CG.GetComponent<Map01CG>();
        if (mapcg == null)
        {
            GameObject.Destroy(objMap01CG);
            yield break;
        }

        // Polls every 0.1 seconds until the UI reports its normal root, then waits another 0.5
        // seconds before playing.
        while (!UISystem.IsNormalRoot)
        {
            yield return waitSec01;
        }
        yield return new WaitForSeconds(0.5f);
        mapcg.Play(null);
        // When the component invokes finishAction, endCg unloads the prefab and destroys the
        // instance.
        mapcg.finishAction = delegate { endCg(); };
    }

    void endCg()
    {
        if (cgAsset != null)
        {
            Resources.UnloadAsset(cgAsset);
        }
        if (objMap01CG != null)
        {
            GameObject.Destroy(objMap01CG);
        }
    }


}

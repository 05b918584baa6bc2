/*
 * Runs a looping show around the main-city flower. The flower's four-phase animation cycle drives
 * the show through node callbacks: it reveals four dancers in one of two layouts, spins or
 * shuffles them, turns each into a butterfly and back, and swaps their shared texture. Models,
 * effects and textures arrive through asset-bundle callbacks in no fixed order, so handlers guard
 * with null and count checks, and every loaded path goes into ABPatchList so that OnDestroy can
 * drop the load requests. _curPosIndex picks the layout, and every per-dancer list shares one slot
 * index. MonoEventManager events re-apply effect quality and push the flower toward blooming for
 * the SaHua events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
/// <summary>
/// 主城里的花
/// </summary>
public class MainCityFlower : MonoBehaviour
{
    //表演开始动画持续时间 秒
    private float _flowerStand01Duration = 10;
    //主城花开动画持续时间 秒
    private float _flowerBloomDuration = 6;
    //主城花开动画停留时间 秒
    private float _flowerStandDuration = 45;
    //主城花闭合动画持续时间 秒
    private float _flowerCloseDuration = 6;
    //舞者停留时间 秒
    private float _dancerStandDuration = 24;
    //舞者旋转时间 秒
    private float _dancerRotateDuration = 6;
    //蝴蝶动画持续时间 秒
    private float _butterFlyDuration = 6;
    //撒花持续时间 秒
    private float _saHuaDuration = 60;
    //主城花朵动画的当前进度
    private int _curPosIndex;
    //舞者位置数据
    private List<Vector3[]> _dancerPosList = new List<Vector3[]>();
    //舞者旋转角度数据
    private List<Vector3[]> _dancerRotList = new List<Vector3[]>();
    //用来隐藏隐藏的物体的坐标
    private Vector3 _posOutOfView = Vector3.one * -10000;
    //花朵动画组件
    private Animator _flowerAnimator;
    //主城花朵动画器
    private AnimationTask _flowerAnimationTask;
    //舞者根变换组
    private Transform _dancerRoot;
    /// <summary>
    /// The lotus instance, set by OnLoadLotusCallback. It stays null until then, which is why the
    /// lotus handlers and the SaHua effect loader check it.
    /// </summary>
    private GameObject _lotusObj;
    private Animator _lotusAnimator;
    /// <summary>
    /// Built in InitAnimationTask, but it has no Animator and is not started until
    /// OnLoadLotusCallback supplies one. Update still pumps it every frame.
    /// </summary>
    private AnimationTask _lotusAnimationTask;
    //摄像机跟随
    private FollowCamera _followCamera;
    //退出按钮
    private GameObject _quitBtnObj;
    //是否正在旋转
    private bool _isRotating;
    /// <summary>
    /// One task per dancer slot, where index i matches _dancerObjList[i]. The tasks are created
    /// before the dancer model loads, and OnLoadDancerCallback attaches each Animator later.
    /// </summary>
    private List<AnimationTask> _danceAnimationTaskList = new List<AnimationTask>();
    /// <summary>
    /// One single-node task per butterfly slot, indexed like the dancers. OnLoadButterflyCallback
    /// fills in each Animator.
    /// </summary>
    private List<AnimationTask> _butterflyAnimationTaskList = new List<AnimationTask>();
    /// <summary>
    /// Dancer instances in slot order. OnDestroy destroys them and clears the list.
    /// </summary>
    private List<GameObject> _dancerObjList = new List<GameObject>();
    //资源列表
    private List<string> ABPatchList = new List<string>();
    /// <summary>
    /// Reading Renderer.material gives each dancer its own material instance, so
    /// ChangeDancerTexture writes the texture into every copy separately.
    /// </summary>
    private List<Material> _dancerMaterialList = new List<Material>();
    /// <summary>
    /// Butterfly instances, one per slot. Each stays active but parked at _posOutOfView while its
    /// dancer is visible.
    /// </summary>
    private List<GameObject> _butterflyObjList = new List<GameObject>();
    //开花效果
    private GameObject _bloomEffect;
    //出现特效
    private GameObject _showEffect;
    private GameObject _noDancerEffect;
    /// <summary>
    /// Activated straight away on load, but only when the performance setting is HiUsage.
    /// </summary>
    private GameObject _waterEffect;
    /// <summary>
    /// Active from the end of BLOOM until the end of Stand, the window in which the dancers
    /// perform.
    /// </summary>
    private GameObject _dancingEffect;
    /// <summary>
    /// Shown when the hold phase ends and hidden again when the Close node ends.
    /// </summary>
    private GameObject _closeEffect;
    /// <summary>
    /// Holds the loaded prefab itself, not an instance. Only the clones in _bianShenEffectList are
    /// ever shown.
    /// </summary>
    private GameObject _bianShenEffect;

    /// <summary>
    /// One transform-effect clone per dancer slot, parented to _dancerRoot so it follows the root's
    /// rotation. A clone is played at a slot whenever that dancer becomes a butterfly or turns
    /// back.
    /// </summary>
    private List<GameObject> _bianShenEffectList = new List<GameObject>();

    /// <summary>
    /// Replayed under the flower by OnStartSaHua, which toggles it off and on.
    /// </summary>
    private GameObject _saHuaEffect;
    /// <summary>
    /// A second clone of the same prefab for the lotus. Either this loader or OnLoadLotusCallback
    /// parents it, whichever of the two runs after the lotus exists.
    /// </summary>
    private GameObject _lotusSaHuaEffect;

    //舞者的材质球
    private int _curTextureIndex;
    //舞者的材质球(list)
    private List<Texture> _textureList = new List<Texture>();

    ///需要开花
    private bool _needToBloom = false;

    ///需要莲花开花
    private bool _needLotusToBloom;
    
    ///莲花的位置
    private Vector3[] _lotusPosList = new Vector3[]
    {
        new Vector3(36.19f, 51.93f, 61.48f),
        new Vector3(82.25f, 54.93f, 24.58f),
        new Vector3(120.41f, 50.44f, 70.67f),
        new Vector3(145.19f, 48.28f, 103.21f),
    };

    ///莲花触发器地面texel的范围
    private Vector3[] _lotusTriggerScaleList = new Vector3[]
    {
        new Vector3(58f, 4f, 28.5f),
        new Vector3(28.3f, 4f, 27.7f),
        new Vector3(32f, 4f, 32.3f),
        new Vector3(32f, 4f, 43f),
    };

    ///莲花旋转角度
    private Vector3[] _lotusRotList = new Vector3[]
    {
        new Vector3(0f, 40f, 0f),
        new Vector3(0f, 40f, 0f),
        new Vector3(0f, 40f, 0f),
        new Vector3(0f, 40f, 0f),
    };

    /// <summary>
    /// Keys the per-effect quality rule in CanShowEffect.
    /// </summary>
    private enum EffectName
    {
        BloomEffect, //开花效果
        ShowEffect, //出现特效
        NoDancerEffect,
        WaterEffect,
        DancingEffect,
        CloseEffect,
        BianShenEffect,
    }

    /// <summary>
    /// Caches the flower Animator, the dancer root and the FollowCamera. transform.Find returns
    /// null for a missing child, so the hierarchy must contain "Dancer" and "CameraRoot/Camera".
    /// The subscriptions happen here, even on low memory, so the handlers test _flowerAnimationTask
    /// for null before using it.
    /// </summary>
    void Awake()
    {
        _flowerAnimator = GetComponent<Animator>();
        _dancerRoot = transform.Find("Dancer");
        _followCamera = transform.Find("CameraRoot/Camera").GetComponent<FollowCamera>();
        
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ShowDetailView, ShowDetailView);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ChangePerformance, OnChangePerformace);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_BeforeSaHua, OnBeforeSaHua);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_StartSaHua, OnStartSaHua);
    }

    void Start()
    {
		// On low memory nothing is set up: no tasks, effects or models. Update and the SaHua
		// handlers then find null tasks and do nothing.
		if (GameGlobal.ISLowMemory) {
			return;
		}
        // The order matters. Position data must exist before InitEffect and InitAnimationTask read
        // _dancerPosList[_curPosIndex].Length, and the task lists must exist before the dancer and
        // butterfly callbacks assign Animators to them by index.
        InitFollowCamera();
        // _curPosIndex is still 0 here. Both layouts hold four entries, so four dancers, four
        // tasks and four effect clones are created whichever layout is chosen later.
        InitDancerPosData();
        InitDancerRotData();
        InitEffect();
        InitAnimationTask();
        InitTexture();

        //加载跳舞的npc
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("gamemodels/sceneobj/npc_wunv_01.unity3d", OnLoadDancerCallback);
        //加载出场的蝴蝶
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("gamemodels/sceneobj/butterfly_01.unity3d", OnLoadButterflyCallback);
    }

    void Update()
    {
        // The flower task is pumped before the low-memory check, so only it would advance in that
        // mode.
        if (_flowerAnimationTask != null)
        {
            _flowerAnimationTask.Update();
        }
		// Below this point only the lotus, dancer and butterfly tasks and the root spin run, and
		// low-memory mode never builds them.
		if (GameGlobal.ISLowMemory) {
			return;
		}
        if (_lotusAnimationTask != null)
        {
            _lotusAnimationTask.Update();
        }
        if (_danceAnimationTaskList != null)
        {
            for (int i = 0; i < _danceAnimationTaskList.Count; i++)
            {
                _danceAnimationTaskList[i].Update();
            }
        }
        if (_butterflyAnimationTaskList != null)
        {
            for (int i = 0; i < _butterflyAnimationTaskList.Count; i++)
            {
                _butterflyAnimationTaskList[i].Update();
            }
        }
        // Yaw grows by 60 / _dancerRotateDuration = 60 / 6 = 10 degrees per second, for as long as
        // _isRotating holds. OnStartDance and OnEndButterfly clear the flag.
        if (_isRotating)
        {
            _dancerRoot.localEulerAngles = new Vector3(_dancerRoot.localEulerAngles.x, _dancerRoot.localEulerAngles.y + Time.deltaTime * 60 / _dancerRotateDuration
                , _dancerRoot.localEulerAngles.z);
        }
    }

    /// <summary>
    /// Cancels every recorded load by path. A path can appear several times, because the dancer and
    /// butterfly paths are added once per slot. The dancer instances and loaded textures are then
    /// destroyed immediately.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var resPat in ABPatchList)
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(resPat);
        }

        foreach (var dancer in _dancerObjList)
        {
            Object.DestroyImmediate(dancer);
        }

        foreach (var texture in _textureList)
        {
            Object.DestroyImmediate(texture);
        }
        _textureList.Clear();

        _dancerObjList.Clear();
    }

    //初始化摄像机数据
    private void InitFollowCamera()
    {
        // The default camera sits 7 units up and 9 units back, pitched down 25 degrees.
        _followCamera.SetDefaultPosition(new Vector3(0, 7, -9));
        _followCamera.SetDefaultRotation(new Vector3(25, 0, 0));
    }

    private void InitDancerPosData()
    {
        // Clearing first keeps a second call from duplicating layouts. Layout A is a ring of
        // radius 2.25 at +Z, +X, −Z and −X. Layout B is two staggered rows: x runs from −1.5 to
        // 1.5 while z alternates between 1 and −2.
        _dancerPosList.Clear();
        Vector3[] dancerPosA = new Vector3[] { new Vector3(0.0f, 0.0f, 2.25f), new Vector3(2.25f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, -2.25f), new Vector3(-2.25f, 0.0f, 0.0f) };
        Vector3[] dancerPosB = new Vector3[] { new Vector3(-1.5f, 0.0f, 1), new Vector3(-0.5f, 0.0f, -2), new Vector3(0.5f, 0.0f, 1), new Vector3(1.5f, 0.0f, -2) };
        _dancerPosList.Add(dancerPosA);
        _dancerPosList.Add(dancerPosB);
    }

    private void InitDancerRotData()
    {
        _dancerRotList.Clear();
        // Every dancer in both layouts gets a 180-degree yaw, so each faces along the root's −Z
        // axis.
        Vector3[] dancerRotA = new Vector3[] { new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 0f) };
        Vector3[] dancerRotB = new Vector3[] { new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 0f) };

        _dancerRotList.Add(dancerRotA);
        _dancerRotList.Add(dancerRotB);
    }

    private void InitEffect()
    {
        // Each loader clones its prefab, parents the clone to the flower at the local origin with
        // unit scale and zero rotation, and records the bundle path.
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/hua_kuosan.unity3d", (obj) =>
        {
            _waterEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            _waterEffect.transform.SetParent(transform);
            _waterEffect.transform.localPosition = new Vector3(0f, 0.6f, 0f);
            _waterEffect.transform.localScale = Vector3.one;
            _waterEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // Unlike the other effects, which start inactive and are switched on by animation
            // callbacks, the water effect appears at once if the quality rule allows it.
            _waterEffect.SetActive(CanShowEffect(EffectName.WaterEffect));

            ABPatchList.Add(obj.m_path);
        }, true);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/zc_hua_bloom.unity3d", (obj) =>
        {
            _bloomEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            // GlobalMethod adjusts the clone for quality or memory first, and then it is hidden
            // until OnStartBloom.
            GlobalMethod.EffectShowOrHideByQualityOrLowMemory(_bloomEffect);
            _bloomEffect.SetActive(false);
            _bloomEffect.transform.SetParent(transform);
            _bloomEffect.transform.localPosition = Vector3.zero;
            _bloomEffect.transform.localScale = Vector3.one;
            _bloomEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            ABPatchList.Add(obj.m_path);
        }, true);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/zc_hua_chuxian.unity3d", (obj) =>
        {
            _showEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            _showEffect.SetActive(false);
            _showEffect.transform.SetParent(transform);
            _showEffect.transform.localPosition = Vector3.zero;
            _showEffect.transform.localScale = Vector3.one;
            _showEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            ABPatchList.Add(obj.m_path);
        }, true);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/yinfu.unity3d", (obj) =>
        {
            _dancingEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            _dancingEffect.SetActive(false);
            _dancingEffect.transform.SetParent(transform);
            _dancingEffect.transform.localPosition = Vector3.zero;
            _dancingEffect.transform.localScale = Vector3.one;
            _dancingEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            ABPatchList.Add(obj.m_path);
        }, true);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/zc_hua_close.unity3d", (obj) =>
        {
            _closeEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            _closeEffect.SetActive(false);
            _closeEffect.transform.SetParent(transform);
            _closeEffect.transform.localPosition = Vector3.zero;
            _closeEffect.transform.localScale = Vector3.one;
            _closeEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            ABPatchList.Add(obj.m_path);
        }, true);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/role_bianhudie.unity3d", (obj) =>
        {
            _bianShenEffect = obj.m_loadObj as GameObject;
            // The clone count follows the current layout's length. Both layouts hold four, so the
            // clone count always matches the dancer count.
            for (int i = 0; i < _dancerPosList[_curPosIndex].Length; i++)
            {
                GameObject tempBianShenEffect = GameObject.Instantiate<GameObject>(_bianShenEffect);
                GlobalMethod.EffectShowOrHideByQualityOrLowMemory(tempBianShenEffect);
                tempBianShenEffect.SetActive(false);
                tempBianShenEffect.transform.SetParent(_dancerRoot);
                tempBianShenEffect.transform.localPosition = Vector3.zero;
                tempBianShenEffect.transform.localScale = Vector3.one;
                tempBianShenEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                _bianShenEffectList.Add(tempBianShenEffect);
            }
            ABPatchList.Add(obj.m_path);
        }, true);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("specialeffect/fx_Lidai_baokai.unity3d", (obj) =>
        {
            _saHuaEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            _saHuaEffect.SetActive(false);
            _saHuaEffect.transform.SetParent(transform);
            _saHuaEffect.transform.localPosition = Vector3.zero;
            _saHuaEffect.transform.localScale = Vector3.one;
            _saHuaEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);

            _lotusSaHuaEffect = GameObject.Instantiate(obj.m_loadObj) as GameObject;
            _lotusSaHuaEffect.SetActive(false);
            // The lotus may not be loaded yet. In that case the clone stays unparented until
            // OnLoadLotusCallback adopts it.
            if (_lotusObj != null)
            {
                _lotusSaHuaEffect.transform.SetParent(_lotusObj.transform);
                _lotusSaHuaEffect.transform.localScale = Vector3.one;
            }
            ABPatchList.Add(obj.m_path);
        }, true);
    }

    //初始化动画任务（将所有动画组合成一个可以控制顺序的任务 e.g 水滴动画 ～ 开花动画 ～ 舞者出现动画 ～ 舞者跳舞 ～ ...）
    private void InitAnimationTask()
    {
        #region 初始化花朵动画任务
        // The flower loops Stand01 (10 s) → BLOOM (6 s) → Stand (45 s) → Close (6 s) → Stand01,
        // which is 67 s per cycle. The end of Stand01 plays the bloom effect, the end of BLOOM
        // starts the dance, the end of Stand ends it, and the end of Close hides the close effect.
        _flowerAnimationTask = new AnimationTask();
        AnimationTaskNode stand01TaskNode = new AnimationTaskNode("Stand01", _flowerStand01Duration);
        AnimationTaskNode bloomTaskNode = new AnimationTaskNode("BLOOM", _flowerBloomDuration);
        AnimationTaskNode standTaskNode = new AnimationTaskNode("Stand", _flowerStandDuration);
        AnimationTaskNode closeTaskNode = new AnimationTaskNode("Close", _flowerCloseDuration);
        stand01TaskNode.m_NextNode = bloomTaskNode;
        bloomTaskNode.m_NextNode = standTaskNode;
        standTaskNode.m_NextNode = closeTaskNode;
        closeTaskNode.m_NextNode = stand01TaskNode;
        stand01TaskNode.OnStart = OnStartStand;
        stand01TaskNode.OnEnd = OnStartBloom;
        bloomTaskNode.OnEnd = OnStartDance;
        standTaskNode.OnEnd = OnEndDance;
        closeTaskNode.OnEnd = OnEndClose;
        // The flower uses its own Animator and starts cycling immediately.
        _flowerAnimationTask.m_Animator = _flowerAnimator;
        _flowerAnimationTask.m_CurAnimTaskNode = stand01TaskNode;
        _flowerAnimationTask.Start();
        #endregion

        #region 初始化莲花动画任务
        // The lotus reuses the flower's durations under its own clip names. Its only callback is
        // the start hook that can skip ahead to bloom.
        _lotusAnimationTask = new AnimationTask();
        AnimationTaskNode stand01Node = new AnimationTaskNode("Stand", _flowerStand01Duration);
        AnimationTaskNode bloomNode = new AnimationTaskNode("Open", _flowerBloomDuration);
        AnimationTaskNode standNode = new AnimationTaskNode("Stand1", _flowerStandDuration);
        AnimationTaskNode closeNode = new AnimationTaskNode("Close", _flowerCloseDuration);

        stand01Node.OnStart = OnLotusStartStand;
        stand01Node.m_NextNode = bloomNode;
        bloomNode.m_NextNode = standNode;
        standNode.m_NextNode = closeNode;
        closeNode.m_NextNode = stand01Node;

        _lotusAnimationTask.m_CurAnimTaskNode = stand01Node;
        #endregion

        #region 初始化舞者动画任务
        // Each dancer alternates wudao (24 s) with xuanzhuan, which lasts 6 + 0.5·i s: 6 s for
        // dancer 0 up to 7.5 s for dancer 3. This staggers their transformations. The tasks are
        // not started here; OnStartDance starts them.
        int dancerLength = _dancerPosList[_curPosIndex].Length;
        for (int i = 0; i < dancerLength; i++)
        {
            AnimationTask danceTask = new AnimationTask();
            AnimationTaskNode wuDao = new AnimationTaskNode("wudao", _dancerStandDuration);
            AnimationTaskNode xuanZhuan = new AnimationTaskNode("xuanzhuan", _dancerRotateDuration + i * 0.5f);
            wuDao.m_NextNode = xuanZhuan;
            xuanZhuan.m_NextNode = wuDao;
            wuDao.OnEnd += OnStartRotation;
            xuanZhuan.OnEnd += OnEndRotation;
            danceTask.m_DefaultFirstNode = wuDao;
            // m_Index records the slot, which is the index the callbacks use to address the
            // matching dancer, butterfly and effect.
            danceTask.m_Index = i;
            _danceAnimationTaskList.Add(danceTask);
        }
        #endregion

        #region 初始化蝴蝶动画任务
        // Each butterfly plays Stand_02 for 6 + 0.5·i s with no next node. OnEndButterfly stops
        // the task after that single pass.
        for (int i = 0; i < dancerLength; i++)
        {
            AnimationTask danceTask = new AnimationTask();
            AnimationTaskNode stand02 = new AnimationTaskNode("Stand_02", _butterFlyDuration + i * 0.5f);
            stand02.OnEnd += OnEndButterfly;
            danceTask.m_DefaultFirstNode = stand02;
            danceTask.m_Index = i;
            _butterflyAnimationTaskList.Add(danceTask);
        }
        #endregion
    }

    private void InitAudio()
    {
    }

    /// <summary>
    /// Textures join _textureList in arrival order. ChangeDancerTexture does nothing until at least
    /// two have arrived.
    /// </summary>
    private void InitTexture()
    {
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("texture/wunv/NPC_Wunv_hongse_d_01.tga.unity3d", (obj) =>
        {
            Texture texture = obj.m_loadObj as Texture;
            _textureList.Add(texture);
            ABPatchList.Add(obj.m_path);
        });
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("texture/wunv/NPC_Wunv_huangse_d_01.tga.unity3d", (obj) =>
        {
            Texture texture = obj.m_loadObj as Texture;
            _textureList.Add(texture);
            ABPatchList.Add(obj.m_path);
        });
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("texture/wunv/NPC_Wunv_zise_d_01.tga.unity3d", (obj) =>
        {
            Texture texture = obj.m_loadObj as Texture;
            _textureList.Add(texture);
            ABPatchList.Add(obj.m_path);
        });
    }

    /// <summary>
    /// Spawns one hidden dancer per slot at the current layout position and adds
    /// MainCityFlowerDancer, which layout B's moves use. It then takes the material of the child
    /// "NPC_Wunv" and hands the dancer's Animator to the task with the same index.
    /// </summary>
    private void OnLoadDancerCallback(NKAssetBundleLoadRequest req)
    {
        for (int i = 0; i < _dancerPosList[_curPosIndex].Length; i++)
        {
            GameObject tempDancerObj = GameObject.Instantiate(req.m_loadObj) as GameObject;
            tempDancerObj.name = "npc_wunv" + i;
            tempDancerObj.transform.SetParent(_dancerRoot);
            tempDancerObj.transform.localPosition = _dancerPosList[_curPosIndex][i];
            tempDancerObj.transform.localScale = Vector3.one;
            tempDancerObj.SetActive(false);
            tempDancerObj.AddComponent<MainCityFlowerDancer>();
            _dancerObjList.Add(tempDancerObj);
            ABPatchList.Add(req.m_path);
            _dancerMaterialList.Add(tempDancerObj.transform.Find("NPC_Wunv").GetComponent<SkinnedMeshRenderer>().material);
            _danceAnimationTaskList[i].m_Animator = tempDancerObj.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Spawns one butterfly per slot at half scale. The layout position is immediately replaced by
    /// _posOutOfView, so every butterfly waits active but unseen until OnEndRotation moves it.
    /// </summary>
    private void OnLoadButterflyCallback(NKAssetBundleLoadRequest req)
    {
        for (int i = 0; i < _dancerPosList[_curPosIndex].Length; i++)
        {
            GameObject butterflyObj = GameObject.Instantiate(req.m_loadObj) as GameObject;
            butterflyObj.name = "Butterfly" + i;
            butterflyObj.transform.SetParent(_dancerRoot);
            butterflyObj.transform.localPosition = _dancerPosList[_curPosIndex][i];
            butterflyObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            butterflyObj.transform.localPosition = _posOutOfView;
            butterflyObj.SetActive(true);
            _butterflyObjList.Add(butterflyObj);
            ABPatchList.Add(req.m_path);
            _butterflyAnimationTaskList[i].m_Animator = butterflyObj.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Builds the quit button under StoryRoot and stretches it over its parent with zero offsets.
    /// Pressing the button plays a UI sound, and clicking it calls OnClickQuitBtn.
    /// </summary>
    private void OnLoadQuitBtn(MeltaZoLoadAysnReq req)
    {
        _quitBtnObj = GameObject.Instantiate(req.m_loadObj) as GameObject;
        _quitBtnObj.SetActive(false);
        _quitBtnObj.transform.SetParent(GameObject.Find("UIRoot/UICamera/StoryRoot").transform);
        _quitBtnObj.transform.localScale = Vector3.one;
        _quitBtnObj.transform.localPosition = Vector3.zero;
        _quitBtnObj.name = "QuitBtn";

        RectTransform rectTransform = _quitBtnObj.transform.GetComponent<RectTransform>();
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;

        Button quitBtn = _quitBtnObj.transform.Find("Button").GetComponent<Button>();
        quitBtn.onClick.AddListener(OnClickQuitBtn);
        EventTriggerListener.Get(quitBtn.gameObject, null).onDown = delegate(GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    /// <summary>
    /// With the lotus Animator available, the lotus task can finally start. The SaHua clone is
    /// attached here if it loaded first, and then the trigger prefab is requested.
    /// </summary>
    private void OnLoadLotusCallback(NKAssetBundleLoadRequest req)
    {
        _lotusObj = GameObject.Instantiate(req.m_loadObj) as GameObject;
        _lotusObj.transform.localScale = Vector3.one;
        _lotusObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _lotusAnimationTask.m_Animator = _lotusObj.transform.GetComponent<Animator>();
        _lotusAnimationTask.Start();
        ABPatchList.Add(req.m_path);

        if (_lotusSaHuaEffect != null)
        {
            _lotusSaHuaEffect.transform.SetParent(_lotusObj.transform);
            _lotusSaHuaEffect.transform.localScale = Vector3.one;
            _lotusSaHuaEffect.SetActive(false);
        }

        //加载莲花触发器
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("gamemodels/sceneobj/maincitylotustrigger.unity3d", (obj) =>
        {
            // Places four triggers, each taking position, rotation and scale from the same index
            // of the three lotus arrays. They have no parent, so the values are world-space. Each
            // trigger is given the lotus object.
            for (int i = 0; i < _lotusPosList.Length; i++)
            {
                GameObject goLotusTrigger = GameObject.Instantiate(obj.m_loadObj) as GameObject;
                goLotusTrigger.transform.position = _lotusPosList[i];
                goLotusTrigger.transform.rotation = Quaternion.Euler(_lotusRotList[i]);
                goLotusTrigger.transform.localScale = _lotusTriggerScaleList[i];
                goLotusTrigger.SetActive(true);

                //特效走AlphaTest
                GameUtility.ReplaceLayerInChildren(goLotusTrigger, LayerMask.NameToLayer("SceneApha"), null);

                MainCityLotusTrigger trigger = goLotusTrigger.AddComponent<MainCityLotusTrigger>();
                trigger.LotusObj = _lotusObj;
            }
        });
    }

    //开花的时候也播放待机动画
    private void OnStartStand(int index)
    {
        // Lets a SaHua request that arrived during Close skip the 10 s idle. The first frame of
        // Stand01 jumps straight to BLOOM and clears the flag, so the jump happens only once.
        if (_needToBloom)
        {
            _flowerAnimationTask.GoToNext();
            _needToBloom = false;
        }
    }
    //开花的时候也播放待机动画
    private void OnLotusStartStand(int index)
    {
        // The same skip for the lotus: a set flag sends Stand straight to Open.
        if (_needLotusToBloom)
        {
            _lotusAnimationTask.GoToNext();
            _needLotusToBloom = false;
        }
    }

    private void OnStartBloom(int index)
    {
        if (_bloomEffect !=null)
        {
            // Switching it off first makes re-enabling replay the effect, even if it is still
            // active from the previous cycle.
            _bloomEffect.SetActive(false);
            _bloomEffect.SetActive(CanShowEffect(EffectName.BloomEffect));
        }  
    }

    private void OnStartDance(int index)
    {
        // Resets the root spin, picks a random layout and places, shows and starts each loaded
        // dancer. The loop runs over _dancerObjList, so it does nothing if the dancer model has
        // not loaded yet.
        _isRotating = false;
        _dancerRoot.localEulerAngles = Vector3.zero;
        if (_dancingEffect != null)
        {
            _dancingEffect.SetActive(CanShowEffect(EffectName.DancingEffect));
        }
        RandomPos();
        for (int i = 0; i < _dancerObjList.Count; i++)
        {
            _dancerObjList[i].transform.localPosition = _dancerPosList[_curPosIndex][i];
            _dancerObjList[i].transform.localRotation = Quaternion.Euler(_dancerRotList[_curPosIndex][i]);
            _dancerObjList[i].SetActive(true);
            _danceAnimationTaskList[i].Start();
        }
    }

    private void OnStartRotation(int index)
    {
        // Only dancer 0 triggers the group action. With layout 0 the root starts spinning. With
        // layout 1 each dancer walks for 6 s to the other row while keeping its x: dancer 0 goes
        // from (−1.5, 0, 1) to (−1.5, 0, −2), and dancer 1 from (−0.5, 0, −2) to (−0.5, 0, 1). The
        // hard-coded indices 0 to 3 assume four dancers.
        if (index != 0)//旋转动画以0号舞者为例（移动的舞者不一样，所以移动代码不按动画任务列表的顺序来执行）
        {
            return;
        }
        switch (_curPosIndex)
        {
            case 0:
                _isRotating = true;
                break;
            case 1:
                _dancerObjList[0].GetComponent<MainCityFlowerDancer>().StartMoving(new Vector3(-1.5f, 0.0f, -2f), 6f);
                _dancerObjList[1].GetComponent<MainCityFlowerDancer>().StartMoving(new Vector3(-0.5f, 0.0f, 1), 6f);
                _dancerObjList[2].GetComponent<MainCityFlowerDancer>().StartMoving(new Vector3(0.5f, 0.0f, -2), 6f);
                _dancerObjList[3].GetComponent<MainCityFlowerDancer>().StartMoving(new Vector3(1.5f, 0.0f, 1), 6f);
                break;
        }
    }

    /// <summary>
    /// Runs as each dancer's xuanzhuan ends, in staggered order from dancer 0 at 6 s to dancer 3 at
    /// 7.5 s. The transform effect plays at the dancer's spot and the butterfly takes its place.
    /// The dancer is then parked, stopped and has its task restarted. Dancer 0, the first to
    /// finish, starts every butterfly task.
    /// </summary>
    private void OnEndRotation(int index)
    {
        if (index < _bianShenEffectList.Count)
        {
            _bianShenEffectList[index].transform.localPosition = _dancerObjList[index].transform.localPosition;
            _bianShenEffectList[index].SetActive(CanShowEffect(EffectName.BianShenEffect));
        }
        else
        {
            NKDebugTool.LogError("_bianShenEffectList.Count=" + _bianShenEffectList.Count + " index = " + index);
        }

        if (index == 0)
        {
            for (int i = 0; i < _butterflyAnimationTaskList.Count; i++)
            {
                _butterflyAnimationTaskList[i].Start();
            }
        }
        if (index < _butterflyObjList.Count)
        {
            _butterflyObjList[index].transform.localPosition = _dancerObjList[index].transform.localPosition;
            _butterflyObjList[index].transform.localRotation = Quaternion.Euler(_dancerRotList[_curPosIndex][index]);
        }
        else
        {
            NKDebugTool.LogError("_butterflyObjList.Count=" + _butterflyObjList.Count + " index = " + index);
        }
        if (index < _dancerObjList.Count)
        {
            _dancerObjList[index].transform.localPosition = _posOutOfView;
            _dancerObjList[index].GetComponent<MainCityFlowerDancer>().StopMoving();
        }
        else
        {
            NKDebugTool.LogError("_dancerObjList.Count=" + _dancerObjList.Count + " index = " + index);
        }
        if (index < _danceAnimationTaskList.Count)
        {
            _danceAnimationTaskList[index].Start();
        }
        else
        {
            NKDebugTool.LogError("_danceAnimationTaskList.Count=" + _danceAnimationTaskList.Count + " index = " + index);
        }

    }

    /// <summary>
    /// Reverses the swap: the effect replays at the butterfly's spot, the dancer returns there and
    /// the butterfly is parked and stopped. Butterfly 0, the first to finish, also picks a new
    /// texture and restarts every dance task.
    /// </summary>
    private void OnEndButterfly(int index)
    {
        _isRotating = false;
        if (index < _bianShenEffectList.Count)
        {
            _bianShenEffectList[index].transform.localPosition = _butterflyObjList[index].transform.localPosition;
            _bianShenEffectList[index].SetActive(false);
            _bianShenEffectList[index].SetActive(CanShowEffect(EffectName.BianShenEffect));
        }
        else
        {
            NKDebugTool.LogError("_bianShenEffectList.Count=" + _bianShenEffectList.Count + " index = " + index);
        }
        if (index == 0)
        {
            ChangeDancerTexture();
            for (int i = 0; i < _danceAnimationTaskList.Count; i++)
            {
                _danceAnimationTaskList[i].Start();
            }
        }
        if (index < _dancerObjList.Count)
        {
            _dancerObjList[index].transform.localPosition = _butterflyObjList[index].transform.localPosition;
        }
        else
        {
            NKDebugTool.LogError("_dancerObjList.Count=" + _dancerObjList.Count + " index = " + index);
        }
        if (index < _butterflyObjList.Count)
        {
            _butterflyObjList[index].transform.localPosition = _posOutOfView;
        }
        else
        {
            NKDebugTool.LogError("_butterflyObjList.Count=" + _butterflyObjList.Count + " index = " + index);
        }
        if (index < _butterflyAnimationTaskList.Count)
        {
            _butterflyAnimationTaskList[index].Stop();
        }
        else
        {
            NKDebugTool.LogError("_butterflyAnimationTaskList.Count=" + _butterflyAnimationTaskList.Count + " index = " + index);
        }
    }

    /// <summary>
    /// Ends the show for the close phase. It switches the dancing effect off and the close effect
    /// on, then hides every dancer, stops all tasks, parks the butterflies and hides the effect
    /// clones. Finally it prepares a fresh texture for the next cycle.
    /// </summary>
    private void OnEndDance(int index)
    {
        if (_dancingEffect != null)
        {
            _dancingEffect.SetActive(false);
        }
        if (_closeEffect != null)
        {
            _closeEffect.SetActive(CanShowEffect(EffectName.CloseEffect));
        }
        for (int i = 0; i < _dancerObjList.Count; i++)
        {
            _dancerObjList[i].SetActive(false);
            if (i < _danceAnimationTaskList.Count)
            {
                _danceAnimationTaskList[i].Stop();
            }
            else
            {
                NKDebugTool.LogError("_danceAnimationTaskList.Count=" + _danceAnimationTaskList.Count + " index = " + i);
            }
            if (i < _butterflyObjList.Count)
            {
                _butterflyObjList[i].transform.localPosition = _posOutOfView;
            }
            else
            {
                NKDebugTool.LogError("_butterflyObjList.Count=" + _butterflyObjList.Count + " index = " + i);
            }
            if (i < _butterflyAnimationTaskList.Count)
            {
                _butterflyAnimationTaskList[i].Stop();
            }
            else
            {
                NKDebugTool.LogError("_butterflyAnimationTaskList.Count=" + _butterflyAnimationTaskList.Count + " index = " + i);
            }
            if (index < _bianShenEffectList.Count)
            {
                _bianShenEffectList[i].SetActive(false);
            }
            else
            {
                NKDebugTool.LogError("_bianShenEffectList.Count=" + _bianShenEffectList.Count + " index = " + index);
            }
        }
        ChangeDancerTexture();
    }

    private void OnEndClose(int index)
    {
        if (_closeEffect != null)
        {
            _closeEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Needs at least two textures so that the random pick can differ from the current one. The
    /// chosen texture goes into every dancer material's "_MainTex".
    /// </summary>
    private void ChangeDancerTexture()
    {
        if (_textureList.Count <=1)
        {
            return;
        }
        _curTextureIndex = GetRandomTextureIndex();
        for (int i = 0; i < _dancerMaterialList.Count; i++ )
        {
            _dancerMaterialList[i].SetTexture("_MainTex", _textureList[_curTextureIndex]);
        }
    }
    //随机一个不是当前纹理的纹理
    private int GetRandomTextureIndex()
    {
        // Redraws until the index differs from the current one. With three textures and current
        // index 1, the result is 0 or 2. Because _curTextureIndex starts at 0, the first swap
        // never picks texture 0.
        int index = _curTextureIndex;
        while (index == _curTextureIndex)
        {
            //_textureList.Count在开始随机前 可能会有变化
            index = Random.Range(0, _textureList.Count);
        }
        return index;
    }
    /// <summary>
    /// 改变表现方式
    /// </summary>
    /// <param name="e"></param>
    /// <param name="t"></param>
    private void OnChangePerformace(LogicEventType e, object[] t)
    {
        // Re-applies the quality rule to the water effect. The bloom effect is adjusted only while
        // BLOOM is the current node; the other phases keep their effect state.
        if (_waterEffect != null)
        {
            _waterEffect.gameObject.SetActive(CanShowEffect(EffectName.WaterEffect));
        }
        //重新设置开花效果
        if (_flowerAnimationTask != null && _flowerAnimationTask.m_CurAnimTaskNode != null)
        {
            switch (_flowerAnimationTask.m_CurAnimTaskNode.m_AnimationName)
            {
                case "Stand01":
                    break;
                case "BLOOM":
                    if (_bloomEffect != null)
                    {
                        _bloomEffect.gameObject.SetActive(CanShowEffect(EffectName.BloomEffect));
                    }
                    break;
                case "Stand":
                    break;
                case "Close":
                    break;
            }
        }
    }

    /// <summary>
    /// 检测特效是否需要隐藏或者显示
    /// </summary>
    /// <param name="effect"></param>
    /// <returns></returns>
    private bool CanShowEffect(EffectName effect)
    {
        // ShowEffect is always allowed. Bloom and NoDancer are hidden only at LowUsage. Water
        // needs HiUsage. Any other effect falls through to true.
        switch (effect)
        {
            case EffectName.ShowEffect: //出现特效
                return true;
            case EffectName.BloomEffect:    //开花效果
            case EffectName.NoDancerEffect:
                return NKPerformanceControl.PerformanceType != PerformanceTypes.LowUsage;
            case EffectName.WaterEffect:
                return NKPerformanceControl.PerformanceType == PerformanceTypes.HiUsage;
            default:
                return true;
        }
    }

    private void RandomPos()
    {
        // Integer Random.Range excludes its upper bound, so two layouts give 0 or 1.
        _curPosIndex = Random.Range(0, _dancerPosList.Count);
    }

    //特殊
    private void OnBeforeSaHua(LogicEventType e, object[] t)
    {
        // Moves the flower toward its open state ahead of the SaHua. In Stand01 it jumps to BLOOM.
        // In Stand it sets m_CurDuration to 45 − 60 = −15. In Close it arms _needToBloom so the
        // next Stand01 skips its idle. BLOOM is left alone.
        if (_flowerAnimationTask == null)
        {
            return;
        }
        switch (_flowerAnimationTask.m_CurAnimTaskNode.m_AnimationName)
        {
            case "Stand01":
                _flowerAnimationTask.GoToNext();
                break;
            case "BLOOM":
                break;
            case "Stand":
                _flowerAnimationTask.m_CurDuration = _flowerStandDuration - _saHuaDuration;
                break;
            case "Close":
                _needToBloom = true;
                break;
        }

    }

    /// <summary>
    /// Replays the SaHua effect in every phase except Close, and in Stand01 it first advances to
    /// BLOOM. During Close it only arms the early bloom for the next cycle.
    /// </summary>
    private void OnStartSaHua(LogicEventType e, object[] t)
    {
        if (_flowerAnimationTask == null)
        {
            return;
        }
        switch (_flowerAnimationTask.m_CurAnimTaskNode.m_AnimationName)
        {
            case "Stand01":
                {
                    _flowerAnimationTask.GoToNext();
                    if (_saHuaEffect != null)
                    {
                        _saHuaEffect.gameObject.SetActive(false);
                        _saHuaEffect.gameObject.SetActive(true);
                    }
                }
                break;
            case "BLOOM":
                {
                    if (_saHuaEffect != null)
                    {
                        _saHuaEffect.gameObject.SetActive(false);
                        _saHuaEffect.gameObject.SetActive(true);
                    }
                }
                break;
            case "Stand":
                {
                    if (_saHuaEffect != null)
                    {
                        _saHuaEffect.gameObject.SetActive(false);
                        _saHuaEffect.gameObject.SetActive(true);
                    }
                }
                break;
            case "Close":
                _needToBloom = true;
                break;
        }
    }

    private void ShowDetailView(LogicEventType e, object[] T)
    {
    }

    private void OnClickQuitBtn()
    {
    }

    /// <summary>
    /// t[0] must be a boxed bool. The unboxing cast throws for any other type.
    /// </summary>
    private void OnShowLotus(LogicEventType e,object[] t)
    {
        bool isShowLotus = (bool)t[0];
        if (_lotusObj != null)
        {
            _lotusObj.SetActive(isShowLotus);
        }
    }

    /// <summary>
    /// t[0] must be a boxed Vector3. It is applied as a world position.
    /// </summary>
    private  void OnMoveLotus(LogicEventType e,object[] t)
    {
        Vector3 position = (Vector3)t[0];
        if (_lotusObj != null)
        {
            _lotusObj.transform.position = position;
        }
    }
}

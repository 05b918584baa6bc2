/*
 * Runs the role-creation scene. On Start it sets camera depths, checks the art camera's settings
 * and notifies MainGame; on enable it hides the main UI. Per-occupation birth effects are loaded
 * from asset bundles into effectBornDic. ShowEffect shows the first effect, and Update then waits
 * out effectShowTime; once isloadedOver is true, Update fires the completion callback and hides
 * the effect. ShowEffect2 shows the second effect. OnDestroy and PreDestroy release the bundle
 * requests and the scene objects.
 */
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Client;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using UnityEngine;

public class RoleCreateManager : MonoBehaviour
{
    private float effectShowTime = 1.2f;
    public float CDTime = 2f;
    public static RoleCreateManager mInstance;

    public GameObject artCamera;
	public GameObject artModel;
    public GameObject effectParent;

    [HideInInspector]
    public ChuanJueLoad cjLoad;  //加载良渚背景env的unity组件

    [HideInInspector]
    public WWW _sceneWWW;

    #region 出世动效相关

    /// <summary>
    /// 设置特效cd时间
    /// </summary>
    public float creatCDtime;

    /// <summary>
    /// Stored by ShowEffect and called once by Update when the first effect's display time has run
    /// out.
    /// </summary>
    private System.Action CompleteCoolTime;

    private GameObject effectBornFirst = null;
    private GameObject effectBornTwo = null;

    /// <summary>
    /// Keys are occupations 0 to 2. ShowEffect and ShowEffect2 return early for values above 2
    /// before indexing.
    /// </summary>
    Dictionary<int, string> occEffectFirstDic = new Dictionary<int, string>()
    {
        {0,"specialeffect/zs_chuxian.unity3d" },
        {1,"specialeffect/fs_chuxian.unity3d" },
        {2,"specialeffect/dz_chuxian.unity3d" }
    };

    Dictionary<int, string> occEffectTwoDic = new Dictionary<int, string>()
    {
        {0,"specialeffect/zs_xiaoshi.unity3d" },
        {1,"specialeffect/fs_xiaoshi.unity3d" },
        {2,"specialeffect/dz_xiaoshi.unity3d" }
    };

    private List<string> effectPathS = new List<string>()
    {
        "specialeffect/dz_chuxian.unity3d",
        "specialeffect/dz_xiaoshi.unity3d",

        "specialeffect/fs_chuxian.unity3d",
        "specialeffect/fs_xiaoshi.unity3d",

        "specialeffect/zs_chuxian.unity3d",
        "specialeffect/zs_xiaoshi.unity3d"
    };

    /// <summary>
    /// Filled by the bundle callbacks, keyed by path. An effect is shown only once its path is
    /// here, so ShowEffect does nothing before loading finishes.
    /// </summary>
    private Dictionary<string, GameObject> effectBornDic = new Dictionary<string, GameObject>();

    public bool isInEffectState = false;
    private float curCoolTime = 0f;
    #endregion
    private RoleCreateManager() { }

    void Awake()
    {
        mInstance = this;
        if (null == artModel)
        {
        }
    }

	private List<string> effectAbObjs = new List<string>();
    private void LoadEffectBorn()
    {
        for (int i = 0; i < effectPathS.Count; i++)
        {
            var tempPath = effectPathS[i];
			// Each callback captures the tempPath declared inside the loop, so it writes to its
			// own key. Instances start inactive. The loaded path is recorded so OnDestroy and
			// PreDestroy can remove the request.
			NKAssetBundleLoadMgr.Instance.OnRegistCallBack(tempPath, (obj) =>
			{
                //创建完成具体实例化的GameObject
                GameObject go = GameObject.Instantiate(obj.m_loadObj) as GameObject;
                effectBornDic[tempPath] = go;
                go.SetActive(false);
				effectAbObjs.Add(obj.m_path);
            },false);     
        }
    }

    internal void ShowEffect2(int currentOccupation)
    {
        // Occupations above 2 have no effect entries.
        if (currentOccupation > 2)
            return;
        var path = occEffectTwoDic[currentOccupation];
        if (effectBornDic.ContainsKey(path))
        {
            var li = effectBornDic[path];
            li.transform.SetParent(artModel.transform);
            li.transform.localPosition = Vector3.zero;
            li.transform.localScale = Vector3.one;
            li.transform.localRotation = Quaternion.Euler(Vector3.zero);
            li.SetActive(true);
            effectBornTwo = li;
        }
    }

    public void ShowEffect(int currentOccupation, System.Action CompleteEffect)
    {
        // Hides both effects first, so at most the newly chosen one is visible afterwards.
        if (null != effectBornFirst)
        {
            effectBornFirst.SetActive(false);
        }
        if (null != effectBornTwo)
        {
            effectBornTwo.SetActive(false);
        }

        if (currentOccupation > 2)
            return;
        var path = occEffectFirstDic[currentOccupation];
        if (effectBornDic.ContainsKey(path))
        {
            var li = effectBornDic[path];
            li.transform.SetParent(artModel.transform);
            li.transform.localPosition = Vector3.zero;
            li.transform.localScale = Vector3.one;
            li.transform.localRotation = Quaternion.Euler(Vector3.zero);
            li.SetActive(true);
            effectBornFirst = li;
            // Restarts the Update timer from zero. The new callback replaces any earlier one.
            isInEffectState = true;
            curCoolTime = 0f;
            this.CompleteCoolTime = CompleteEffect;
        }
    }

    void Start()
    {

        // The main camera gets -10 and the art camera -1, so the art camera has the higher depth.
        // OnDestroy resets the main camera to -1.
        GameGlobal.MainCamera.depth = -10f;
        if (null != artCamera)
        {

            var camera = artCamera.GetComponent<Camera>();
            camera.depth = -1f;

            // Each of these camera settings is logged as an error because it affects the
            // soft-light effect.
            if (camera.useOcclusionCulling)
                Debug.LogError("---------------小明看下：创角场景Camera激活了OcclusionCulling属性,会影响柔光效果");
            if (camera.allowHDR)
                Debug.LogError("---------------小明看下：创角场景Camera激活了allowHDR属性,会影响柔光效果");
            if (camera.allowMSAA)
                Debug.LogError("---------------小明看下：创角场景Camera激活了allowMSAA属性,会影响柔光效果");
        }

        if (null != MainGame.currentMainGame)
        {
            MainGame.currentMainGame.OnChangeToXuanJue();
        }

        CDTime = 2f;

    }
    void OnEnable()
    {
        MainUIView.ShowMainUI(false);
    }

    void OnDestroy()
    {
		for(int i = 0; i < effectAbObjs.Count; i++)
		{
			NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(effectAbObjs[i]);
		}
		effectAbObjs.Clear();

        if (null != GameGlobal.MainCamera)
        {
            GameGlobal.MainCamera.depth = -1f;
        }

        if (null != cjLoad)
            Object.DestroyImmediate(cjLoad.gameObject);
        mInstance = null;

        if (UISystem.IsUIOpen(UIFramework.UIType.RoleSelector))
        {
            UISystem.CloseView(UIFramework.UIType.RoleSelector);
        }
    }
    /// <summary>
    /// Removes the scene children and bundle requests before the object itself is destroyed.
    /// OnDestroy repeats the request loop, which then finds an empty list.
    /// </summary>
    public void PreDestroy()
    {
        if (null != cjLoad)
        {
            Object.Destroy(transform.Find("scene").gameObject);
            Object.Destroy(transform.Find("RolePos").gameObject);
            Object.Destroy(cjLoad.gameObject);
        }
		for(int i = 0; i < effectAbObjs.Count; i++)
		{
			NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(effectAbObjs[i]);
		}
		effectAbObjs.Clear();
    }

    void Update()
    {
        if (isInEffectState)
        {
            // With effectShowTime 1.2, if loading is not over after 1.2 seconds, the count
            // restarts from 0. Completion therefore fires at the first 1.2-second mark after
            // isloadedOver becomes true.
            curCoolTime += Time.deltaTime;
            if (curCoolTime > effectShowTime)
            {
                if (isloadedOver)
                {
                    isInEffectState = false;
                    curCoolTime = 0f;
                    if (this.CompleteCoolTime != null)
                    {
                        this.CompleteCoolTime();
                    }
                    // Only the first effect is hidden here. The second stays visible until
                    // HideBornEffect or the next ShowEffect.
                    effectBornFirst.SetActive(false);
                }
                else
                {
                    curCoolTime = 0f;
                }
            }
        }
    }

    internal void HideBornEffect()
    {
        if (null != effectBornFirst)
        {
            effectBornFirst.SetActive(false);
        }
        if (null != effectBornTwo)
        {
            effectBornTwo.SetActive(false);
        }
    }

    /// <summary>
    /// 设置 是否加载完成
    /// </summary>
    public bool isloadedOver;
}

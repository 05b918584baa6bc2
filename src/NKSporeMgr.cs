/*
 * Holds per-frame housekeeping plus a few one-off helpers, through one shared instance. Update
 * ticks several other managers in a fixed order and removes role components from cached objects.
 * It then polls an asynchronous load of a battle-ship prefab that OnLoadBattleShip starts. Other
 * members close the CG object, store a loaded pack view, hold the low-end-device flag set by
 * NKSporeBloom, and hide Android system bars once InitAndroidView has fetched the activity's decor
 * view.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client;

public class NKSporeMgr
{
    private static NKSporeMgr _instance = null;
    public NKSporeMgr()
    {
    }

    public static NKSporeMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NKSporeMgr();
            }
            return _instance;
        }
    }

    private NKSporeVideo _sporeVideo;
    private ResourceRequest _battleResReq;
    private GameObject _battleShips;      //战斗飞船

    /// <summary>
    /// Expected to be called once per frame. The other managers are ticked before the cache cleanup
    /// and before the battle-ship poll.
    /// </summary>
    public void Update()
    {
        NDKSporeMgr.Instance.Update();
        NKRolesSpore.Instance.Update();
        NKMvResMgr.Instance.Update();
        NkSporeGCAnyc.Instance.Update();
        UpdateCheckCach();

        MeltaZoLoadAysnMgr.Instance.Update();
        ClientEventMgr.Mgr.Update();

        if (!_bFirstAndroidView)
        {
            _bFirstAndroidView = true;
        }

        if (_sporeVideo == null)
        {
        }

        // Once the load has finished, the asset is cached and one copy is created. Because
        // _battleShips is then non-null, this block runs only once per load.
        if (_battleResReq != null && _battleShips == null && _battleResReq.isDone)
        {
            _battleShips = _battleResReq.asset as GameObject;
            if (_battleShips != null)
            {
                objShip = GameObject.Instantiate(_battleShips);
            }
        }
    }

    public void OnForcePlayCG()
    {
        if(_sporeVideo != null)
            _sporeVideo.OnForcePlayCG();
    }

    public void OnCloseCG()
    {
        // The reference is cleared after destroying it, so a second call does nothing.
        if (PlayCGManager.Instance._PlayCG != null)
        {
            MonoBehaviour.Destroy(PlayCGManager.Instance._PlayCG);
            PlayCGManager.Instance._PlayCG = null;
        }
    }

    //低端机器开启宝贝FPS界面
    public bool m_bLowMobiles = false;

    public GameObject m_packViewObj;
    public void LoadPackViewCallBack(MeltaZoLoadAysnReq req)
    {
        // Becomes null if the loaded object is not a GameObject.
        m_packViewObj = req.m_loadObj as GameObject;
    }

    public void OnLoadBattleShip()
    {
        // The first call starts the load, and calls while it is still pending do nothing. Once
        // Update has cached the prefab, each call creates another copy, which is not kept.
        if (_battleResReq == null)
        {
            _battleResReq = Resources.LoadAsync("UIeffect/chuan");
        }
        else if (_battleShips != null)
        {
            GameObject ship = GameObject.Instantiate(_battleShips);
        }
    }

    GameObject objShip;

    public void Destroy()
    {
        if (_battleShips != null)
        {
            Resources.UnloadAsset(_battleShips);
        }
    }

    #region 粒子回收检测

    public void UpdateCheckCach()
    {
        // The root is found once and then reused. GameObject.Find only sees active objects, so the
        // search repeats every frame until the root exists and is active.
        if (_roleCachRoot == null)
        {
            _roleCachRoot = GameObject.Find("RoleCachRoot");
        }
        if (_roleCachRoot != null)
        {
            for (int i = 0; i < _roleCachRoot.transform.childCount; i++)
            {
                childInUpdateCheckCach = _roleCachRoot.transform.GetChild(i).gameObject;
                tagInUpdateCheckCach = childInUpdateCheckCach.GetComponent<NDKRoleCachTag>();
                // Only children tagged with NDKRoleCachTag lose their Agent, RoleInfoDisplay and
                // MonoEventManager components. Untagged children are left alone. Destroy takes
                // effect at the end of the frame.
                if (tagInUpdateCheckCach != null)
                {
                    agentInUpdateCheckCach = childInUpdateCheckCach.GetComponent<Agent>();
                    if (agentInUpdateCheckCach != null)
                    {
                        GameObject.Destroy(agentInUpdateCheckCach);
                    }

                    displayInUpdateCheckCach = childInUpdateCheckCach.GetComponent<RoleInfoDisplay>();
                    if (displayInUpdateCheckCach != null)
                    {
                        GameObject.Destroy(displayInUpdateCheckCach);
                    }

                    eMgrInUpdateCheckCach = childInUpdateCheckCach.GetComponent<MonoEventManager>();
                    if (eMgrInUpdateCheckCach != null)
                    {
                        GameObject.Destroy(eMgrInUpdateCheckCach);
                    }
                }
            }
        }
    }

    GameObject _roleCachRoot;
    /// <summary>
    /// Scratch fields for UpdateCheckCach; between calls they hold only the last child examined.
    /// </summary>
    GameObject childInUpdateCheckCach;
    NDKRoleCachTag tagInUpdateCheckCach;
    Agent agentInUpdateCheckCach;
    RoleInfoDisplay displayInUpdateCheckCach;
    MonoEventManager eMgrInUpdateCheckCach;

    #endregion

    #region android防止点击屏幕或者隐藏虚拟键

    private bool _bFirstAndroidView;
    private AndroidJavaClass _jc;
    private AndroidJavaObject _window;
    private AndroidJavaObject _decorView;
    const int SYSTEM_UI_FLAG_IMERSIVE_STICKY = 4096;
    const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
    const int SYSTEM_UI_FLAG_FULLSCREEN = 4;

    public void InitAndroidView()
    {
        // Runs once; later calls reuse the cached activity window and decor view.
        if (_jc == null)
        {
            _jc = new AndroidJavaClass("com.branoro.haxy");
            AndroidJavaObject currentActivity =  _jc.GetStatic<AndroidJavaObject>("currentActivity");
            _window = currentActivity.Call<AndroidJavaObject>("getWindow", new object[0]);
            _decorView = _window.Call<AndroidJavaObject>("getDecorView", new object[0]);
        }
    }

    public void OnCloseAndroidView()
    {
        // Does nothing until InitAndroidView has run. 4096 | 2 | 4 is 4102, the OR of the three
        // flag constants above.
        if (_decorView != null)
        {
            _decorView.Call("setSystemUiVisibility", (4096 | 2 | 4));
        }
    }

    #endregion
}

/*
 * Loads the character-creation scene from its asset bundle. On Awake the object moves under the
 * main game object and starts the Load coroutine. Load waits for the bundle callback, then loads
 * the scene asynchronously and moves the loading view through 93, 96 and 100 percent. After that
 * it calls CalbackCom and closes the loading view. The object destroys itself when any other scene
 * finishes loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using UnityEngine.SceneManagement;

public class ChuanJueLoad : MonoBehaviour
{
    string levelName = "chuangjue";
    List<string> pathList = new List<string>();
    List<string> pathList2 = new List<string>();
    /** 加载资源的类 **/
    WWW wwwSceneAB_ = null;
    AssetBundle currentSceneAB = null;
    WaitForSeconds waitForSecLoading = new WaitForSeconds(0.2f);
    public LoadCom CalbackCom;
    int downCount = 0;
    public bool isLoaded = false;
    float ftime2 = 0;

    public delegate void LoadCom();

    void Start()
    {

    }

    int loadedCount = 0;
    float timeValue;
    void Awake()
    {
        ftime2 = Time.realtimeSinceStartup;
        downCount = 0;
        SceneManager.sceneLoaded += OnSceneLoaded;

        isLoaded = false;
        gameObject.transform.parent = MainGame.currentMainGame.transform;
        gameObject.name = "chuangjueLoad";
        StartCoroutine(Load());
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        // Unity's equality treats a destroyed component as null, so the handler returns early once
        // this component is gone.
        if (null == this)
        {
            return;
        }

        //今天这玩意被异步LoadScene同时处理，所以回调会被反复触发
        if (scene.name != "chuangjue" && null != gameObject)
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Counts only non-null loads and logs once that count equals the size of pathList2.
    /// </summary>
    void RoleLoaderComplete2(Object go)
    {
        if (go != null)
        {
            loadedCount++;
            if (loadedCount == pathList2.Count)
            {
                NKDebugTool.Log(loadedCount + "+++创角角色加载完毕+++" + (Time.realtimeSinceStartup - timeValue).ToString("F5"));
            }
        }
    }

    /// <summary>
    /// Counts non-null loads in downCount.
    /// </summary>
    public void RoleLoaderComplete(Object go)
    {
        if (go != null)
        {
            downCount++;
        }
    }

    bool SceneABLoadDone = false;
    IEnumerator Load()
    {
        AssetbundleLoader.OnSceneChange();

        yield return null;

        LoadingGameView.SetText(GameGlobal.GetLang("正在加载场景资源, 请稍候..."), "-1");
        LoadingGameView.SetPercent(93, 0);

        if (DyFile.DyResDownloader.active)
        {
            // When the dynamic downloader is active, the bundle is fetched through it before
            // registration.
            yield return DyFile.DyResDownloader.instance.DyLoad("Map/chuangjue.unity3d");
        }

        string url = DyFile.DyResDownloader.GetWebPath("Map/chuangjue.unity3d", true);
        SceneABLoadDone = false;
        // OnLevelCallback only sets SceneABLoadDone, and the loop below polls that flag once per
        // frame.
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("Map/chuangjue.unity3d", OnLevelCallback);

        while (!SceneABLoadDone)
        {
            yield return null;
        }
        var sceneAsync = SceneManager.LoadSceneAsync(levelName);
        LoadingGameView.SetPercent(96, 0);
        // Polled every 0.2 seconds; with scene activation left on, progress reaches 1 only when
        // loading has finished.
        while (sceneAsync.progress != 1)
        {
            yield return waitForSecLoading;
        }
        isLoaded = true;
        LoadingGameView.SetPercent(100, 0);

        NKDebugTool.LogError("++++创角场景加载时间++++" + (Time.realtimeSinceStartup - ftime2).ToString("F5"));

        if (wwwSceneAB_ != null)
        {
            wwwSceneAB_.Dispose();
            wwwSceneAB_ = null;
        }
        if (CalbackCom != null)
        {
            CalbackCom();
        }
        UISystem.CloseView(UIFramework.UIType.LoadingGame);
    }

    void OnLevelCallback(NKAssetBundleLoadRequest req)
    {
        SceneABLoadDone = true;
    }

    void OnDestroy()
    {
        // Drops any pending load request for the bundle so its callback no longer targets this
        // component.
        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic("Map/chuangjue.unity3d");
        currentSceneAB = null;
        wwwSceneAB_ = null;
    }

}

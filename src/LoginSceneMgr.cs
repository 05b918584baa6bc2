/*
 * Loads the login scene as a coroutine started from Awake. It updates the loading view's text and
 * percentage, fetches the scene bundle through the downloader when that is active, and waits for
 * the bundle manager's callback. It then loads the scene asynchronously, lowers the main camera's
 * depth and closes the loading view. OnDestroy restores the depth and drops the bundle request.
 */
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;
using TeldeRia.Common.Resource;
using UnityEngine.SceneManagement;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;

public class LoginSceneMgr : MonoBehaviour
{
    private string levelName = "login";
    WaitForSeconds waitForSecLoading = new WaitForSeconds(0.2f);
    WWW wwwSceneAB_;
    AssetBundle currentSceneAB = null;
    /// <summary>
    /// Set only by OnLevelCallback. Load resets it to false before registering, so an earlier
    /// completion cannot let the wait loop through.
    /// </summary>
    private bool SceneABLoadDone = false;

    void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        StartCoroutine(Load());
    }

    void OnDestroy()
    {
        if(null != GameGlobal.MainCamera)
        {
            GameGlobal.MainCamera.depth = -1f;
        }
        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic("Map/login.unity3d");
        currentSceneAB = null;
        wwwSceneAB_ = null;
    }

    IEnumerator Load()
    {
        LoadingGameView.SetText(GameGlobal.GetLang("正在加载场景资源, 请稍候..."));
        LoadingGameView.SetPercent(93);

        if (DyFile.DyResDownloader.active)
        {
            yield return DyFile.DyResDownloader.instance.DyLoad("Map/login.unity3d");
        }
        string url = DyFile.DyResDownloader.GetWebPath("Map/login.unity3d");

        SceneABLoadDone = false;
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("Map/login.unity3d", OnLevelCallback, false);
        // Yields one frame at a time, so LoadSceneAsync runs only after the registered bundle
        // request has reported completion.
        while (!SceneABLoadDone)
            yield return null;

        AsyncOperation sceneAsync = SceneManager.LoadSceneAsync(levelName);
        LoadingGameView.SetPercent(96);

        // Polls every 0.2 seconds through the cached WaitForSeconds until progress reaches exactly
        // 1.
        while (sceneAsync.progress != 1)
        {
            yield return waitForSecLoading;
        }
        LoadingGameView.SetPercent(100);

        if (wwwSceneAB_ != null)
        {
            wwwSceneAB_.Dispose();
            wwwSceneAB_ = null;
        }

        if(null != GameGlobal.MainCamera)
        {
            // The depth is -10 while the login scene is up; OnDestroy puts it back to -1.
            GameGlobal.MainCamera.depth = -10f;
        }
        UISystem.CloseView(UIFramework.UIType.LoadingGame, false);
    }

    void OnLevelCallback(NKAssetBundleLoadRequest req)
    {
        SceneABLoadDone = true;
    }

    private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
    }
}

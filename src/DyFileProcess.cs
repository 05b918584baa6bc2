using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The start's side of the dynamic-file hot update: shows the update's progress on the update
/// loading view and, once the downloader has fetched every hot-update file, goes on.
/// </summary>
public class DyFileProcess : MonoBehaviour
{
    // The downloader the dynamic files come through.
    public class Downloader : DyFile.DownloadFile
    {
    }

    private static DyFileProcess _instance;

    public static DyFileProcess instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("DyFileProcess");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DyFileProcess>();
            }
            return _instance;
        }
    }

    public void DownloadingBar(int done, int total, string info)
    {
        UpdateLoadingGameView view = HotUpdateManager.Instance.GetUpdateView();
        if (view != null)
        {
            view.SetPercent(total > 0 ? done * 100f / total : 100f);
            view.SetContent(info);
        }
    }

    public void Check(Action done)
    {
        StartCoroutine(WaitHotUpdate(done));
    }

    private IEnumerator WaitHotUpdate(Action done)
    {
        while (!DyFile.DyResDownloader.instance.inited)
        {
            yield return null;
        }
        done();
    }
}

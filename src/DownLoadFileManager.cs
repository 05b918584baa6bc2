/*
 * Runs HTTP downloads through pooled WWWUpdateRequest objects held by a lazily created singleton.
 * DownLoad takes a request from the pool or makes a new one, points it at path plus file name,
 * records it as running and starts it. The request reports back through DownmLoadUpdateRequest,
 * which sorts it by whether m_WWWError is set, calls the caller's callback, and puts the request
 * back in the pool only on success. Failed requests stay in the running list and the failure list
 * and are not reused. Destory stops every pooled and running request and discards the singleton.
 */
using System;
using System.Collections.Generic;
using GameModule.UpdateGame;
using TeldeRia.Util;

/// <summary>
/// http下载文件管理器
/// </summary>
public class DownLoadFileManager
{
    private static DownLoadFileManager s_Instance;

    /// <summary>
    /// Requests whose download reported an error; StopAll clears it.
    /// </summary>
    private List<WWWUpdateRequest> _UpdateFailRequest;
    /// <summary>
    /// Free pool of finished requests: Recycle appends successful ones and Spwner hands them out
    /// from the front.
    /// </summary>
    private List<WWWUpdateRequest> _UpdateRequeset;
    /// <summary>
    /// Requests started by DownLoad that have not yet succeeded, failed ones included.
    /// </summary>
    private List<WWWUpdateRequest> _RuningRequest;

    private DownLoadFileManager()
    {
        _UpdateFailRequest = new List<WWWUpdateRequest>();
        _UpdateRequeset = new List<WWWUpdateRequest>();
        _RuningRequest = new List<WWWUpdateRequest>();
    }

    public static DownLoadFileManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new DownLoadFileManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Stops pooled and running requests and drops the instance, so the next Instance access builds empty
    /// lists.
    /// </summary>
    public static void Destory()
    {
        if (s_Instance != null)
        {
            s_Instance.StopAll();
        }
        s_Instance = null;
    }

    public void ShowLog()
    {
        ShowRequest();
        ShowTimmers();
    }

    private void ShowRequest()
    {
        string info = "=================\n" + "_RuningRequest count:" + _RuningRequest.Count;
        foreach (WWWUpdateRequest item in _RuningRequest)
        {
            info += "va path:" + item.m_Url + " state:" + item.m_AsynState.ToString() + "\n";
            if (item._Timer != null)
            {
                info += " timmer:" + item._Timer.IsStarted + "\n";
            }
            if (item.m_CurWWW != null)
            {
                info += " WWW:" + item.m_CurWWW.isDone.ToString();
            }
        }
        info += "=================\n";
        NKUpdateGame.Log(info);
    }

    private void ShowTimmers()
    {
        NKUpdateGame.Log("ShowTimmers");
        // Uses the same string that WWWUpdateRequest.StartTimer puts at the front of each timer
        // name.
        List<NKTimer> timers = TeldeRia.Util.TimeManager.GetTimmers("WWWUpdateRequest");
        if (timers != null && timers.Count > 0)
        {
            var info = "===============ShowTimmers begin=============\n";
            foreach (var item in timers)
            {
                info += "Time name:" + item.Name + " IsStart:" + item.IsStarted;
            }
            info += "===============ShowTimmers end=============\n";
            NKUpdateGame.Log(info);
        }
    }
    /// <summary>
    /// 停止运行的所有HTTP下载request
    /// </summary>
    private void StopAll()
    {
        if (_UpdateFailRequest != null)
        {
            _UpdateFailRequest.Clear();
        }
        // Stop disposes each request's timer and clears its internal callback, so
        // DownmLoadUpdateRequest is no longer reached through it; the running list keeps its
        // entries.
        if (_UpdateRequeset != null && _UpdateRequeset.Count > 0)
        {
            foreach (WWWUpdateRequest item in _UpdateRequeset)
            {
                item.Stop();
            }
        }
        if (_RuningRequest != null && _RuningRequest.Count > 0)
        {
            foreach (WWWUpdateRequest item in _RuningRequest)
            {
                item.Stop();
            }
        }
    }

    /// <summary>
    /// 下载
    /// </summary>
    /// <param name="path"></param>
    public void DownLoad(string fileName, string path, WWWUpdateRequest.AsyncLoadComplete<WWWUpdateRequest> callBack = null)
    {
        // A pooled request keeps its old fields, so every field the next caller depends on is
        // overwritten here; RegisterCallBack replaces the previous internal callback rather than
        // adding to it.
        WWWUpdateRequest temp = Spwner();
        // The URL is a plain concatenation, e.g. path "res/" and fileName "a.bundle" give
        // "res/a.bundle", so path must carry its own trailing slash.
        temp.m_Url = path + fileName;
        temp.m_FileName = fileName;
        temp.LoadDoneEvent = callBack;
        temp.RegisterCallBack(DownmLoadUpdateRequest);
        // Added before StartLoad so the request is already tracked as running by the time it can
        // complete.
        _RuningRequest.Add(temp);
        temp.StartLoad();
    }

    /// <summary>
    /// 更新请求回调，判断文件包下载项是否下载完毕
    /// </summary>
    /// <param name="req">Request.</param>
    private void DownmLoadUpdateRequest(WWWUpdateRequest req)
    {
        NKUpdateGame.Log("DownLoadFileManager updateCount:" + _UpdateRequeset.Count);
        // A non-empty m_WWWError marks failure; the Contains check keeps the request in the
        // running list only once.
        if (!string.IsNullOrEmpty(req.m_WWWError))
        {
            if (_UpdateFailRequest == null)
            {
                _UpdateFailRequest = new List<WWWUpdateRequest>();
            }
            if (!_RuningRequest.Contains(req))
            {
                _RuningRequest.Add(req);
            }
            _UpdateFailRequest.Add(req);
        }
        else
        {
            // On success the request leaves the running list, and removing it from the pool first
            // keeps Recycle from putting it there twice.
            _RuningRequest.Remove(req);
            if (_UpdateRequeset.Contains(req))
            {
                _UpdateRequeset.Remove(req);
            }
        }
        // The caller's callback runs before the request goes back to the pool, so a DownLoad
        // started from inside it gets a different instance.
        if (req.LoadDoneEvent != null)
        {
            req.LoadDoneEvent(req);
        }
        // Only successful requests return to the pool; failed ones keep their error and stay out
        // of reuse.
        if (string.IsNullOrEmpty(req.m_WWWError))
        {
            Recycle(req);
        }
    }

    private void Recycle(WWWUpdateRequest request)
    {
        if (_UpdateRequeset == null)
        {
            _UpdateRequeset = new List<WWWUpdateRequest>();
        }
        _UpdateRequeset.Add(request);
    }

    private WWWUpdateRequest Spwner()
    {
        WWWUpdateRequest request = null;
        // Takes the oldest pooled request first; with an empty pool a new one is built, so the
        // pool never limits how many downloads run at once.
        if (_UpdateRequeset.Count > 0)
        {
            request = _UpdateRequeset[0];
            _UpdateRequeset.RemoveAt(0);
        }
        else
        {
            request = new WWWUpdateRequest();
        }
        return request;
    }


}

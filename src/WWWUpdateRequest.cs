/*
 * Wraps one UnityEngine.WWW download and polls it on an NKTimer with a zero interval until it
 * errors or finishes, then calls the single callback given to RegisterCallBack. StartLoad clears
 * the previous error, creates the WWW, starts the timer and sets Loading. DoFunc disposes the
 * timer and sets m_AsynState to Done for success and error alike, so callers must read m_WWWError
 * to tell the two apart.
 */
using System;
using GameModule.UpdateGame;
using TeldeRia.Util;

public class WWWUpdateRequest
{
    public WWWState m_AsynState = WWWState.Idle;
    public string m_Url;
    public string m_FileName;
    public string m_WWWError;

    public NKTimer _Timer;
    public UnityEngine.WWW m_CurWWW;

    public enum WWWState
    {
        Idle = 0,
        Stop,
        Loading,
        Done,
        ErrorDone,
    }

    public delegate void AsyncLoadComplete<T>(T t);

    private event AsyncLoadComplete<WWWUpdateRequest> _LoadDone;

    public Action LoadDoneAction;

    /// <summary>
    /// Not called by this class; DownLoadFileManager sets it and calls it after its own handling.
    /// </summary>
    public AsyncLoadComplete<WWWUpdateRequest> LoadDoneEvent;

    public void Stop()
    {
        m_AsynState = WWWState.Stop;
        if (_Timer != null)
        {
            _Timer.Dispose();
            _Timer = null;
        }
        _LoadDone = null;
    }

    public void RegisterCallBack(AsyncLoadComplete<WWWUpdateRequest> loadDone)
    {
        _LoadDone = loadDone;
    }

    public void StartLoad()
    {
        m_WWWError = null;
        InitWWW(m_Url);
        StartTimer();
        m_AsynState = WWWState.Loading;
    }

    private void InitWWW(string url)
    {
        m_CurWWW = new UnityEngine.WWW(url);
    }

    private void StartTimer()
    {
        // DoFunc and Stop null the timer, so a reused request gets a fresh timer named after its
        // new URL.
        if (_Timer == null)
        {
            _Timer = new NKTimer("WWWUpdateRequest" + m_Url);
            _Timer.Interval = TimeSpan.FromMilliseconds(0);
            _Timer.Tick = Update;
            _Timer.Start();
        }
    }

    private int count = 0;
    private void ShowLog()
    {
        count++;
        // Logs once per 1000 polls, which keeps the output down while a download is slow.
        if (count == 1000)
        {
            count = 0;
            NKUpdateGame.Log("wwwRequset path:" + m_Url + "wwwState:" + m_CurWWW.isDone + " wwwError:" + m_CurWWW.error);
        }
    }

    private void Update(object sender, EventArgs args)
    {
        if (m_CurWWW != null)
        {
            ShowLog();
            m_WWWError = m_CurWWW.error;
            // The error is checked before isDone, so a finished request that has an error counts
            // as a failure.
            if (!string.IsNullOrEmpty(m_CurWWW.error))
            {
                m_AsynState = WWWState.ErrorDone;
                NKDebugTool.Log("download error:" + m_WWWError + "file path:" + m_Url);
                DoFunc();
            }
            else if (m_CurWWW.isDone)
            {
                m_AsynState = WWWState.Done;
                DoFunc();
            }
        }
        else
        {
            DoFunc();
            m_WWWError = "wwwIsNull";
        }
    }

    private void DoFunc()
    {
        m_AsynState = WWWState.Done;
        _Timer.Dispose();
        _Timer = null;
        if (_LoadDone != null)
        {
            _LoadDone(this);
        }
    }
}

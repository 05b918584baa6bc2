/*
 * Drives one file download for the update flow and watches it for stalls and lost connectivity.
 * StartDownload creates a DownlaodFile component, keeps the handler it returns, and registers
 * DownDone for completion. Every frame, Update samples the handler's byte count to derive a speed,
 * reports it to NKUpdateGame and refreshes the progress view. Every 10th frame CheckNetwork
 * handles loss and return of connectivity, and every 30th frame CheckProcess detects a stalled
 * UpdatePercent. A stall restart stops the current DownlaodFile, deletes the ".temp" file beside
 * filePath and calls StartDownload; a network restart calls StartDownload without deleting that
 * file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using MessageContent = NKBaseSDK.MessageContent;

/// <summary>
/// Until StartDownload has been called, handler stays null, so Update only makes the per-frame
/// OnDownLoad report and CheckProcess returns at once.
/// </summary>
public class DownMgr : MonoBehaviour
{
    /// <summary>
    /// Seconds this component has run, summed from Time.deltaTime at the end of each Update; also
    /// reported on quit.
    /// </summary>
    float DownTime;
    /// <summary>
    /// Value of DownTime at the last speed sample; it is 0 only until the first sample, which is
    /// how Update recognises the first measurement.
    /// </summary>
    float LastDownTime;
    /// <summary>
    /// handler.DownedLength at the last sample; the next sample's speed is the difference from it.
    /// </summary>
    long LastDownedLength;
    /// <summary>
    /// Last nonzero speed sample; it is 0 until the handler has delivered bytes, and while it is 0
    /// the progress view is left untouched.
    /// </summary>
    float LastNetVelocity;

    /// <summary>
    /// UpdatePercent remembered the last time CheckProcess saw it change; compared with == to
    /// detect a stall.
    /// </summary>
    float downProcess;
    /// <summary>
    /// Consecutive CheckProcess calls with unchanged progress; reset when progress moves or after a
    /// stall is handled.
    /// </summary>
    int stopProcess = 0;
    /// <summary>
    /// True while the stall dialog is open; it freezes stopProcess, so no second stall is raised
    /// meanwhile.
    /// </summary>
    bool isSkip2 = false;
    /// <summary>
    /// Stalls handled while the network was reachable since progress last moved; the first two
    /// cause a silent restart, the third and later show the dialog.
    /// </summary>
    int noneResponseCount = 0;

    /// <summary>
    /// URL and destination of the current download, set by StartDownload and reused by every
    /// restart.
    /// </summary>
    string m_srcUrl;
    string filePath;

    /// <summary>
    /// When set, CheckNetwork disposes the download while offline and restarts it once connectivity
    /// returns; StartDownload clears it.
    /// </summary>
    public bool noNet;
    /// <summary>
    /// CheckNetwork calls seen offline, not counted while the no-network dialog is open; reset to 0
    /// when connectivity is back.
    /// </summary>
    int timeNoNet = 0;

    DownlaodFile downObj;

    /// <summary>
    /// Set by DownDone, so a later reconnect in CheckNetwork does not restart a finished download.
    /// </summary>
    bool totalDone = false;

    /// <summary>
    /// Returned by DownlaodFile.StartDownload; null before the first start or when that call
    /// returns null, which disables speed, progress and stall checks.
    /// </summary>
    _DownloadHandler handler;

    /// <summary>
    /// No-network dialog returned by ShowLightMsgBox, kept so CheckNetwork can hide it on
    /// reconnect.
    /// </summary>
    LightMsgBox lmb;

    /// <summary>
    /// True while the no-network dialog is open; pauses timeNoNet counting.
    /// </summary>
    bool isSkip = false;

    void Update()
    {
        // Runs every frame, even before StartDownload, passing the latest speed and URL.
        NKUpdateGame.Instance.OnDownLoad(LastNetVelocity , m_srcUrl);

        if (Time.frameCount % 10 == 0)//每10帧更新一次，让本代码检测时间间隔长一点让c#的ui热更好起来，
        {
            CheckNetwork();
        }

        // Stall check every 30 frames, so the stall threshold in CheckProcess is counted in
        // 30-frame steps.
        if (Time.frameCount % 30 == 0)
        {
            CheckProcess();
        }

        // Samples at most once per second of DownTime. The speed is the bytes gained since the
        // last sample divided by 1024, not divided by the elapsed time, so an interval a little
        // over a second gives a slightly higher value; 512000 new bytes give 500.
        if (handler != null && DownTime - LastDownTime >= 1)
        {
            long increase = handler.DownedLength - LastDownedLength;
            if (increase > 0)
            {
                float currVelocity = increase / 1024.0f;

                //打速度点
                if(LastDownTime == 0)
                {
                    // LastDownTime becomes at least 1 after the first sample, so FirstNetVelocity
                    // is reported once per component, restarts included, and only when
                    // GetIsMiniPack is true.
                    if (NKUpdateGame.GetIsMiniPack())
                    {
                        List<MessageContent> lmc = new List<MessageContent>();
                        MessageContent mc = new MessageContent("NetVelocity", currVelocity.ToString());
                        lmc.Add(mc);
                        NKBaseSDK.HitPoint("FirstNetVelocity", lmc);
                    }
                }

                if (LastNetVelocity > 0)
                {
                    // A big change is one sample at least double the other with either at least
                    // 200: 150 then 320 qualifies (320 ≥ 300 and ≥ 200), while 80 then 170 does
                    // not because neither reaches 200.
                    if (LastNetVelocity >= currVelocity * 2 || currVelocity >= LastNetVelocity * 2)
                    {
                        if (LastNetVelocity >= 200 || currVelocity >= 200)
                        {
                            if (NKUpdateGame.GetIsMiniPack())
                            {
                                List<MessageContent> lmc = new List<MessageContent>();
                                MessageContent mc = new MessageContent("NetVelocity", currVelocity.ToString());
                                lmc.Add(mc);
                                NKBaseSDK.HitPoint("BigChangeNetVelocity", lmc);
                            }
                        }
                    }
                }
                LastNetVelocity = currVelocity;
            }
            // Sample time and byte count move forward even when nothing arrived, so an empty
            // interval is not merged into the next one, while LastNetVelocity keeps the last
            // nonzero speed.
            LastDownTime = DownTime;
            LastDownedLength = handler.DownedLength;
        }

        UpdateLoadingGameView updateView;

        if (SystemInfo.systemMemorySize < 1100)
        {
            if (handler != null && LastNetVelocity > 0)
            {
                updateView = HotUpdateManager.Instance.GetUpdateView();
                // Carrier data gets the data-usage warning; any other reachability, including
                // none, gets the Wi-Fi message.
                if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                {
                    updateView.SetCosttimetxt(LanguagesManager.Instance.GetLanguage("你当前的网络环境是4G，请注意流量"));
                }
                else
                {
                    updateView.SetCosttimetxt(LanguagesManager.Instance.GetLanguage("你当前的网络环境是wifi，请放心下载"));
                }
                // Both byte counts are divided by 1024 twice, giving MB when they are bytes:
                // 52428800 bytes finished earlier plus 10485760 in this handler gives 60.
                NKUpdateGame.Instance.NewRefreshProgress((NKUpdateGame.Instance.DownOverLength / 1024f + handler.DownedLength / 1024f )  / 1024f, 662f);
            }
        }
        else
        {
            if (handler != null && LastNetVelocity > 0)
            {
                updateView = HotUpdateManager.Instance.GetUpdateView();
                if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                {
                    updateView.SetCosttimetxt(LanguagesManager.Instance.GetLanguage("你当前的网络环境是4G，请注意流量"));
                }
                else
                {
                    updateView.SetCosttimetxt(LanguagesManager.Instance.GetLanguage("你当前的网络环境是wifi，请放心下载"));
                }
                NKUpdateGame.Instance.NewRefreshProgress((NKUpdateGame.Instance.DownOverLength / 1024f + handler.DownedLength / 1024f )  / 1024f, 662f);
            }
        }
        // Added last, so the one-second check above compares against the time before this frame.
        DownTime += Time.deltaTime;
    }

    /// <summary>
    /// A stall is 9 consecutive calls with UpdatePercent unchanged (stopProcess &gt; 8), about 270
    /// frames. Offline stalls are only reported. Online stalls restart the download, silently the
    /// first two times and through a dialog from the third on, until progress moves and the else
    /// branch resets both counters.
    /// </summary>
    void CheckProcess()
    {
        if (handler == null)
            return;

        // Exact float equality: any change in UpdatePercent, however small, counts as progress.
        if (NKUpdateGame.Instance.UpdatePercent == downProcess)
        {
            if (!isSkip2)
            {
                stopProcess++;
            }

            if (stopProcess > 8)
            {
                if (NKUpdateGame.GetIsMiniPack())
                {
                    List<MessageContent> lmc = new List<MessageContent>();
                    MessageContent mc = new MessageContent("CheckProcess", "7S无进度");
                    lmc.Add(mc);
                    NKBaseSDK.HitPoint("ImportHitPoint_CheckProcess", lmc);
                }

                Debug.LogError(m_srcUrl + "+++CheckProcess+++这里是重要打点---7S无进度 ++" + this.filePath);
                // Reset so the next stall needs another 9 unchanged calls.
                stopProcess = 0;
                // Offline stalls are only reported here; noneResponseCount does not grow and
                // nothing is restarted.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (NKUpdateGame.GetIsMiniPack())
                    {
                        List<MessageContent> lmc = new List<MessageContent>();
                        MessageContent mc = new MessageContent("NotReachable", "无进度,玩家自己的网断了，不能正确下载");
                        lmc.Add(mc);
                        NKBaseSDK.HitPoint("NotReachable", lmc);
                    }
                }
                else
                {
                    if (NKUpdateGame.GetIsMiniPack())
                    {
                        List<MessageContent> lmc = new List<MessageContent>();
                        MessageContent mc = new MessageContent("Reachable", "7S无进度,网连着，但是下载不下来，可能是cdn坏了，也可能是下载的包有问题");
                        lmc.Add(mc);
                        NKBaseSDK.HitPoint("Reachable", lmc);
                    }
                    noneResponseCount++;
                    // noneResponseCount values 1 and 2 take the silent restart below; 3 and above
                    // raise the dialog, since the count is only reset when progress moves.
                    if (noneResponseCount > 2)
                    {
                        if (!isSkip2)
                        {
                            if (NKUpdateGame.GetIsMiniPack())
                            {
                                List<MessageContent> lmc = new List<MessageContent>();
                                MessageContent mc = new MessageContent("noneResponseCount1", "7S无进度,网连着，但是下载不下来，删除包体尝试了");
                                lmc.Add(mc);
                                NKBaseSDK.HitPoint("noneResponseCount1", lmc);
                            }
                            // Set before showing the dialog and cleared in its callback, so while
                            // it is open stopProcess does not grow and no second dialog is raised.
                            isSkip2 = true;
                            string[] btnNames1 = { LanguagesManager.Instance.GetLanguage("确定") };
                            HotUpdateManager.Instance.ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("提示"), LanguagesManager.Instance.GetLanguage("资源服务器网络环境异常，请稍后再试！"), btnNames1, delegate (int i, GameObject go)
                            {
                                go.SetActive(false);
                                // Indices 0, 1 and 2 all run the same restart: stop and destroy
                                // the current DownlaodFile, delete the ".temp" file beside
                                // filePath, then StartDownload with the saved URL and path.
                                switch (i)
                                {
                                    case 0:
                                        isSkip2 = false;
                                        if (NKUpdateGame.GetIsMiniPack())
                                        {
                                            List<MessageContent> lmc = new List<MessageContent>();
                                            MessageContent mc = new MessageContent("noneResponseCount2", "7S无进度,网连着，但是下载不下来，玩家继续等待下载游戏");
                                            lmc.Add(mc);
                                            NKBaseSDK.HitPoint("noneResponseCount2", lmc);
                                        }
                                        if (null != downObj)
                                        {
                                            downObj.StopDownload(m_srcUrl);
                                            DestroyImmediate(downObj);
                                        }
                                        // Backslashes become forward slashes before ".temp" is
                                        // appended; C:\a\b.ab is checked as C:/a/b.ab.temp.
                                        string url = this.filePath.Replace('\\', '/') + ".temp";
                                        if (File.Exists(url))
                                        {
                                            File.Delete(url);
                                        }
                                        StartDownload(m_srcUrl, this.filePath);
                                        break;
                                    case 1:
                                        isSkip2 = false;
                                        if (NKUpdateGame.GetIsMiniPack())
                                        {
                                            List<MessageContent> lmc = new List<MessageContent>();
                                            MessageContent mc = new MessageContent("noneResponseCount2", "7S无进度,网连着，但是下载不下来，玩家继续等待下载游戏");
                                            lmc.Add(mc);
                                            NKBaseSDK.HitPoint("noneResponseCount2", lmc);
                                        }
                                        if (null != downObj)
                                        {
                                            downObj.StopDownload(m_srcUrl);
                                            DestroyImmediate(downObj);
                                        }
                                        string url1 = this.filePath.Replace('\\', '/') + ".temp";
                                        if (File.Exists(url1))
                                        {
                                            File.Delete(url1);
                                        }
                                        StartDownload(m_srcUrl, this.filePath);
                                        break;
                                    case 2:
                                        isSkip2 = false;
                                        if (NKUpdateGame.GetIsMiniPack())
                                        {
                                            List<MessageContent> lmc = new List<MessageContent>();
                                            MessageContent mc = new MessageContent("noneResponseCount2", "7S无进度,网连着，但是下载不下来，玩家继续等待下载游戏");
                                            lmc.Add(mc);
                                            NKBaseSDK.HitPoint("noneResponseCount2", lmc);
                                        }
                                        if (null != downObj)
                                        {
                                            downObj.StopDownload(m_srcUrl);
                                            DestroyImmediate(downObj);
                                        }
                                        string url2 = this.filePath.Replace('\\', '/') + ".temp";
                                        if (File.Exists(url2))
                                        {
                                            File.Delete(url2);
                                        }
                                        StartDownload(m_srcUrl, this.filePath);
                                        break;
                                }

                            }, false);
                        }
                    }
                    else
                    {
                        if (NKUpdateGame.GetIsMiniPack())
                        {
                            List<MessageContent> lmc = new List<MessageContent>();
                            MessageContent mc = new MessageContent("noneResponseCount3", "7S无进度,网连着，但是下载不下来，开始清除原来的request,开始清除原来的包体");
                            lmc.Add(mc);
                            NKBaseSDK.HitPoint("noneResponseCount3", lmc);
                        }
                        // Silent restart for the first two online stalls, with the same steps as
                        // the dialog callback plus a hit point before and after.
                        if (null != downObj)
                        {
                            downObj.StopDownload(m_srcUrl);
                            DestroyImmediate(downObj);
                        }
                        // The file deleted here ends in ".temp", the same as in the dialog
                        // branch.
                        string url = this.filePath.Replace('\\', '/') + ".temp";
                        if (File.Exists(url))
                        {
                            File.Delete(url);
                        }

                        if (NKUpdateGame.GetIsMiniPack())
                        {
                            List<MessageContent> lmc = new List<MessageContent>();
                            MessageContent mc = new MessageContent("noneResponseCount4", "7S无进度,网连着，但是下载不下来，清除完成，开始重连CDN");
                            lmc.Add(mc);
                            NKBaseSDK.HitPoint("noneResponseCount4", lmc);
                        }
                        StartDownload(m_srcUrl, this.filePath);
                    }
                }
            }
        }
        else
        {
            // Progress moved: clear both counters and take the new percent as the baseline.
            noneResponseCount = 0;
            stopProcess = 0;
            downProcess = NKUpdateGame.Instance.UpdatePercent;
        }
    }

    /// <summary>
    /// Reports run time and percent on quit whether or not GetIsMiniPack is true.
    /// </summary>
    void OnApplicationQuit()
    {
        List<MessageContent> lmc = new List<MessageContent>();
        MessageContent mc = new MessageContent("OnApplicationQuitDownInfo", "下载了" + DownTime + "秒" + "百分比 = " + NKUpdateGame.Instance.UpdatePercent);
        lmc.Add(mc);
        NKBaseSDK.HitPoint("OnApplicationQuit", lmc);
    }

    /// <summary>
    /// Used for the first start and every restart. The parameters shadow the fields, so the
    /// assignments below store them for later restarts. A new "Download" GameObject gets a
    /// DownlaodFile linked back through InitMgr; if its StartDownload returns null, no completion
    /// callback is registered.
    /// </summary>
    internal void StartDownload(string m_srcUrl, string filePath)
    {
        if (NKUpdateGame.GetIsMiniPack())
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("StartDownload_url" , "下载" + m_srcUrl);
            lmc.Add(mc);
            NKBaseSDK.HitPoint("StartDownload", lmc);
        }

        this.m_srcUrl = m_srcUrl;
        this.filePath = filePath;
        // Clearing noNet and totalDone makes this the live download again for CheckNetwork.
        noNet = false;
        totalDone = false;

        downObj = new GameObject("Download").AddComponent<DownlaodFile>();
        downObj.InitMgr(this);
        handler = downObj.StartDownload(m_srcUrl, filePath);
        if (handler == null)
        {
            return;
        }
        handler.RegisteCompleteBack(DownDone);
    }

    /// <summary>
    /// Completion callback registered in StartDownload. It reports the network type, disposes and
    /// destroys the download object, unregisters itself and destroys this GameObject. It then hands
    /// back to NKUpdateGame.DownLoadDone; that last call uses only the argument and the static
    /// instance.
    /// </summary>
    void DownDone(string back)
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("nettype", "小包资源下载完成4g");
            lmc.Add(mc);
            NKBaseSDK.HitPoint("DownDone", lmc);
        }
        else
        {
            List<MessageContent> lmc = new List<MessageContent>();
            MessageContent mc = new MessageContent("nettype", "小包资源下载完成wifi");
            lmc.Add(mc);
            NKBaseSDK.HitPoint("DownDone", lmc);
        }

        // Set before teardown, so CheckNetwork will not restart the finished download.
        totalDone = true;

        downObj.OnDispose();
        DestroyImmediate(downObj.gameObject);
        downObj = null;

        handler.RemoveCompleteBack(DownDone);

        DestroyImmediate(gameObject);

        NKUpdateGame.Instance.DownLoadDone(back);
    }

    /// <summary>
    /// Offline, it counts calls and shows a one-button dialog at each multiple of 60 (600 frames);
    /// isSkip pauses counting while the dialog is open. Back online, it reports outages of 15 or
    /// more calls and resets the counter. If noNet is set and the download is unfinished, it starts
    /// again and hides the dialog.
    /// </summary>
    void CheckNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (!isSkip)
            {
                timeNoNet++;
            }
            // timeNoNet is 1 on the first offline call, so the dialog first appears at 60, not at
            // 0.
            if ((timeNoNet % 60 == 0) && (!isSkip))
            {
                isSkip = true;
                string[] btnNames1 = {LanguagesManager.Instance.GetLanguage("确定")};
                lmb = HotUpdateManager.Instance.ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("提示"), LanguagesManager.Instance.GetLanguage("当前设备网络环境异常，请检查！"), btnNames1, delegate (int i, GameObject go)
                {
                    go.SetActive(false);
                    switch (i)
                    {
                        case 0:
                            isSkip = false;
                            break;
                        case 1:
                            isSkip = false;
                            break;
                        case 2:
                            isSkip = false;
                            break;
                    }

                }, false);
            }
            // Offline with noNet set: the running DownlaodFile is disposed so it can be replaced
            // on reconnect.
            if (noNet)
            {
                if (null != downObj)
                {
                    downObj.OnDispose();
                    Destroy(downObj);
                }
            }

        }
        else
        {
            // Dividing by 3 treats each call as a third of a second, which matches 10 frames at 30
            // frames per second; 15 calls are reported as 5 seconds.
            if (timeNoNet >= 15)
            {
                List<MessageContent> lmc = new List<MessageContent>();
                MessageContent mc = new MessageContent("timeNoNet", "断线了" + timeNoNet/3.0f + "秒");
                lmc.Add(mc);
                NKBaseSDK.HitPoint("downFail", lmc);
            }

            timeNoNet = 0;
            // Only downloads marked noNet restart; otherwise an offline period just resets the
            // counter.
            if (noNet && !totalDone)
            {
                StartDownload(m_srcUrl, filePath);
                // Hides the dialog and clears isSkip, so a later outage can raise it again.
                if(null != lmb)
                {
                    isSkip = false;
                    lmb.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnDestroy()
    {
    }
}

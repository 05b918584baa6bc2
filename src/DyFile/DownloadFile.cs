/*
 * Runs the HTTP transfers for the dynamic-file downloader, with one live UnityWebRequest per URL
 * whose download handler reports bytes received and writes to a save path. StartDownload registers
 * a request in listRequest, or hands back the file's existing handler while it has no error.
 * Update polls every frame: it tracks stalled progress, sends timing points through
 * DyResDownloader's static hooks and marks handlers as failed. It disposes finished or failed
 * requests after the loop and can ask DyResDownloader.instance to retry. StopDownload and
 * OnDispose tear requests down early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace DyFile
{
    public class DownloadFile : MonoBehaviour
    {
        Texture debugTex;

        /// <summary>
        /// Keyed by the full URL, so a URL has at most one live request; StartDownload,
        /// StopDownload and Update all remove entries before a URL can be added again.
        /// </summary>
        public Dictionary<string, UnityWebRequest> listRequest = new Dictionary<string, UnityWebRequest>();

        public List<_DownloadHandler.DownloadDebug> debugs = new List<_DownloadHandler.DownloadDebug>();

        /// <summary>
        /// Outcome flag set true when any request fails or stalls and false when one finishes
        /// cleanly, so it reflects the latest request to end, not all of them.
        /// </summary>
        private bool _error = false;

        public void AddDebug(_DownloadHandler.DownloadDebug dd)
        {
            debugs.Add(dd);
        }
        public void RemoveDebug(_DownloadHandler.DownloadDebug dd)
        {
            if (debugs.Contains(dd))
            {
                debugs.Remove(dd);
            }
        }

        void OnGUI()
        {
        }

        /// <summary>
        /// Returns the handler that receives the body for url. If the URL is already tracked and
        /// dyFile's handler has no error, that running handler is returned and nothing new starts.
        /// Otherwise the old request is disposed and dropped, so the Add below cannot throw on a
        /// duplicate key.
        /// </summary>
        public _DownloadHandler StartDownload(DyResDownloader.DyResFileInf dyFile, string url, string savePath)
        {
            if (listRequest.ContainsKey(url))
            {
                if (dyFile.downHandler != null)
                {
                    if (dyFile.downHandler.error)
                    {
                        if (listRequest[url] != null)
                            listRequest[url].Dispose();
                        listRequest[url] = null;//修复await error的时候这里dispose会报错
                        listRequest.Remove(url);
                    }
                    else
                    {
                        return dyFile.downHandler;
                    }
                }
                else
                {
                    if (listRequest[url] != null)
                        listRequest[url].Dispose();
                    listRequest[url] = null;
                    listRequest.Remove(url);
                }
            }
            // The handle is built before the header is set, so whatever DownedLength it starts
            // with becomes the resume offset; with 0 the header reads "bytes=0-", a request for
            // the whole body.
            var handle = new _DownloadHandler(this, savePath);
            var req = UnityWebRequest.Get(url);
            
            req.chunkedTransfer = true;
            // The request owns the handler, so disposing the request in Update or StopDownload
            // also disposes the handler.
            req.disposeDownloadHandlerOnDispose = true;

            req.SetRequestHeader("Range", "bytes=" + handle.DownedLength + "-");
            req.downloadHandler = handle;
            req.Send();

            listRequest.Add(url, req);

            return handle;
        }

        /// <summary>
        /// Removes the URL first so Update no longer sees it, then lets the handler run OnDispose,
        /// and only then aborts and disposes the request. Unknown URLs are ignored.
        /// </summary>
        public void StopDownload(string url)
        {
            UnityWebRequest req = null;

            if (!listRequest.TryGetValue(url, out req))
                return;

            listRequest.Remove(url);

            var handle = req.downloadHandler as _DownloadHandler;
            handle.OnDispose();

            req.Abort();
            req.Dispose();
        }

        /// <summary>
        /// Overridable failure hook; the base only logs request.error and ignores a null request or
        /// one without error text.
        /// </summary>
        public virtual void OnError(UnityWebRequest request, string url)
        {
            if (request != null)
                if (request.error != null)
                    UnityEngine.Debug.LogError("+++++requestError+++"+ request.error);
        }

        public bool Error
        {
            get
            {
                return _error;
            }
            set
            {
                if (_error != value)
                {
                    _error = value;
                }
            }
        }
        /// <summary>
        /// Timing state for any URL containing "test.zip": seconds accumulated while it is in
        /// flight, the count of 10-second marks passed, and whether the one 5-second point was
        /// sent. It is shared by all such requests and is not reset when one ends.
        /// </summary>
        float ZIPLoadTime;
        int ZIPLoad10stimes;
        bool HaveZIPLoadTime5Spoint;
        /// <summary>
        /// Finished or failed URLs are collected in done and removed only after the foreach,
        /// because changing listRequest while enumerating its keys would throw.
        /// </summary>
        void Update()
        {
            var haveError = false;
            List<string> done = new List<string>();
            foreach (var url in listRequest.Keys)
            {
                var req = listRequest[url];
                if (req != null && !req.isDone)
                {
                    //在正在下载test.zip这个文件的过程中
                    if (url.Contains("test.zip"))
                    {
                        // At 60 fps each frame adds about 0.0167 s. After 5 s one ZIPLoad5S point
                        // is sent with the fraction DownedLength/ContentLength (2,000,000 of
                        // 8,000,000 gives 0.25), and every 10 s a ZIPLoad10S point is sent with
                        // the running count.
                        ZIPLoadTime += Time.deltaTime;
                        if (ZIPLoadTime >= 5 && !HaveZIPLoadTime5Spoint)
                        {
                            //计算下载完成百分比，上传点
                            var h = req.downloadHandler as _DownloadHandler;
                            if (DyResDownloader.hitpoint2 != null)
                            {
                                float downedProgress = h.DownedLength / (float)h.ContentLength;
                                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                                dic.Add("currProgress", downedProgress.ToString());
                                DyResDownloader.hitpoint2("ZIPLoad5S", dic);
                                HaveZIPLoadTime5Spoint = true;
                            }
                        }
                        if (ZIPLoadTime >= 10)
                        {
                            ZIPLoad10stimes++;
                            //计算下载完成百分比，上传点
                            if (DyResDownloader.hitpoint2 != null)
                            {
                                var h = req.downloadHandler as _DownloadHandler;
                                float downedProgress = h.DownedLength / (float)h.ContentLength;
                                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                                dic.Add("Times", ZIPLoad10stimes.ToString());
                                dic.Add("currProgress", downedProgress.ToString());
                                DyResDownloader.hitpoint2("ZIPLoad10S", dic);
                            }
                            // Resetting to 0 starts the next 10-second window; the 5-second flag
                            // stays set, so that point is sent once.
                            ZIPLoadTime = 0;
                        }
                    }
                    
                    if (listRequest[url] != null && listRequest[url].downloadHandler != null)
                    {
                        var h = listRequest[url].downloadHandler as _DownloadHandler;
                        // Stall detection: ProgressStopTime grows while the byte count is
                        // unchanged between frames and drops to 0 as soon as new bytes arrive.
                        if (h.LastDownedLength == h.DownedLength)
                        {
                            h.ProgressStopTime += Time.deltaTime;
                        }
                        else
                        {
                            h.LastDownedLength = h.DownedLength;
                            h.ProgressStopTime = 0;
                        }

                        // Handles a URL containing "dyfile" that has received no byte for 5 s. The
                        // first time, changeToHttp is switched on and haveError queues a Retry. If
                        // changeToHttp was already on, it is switched back off and the failure
                        // goes to OnError instead, so the two outcomes alternate.
                        if(url.Contains("dyfile") && h.DownedLength == 0 && h.ProgressStopTime >= 5)
                        {
                            if (!DyResDownloader.changeToHttp)
                            {
                                //上传activity_results  changeToHttp
                                if (DyResDownloader.hitpoint != null)
                                {
                                    DyResDownloader.hitpoint("changeToHttp", "url", url);
                                }
                                DyResDownloader.changeToHttp = true;
                                Error = true;
                                h.error = true;
                                done.Add(url);
                                haveError = true;
                            }
                            else
                            {
                                DyResDownloader.changeToHttp = false;
                                //上传 服务器错误change to http
                                Error = true;
                                h.error = true;
                                done.Add(url);
                                OnError(req, url);
                                haveError |= false;
                                if (DyResDownloader.hitpoint != null)
                                {
                                    DyResDownloader.hitpoint("dyfileProgressNOchange10S", "url", url);
                                }
                            }
                        }else if(h.ProgressStopTime >= 7 && url.Contains("test.zip"))
                        {
                            Error = true;
                            h.error = true;
                            done.Add(url);
                            OnError(req, url);
                            haveError |= false;
                            ///发恰SDK报告test.zip下载卡死了
                            if (DyResDownloader.hitpoint != null)
                            {
                                DyResDownloader.hitpoint("ProgressNOchange7S", "url", url);
                            }
                        }
                    }
                    
                }
                else if (req != null && req.isDone)
                {
                    // On an error the handler is marked failed. For test.zip, for dyfile, or while
                    // loading is 2, the error only goes to OnError; any other URL triggers Retry
                    // at the end of this frame. Either way the URL is removed below.
                    if (req.isError)
                    {
                        Error = true;
                        if (listRequest[url].downloadHandler != null)
                        {
                            var h = listRequest[url].downloadHandler as _DownloadHandler;
                            h.error = true;
                        }
                        if (DyResDownloader.hitpoint != null)
                        {
                            DyResDownloader.hitpoint("requestIsError", "url", url);
                        }
                        if (url.Contains("test.zip") || url.Contains("dyfile") || DyResDownloader.loading == 2)
                        {
                            haveError |= false;
                            OnError(req, url);
                        }
                        else
                        {
                            haveError = true;
                        }
                    }
                    else
                    {
                        Error = false;
                    }
                    done.Add(url);
                }   
            }
            // Each key in done was added by the loop above in this frame, so the lookup finds it;
            // the local req is a copy, and only Remove clears the map entry.
            for (var i = 0; i < done.Count; ++i)
            {
                var req = listRequest[done[i]];
                req.Dispose();
                req = null;
                listRequest.Remove(done[i]);
            }
            done.Clear();
            // Retry runs after cleanup, so retried files can add their URLs again without a
            // duplicate key.
            if (haveError)
            {
                DyResDownloader.instance.Retry();
            }
        }

        /// <summary>
        /// Disposes every tracked request and empties the map; unlike StopDownload it neither
        /// aborts nor calls the handler's OnDispose.
        /// </summary>
        public void OnDispose()
        {
            foreach (var r in listRequest.Keys)
            {
                listRequest[r].Dispose();
            }
            listRequest.Clear();
        }
    }
}

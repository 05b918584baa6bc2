/*
 * Extracts numbered zip packs on a background thread, in ascending order. AddToUnZip queues
 * indices in ZipList, and every access the worker loop makes to that list goes through a lock on
 * the list. The loop peeks at the head of the queue and extracts it through UnSharpZip if it is
 * above zipDoneIndex; otherwise it drops the entry. UnPackDone deletes the zip, records the
 * finished index, and queues the next one if its download is already past it. On the last index it
 * ends the loop and calls ZipDone. The main thread calls check each frame and restarts the thread
 * after it has stayed stopped for more than five seconds.
 */
using GameModule.UpdateGame;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// 解压游戏 使用是新线程中
/// </summary>
public class UnZipThread
{
    private System.Threading.Thread aThread = null;
    private Action ZipDone;
    private bool OVER = false;
    private bool _threadException = false;
    private float _fExceptionTime = 0;
    /// <summary>
    /// This is true while a pack is being extracted, so the loop will not start a second one.
    /// DeleteZip clears it, as does UnZipPack when the zip is missing.
    /// </summary>
    private bool isInUnZiping = false;
    /// <summary>
    /// This holds the last index that finished. Queued entries at or below it count as already
    /// done.
    /// </summary>
    private int zipDoneIndex = -1;
    private int curzip = -1;
    private int laszip = 0;
    private int curDownzip = 0;

    /// <summary>
    /// 解压到
    /// </summary>
    protected string extractPath = string.Empty;

    #region 解包
    /// <summary>
    /// 资源包文件名
    /// </summary>
    private string miniPackName2 = "StreamingAssets";
    #endregion
    List<int> ZipList = new List<int>();

    public UnZipThread(Action ZipDone)
    {
        this.ZipDone = ZipDone;
        extractPath = UnityEngine.Application.persistentDataPath;
        aThread = new System.Threading.Thread(UnZipFile);
        aThread.IsBackground = true;
        aThread.Start();
    }

    private void UnZipFile()
    {
        // The loop runs until OVER is set, either by Close or by UnPackDone after the last pack.
        while (!OVER)
        {
            bool hasZip = false;
            int curZipIndex = 0;
            lock (ZipList)
            {
                // The head entry is only read here, not removed. DeleteZip removes it, so an index
                // whose zip is missing is retried on a later pass.
                if (isInUnZiping == false && ZipList.Count > 0)
                {
                    curZipIndex = ZipList[0];
                    hasZip = true;
                }
            }
            if (hasZip)
            {

                Debug.LogError("++while+zipIndex++" + curZipIndex);
                // For example, with zipDoneIndex 2, a head of 2 is removed and a head of 3 is
                // extracted.
                if (zipDoneIndex < curZipIndex)
                {
                    UnZipPack(curZipIndex);
                }
                else
                {
                    Debug.LogError("+RemoveAt+ERORR1 ++" + ZipList.Count);
                    if (ZipList.Count > 0)
                    {
                        for (int i = 0; i < ZipList.Count; i++)
                        {
                        }
                        lock (ZipList) { ZipList.Remove(curZipIndex); }
                    }
                }
            }
        }
    }
    /// <summary>
    /// OVER is set before the abort so the loop condition also ends the thread.
    /// </summary>
    public void Close()
    {
        OVER = true;
        aThread.Abort();
        aThread = null;
    }

    public void check()
    {
        if (!_threadException)
        {
            // The thread counts as dead when its state has the Stopped flag or IsAlive is false.
            if ((aThread.ThreadState & ThreadState.Stopped) == (ThreadState.Stopped) || (!aThread.IsAlive))
            {
                _threadException = true;
                Debug.LogError("-------------------------->解压进程exception" + aThread.ThreadState);
            }
        }
        else
        {
            if ((aThread.ThreadState & ThreadState.Stopped) == (ThreadState.Stopped) || (!aThread.IsAlive))
                _fExceptionTime += UnityEngine.Time.deltaTime;
            else
            {
                _threadException = false;
                _fExceptionTime = 0;
                Debug.LogError("-------------------------->解压进程exception 解除");
            }
            // Time in the stopped state builds up from frame times; at 60 fps that is about 300
            // frames. The restart clears isInUnZiping, so a pack that was interrupted stays at the
            // head of the queue and is tried again.
            if (_fExceptionTime > 5)	//5秒没动作则后台线程重启
            {
                Debug.LogError("-------------------------->解压进程关闭" + aThread.ThreadState);
                Close();
               OVER = false;
                isInUnZiping = false;
                aThread = new System.Threading.Thread(UnZipFile);
                aThread.IsBackground = true;
                aThread.Start();
                _fExceptionTime = 0;
                _threadException = false;
                Debug.LogError("-------------------------->解压进程restart");
            }
        }

    }

    private void UnZipPack(int curZipIndex)
    {

        Debug.LogError("+++开始解压+++" + curZipIndex);
        isInUnZiping = true;
        curzip = curZipIndex;
        // For example, index 4 gives ResourceFolder + "StreamingAssets4.zip". DeleteZip builds the
        // same path.
        string ZipPath = BuildPath._Instance.ResourceFolder + miniPackName2 + curZipIndex + ".zip";
        FileInfo t = new FileInfo(ZipPath);
        if (!t.Exists)
        {
            Debug.LogError(ZipPath + "+++解压路径出错+++" + curZipIndex);
            isInUnZiping = false;
            return;
        }
        UnSharpZip WorkZip = new UnSharpZip();
        // UnSharpZip receives UnPackDone as the completion callback, together with this index.
        WorkZip.UnzipWithPath(curZipIndex, ZipPath, extractPath, UnPackDone);

    }

    public void UnPackDone(int zipIndex)
    {
        DeleteZip(zipIndex);
        // For example, with curDownIndex 5, finishing pack 3 queues 4 because 4 > 3, while
        // finishing pack 4 queues nothing because 4 > 4 is false.
        if (HttpDownMgr.Instance.curDownIndex-1 > zipIndex)
        {
            AddToUnZip(zipIndex + 1);
        }
        Debug.LogError("+++解压完成UnPackDone+++" + zipIndex);
        // For example, with downMaxCount 6, finishing index 5 ends the loop and calls ZipDone,
        // which HttpDownMgr sets to ZipdDoneCB.
        if (zipIndex >= NKUpdateGame.Instance.downMaxCount -1)
        {
            OVER = true;
            if (ZipDone != null)
            {
                ZipDone();
            }
        }

    }


    private void DeleteZip(int curZipIndex)
    {
        string ZipPath = BuildPath._Instance.ResourceFolder + miniPackName2 + curZipIndex + ".zip";

        FileInfo t = new FileInfo(ZipPath);
        if (t.Exists)
        {
            t.Delete();
            t.Refresh();//刷新FileInfo可以immediately
            curDownzip = curZipIndex;
        }
        // The index is recorded and the busy flag cleared even when no file was found, so the loop
        // can move on.
        zipDoneIndex = curZipIndex;
        isInUnZiping = false;
        lock (ZipList)
        {
            if (ZipList.Contains(curZipIndex))
            {
                ZipList.Remove(curZipIndex);
            }
        }


    }

    /// <summary>
    /// An index already in the queue is ignored, so repeated calls add it only once.
    /// </summary>
    public void AddToUnZip(int unSharpZip)
    {
        lock (ZipList)
        {
            if (!ZipList.Contains(unSharpZip))
            {
                ZipList.Add(unSharpZip);
            }
        }

    }

}

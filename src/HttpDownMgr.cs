/*
 * Keeps a single component that starts one numbered zip download at a time and owns the
 * UnZipThread worker that extracts the packs. StartDownload records the index in PlayerPrefs and
 * in curDownIndex, which UnZipThread reads to decide whether to queue the next pack. Each frame
 * Update lets the worker check its thread's health. When the worker finishes the last pack,
 * ZipdDoneCB tells NKUpdateGame to start loading data. The class also writes and reads a text
 * file, playerSave.txt, in the persistent data folder.
 */
using GameModule.UpdateGame;
using MessageContent = NKBaseSDK.MessageContent;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HttpDownMgr : MonoBehaviour
{

    static HttpDownMgr instance_;
    /// <summary>
    /// The getter creates the component on an unnamed GameObject on first use. Unity runs Awake
    /// inside AddComponent, so UnZipThread already exists when the getter returns.
    /// </summary>
    public static HttpDownMgr Instance
    {
        get
        {
            if (instance_ == null)
            {
                var go = new GameObject();

                instance_ = go.AddComponent<HttpDownMgr>();
            }
            return instance_;
        }
    }
    /// <summary>
    /// This is the index of the download most recently started. UnZipThread.UnPackDone queues
    /// zipIndex + 1 only while curDownIndex - 1 &gt; zipIndex.
    /// </summary>
    public int curDownIndex = 0;
    UnZipThread UnZipThread = null;
    private void Awake()
    {
        // The worker's background thread starts inside this constructor, so extraction polling
        // begins as soon as the component wakes.
        UnZipThread = new UnZipThread(ZipdDoneCB);
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    public DownMgr StartDownload(int curDown, string webUrl, string packName, string filePath)
    {
        if (NKUpdateGame.GetIsMiniPack())
        {
            List<MessageContent> list = new List<MessageContent>();
            MessageContent c = new MessageContent("StartDownloadOne", "下载某个文件" + filePath);
            list.Add(c);
            NKBaseSDK.HitPoint("StartDownloadOne" + curDown, list);
        }
        // The index is stored under the key "HttpDownMgrSave", so it outlives the session.
        PlayerPrefs.SetInt("HttpDownMgrSave", curDown);
        curDownIndex = curDown;
        DownMgr mdown = new GameObject("DownMgr").AddComponent<DownMgr>();
        // For example, webUrl "A/", packName "StreamingAssets" and curDown 3 give
        // "A/StreamingAssets3.zip".
        string url =webUrl + packName + curDown + ".zip";
        mdown.StartDownload(url, filePath);
        return mdown;
    }

    void ZipdDoneCB()
    {
        NKUpdateGame.Instance.StartLoadData();
    }

    void Update()
    {
        // This runs on the main thread, where check can use Time.deltaTime to time how long the
        // worker has been stopped.
        UnZipThread.check();
    }

    void OnApplicationQuit()
    {
        if (NKUpdateGame.GetIsMiniPack())
        {
            List<MessageContent> list = new List<MessageContent>();
            MessageContent c = new MessageContent("OnApplicationQuit", "退出了游戏");
            list.Add(c);
            NKBaseSDK.HitPoint("OnApplicationQuit", list);
        }
     
        UnZipThread.Close();
    }

    public void AddToUnZip(int unSharpZip)
    {
        if (UnZipThread != null)
            UnZipThread.AddToUnZip(unSharpZip);
    }
    public void CreateOrOPenFile(string info)
    {
        FileInfo t = new FileInfo(Application.persistentDataPath + "/playerSave.txt");
        StreamWriter sw;
        // CreateText replaces any existing content, so each call keeps only the latest info
        // string.
        sw = t.CreateText();
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// The StreamReader constructor throws FileNotFoundException if playerSave.txt has never been
    /// written.
    /// </summary>
    public string LoadFile()
    {
        // 创建文件读取流
        StreamReader sr = new StreamReader(Application.persistentDataPath + "/playerSave.txt");
        // 读取文件中所有内容，赋值给内容字符串
        string content = sr.ReadToEnd();
        // 关闭流
        sr.Close();
        sr.Dispose();
        return content;

    }

    public void SetInt(int value, string keys)
    {
        FileInfo t = new FileInfo(Application.persistentDataPath + "/playerSave.txt");
        if (t.Exists)
        {
        }
        
    }
}

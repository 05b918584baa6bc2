using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using TeldeRia.Util;
using TeldeRia.Platform;
using MimeRio.Utility;
using GameModule.UpdateGame;
using DG.Tweening;
using UnityEngine.Events;
public class NKUpdateGame : MonoBehaviour
{
    private static bool NowisMiniPack = true;

    public string strVersion = "20190729";
    public int downMaxCount = 30;
    #region private var

    private static NKUpdateGame instance_;
    private string statusMessage_ = string.Empty;
    private float updatePercent_ = 0;



    /// <summary>
    /// 本地的清单文件
    /// </summary>
    private Dictionary<string, string> localCheckDic = new Dictionary<string, string>();
    /// <summary>
    /// 服务器上的清单文件
    /// </summary>
    private Dictionary<string, string> webCheckDic = new Dictionary<string, string>();
    bool isNeedUpdate;
    #endregion
    [HideInInspector]
    public bool UpdateGameCompleted = false;
    public long DownOverLength = 0;   //下载完成总大小


    #region system method

    public static NKUpdateGame Instance
    {
        get
        {
            if (instance_ == null)
            {
                GameObject obj = new GameObject();
                obj.name = "UpdateGameLib";
                obj.SetActive(true);
                instance_ = obj.AddComponent<NKUpdateGame>();
                if (Application.platform == RuntimePlatform.Android)
                {
                    m_AClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    m_AObj = null;
                    if (m_AClass != null)
                    {
                        m_AObj = m_AClass.GetStatic<AndroidJavaObject>("currentActivity");
                    }
                }
            }
            return instance_;
        }
    }

    float downloadBytes;
    void Awake()
    {
        statusMessage_ = LanguagesManager.Instance.GetLanguage("正在初始化......");
    }
    #endregion
    #region public var

    public bool isMiniPack = false;
    public float curTime;
    public DownMgr downMgr = null;
    #endregion

    #region public method

    public string StatusMessage
    {
        get { return statusMessage_; }
        set { statusMessage_ = value; }
    }

    public float UpdatePercent
    {
        get { return updatePercent_; }
        set { updatePercent_ = value; }
    }

    public static void Log(string content)
    {
#if EXPORT_LOG
        if (!string.IsNullOrEmpty(content))
        {
            NKDebugTool.Log("UpdateGame>>>" + content);
        }
#endif
    }

    public void CheckAssetBundleList()
    {

        StopDownload();

        if (IsNeedExportAssetBundle())
        {
            ExportReources(ExportReourcesCallBack);
        }
        else
        {
            CheckResourcesDiff(CheckResourcesDiffCallBack);
        }

    }

    private void ExportReourcesCallBack()
    {
        NKDebugTool.Log("资源导出完毕");
        CheckResourcesDiff(CheckResourcesDiffCallBack);
    }

    private void CheckResourcesDiffCallBack()
    {
        NKDebugTool.Log("资源检查结束");
        UIABMgr.Instance.Init(null);
        DownloadResources(DownloadResourcesCallBack);
    }

    private void DownloadResourcesCallBack()
    {
        NKDebugTool.LogError("+++资源差异下载完毕+++");

        if (isMiniPack)
        {
        }
        else
        {
            StartLoadData();
        }
    }
    public void DownLoadDone(string path)
    {
        if (null != downMgr)
        {
            if (null != downMgr.gameObject) DestroyImmediate(downMgr.gameObject);
            downMgr = null;
        }
        StartCoroutine(DownOver());
    }
 

    IEnumerator DownOver()
    {
        yield return new WaitForSeconds(0.1f);
        HttpDownMgr.Instance.AddToUnZip(HttpDownMgr.Instance.curDownIndex);
        if (HttpDownMgr.Instance.curDownIndex >= Instance.downMaxCount - 1)
        { 
            
            HttpDownMgr.Instance.curDownIndex = downMaxCount;
            PlayerPrefs.SetInt("HttpDownMgrSave", downMaxCount);

            if (GetIsMiniPack())
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg = new NKBaseSDK.MessageContent("DownOver", LanguagesManager.Instance.GetLanguage("全部下载结束"));
                lstMessage.Add(filesendupmsg);

                NKBaseSDK.HitPoint("DownOver", lstMessage);
            }

            UpdateLoadingGameView _view = HotUpdateManager.Instance.GetUpdateView();
            _view.SetCosttimetxt(string.Empty);
        }
        else
        {
            int downIndex = HttpDownMgr.Instance.curDownIndex + 1;
            string folder = BuildPath._Instance.ResourceFolder+miniPackName2 + downIndex + ".zip";
            HttpDownMgr.Instance.StartDownload(downIndex, GetDownloadFloder(), miniPackName2, folder);
        }
    }

    private void StopDownload()
    {
        Log("停止下载");
        NKDebugTool.Log("停止下载");
        DownLoadFileManager.Destory();
        FileUpdateInfoManager.Destory();
    }

    public void StartLoadData()
    {
        Log("下载完毕");
        StopDownload();
        UpdateGameCompleted = true;
    }

    #endregion
    #region private method

    /// <summary>
    /// 得到文件ｄｉｃｔｉｏｎａｒｙ
    /// </summary>
    /// <param name="xmlString"></param>
    /// <returns></returns>
    private Dictionary<string, string> GetFileDic(string xmlString)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Clear();

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return dic;
        }
        if (string.IsNullOrEmpty(xmlString))
        {
            return dic;
        }
        XmlDocument document = new XmlDocument();
        document.InnerXml = xmlString;
        var nodelist = document.GetElementsByTagName("file");
        foreach (XmlNode node in nodelist)
        {
            XmlNode chidlNode = node.SelectSingleNode("assetNames");
            string md5 = string.Empty;
            string bundleName = node.SelectSingleNode("bundleName").InnerText;
#region MyRegion

            foreach (XmlNode item in chidlNode.ChildNodes)
            {
                XmlAttributeCollection attributes = item.Attributes;
                md5 += attributes.GetNamedItem("md5").InnerText;
            }
#endregion
            dic.Add(bundleName, md5);
        }
        return dic;
    }

    private string GetLocalAssetFilePath()
    {
        string filePath = Application.persistentDataPath + '/' + BuildPath._Instance.checkFileList;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            filePath = Application.dataPath + "/localResSim/" + BuildPath._Instance.checkFileList;
        }
        return filePath;
    }

    private string GetWebAssetFilePath()
    {
        string filepath = BuildPath._Instance.WebResourcesFolder + BuildPath._Instance.checkFileList;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            filepath = BuildPath._Instance.FileStreamFolder + BuildPath._Instance.checkFileList;
        }
        return filepath;
    }
    private string GetWebMainfestPath()
    {
        string filepath = BuildPath._Instance.WebResourcesFolder + BuildPath._Instance.filelist;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            filepath = BuildPath._Instance.FileStreamFolder + BuildPath._Instance.filelist;
        }
        return filepath;
    }
    class CheckDiffFileArgs : EventArgs
    {
        public byte[] data;
    }
    private static bool isFirst = true;

    /// <summary>
    /// 检查文件差异
    /// </summary>
    /// <param name="data">webCheckList</param>
    private void CheckDiffFile(byte[] data)
    {
   
        if (GetIsMiniPack()==true)
        {

            List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
            var filesendupmsg = new NKBaseSDK.MessageContent("CheckDiffFile", LanguagesManager.Instance.GetLanguage("开始对比"));
            lstMessage.Add(filesendupmsg);
            NKBaseSDK.HitPoint("CheckDiffFile", lstMessage);

        }


        List<string> updateFiles = new List<string>();
        bool isNeedUpdate = false;
        int finishCount = 0;
        isMiniPack = localCheckDic.Count == 0;

        NKDebugTool.LogError("+++isMiniPack+++" + isMiniPack.ToString());
        statusMessage_ = LanguagesManager.Instance.GetLanguage("正在检查资源") + "......";
        if (webCheckDic != null && webCheckDic.Count > 0)
        {
            int total = webCheckDic.Count;
            foreach (string key in webCheckDic.Keys)
            {
                if (!localCheckDic.ContainsKey(key))
                {
                    updateFiles.Add(key);
                    isNeedUpdate = true;
                }
                else if (!string.Equals(localCheckDic[key], webCheckDic[key]))
                {
                    updateFiles.Add(key);
                    isNeedUpdate = true;
                }
                finishCount++;
                updatePercent_ = finishCount * 100f / total;
            }
            if (isNeedUpdate)
            {
                if (isMiniPack)
                {
                    updateFiles.Clear();

                    curTime = Time.realtimeSinceStartup;

                    if (GetIsMiniPack()==true)
                    {
                        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                        {
                            List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                            var filesendupmsg1 = new NKBaseSDK.MessageContent("GetIPVAddress", BuildPath._Instance.GetIPVAddress());
                            lstMessage.Add(filesendupmsg1);
                            var filesendupmsg2 = new NKBaseSDK.MessageContent("nettype", "net4g");
                            lstMessage.Add(filesendupmsg2);
                            NKBaseSDK.HitPoint("startdownzip", lstMessage);

                        }
                        else
                        {
                            List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                            var filesendupmsg1 = new NKBaseSDK.MessageContent("GetIPVAddress", BuildPath._Instance.GetIPVAddress());
                            lstMessage.Add(filesendupmsg1);
               
                            var filesendupmsg2 = new NKBaseSDK.MessageContent("nettype", "netwifi");
                            lstMessage.Add(filesendupmsg2);
                            NKBaseSDK.HitPoint("startdownzip", lstMessage);
                        }
                    }

                    HttpDownMgr.Instance.curDownIndex = PlayerPrefs.GetInt("HttpDownMgrSave", 0);

                    for (int i = 0; i < HttpDownMgr.Instance.curDownIndex; i++)
                    {
                        string folder = BuildPath._Instance.ResourceFolder + miniPackName2 + i + ".zip";
                        FileInfo fileInfoPack = new FileInfo(folder);
                        if (fileInfoPack.Exists)
                        {
                            HttpDownMgr.Instance.AddToUnZip(i);
                            break;
                        }
                    }
                    if (HttpDownMgr.Instance.curDownIndex > Instance.downMaxCount - 1)
                    {

                    }
                    else {
                        string folder = BuildPath._Instance.ResourceFolder + miniPackName2 + HttpDownMgr.Instance.curDownIndex + ".zip";
                        downMgr = HttpDownMgr.Instance.StartDownload(HttpDownMgr.Instance.curDownIndex, GetDownloadFloder(), miniPackName2, folder);

                    }
                }
                else
                {

                    FileUpdateInfoManager.Instance.AddNewUpdateFiles(updateFiles);

                    string path = GetLocalAssetFilePath();

                    SaveBytes(path, data);
                }
            }
            else
            {
                if (GetIsMiniPack()==true)
                {
                    if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                    {
                        List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                        var filesendupmsg2 = new NKBaseSDK.MessageContent("nettype", "4g");
                        lstMessage.Add(filesendupmsg2);
                        NKBaseSDK.HitPoint("duibiwenjianbugengxin", lstMessage);

                    }


                    else
                    {
                        List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();

                        var filesendupmsg2 = new NKBaseSDK.MessageContent("nettype", "wifi");
                        lstMessage.Add(filesendupmsg2);
                        NKBaseSDK.HitPoint("duibiwenjianbugengxin", lstMessage);
                    }

                }
            }
            statusMessage_ = LanguagesManager.Instance.GetLanguage("资源检查完毕");
            if (_CheckResourceCallBack != null)
            {
                _CheckResourceCallBack();
            }
        }
        else
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg2 = new NKBaseSDK.MessageContent("duibiwenjianOver", LanguagesManager.Instance.GetLanguage("对比结束"));
                lstMessage.Add(filesendupmsg2);
                NKBaseSDK.HitPoint("duibiwenjianOver", lstMessage);

            }

            if (_CheckResourceCallBack != null)
            {
                _CheckResourceCallBack();
            }
        }
    }

 
    private void DownError()
    {
        string[] btn = new string[] { LanguagesManager.Instance.GetLanguage("确定") };
        HotUpdateManager.Instance.ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("提示"), LanguagesManager.Instance.GetLanguage("当前设备网络环境异常！"), btn, (i, go) =>
        {
            go.SetActive(false);
            switch (i)
            {
                case 0:
                    Application.Quit();
                    break;
                case 1:
                    Application.Quit();
                    break;
                case 2:
                    Application.Quit();
                    break;
            }
        });
    }
    public void RefreshProgress(float obj)
    {

        statusMessage_ = string.Format(LanguagesManager.Instance.GetLanguage("正在更新资源:{0}/10") +  LanguagesManager.Instance.GetLanguage("已下载:{1}%"), HttpDownMgr.Instance.curDownIndex+1, (obj * 100).ToString("F2"));
        updatePercent_ = obj * 100;
    }

    private float DownTime = 0;
    public void OnDownLoad(float LastNetVelocity, string m_srcUrl)
    {
        if (DownTime < 5 && DownTime + Time.deltaTime >= 5)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();

                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);
                NKBaseSDK.HitPoint("DownTime5", lstMessage);
                PlayerPrefs.SetString("DownTime5", "1");
            }

        }
        else if (DownTime < 10 && DownTime + Time.deltaTime >= 10)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();

                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);

                NKBaseSDK.HitPoint("DownTime10", lstMessage);
                PlayerPrefs.SetString("DownTime10", "1");
            }

        }
        else if (DownTime < 30 && DownTime + Time.deltaTime >= 30)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);

                NKBaseSDK.HitPoint("DownTime30", lstMessage);
                PlayerPrefs.SetString("DownTime30", "1");
            }
        }
        else if (DownTime < 60 && DownTime + Time.deltaTime >= 60)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);

                NKBaseSDK.HitPoint("DownTime60", lstMessage);
                PlayerPrefs.SetString("DownTime60", "1");
            }
        }
        else if (DownTime < 120 && DownTime + Time.deltaTime >= 120)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);
                NKBaseSDK.HitPoint("DownTime120", lstMessage);
                PlayerPrefs.SetString("DownTime120", "1");
            }
        }
        else if (DownTime < 300 && DownTime + Time.deltaTime >= 300)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);
                NKBaseSDK.HitPoint("DownTime300", lstMessage);
                PlayerPrefs.SetString("DownTime300", "1");
            }
        }
        else if (DownTime < 600 && DownTime + Time.deltaTime >= 600)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);
                NKBaseSDK.HitPoint("DownTime600", lstMessage);
                PlayerPrefs.SetString("DownTime600", "1");
            }
        }
        else if (DownTime < 900 && DownTime + Time.deltaTime >= 900)
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("Percent", Instance.UpdatePercent.ToString());
                lstMessage.Add(filesendupmsg1);
                var filesendupmsg2 = new NKBaseSDK.MessageContent("NetVelocity", LastNetVelocity.ToString());
                lstMessage.Add(filesendupmsg2);
                var filesendupmsg3 = new NKBaseSDK.MessageContent("url", m_srcUrl);
                lstMessage.Add(filesendupmsg3);
                NKBaseSDK.HitPoint("DownTime900", lstMessage);
                PlayerPrefs.SetString("DownTime900", "1");
            }
        }

        DownTime += Time.deltaTime;

    }
    class ExportFileEventArgs : EventArgs
    {
        public string[] bundleList;
    }
    public void NewRefreshProgress(float done, float total)
    {
        if (done > total)
        {
            done = total;
        }
        statusMessage_ = string.Format(LanguagesManager.Instance.GetLanguage("下载中:{0}M/{1}M"), done.ToString("F2"),total);
        updatePercent_ = done * 100 / total;
    }
    public void RefreshProgress2(float obj)
    {
        float i = obj * 100;
        if (i > 100)
        {
            float id = i - 100;
            if (id > 100)
            {
                id = 100;
            }
           statusMessage_ = string.Format(LanguagesManager.Instance.GetLanguage("正在构建游戏{0}/10:{1}%"), HttpDownMgr.Instance.curDownIndex+1,id.ToString("F2"));
           updatePercent_ = id;
        }
        else {
           statusMessage_ = string.Format(LanguagesManager.Instance.GetLanguage("解压资源{0}/10:{1}%"), HttpDownMgr.Instance.curDownIndex+1, i.ToString("F2"));
           updatePercent_ = i;
        }
    }
    private void ReplaceMainfest()
    {
        WWWUpdateRequest webManifestReq = new WWWUpdateRequest();
        webManifestReq.m_Url = GetWebMainfestPath();
        webManifestReq.RegisterCallBack(WebmainfestLoadCom);
        webManifestReq.StartLoad();
    }
    
    private void WebmainfestLoadCom(WWWUpdateRequest req)
    {
        if (string.IsNullOrEmpty(req.m_WWWError))
        {
            var localFile = BuildPath._Instance.ResourceFolder + BuildPath._Instance.filelist;
            SaveBytes(localFile, req.m_CurWWW.bytes);

        }
        else
        {
            Debug.LogError("文件webManifestReq下载失败：" + req.m_WWWError);
            _StreamingAssetsLoadError();
        }


    }

    /// <summary>
    /// 检查文件信息差异
    /// </summary>
    private void CheckResourcesDiff(Action nextAction)
    {
        updatePercent_ = 0;
        string localPath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.checkFileList;
        string path = GetWebAssetFilePath();
        _CheckResourceCallBack = nextAction;
        WWWUpdateRequest request = new WWWUpdateRequest();
        request.m_Url = path;
        request.RegisterCallBack(CheckResourcesDiffUpdateRequest);
        request.StartLoad();

        if (GetIsMiniPack()==true)
        {
            List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
            var filesendupmsg = new NKBaseSDK.MessageContent("downxml", LanguagesManager.Instance.GetLanguage("开始下载对比文件"));
            lstMessage.Add(filesendupmsg);
            NKBaseSDK.HitPoint("downxml", lstMessage);

        }




        LoadLocalLanguge();

    }

    public int checkLang = 0;
    string haveDownLang = string.Empty;
    string localLang = string.Empty;
    void LoadLocalLanguge()
    {
        checkLang = 0;
        haveDownLang = PlayerPrefs.GetString("currentLanguage");
        var localFile = BuildPath._Instance.ResourceFolder + "atlas/" + haveDownLang + "Version.txt";
        FileInfo localFileInfo = new FileInfo(localFile);

        if (localFileInfo.Exists == true)
        {
            checkLang = 1;
            string lanResName = localFile;
            WWWUpdateRequest localLanRequest = new WWWUpdateRequest();
            localLanRequest.m_Url = lanResName;
            localLanRequest.RegisterCallBack(CheckResourcesDiffUpdateRequest2);
            localLanRequest.StartLoad();
        }
   

    }
    void CheckResourcesDiffUpdateRequest2(WWWUpdateRequest req)
    {
        if (string.IsNullOrEmpty(req.m_WWWError))
        {
            localLang = req.m_CurWWW.text;

            var webfile = BuildPath._Instance.WebResourcesFolder + "ABLanguageStreamingAssets/" + haveDownLang + "Version.txt";

            WWWUpdateRequest lanrequest = new WWWUpdateRequest();
            lanrequest.m_Url = webfile;
            lanrequest.RegisterCallBack(CheckResourcesDiffUpdateRequest3);
            lanrequest.StartLoad();

        }
        else
        {
            checkLang = 0;
        }
    }
    void CheckResourcesDiffUpdateRequest3(WWWUpdateRequest req)
    {

        if (string.IsNullOrEmpty(req.m_WWWError))
        {
            var parse = req.m_CurWWW.text;

            if (!string.IsNullOrEmpty(parse) && localLang != parse)
            {
                GameObject go = new GameObject("WWWDownLanguge");
                WWWDownLanguge languageDown = go.AddComponent<WWWDownLanguge>();
                languageDown.StartDowmn((BuildPath._Instance.WebResourcesFolder + "ABLanguageStreamingAssets/"), haveDownLang, UnityEngine.Application.persistentDataPath, DownDoneCallBack);
            }
            else
            {
                checkLang = 0;
            }

        }
        else
        {
            checkLang = 0;
        }
    }
    void DownDoneCallBack(float obj)
    {
        if (obj == 1)
        {
            Debug.LogError("+++语言包下载更新完成+++");
            checkLang = 0;
        }
    }

    public static bool GetIsMiniPack()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return false;
        }
        if (isFirst == false)
        {
            return NowisMiniPack;
        }

        string LocalcheckFileList = Application.persistentDataPath + '/' + BuildPath._Instance.checkFileList;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            LocalcheckFileList = Application.dataPath + "/localResSim/" + BuildPath._Instance.checkFileList;
        }
        var localConfig = FileUtility.ReadFile(LocalcheckFileList);

        Dictionary<string, string> localCheckConfig = new Dictionary<string, string>();


        if (string.IsNullOrEmpty(localConfig))
        {

        }
        else
        {
            XmlDocument document = new XmlDocument();
            document.InnerXml = localConfig;
            var nodelist = document.GetElementsByTagName("file");
            foreach (XmlNode node in nodelist)
            {
                XmlNode chidlNode = node.SelectSingleNode("assetNames");
                string md5 = string.Empty;
                string bundleName = node.SelectSingleNode("bundleName").InnerText;
                foreach (XmlNode item in chidlNode.ChildNodes)
                {
                    XmlAttributeCollection attributes = item.Attributes;
                    md5 += attributes.GetNamedItem("md5").InnerText;
                }
                localCheckConfig.Add(bundleName, md5);
            }
        }
        if (localCheckConfig.Count == 0)
        {
            NowisMiniPack = true;
        }
        else
        {
            NowisMiniPack = false;
        }
        isFirst = false;
        return NowisMiniPack;
    }
    /// <summary>
    /// 解析服务器配置
    /// </summary>
    /// <param name="req"></param>
    private void CheckResourcesDiffUpdateRequest(WWWUpdateRequest req)
    {


        if (string.IsNullOrEmpty(req.m_WWWError))
        {

            var webConfig = req.m_CurWWW.text;
            webCheckDic = GetFileDic(webConfig);
            string localPath = GetLocalAssetFilePath();
            string localConfig = FileUtility.ReadFile(localPath);

            localCheckDic = GetFileDic(localConfig);

            CheckDiffFile(req.m_CurWWW.bytes);
        }
        else
        {
            if (GetIsMiniPack()==true)
            {
                List<NKBaseSDK.MessageContent> lstMessage = new List<NKBaseSDK.MessageContent>();
                var filesendupmsg1 = new NKBaseSDK.MessageContent("downxmlError", LanguagesManager.Instance.GetLanguage("下载对比文件失败"));
                lstMessage.Add(filesendupmsg1);

                var filesendupmsg2 = new NKBaseSDK.MessageContent("downxmlurl", req.m_Url);
                lstMessage.Add(filesendupmsg2);
                NKBaseSDK.HitPoint("downxmlError", lstMessage);

            }

            _StreamingAssetsLoadError();
        }
    }

    /// <summary>
    /// 得到更新的文件
    /// </summary>
    /// <returns></returns>
    private List<string> GetUpdateFile()
    {
        isNeedUpdate = false;
        var updateFiles = FileUpdateInfoManager.Instance.GetUpdateInfoDic();
        if (updateFiles == null || updateFiles.Count <= 0)
        {
            return null;
        }

        List<string> returnFiles = new List<string>();
        foreach (KeyValuePair<string, int> kp in updateFiles)
        {
            if (kp.Value < 3 && kp.Value >= 0)
                returnFiles.Add(kp.Key);
        }
        isNeedUpdate = returnFiles.Count > 0 ? true : false;
        return returnFiles;
    }

    /// <summary>
    /// 得到下载文件夹
    /// </summary>
    /// <returns></returns>
    private string GetDownloadFloder()
    {
        string floder = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            floder = BuildPath._Instance.FileStreamFolder;
        }
        else
        {
            floder = BuildPath._Instance.WebResourcesFolder;
        }
        return floder;
    }

    /// <summary>
    /// 得到本地资源文件夹
    /// </summary>
    /// <returns></returns>
    private string GetLocalResourceFloder()
    {
        return BuildPath._Instance.ResourceFolder;
    }

    private List<string> GetMaxDownloadPaths(List<string> filePaths)
    {
        if (filePaths == null || filePaths.Count <= 20)
            return filePaths;

        List<string> downloadList = filePaths.GetRange(0, 20);
        return downloadList;
    }

    /// <summary>
    /// 得到需要下载的文件
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private bool GetNeedUpdateFile(out string fileName)
    {
        fileName = string.Empty;
        if (updateFilesList == null || updateFilesList.Count <= _curWillDownloadIndex)
        {
            return false;
        }
        fileName = updateFilesList[_curWillDownloadIndex];
        _curWillDownloadIndex++;
        return true;
    }

    private void StartFirstDownload()
    {
        //分批下载文件，避免画面冻结
        List<string> paths = GetMaxDownloadPaths(updateFilesList);
        if (paths != null && paths.Count > 0)
        {
            _curWillDownloadIndex = paths.Count;
            foreach (string path in paths)
           {
                DownLoadFileManager.Instance.DownLoad(path, GetDownloadFloder(), UpdateSuccess);
            }
        }
        else if (_CurDownloadCallBack != null)
        {
            _CurDownloadCallBack();
        }
    }
    /// <summary>
    /// 资源下载
    /// </summary>
    private void DownloadResources(Action nextAction = null)
    {
        Log("开始下载");
        _IsLoadError = false;
        _CurDownloadCallBack = nextAction;
        _curDownloadIndex = 0;
        updatePercent_ = 0;
        downloadBytes = 0;
        _tryDownloadNums = 0;
        total = FileUpdateInfoManager.Instance.GetUpdateInfoDic().Count;
        updateFilesList = GetUpdateFile();//判断是否再次下载资源
        if (isNeedUpdate == true && updateFilesList != null && updateFilesList.Count > 0)
        {
            _lastDownloadSuccessIndex = total - updateFilesList.Count;

            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                string[] btn = new string[] { LanguagesManager.Instance.GetLanguage("取消"), LanguagesManager.Instance.GetLanguage("确定") };
                HotUpdateManager.Instance.ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("提示"), LanguagesManager.Instance.GetLanguage("当前非wifi环境，下载会消耗流量，是否更新！"), btn, (i, go) =>
                {
                    go.SetActive(false);

                    switch (i)
                    {
                        case 0:
                            Application.Quit();
                            break;
                        case 1:
                            Application.Quit();
                            break;
                        case 2:
                            StartFirstDownload();
                            break;

                    }
                });
            }
            else
            {
                StartFirstDownload();
            }
        }
        else
        {
            if (_CurDownloadCallBack != null)
            {
                _CurDownloadCallBack();
            }
        }

    }

    private void UpdateSuccess(WWWUpdateRequest request)
    {

        if (_IsLoadError)
        {
            return;
        }

        _curDownloadIndex++;
        SaveDownloadFile(request);
        if (!string.IsNullOrEmpty(request.m_WWWError))
        {
            if (TryShowDownLoadError())
            {
                return;
            }
        }

        string path = string.Empty;
        if (GetNeedUpdateFile(out path))//下载文件
        {
            DownLoadFileManager.Instance.DownLoad(path, GetDownloadFloder(), UpdateSuccess);
        }
        else
        {
            Log("所有的文件都已发起下载！");
        }

        if (_curDownloadIndex >= updateFilesList.Count)
        {
            var files = GetUpdateFile();
            if (files != null)
            {
                if (files.Count > 0)
                {
                    DownloadResources(_CurDownloadCallBack);
                }
                else if (_CurDownloadCallBack != null)
                {
                    _CurDownloadCallBack();
                }
            }

        }
    }

    private void SaveDownloadFile(WWWUpdateRequest request)
    {
        bool error = false;
        if (!string.IsNullOrEmpty(request.m_WWWError))
        {
            error = true;
        }
        else
        {
            string localPath = GetLocalResourceFloder() + request.m_FileName;
            SaveBytes(localPath, request.m_CurWWW.bytes);
            downloadBytes += request.m_CurWWW.bytes.Length / 1024f;// KB
        }
        UpdateStatus();
        Log("下载完成 path:" + request.m_Url + " error:" + request.m_WWWError);
        FileUpdateInfoManager.Instance.UpdateFile(request.m_FileName, error);
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    private void UpdateStatus()
    {
        string filesize = string.Empty;
        float size = 0;
        float download = _curDownloadIndex + _lastDownloadSuccessIndex;

        updatePercent_ = download * 100 / total;
        if (downloadBytes >= 1024)
        {
            filesize = "({0:F1}MB)";
            size = downloadBytes / 1024;
        }
        else
        {
            filesize = "({0:F1}KB)";
            size = downloadBytes;
        }
        statusMessage_ = string.Format(LanguagesManager.Instance.GetLanguage("正在更新资源:{0}/{1}"), download+1,total)+string.Format(filesize, size) + "   " + string.Format(LanguagesManager.Instance.GetLanguage("已下载:{0}%"), (int)(download * 100 / total));

        Log("statusmessage_:" + statusMessage_);
    }

    /// <summary>
    /// 当前网络环境下是否能继续更新
    /// </summary>
    private bool TryShowDownLoadError()
    {
        if (_IsLoadError)
        {
            return true;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _IsLoadError = true;
            DownloadError();
            return true;

        }

        return false;
    }

    /// <summary>
    /// 导出资源
    /// </summary>
    private void ExportReources(Action nextAction)
    {
        string path = BuildPath._Instance.FileStreamFolder + BuildPath._Instance.checkFileList;
        _ExportCallBack = nextAction;
        ExportLocalStreamingAssets(path, nextAction);
    }

    private void ExportLocalStreamingAssets(string path, Action nextAction)
    {

        WWWUpdateRequest request = new WWWUpdateRequest();
        request.m_Url = path;
        request.LoadDoneAction = nextAction;
        request.RegisterCallBack(LocalStreamingAssetsUpdateRequestCallBack);
        request.StartLoad();

    }
    private void LocalStreamingAssetsUpdateRequestCallBack(WWWUpdateRequest req)
    {
        if (!string.IsNullOrEmpty(req.m_WWWError))
        {
            if (req.LoadDoneAction != null)
            {
                req.LoadDoneAction();
            }
        }
        else
        {
            string localPath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.checkFileList;
            SaveBytes(localPath, req.m_CurWWW.bytes);

            string fileListPath = BuildPath._Instance.FileStreamFolder + BuildPath._Instance.filelist;
            ExportLocalRes(fileListPath, req.LoadDoneAction);
        }
    }
    private void ExportLocalRes(string filePath, Action nextAction)
    {
        WWWUpdateRequest request = new WWWUpdateRequest();
        request.m_Url = filePath;
        request.LoadDoneAction = nextAction;
        request.RegisterCallBack(ExportLocalResUpdateRequest);
        request.StartLoad();
    }
    private void ExportLocalResUpdateRequest(WWWUpdateRequest req)
    {
        if (!string.IsNullOrEmpty(req.m_WWWError))
        {
            if (req.LoadDoneAction != null)
            {
                req.LoadDoneAction();
            }
        }
        else
        {
            AssetBundle bundle = req.m_CurWWW.assetBundle;
            string localPath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.filelist;
            AssetBundleManifest manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            SaveBytes(localPath, req.m_CurWWW.bytes);
            string[] exportFiles = null;
            exportFiles = manifest.GetAllAssetBundles();
            bundle.Unload(false);
            if (exportFiles != null)
            {
                NKTimer dTimer = new NKTimer("ExportFile");
                ExportFileEventArgs args = new ExportFileEventArgs();
                args.bundleList = exportFiles;
                dTimer.Args = args;
                dTimer.Times = Mathf.CeilToInt(exportFiles.Length / 10f);
                dTimer.Interval = TimeSpan.FromSeconds(Time.deltaTime);
                dTimer.Tick = ExportFile;
                dTimer.EndCallBack = ExportFileEnd;
                dTimer.Start();
            }
            else
            {
                if (req.LoadDoneAction != null)
                {
                     req.LoadDoneAction();
                }
            }
        }
    }
    private void ExportFile(object sender, EventArgs args)
    {
        NKTimer timer = sender as NKTimer;
        ExportFileEventArgs arg = args as ExportFileEventArgs;
        string[] list = arg.bundleList;
        updatePercent_ = 0;
        for (int i = (timer.CurrentTimes - 1) * 10; i < timer.CurrentTimes * 10; i++)
        {
            if (i >= list.Length)
            {
                return;
            }
            ExportResource(list[i]);
            updatePercent_ = i * 100f / list.Length;
            statusMessage_ = LanguagesManager.Instance.GetLanguage("第一次运行，解压资源...") + i * 100 / list.Length + "%" + ' ' +   LanguagesManager.Instance.GetLanguage("解压不耗费流量");
        }
    }
    private void ExportFileEnd(object sender, EventArgs args)
    {

        statusMessage_ =  LanguagesManager.Instance.GetLanguage("解压完成，等待初始化...");
        NKDebugTool.LogFormat("{0}\n", statusMessage_);
        string exportCompletedFilePath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.exportCompletedFile;
        SaveBytes(exportCompletedFilePath, strVersion);
        if (_ExportCallBack != null)
        {
            _ExportCallBack();
        }
    }

    public void SaveStrVersion()
    {
        string exportCompletedFilePath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.exportCompletedFile;
        SaveBytes(exportCompletedFilePath, strVersion);
    }

    /// <summary>
    /// 导出资源
    /// </summary>
    /// <param name="bundleName"></param>
    public void ExportResource(string bundleName)
    {
        string filePath = Application.streamingAssetsPath + '/' + bundleName;
        string toFilePath = BuildPath._Instance.ResourceFolder + bundleName;
        if (PelvoNex.Platform == NKRuntimePlatform.Android)
        {
            byte[] data = m_AObj.Call<byte[]>("LoadAB", bundleName);
            if (data != null)
            {
                SaveBytes(toFilePath, data);
            }
        }
        else
        {
            Stream sr = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            SaveBytes(toFilePath, sr);
        }
    }

    /// <summary>
    /// 检查更新配置并且决定是否进行更新刷新
    /// </summary>
    public bool IsNeedExportAssetBundle()
    {
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer))
        {
            string exportCompletedFilePath = BuildPath._Instance.ResourceFolder + BuildPath._Instance.exportCompletedFile;
            if (File.Exists(exportCompletedFilePath))
            {
                using (FileStream fs = new FileStream(exportCompletedFilePath, System.IO.FileMode.Open))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        string version = br.ReadString();
                        if (string.Equals(version, strVersion))
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 写入文件
    /// </summary>
    /// <param name="fileFullName">文件全名</param>
    /// <param name="data">数据字节流</param>
    public void SaveBytes(string fileFullName, byte[] data)
    {
        if (File.Exists(fileFullName))
        {
            File.Delete(fileFullName);
        }
        else if (!Directory.Exists(GetDirectoryName(fileFullName)))
        {
            Directory.CreateDirectory(GetDirectoryName(fileFullName));
        }
        using (FileStream fs = new FileStream(fileFullName, FileMode.Create))
        {
            int length = 2048;
            int startIndex = 0;
            int dataLength = data.Length;
            bool moreChunks = true;
            while (moreChunks)
            {
                if ((dataLength - startIndex) < length)
                {
                    length = dataLength - startIndex;
                    moreChunks = false;
                }
                fs.Write(data, startIndex, length);
                startIndex += length;
            }
            fs.Close();
        }
    }

    public void SaveBytes(string fileFullName, Stream data)
    {
        if (File.Exists(fileFullName))
        {
            File.Delete(fileFullName);
        }
        else if (!Directory.Exists(GetDirectoryName(fileFullName)))
        {
            Directory.CreateDirectory(GetDirectoryName(fileFullName));
        }


        using (FileStream fs = new FileStream(fileFullName, FileMode.Create))
        {
            int l;
            byte[] buffer = new byte[10 * 1024 * 1024];
            while ((l = data.Read(buffer, 0, buffer.Length)) != 0)
            {
                fs.Write(buffer, 0, l);
            }
            fs.Close();
        }
    }

    public void SaveBytes(string fileFullName, string data)
    {
        if (File.Exists(fileFullName))
        {
            File.Delete(fileFullName);
        }
        else if (!Directory.Exists(GetDirectoryName(fileFullName)))
        {
            Directory.CreateDirectory(GetDirectoryName(fileFullName));
        }

        using (FileStream fs = new FileStream(fileFullName, FileMode.Create))
        {
            using (BinaryWriter writer = new BinaryWriter(fs))
            {

                writer.Write(data);
                writer.Flush();
                writer.Close();
            }
            fs.Close();
        }
    }
    /// <summary>
    /// 获取目录路径
    /// </summary>
    /// <param name="fileFullName"></param>
    /// <returns></returns>
    public string GetDirectoryName(string fileFullName)
    {
        return fileFullName.Substring(0, fileFullName.LastIndexOf('/'));
    }
    #endregion
    #region private var

    public string miniPackName = "StreamingAssets.zip";
    public string miniPackName2 = "StreamingAssets";
    private Coroutine _ExportFileCor;

    private Coroutine _CheckDoneCor;
    private List<string> updateFilesList = new List<string>();
    private Action _CurDownloadCallBack;
    private Action _ExportCallBack;
    private Action _CheckResourceCallBack;
    private int _curDownloadIndex = 0;//当前更新到第几个文件
    private int _curWillDownloadIndex = 0;//当前即将更新到哪一个文件
    private int _lastDownloadSuccessIndex = 0;//上次下载成功的下标
    private int _curDownloadSuccessIndex = 0;
    private int _tryDownloadNums = 0;
    private bool _IsLoadError = false;
    private int total = 0;
    #endregion
    private static AndroidJavaClass m_AClass = null;
    private static AndroidJavaObject m_AObj = null;
    #region DownError IEnumerator
    public bool isloadFalse = false;
    public IEnumerator NetOut_CheckAssetBundleList()
    {
        StopDownload();
        yield return new WaitForSeconds(4f);

        _IsLoadError = false;
        if (TryShowDownLoadError())
        {
            yield break;
        }

        isloadFalse = false;
        NKDebugTool.Log("NetOut_CheckAssetBundleList");
        updateFilesList = GetUpdateFile();
        if (updateFilesList != null && updateFilesList.Count > 0)
        {
            DownloadResources(StartLoadData);
        }
        else if (_CurDownloadCallBack != null)
        {
            _CurDownloadCallBack();
        }
    }
    #endregion

    private Action _StreamingAssetsLoadError;
    public void AddStreamingAssetsLoadError(Action action)
    {
        this._StreamingAssetsLoadError = action;
    }

    TeldeRia.Util.MyAction AssetLoaderError;
    public string LoadErrorInfoStr = string.Empty;
    public void AddLoadErrorEvent(TeldeRia.Util.MyAction fun)
    {
        if (AssetLoaderError != null)
        {
            Delegate[] delList = AssetLoaderError.GetInvocationList();
            for (int i = 0; i < delList.Length; ++i)
            {
                AssetLoaderError -= delList[i] as TeldeRia.Util.MyAction;
            }
        }

        AssetLoaderError += fun;
    }

    private void Update()
    {
    }

    private static System.Action<int, GameObject> cnx;
    private void DownloadError()
    {
        StopDownload();
        if (AssetLoaderError != null)
            AssetLoaderError();
        return;
    }
}

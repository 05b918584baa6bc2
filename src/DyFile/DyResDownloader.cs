/*
 * Keeps the game's downloadable files in step with a remote server by comparing two path-to-value
 * tables and downloading each path that is missing or differs. Init first downloads the "dyfile"
 * manifest itself, then loads the local record (dyFileLocal) into localMD and the fresh manifest
 * into remoteMD, and queues one DyResFileInf task per out-of-date path. Update advances the
 * working tasks every 0.2 s, pauses background tasks while a foreground one runs, and starts a new
 * background task at most once a second while fewer than two are working. Each finished task
 * copies its remote value into localMD, which is saved under localMDLock ten seconds after the
 * last DyLoad completes, and again on destroy. Create must run first: until it succeeds the class
 * stays inactive and Load just calls its callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using TeldeRia.Util;

namespace DyFile
{
    /// <summary>
    /// A single instance lives on its own persistent GameObject made by the instance property; task
    /// bookkeeping is per instance, while settings and the hot-update list are static.
    /// </summary>
    public class DyResDownloader : MonoBehaviour
    {
        public static Action<string, string, string> hitpoint;
        public static Action<string, Dictionary<string, string>> hitpoint2;

        private static DyResDownloader _instance;
        /// <summary>
        /// Set only by Create; decides whether Load really downloads and whether GetPersistentPath
        /// builds paths itself.
        /// </summary>
        public static bool _active = false;

        public static bool externalCDN = false;

        // The dynamic-file server (the folder the files are fetched from), a setting; an address that
        // is not https turns the dynamic download off and the game runs on the files it has.
        public static string cdnUrl = string.Empty;

        /// <summary>
        /// Invoked by Hotupdate with (files finished, total files, localized label).
        /// </summary>
        public static Action<int, int, string> downloadBar;

        public static bool changeToHttp = false;
        public static int loading = 0;//1是登陆load，2是APKload
        public static bool allowBackground = true;//登陆load不允许dynamicload

        /// <summary>
        /// The component added by Create&lt;T&gt;; every task starts and stops its transfer through
        /// it, so no task may run before Create.
        /// </summary>
        protected DownloadFile downloader;
        /// <summary>
        /// Both tables map a path to the value from the manifest; a path counts as current when
        /// localMD and remoteMD agree and the file exists on disk.
        /// </summary>
        protected Dictionary<string, string> remoteMD;//remoteMD.txt的东西
        protected Dictionary<string, string> localMD;
        protected const int maxWorking = 5;
        protected bool _inited = false;
        /// <summary>
        /// Paths currently being handled; OnDyFileDone removes finished ones and UpdateWorkDyFiles
        /// drops paths that have no task.
        /// </summary>
        protected List<string> workingDyFiles = new List<string>();
        /// <summary>
        /// One task per path, keyed by the path string; AddDyFile never replaces an entry.
        /// </summary>
        protected Dictionary<string, DyResFileInf> dyFileInfs = new Dictionary<string, DyResFileInf>();

        private string localDyFilePath = string.Empty;
        public string testZipLength = string.Empty;
        /// <summary>
        /// Consumed front first by Hotupdate; filled by GenHotupdateList.
        /// </summary>
        public static List<string> hotupdateFiles = new List<string>();

        /// <summary>
        /// Scratch list reused each tick so stale paths are removed from workingDyFiles after the
        /// scan, not during it.
        /// </summary>
        private List<string> invalidFiles = new List<string>();
        private List<DyResFileInf> backgroundDyFiles = new List<DyResFileInf>();

        public delegate void Callback(string s);

        public static bool active
        {
            get
            {
                return _active;

            }
        }

        public static void Create<T>() where T : DownloadFile
        {
            if (!_active && cdnUrl != null && cdnUrl.StartsWith("https://"))
            {
                instance.downloader = instance.gameObject.AddComponent<T>();
                _active = true;
                instance.Init();
            }
        }


        /// <summary>
        /// 一个文件下载完成回调 更新 localMD   删workingDyFields
        /// </summary>
        /// <param name="path"></param>
        protected void OnDyFileDone(string path)
        {
            // Locked because WriteLocalFile reads localMD on a background thread.
            lock (localMDLock)
            {
                // The remote value is recorded so the next GenDyFileList sees both tables agree
                // and skips the file; on the first "dyfile" download remoteMD is still null, so
                // that path is only logged.
                if (remoteMD != null && remoteMD.ContainsKey(path))
                {
                    if (localMD.ContainsKey(path))
                    {
                        localMD[path] = remoteMD[path];
                    }
                    else
                    {
                        localMD.Add(path, remoteMD[path]);
                    }
                }
                else
                    DyFileLog.Log("remote file not contains " + path);
            }

            // Freeing the slot matters: Hotupdate starts its next file only once workingDyFiles is
            // empty.
            if (workingDyFiles != null && workingDyFiles.Contains(path))
                workingDyFiles.Remove(path);
        }


        /// <summary>
        /// Any access creates the object, sets localDyFilePath and keeps it across scene loads,
        /// even if Create is never called.
        /// </summary>
        public static DyResDownloader instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("DyDownloader");
                    _instance = go.AddComponent<DyResDownloader>();
                    _instance.localDyFilePath = Application.persistentDataPath + "/dyFileLocal";
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        /// <summary>
        /// 目前工作中的下载任务数
        /// </summary>
        public static int workingFileCount()
        {
            // Reads _instance directly so asking for a count never creates the object.
            if (_instance != null)
                return _instance.workingDyFiles.Count;
            return 0;
        }

        public bool inited
        {
            get { return _inited; }
        }

        /// <summary>
        /// 读取本地dyfile 读取服务器dyfile和本地dyFileLocal对比文件 生产dyFileInfs下载任务
        /// </summary>
        protected void Init()
        {
            DyFileLog.Log("persistent path = " + Application.persistentDataPath);

            AddDyFile("dyfile", DyResDownloader.DyResFileInf.Reason.notExist);
            Load("dyfile", () =>
            {
                Debug.Log("download dyfile ok");
                ReadLocalFileMD5();
                ReadRemoteFileMD5();
                GenDyFileList();

                if (hotupdateFiles.Count == 0)
                {
                    _inited = true;
                }
                else
                {
                    Debug.Log("hot updateFile = " + hotupdateFiles.Count);
                    StartCoroutine(Hotupdate());
                }
            }, null);
        }

        /// <summary>
        /// 读取之前所有已经下载并更新过的dyFileLocal文件
        /// </summary>
        private void ReadLocalFileMD5()
        {
            localMD = DyFileRW.ReadFile(localDyFilePath);
            DyFileLog.Log("local file = " + localMD.Count);
        }

        /// <summary>
        /// Must run after ReadLocalFileMD5, since it reads localMD for the recorded "test.zip"
        /// value.
        /// </summary>
        private void ReadRemoteFileMD5()
        {
            remoteMD = DyFileRW.ReadFile(Application.persistentDataPath + "/dyfile");
            DyFileLog.Log("remote file = " + remoteMD.Count);
            if (localMD.ContainsKey("test.zip"))
            {
                testZipLength = localMD["test.zip"];
            }
        }

        /// <summary>
        /// Three cases queue a task: path absent from localMD (notExist), recorded but the file is
        /// gone (notExist), recorded and present with a different value (md5NotSame). Example:
        /// remote {a:1,b:2,c:3}, local {a:1,b:9}, a and b on disk: b gets md5NotSame, c notExist, a
        /// nothing. Paths only in localMD are ignored.
        /// </summary>
        private void GenDyFileList()
        {
            foreach (var p in remoteMD)
            {
                if (!localMD.ContainsKey(p.Key))
                {
                    AddDyFile(p.Key, DyResDownloader.DyResFileInf.Reason.notExist);
                }
                else
                {
                    if (File.Exists(Application.persistentDataPath + "/" + p.Key))
                    {
                        if (p.Value != localMD[p.Key])
                        {
                            Debug.LogWarning(p.Key);
                            AddDyFile(p.Key, DyResDownloader.DyResFileInf.Reason.md5NotSame);
                        }
                    }
                    else
                    {
                        DyFileLog.Log(p.Key + " seems to be deleted");
                        AddDyFile(p.Key, DyResDownloader.DyResFileInf.Reason.notExist);
                    }
                }
            }
            // Must follow the loop above, because the hot-update list keeps only paths that
            // already have a task.
            GenHotupdateList();
            DyFileLog.Log("dyfile count = " + dyFileInfs.Count);
        }

        /// <summary>
        /// 首次压缩资源 要清除老资源 读取zipCRC文件，判断对应的热更新文件需要再刷更新到最新版本
        /// </summary>
        private void GenHotupdateList()
        {
            // Cleared first so a rebuild from AddFilesToLocal starts empty; nothing is added
            // unless the "firstZip" preference is exactly 1 (an unset preference reads 0).
            hotupdateFiles.Clear();
            if (PlayerPrefs.GetInt("firstZip") != 1)
                return;
            string zipPath = Application.persistentDataPath + "/zipCRC";
            if (File.Exists(zipPath))
            {
                StreamReader sr = File.OpenText(zipPath);
                string line = sr.ReadLine();
                while (line != null)
                {
                    // A line counts only with exactly two space-separated fields and a first field
                    // that already has a download task, so listed files that are current are
                    // skipped; the second field is not used here.
                    string[] sp = line.Split(' ');
                    if (sp.Length == 2 && dyFileInfs.ContainsKey(sp[0]))
                    {
                        hotupdateFiles.Add(sp[0]);
                    }
                    line = sr.ReadLine();
                }
                sr.Close();
            }
        }

        /// <summary>
        /// Picks the progress label from the "currentLanguage" preference; an empty or unlisted
        /// value keeps the default label.
        /// </summary>
        private string changeLanguage()
        {
            string infoLanguage = "更新资源中";

            string currentLanguageType = PlayerPrefs.GetString("currentLanguage");
            if (currentLanguageType != null && currentLanguageType.Length > 0 && currentLanguageType != null)
            {
                switch (currentLanguageType)
                {
                    case "ChineseTraditional":
                        infoLanguage = "更新資源中";
                        break;
                    case "Thai":
                        infoLanguage = "กำลังปรับปรุงทรัพยากร";
                        break;
                    case "Korean":
                        infoLanguage = "리소스 업데이트 중";
                        break;
                    case "English":
                        infoLanguage = "Updating resource";
                        break;
                }
            }
            return infoLanguage;
        }

        /// <summary>
        /// 下载hotupdateFiles资源。外部设置hotupdateFiles资源，加载执行x协程
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator Hotupdate()
        {
            int total = hotupdateFiles.Count;
            while (hotupdateFiles.Count > 0)
            {
                if (workingDyFiles.Count == 0)
                {
                    Debug.LogWarning(Time.time + " updateFile--->" + hotupdateFiles[0]);
                    yield return DyLoad(hotupdateFiles[0], () => {
                        if (downloadBar != null)
                        {
                            var infoLanguage = changeLanguage();//资源更新信息
                            downloadBar(total - hotupdateFiles.Count, total, infoLanguage);
                        }
                        hotupdateFiles.RemoveAt(0);
                    });
                }
                yield return null;
            }
            _inited = true;
        }

        /// <summary>
        /// 后台下载 一次下载一个 AddWorkingDyFile开始下载
        /// </summary>
        public void BackgroundDownload()
        {
            if (!allowBackground)
                return;

            foreach (var p in dyFileInfs)
            {
                if (p.Value.state == DyResDownloader.DyResFileInf.State.waiting)
                {
                    AddWorkingDyFile(p.Key, null, true);
                    break;
                }
            }
        }

        /// <summary>
        /// An existing entry keeps its state, callbacks and background flag and only takes the new
        /// reason; new entries start waiting with OnDyFileDone as their completion callback.
        /// </summary>
        public void AddDyFile(string path, DyResFileInf.Reason reason, Action<int, int> updateCallback = null, bool background = false)
        {
            if (!dyFileInfs.ContainsKey(path))
            {
                dyFileInfs.Add(path, new DyResFileInf(
                        this,
                        path,
                        reason,
                        new Callback(OnDyFileDone),
                        background,
                        updateCallback
                    )
                );
            }
            else
                dyFileInfs[path].reason = reason;
        }

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            UpdateWorkDyFiles();
            LocalFileTimer();

            // The background refill runs only while fewer than two files are working, and
            // preLoadTime limits it to once per second.
            if (workingDyFiles.Count < 2)
            {
                if (Time.time > preLoadTime)
                {
                    preLoadTime = Time.time + 1f;
                    BackgroundDownload();
                }
            }
        }

        private float preLoadTime = 0;
        /// <summary>
        /// -1 means no save is pending; DyLoad sets it to the time a file finished.
        /// </summary>
        protected float lastDownloadTime = -1;

        private Thread aThread;
        /// <summary>
        /// Shared by OnDyFileDone and WriteLocalFile around localMD.
        /// </summary>
        private readonly object localMDLock = new object();
        private float nextUpdateTime;

        private void LocalFileTimer()
        {
            // Works as a debounce: each finished DyLoad pushes the save back, so completions at 30
            // s and 35 s give one write just after 45 s. Resetting to -1 before starting the
            // thread makes one thread per deadline.
            if (lastDownloadTime > 0)
            {
                if (Time.time > lastDownloadTime + 10)
                {
                    try
                    {
                        lastDownloadTime = -1;
                        aThread = new Thread(new ThreadStart(WriteLocalFile));
                        aThread.IsBackground = true;
                        aThread.Start();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 每0.2s更新一次 外部设置updateCB进度条更新回调    下载完成dyFileInfs文件 dyInfs处理
        /// </summary>
        private void UpdateWorkDyFiles()
        {
            if (Time.time > nextUpdateTime)
            {
                nextUpdateTime = Time.time + 0.2f;

                bool onlyBackgroundDownloading = true;
                invalidFiles.Clear();
                for (int i = 0; i < workingDyFiles.Count; i++)
                {
                    DyResFileInf dyFile = GetDyFile(workingDyFiles[i]);

                    if (dyFile == null)
                    {
                        invalidFiles.Add(workingDyFiles[i]);
                    }

                    if (dyFile != null && !dyFile.isBackground)
                    {
                        onlyBackgroundDownloading = false;
                        break;
                    }
                }
                if (invalidFiles.Count > 0)
                {
                    for (int i = 0; i < invalidFiles.Count; i++)
                        workingDyFiles.Remove(invalidFiles[i]);
                }

                for (int i = 0; i < workingDyFiles.Count; i++)
                {
                    DyResFileInf dyFile = GetDyFile(workingDyFiles[i]);
                    if (dyFile != null)
                    {
                        if (!onlyBackgroundDownloading)
                        {
                            if (dyFile.isBackground)
                            {
                                dyFile.state = DyResFileInf.State.pause;
                            }
                            else
                            {
                                dyFile.Update();
                            }

                        }
                        else
                        {
                            if (dyFile.state == DyResFileInf.State.pause)
                                dyFile.state = DyResFileInf.State.workingBackground;
                            dyFile.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no task exists, which DyLoad treats as the file already being current.
        /// </summary>
        public DyResFileInf GetDyFile(string s)
        {
            DyResFileInf dyFile = null;
            dyFileInfs.TryGetValue(s, out dyFile);
            return dyFile;
        }

        /// <summary>
        /// 传入的这个s资源不在当前目录下，加入当前目录进行下载，这个s资源状态设为working，开始进行下载
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        protected bool AddWorkingDyFile(string s, Action<int, int> updateCB = null, bool background = false)
        {
            bool retVal = false;
            if (!workingDyFiles.Contains(s))
            {
                DyResFileInf dyFile = GetDyFile(s);
                if (dyFile != null && dyFile.state != DyResFileInf.State.working && dyFile.state != DyResFileInf.State.done)
                {
                    dyFile.state = DyResFileInf.State.working;
                    dyFile.isBackground = background;
                    dyFile.SetUpdateCallback(updateCB);

                    workingDyFiles.Add(s);
                    retVal = true;
                }
            }
            else
            {
                DyResFileInf dyFile = GetDyFile(s);
                if (dyFile.state == DyResFileInf.State.workingBackground || dyFile.state == DyResFileInf.State.pause)
                {
                    DyFileLog.Log("后台更新为前台 " + dyFile.path);
                }
                dyFile.state = DyResDownloader.DyResFileInf.State.working;
                dyFile.isBackground = background;
                dyFile.SetUpdateCallback(updateCB);
            }

            return retVal;
        }

        /// <summary>
        /// Counts tasks that have not started yet or were reset by Retry.
        /// </summary>
        private int GetWaitingFilesNum()
        {
            int retVal = 0;
            foreach (var p in dyFileInfs)
            {
                if (p.Value.state == DyResDownloader.DyResFileInf.State.waiting)
                {
                    ++retVal;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 加载一个资源 先AddWorkingDyFile开始下载此它，然后循环等待状态变为done回调
        /// </summary>
        /// <param name="s"></param>
        /// <param name="callback"></param>
        /// <param name="updateCB"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator DyLoad(string s, System.Action callback = null, System.Action<int, int> updateCB = null)
        {
            DyFileLog.Log("dy load file = " + s);

            GamePathUtility.ConfuseString(ref s);

            DyResFileInf file = GetDyFile(s);
            if (file == null)
            {
                DyFileLog.Log(s + " exist");
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                AddWorkingDyFile(s, updateCB, false);

                while (file.state != DyResFileInf.State.done)
                {
                    yield return null;
                }
                lastDownloadTime = Time.time;
            }

            yield return null;

            if (file != null && callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Inactive, the callback runs synchronously with no download, so callers get the same
        /// callback either way.
        /// </summary>
        public void Load(string s, System.Action cb, System.Action<int, int> updateCB = null)
        {
            if (active)
            {
                StartCoroutine(DyLoad(s, cb, updateCB));
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
            }
        }

        /// <summary>
        /// Saves localMD on the main thread and stops transfers only for tasks in the working
        /// state, since Destroy checks for that state.
        /// </summary>
        void OnDestroy()
        {
            hotupdateFiles.Clear();

            if (active)
            {
                WriteLocalFile();

                for (int i = 0; i < workingDyFiles.Count; i++)
                {
                    if (dyFileInfs.ContainsKey(workingDyFiles[i]))
                    {
                        dyFileInfs[workingDyFiles[i]].Destroy();
                    }
                }
            }


        }

        private void WriteLocalFile()
        {
            lock (localMDLock)
            {
                DyFileRW.Write(localDyFilePath, localMD);
            }
            if(aThread!=null)
            {
                aThread.Abort();
                aThread = null;
            }
        }

        /// <summary>
        /// Merges the given entries into localMD, overwriting values, saves them, re-reads both
        /// tables and rebuilds every task from scratch; a path given its remote value here is no
        /// longer queued if its file exists. Clearing dyFileInfs drops all task states, so paths
        /// left in workingDyFiles lose their task and are dropped by UpdateWorkDyFiles.
        /// </summary>
        public void AddFilesToLocal(Dictionary<string, string> dic)
        {
            foreach (KeyValuePair<string, string> item in dic)
            {
                string key = item.Key;
                string val = item.Value;
                if (localMD == null)
                {
                    localMD = new Dictionary<string, string>();
                }
                if (localMD.ContainsKey(key))
                {
                    localMD[key] = val;
                }
                else
                {
                    localMD.Add(key, val);
                }
            }

            DyFileRW.Write(localDyFilePath, localMD);
            ReadLocalFileMD5();
            ReadRemoteFileMD5();
            dyFileInfs.Clear();
            GenDyFileList();
        }

        /// <summary>
        /// Checks only tasks in the working list; a task with no handler yet does not count as an
        /// error.
        /// </summary>
        public bool IsAnyError()
        {
            for (int i = 0; i < workingDyFiles.Count; i++)
            {
                DyResFileInf dyFile = GetDyFile(workingDyFiles[i]);
                if (dyFile != null && dyFile.downHandler != null && dyFile.downHandler.error)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restarts each working-list task whose handler reports an error.
        /// </summary>
        public void Retry()
        {
            for (int i = 0; i < workingDyFiles.Count; i++)
            {
                DyResFileInf dyFile = GetDyFile(workingDyFiles[i]);
                if (dyFile.downHandler.error)
                {
                    dyFile.Retry();
                }
            }
        }

        #region static members

        /// <summary>
        /// Active: persistentDataPath plus the path, passed through ConfuseString unless
        /// useConfuseString is false. Inactive: handed to GamePathUtility.GetPersistentPath with
        /// true, ignoring useConfuseString.
        /// </summary>
        public static string GetPersistentPath(string path, bool useConfuseString = true)
        {
            string retVal = string.Empty;

            if (active)
            {
                if (useConfuseString)
                    GamePathUtility.ConfuseString(ref path);
                retVal = Application.persistentDataPath + "/" + path;
            }
            else
            {
                retVal = GamePathUtility.GetPersistentPath(path, true);
            }

            return retVal;
        }

        public static string GetWebPath(string path, bool useConfuseString = true)
        {
            return GamePathUtility.GetWWWPath(GetPersistentPath(path, useConfuseString));
        }

        #endregion

        #region helper class

        /// <summary>
        /// State machine for one path, with the side effects in SetState: working and
        /// workingBackground start a transfer, pause stops it, done reports to the manager. Normal
        /// flow is waiting, then working or workingBackground, then done or error; pause happens
        /// when a foreground task pre-empts.
        /// </summary>
        public class DyResFileInf
        {
            /// <summary>
            /// Runs once, on the first done after Retry, and is then cleared.
            /// </summary>
            public System.Action errorRtnCallback;//首次错误下载的回调，由于是加载登陆admin包的回调
            public enum State
            {
                waiting,
                working,
                workingBackground,
                done,
                error,
                pause,//后台下载
            }

            public enum Reason
            {
                md5NotSame,
                notExist

            }

            private State _state;
            private DyResDownloader mgr;
            protected string _path;
            protected bool _background;
            private bool errorRetry = false; //有错误的重试

            private Callback callback;

            private Action<int, int> updateCallback;

            /// <summary>
            /// Returned by the downloader when a transfer starts and null before that; Update reads
            /// its done, error and length fields.
            /// </summary>
            public _DownloadHandler downHandler;

            public Reason reason;

            public DyResFileInf(DyResDownloader drd, string path, Reason r, Callback cb, bool bg, Action<int, int> updateCallback)
            {
                mgr = drd;

                _path = path;
                reason = r;
                _state = State.waiting;

                callback = cb;
                _background = bg;

                this.updateCallback = updateCallback;

            }

            /// <summary>
            /// Assigning the current state is ignored, so repeated assignments never restart a
            /// transfer.
            /// </summary>
            public State state
            {
                get
                {
                    return _state;
                }
                set
                {
                    if (value != _state)
                    {
                        SetState(value);
                    }
                }
            }

            /// <summary>
            /// backgroundToWorking is taken before _state is overwritten: workingBackground to
            /// working keeps the running transfer, while waiting, error or pause to working starts
            /// a new one. On done the manager's callback runs before errorRtnCallback.
            /// </summary>
            private void SetState(State st)
            {
                bool backgroundToWorking = (st == State.working && _state == State.workingBackground);

                _state = st;
                switch (st)
                {
                    case State.done:
                        if (callback != null)
                        {
                            callback(path);
                        }
                        if (errorRetry)
                        {
                            if (errorRtnCallback != null)
                            {
                                errorRtnCallback();
                                errorRtnCallback = null;
                            }
                            errorRetry = false;
                        }
                        break;
                    case State.waiting:
                        break;
                    case State.working:
                    case State.workingBackground:
                        if (st == State.workingBackground)
                        {
                            DyFileLog.Log(string.Format("后台下载: {0}", path));
                            _background = true;
                        }
                        if (!backgroundToWorking)
                        {
                            StartDownload();
                        }
                        break;

                    case State.pause:
                        DyFileLog.Log(string.Format("暂停后台下载: {0}", path));
                        StopDownload();
                        break;
                }
            }

            /// <summary>
            /// Going through waiting first makes the later working assignment a real change, so a
            /// new transfer starts; the task is re-added in the foreground with its current
            /// progress callback.
            /// </summary>
            public void Retry()
            {
                errorRetry = true;
                state = State.waiting;
                mgr.AddWorkingDyFile(path, updateCallback, false);
            }

            String savePath
            {
                get
                {
                    return Application.persistentDataPath + "/" + path;
                }
            }

            String cdnPath
            {
                get
                {
                    return cdnUrl;
                }
            }

            public void SetUpdateCallback(Action<int, int> act)
            {
                updateCallback = act;
            }

            public String path
            {
                get
                {
                    return _path;
                }
            }

            public bool isBackground
            {
                get
                {
                    return _background;
                }
                set
                {
                    _background = value;
                }
            }

            public void Refresh()
            {
            }

            /// <summary>
            /// Called by the manager each tick. waiting, pause and error restart the transfer,
            /// except error on paths containing "test.zip" or "dyfile", which wait for Retry. While
            /// working it reports (ContentLength, DownedLength), then moves to done or error when
            /// the handler finishes, or starts a transfer if none exists.
            /// </summary>
            public void Update()
            {
                if (state == State.waiting || state == State.pause || state == State.error)
                {
                    if (state == State.error)
                    {
                        if (path.Contains("test.zip") || path.Contains("dyfile"))
                            return;
                    }


                    if (isBackground)
                    {
                        state = State.workingBackground;
                    }
                    else
                    {
                        state = State.working;
                    }
                }
                else if (state == State.working || state == State.workingBackground)
                {
                    if (updateCallback != null && downHandler != null)
                    {
                        updateCallback(downHandler.ContentLength, downHandler.DownedLength);
                    }
                    if (downHandler != null && downHandler.done)
                    {
                        if (!downHandler.error)
                        {
                            state = State.done;
                        }
                        else
                        {
                            state = State.error;
                        }
                    }
                    else if (downHandler == null)
                    {
                        StartDownload();
                    }
                }
            }

            private void StartDownload()
            {
                downHandler = mgr.downloader.StartDownload(this, cdnPath + path, savePath);
            }
            /// <summary>
            /// Only tasks in the working state are stopped; background and paused ones are left
            /// alone.
            /// </summary>
            public void Destroy()
            {
                if (state == State.working && mgr != null && mgr.downloader != null)
                {
                    Debug.Log("stop download = " + path);
                    StopDownload();
                }
            }

            /// <summary>
            /// Names the transfer by the same full URL StartDownload used.
            /// </summary>
            private void StopDownload()
            {
                mgr.downloader.StopDownload(cdnPath + path);
            }
        }

        #endregion
    }
}

/*
 * Loads Unity asset bundles from the persistent data path and shares each file's bundle between
 * loaders through one ABInf per file path. Loaders are registered in allRequests under the name
 * they were created with. An isolate loader resolves its manifest dependencies into loaders of
 * their own, and Update drives it from init through load to done or error once its dependencies
 * are ready. Reference counts are kept on the loader and its direct dependencies. When a count
 * drops below zero the bundle is unloaded unless a persistence flag holds it. OnSceneChange and
 * CleanSample release counts in bulk, sweep entries whose count is negative, then call
 * Resources.UnloadUnusedAssets.
 */
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using System.IO;
using TeldeRia.Util;
using DyFile;

namespace TeldeRia.Common.Resource
{
    public class AssetbundleLoader
    {
        public static AssetBundle shaderAB = null;

        /// <summary>
        /// Keyed by the name passed to the constructor, before GamePathUtility.ConfuseString
        /// changes it; dependency loaders are keyed by their manifest dependency name.
        /// </summary>
        public static Dictionary<string, AssetbundleLoader> allRequests = new Dictionary<string, AssetbundleLoader>();
        static int iter = 0;
        static int ayncCount = 0;
        /// <summary>
        /// Filled by the constructor with the name of each new loader while sampling is on;
        /// BeginSample turns sampling on and clears the list.
        /// </summary>
        public static List<string> samples = new List<string>();
        static bool enableSample = false;
        /// <summary>
        /// Substrings checked against the resolved path; a match makes the loader persistent and
        /// never lets that flag be cleared.
        /// </summary>
        static List<string> initPersisentList = new List<string>() { "isolateres", "gameres", "customshader" };
        /// <summary>
        /// Holds the load state of one bundle file, so several loaders resolving to the same path
        /// share a single AssetBundle.
        /// </summary>
        public class ABInf
        {
            public static Dictionary<string, ABInf> dics = new Dictionary<string, ABInf>();
            public AssetBundleCreateRequest abreq;

            bool async;
            AssetBundle ab = null;
            string path;

            /// <summary>
            /// Starts true so the first StartLoad really loads; Unload sets it back so a later
            /// StartLoad loads the file again.
            /// </summary>
            protected bool unloaded = true;
            public ABInf(string path)
            {
                this.path = path;
            }

            /// <summary>
            /// For an async load this stays null until the request reports isDone, which lets
            /// callers poll it. If the last StartLoad call was synchronous but an async request
            /// already exists, the request's bundle is read without checking isDone.
            /// </summary>
            public AssetBundle assetbundle
            {
                get
                {
                    if (ab != null)
                    {
                        return ab;
                    }

                    if (abreq != null)
                    {
                        if (async)
                        {
                            if (abreq.isDone)
                            {
                                ab = abreq.assetBundle;
                            }
                        }
                        else
                        {
                            ab = abreq.assetBundle;
                        }
                    }
                    return ab;
                }
            }
            /// <summary>
            /// Only the first call after construction or Unload starts a load, so later calls only
            /// update the async flag and reuse the existing load. Each real load is reported to
            /// GetLoadUnLoadData with true.
            /// </summary>
            public void StartLoad(bool async = false)
            {
                this.async = async;
                if (unloaded)
                {
                    GetLoadUnLoadData.mInstance.Statistic(path, true);
                    unloaded = false;
                    if (async)
                    {
                        abreq = AssetBundle.LoadFromFileAsync(path);
                    }
                    else
                    {
                        ab = AssetBundle.LoadFromFile(path);
                    }
                }
            }

            /// <summary>
            /// Takes the bundle from a pending async request before unloading, so a load still in
            /// flight is unloaded as well. The unload is reported to GetLoadUnLoadData with false.
            /// </summary>
            public void Unload(bool b)
            {
                if (ab == null && abreq != null)
                {
                    ab = abreq.assetBundle;
                }
                if (assetbundle != null)
                {
                    assetbundle.Unload(b);
                }
                unloaded = true;
                GetLoadUnLoadData.mInstance.Statistic(path, false);
            }

            /// <summary>
            /// Returns the shared ABInf for a path and creates and registers one on first use.
            /// </summary>
            public static ABInf Get(string s)
            {
                ABInf b = null;
                dics.TryGetValue(s, out b);
                if (b == null)
                {
                    b = new ABInf(s);
                    dics[s] = b;
                }
                return b;
            }
        }

        public enum State
        {
            init,
            load,
            instantLoad,
            done,
            error,
        }


        /// <summary>
        /// A count of -1 means no holder. Get raises a new loader to 0, and each AddRefCount on a
        /// parent raises its direct dependencies. A count below zero after RemoveRef unloads the
        /// bundle.
        /// </summary>
        public int refCount = -1;
        string name;
        public string path;
        ABInf abinf;

        public List<AssetbundleLoader> dependABReqs = new List<AssetbundleLoader>();

        public bool done;
        bool error;

        public List<object> users = new List<object>();
        public State state;

        string[] allDeps;

        /// <summary>
        /// Dictionary.Add throws if the name is already registered, so new loaders should be
        /// created through Get or after checking allRequests. Passing p as true makes the loader
        /// permanently persistent.
        /// </summary>
        public AssetbundleLoader(string dyPath, bool isolate, bool p = false)
        {
            name = dyPath;
            GamePathUtility.ConfuseString(ref dyPath);
            path = DyResDownloader.GetPersistentPath(dyPath, true);

            abinf = ABInf.Get(path);
            if (p == true)
            {
                this.never = true;
                this.persisent = true;
            }
            else
            {
                // Substring match on the resolved path. For example, any path containing "gameres"
                // becomes persistent.
                for (int i = 0; i < AssetbundleLoader.initPersisentList.Count; i++)
                {
                    if (path.Contains(AssetbundleLoader.initPersisentList[i]))
                    {
                        this.never = true;
                        this.persisent = true;
                        break;
                    }
                }
            }
            this.assetbundlename = dyPath;
            allRequests.Add(this.name, this);
            if (enableSample)
            {
                samples.Add(name);
            }
            this.isolate = isolate;
            // Only isolate loaders resolve dependencies, using the name after ConfuseString.
            // Dependency loaders are created non-isolate, so their own dependencies are not
            // followed.
            if (isolate)
            {
                string[] deps = ABManifest.instance.manifest.GetAllDependencies(assetbundlename);
                if (deps.Length > 0)
                {
                    for (int i = 0; i < deps.Length; i++)
                    {
                        string path = deps[i];
                        if (path.Contains("cutomshader"))
                        {
                            continue;
                        }
                        AssetbundleLoader dependReq = null;
                        if (allRequests.ContainsKey(path))
                        {
                            dependReq = allRequests[path];
                        }
                        else
                        {
                            // Hands down this loader's persistence: a dependency of a persistent
                            // loader is created as never-clearable persistent.
                            dependReq = new AssetbundleLoader(path, false, persisent);
                        }
                        this.AddDependReq(dependReq);
                    }
                }
            }
        }

        bool never = false;

        private bool _persisent = false;

        /// <summary>
        /// Setting true spreads to every direct dependency. Setting false only spreads to
        /// dependencies whose refCount is below 1, so a dependency still counted by another holder
        /// keeps its flag. A UI-persistent loader skips destruction in RemoveRef and Destroy.
        /// </summary>
        public bool UIpersisent
        {
            get { return _UIpersisent; }
            set
            {
                for (int i = 0; i < dependABReqs.Count; i++)
                {
                    if (!value)
                    {
                        if (dependABReqs[i].refCount < 1)
                        {
                            dependABReqs[i].UIpersisent = value;
                        }
                    }
                    else
                    {
                        dependABReqs[i].UIpersisent = value;
                    }
                }
                _UIpersisent = value;
            }
        }

        /// <summary>
        /// Non-null only when the shared ABInf was loaded asynchronously; a synchronous InstantLoad
        /// leaves it null.
        /// </summary>
        public AssetBundleCreateRequest m_bundleReq
        {
            get
            {
                if (this.abinf != null)
                {
                    return this.abinf.abreq;
                }
                return null;
            }
        }

        public AssetBundle assetbundle
        {
            get
            {
                if (abinf != null)
                {
                    return this.abinf.assetbundle;
                }
                return null;
            }
        }

        /// <summary>
        /// When never is set, any assignment is forced to true. The value spreads to dependencies
        /// that are not yet persistent or have a refCount below 1, so an already persistent
        /// dependency with other holders is left alone.
        /// </summary>
        public bool persisent
        {
            set
            {
                if (never)
                {
                    value = true;
                }
                if (_persisent != value)
                {
                    _persisent = value;
                }
                for (int i = 0; i < dependABReqs.Count; i++)
                {
                    if (!dependABReqs[i].persisent || dependABReqs[i].refCount < 1)
                    {
                        dependABReqs[i].persisent = value;
                    }
                }
            }
            get
            {
                return _persisent;
            }
        }

        bool isolate = false;

        /// <summary>
        /// Polls the dependencies and starts at most one dependency load per call, because the loop
        /// stops once c reaches 1. A dependency in load state whose request finished is marked done
        /// but is only counted as ready on a later call. For example, with three dependencies where
        /// the first is done, the second is a finished load and the third is in init, the third is
        /// started and 1 of 3 is ready, so the result is false. A dependency whose file is missing
        /// is marked done with error and so stops blocking.
        /// </summary>
        public bool Done
        {
            get
            {
                iter++;
                int readyCount = 0;
                int c = 0;
                for (int i = 0; i < dependABReqs.Count && c < 1; i++)
                {
                    AssetbundleLoader dependABReq = dependABReqs[i];
                    if (!dependABReq.done)
                    {
                        switch (dependABReq.state)
                        {
                            case State.done:
                                readyCount++;
                                break;
                            case State.load:
                                {
                                    if ((dependABReq.m_bundleReq != null && dependABReq.m_bundleReq.isDone) || dependABReq.assetbundle != null)
                                    {
                                        dependABReq.done = true;
                                    }
                                }
                                break;
                            default:
                                dependABReq.StartLoad();
                                c++;
                                break;
                        }
                    }
                    else
                    {
                        readyCount++;
                    }
                }
                // Recomputed on every call: the loader is done only when all dependencies are
                // ready and its own request has finished or its bundle exists.
                done = false;
                if (readyCount == dependABReqs.Count)
                {
                    if ((this.m_bundleReq != null && this.m_bundleReq.isDone) || this.assetbundle != null)
                    {
                        done = true;
                    }
                }

                return done;
            }
        }
        /// <summary>
        /// Sets only the state field, on dependencies first and then on this loader, without the
        /// side effects SetState runs.
        /// </summary>
        public void SetStateAll(State st)
        {
            for (int i = 0; i < dependABReqs.Count; i++)
            {
                dependABReqs[i].SetStateAll(st);
            }
            this.state = st;
        }
        /// <summary>
        /// Side effects run only when the state actually changes. Entering init also resets
        /// refCount to -1, so the loader counts as unreferenced again.
        /// </summary>
        public void SetState(State st)
        {
            if (this.state != st)
            {
                switch (st)
                {
                    case State.load:
                        this.StartLoad();
                        break;
                    case State.done:
                        done = true;
                        break;
                    case State.instantLoad:
                        this.InstantLoad();
                        break;
                    case State.error:
                        this.done = true;
                        error = true;
                        break;
                    case State.init:
                        this.done = false;
                        refCount = -1;
                        break;
                }
                this.state = st;
            }
        }
        /// <summary>
        /// Each call moves the loader at most one step: init starts the load, and load checks Done.
        /// </summary>
        private void UpdateState()
        {
            //确定state状态
            switch (state)
            {
                //init->load
                case State.init:
                    {
                        SetState(State.load);
                        return;
                    }
                //load->done
                case State.load:
                    {
                        iter = 0;
                        if (Done)
                        {
                            // Reaching Done without an async request counts as error, because only
                            // the async path in StartLoad creates one.
                            if (this.m_bundleReq != null)
                            {
                                SetState(State.done);
                            }
                            else
                            {
                                SetState(State.error);
                            }
                        }
                        return;
                    }
            }
        }
        /// <summary>
        /// Caches one async asset request per asset name, so repeated calls share a request. The
        /// bundle must already be loaded, since this.assetbundle is dereferenced directly.
        /// </summary>
        public AssetBundleRequest GetRequest(string name)
        {
            AssetBundleRequest abr = null;
            reqs.TryGetValue(name, out abr);
            if (abr == null)
            {
                abr = this.assetbundle.LoadAssetAsync(name);
                reqs[name] = abr;
            }
            return abr;
        }
        public void AddUser(object usr)
        {
        }
        public static void BeginSample()
        {
            enableSample = true;
            samples.Clear();
        }
        /// <summary>
        /// Turns sampling off and releases one count for each isolate, non-persistent loader named
        /// in the manager's pool list. It then sweeps allRequests of entries with a negative count.
        /// </summary>
        public static void CleanSample(PelrovoResManager mgr)
        {
            enableSample = false;
            for (int i = 0; i < mgr.poolList.Count; i++)
            {
                AssetbundleLoader ldr = null;
                AssetbundleLoader.allRequests.TryGetValue(mgr.poolList[i], out ldr);
                if (ldr != null && ldr.isolate == true && ldr != null && !ldr.persisent)
                {
                    ldr.RemoveRefCount();
                }
            }

            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating it with foreach throws.
            List<string> removeKeys = new List<string>();

            foreach (var kv in AssetbundleLoader.allRequests)
            {
                var val = kv.Value;
                if (val == null || val.refCount < 0)
                {
                    removeKeys.Add(kv.Key);
                }
            }

            for (int i = 0; i < removeKeys.Count; i++)
            {
                AssetbundleLoader.allRequests.Remove(removeKeys[i]);
            }

            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// 切换场景使用
        /// </summary>
        public static void OnSceneChange()
        {
            Debug.LogWarning("on change scene----------------");
            List<string> removeKeys = new List<string>();
            foreach (var kv in AssetbundleLoader.allRequests)
            {
                var ld = kv.Value;
                if (ld != null && !ld.persisent && !ld.UIpersisent && ld.isolate)
                {
                    // Passes false so RemoveRef does not remove entries from allRequests during
                    // this foreach; the sweep below removes them afterwards.
                    ld.RemoveRefCount(false);
                }
            }

            foreach (var kv in AssetbundleLoader.allRequests)
            {
                var val = kv.Value;
                if (val == null || val.refCount < 0)
                {
                    removeKeys.Add(kv.Key);
                }
            }

            for (int i = 0; i < removeKeys.Count; i++)
            {
                AssetbundleLoader.allRequests.Remove(removeKeys[i]);
            }

            Resources.UnloadUnusedAssets();
        }

        public Dictionary<string, AssetBundleRequest> reqs = new Dictionary<string, AssetBundleRequest>();

        public int depends
        {
            get
            {
                return dependABReqs.Count;
            }
        }

        public string assetbundlename = string.Empty;

        /// <summary>
        /// Returns true when every entry in users is null, which includes an empty list.
        /// </summary>
        public bool NullUser()
        {
            int nullCount = 0;
            for (int i = 0; i < users.Count; i++)
            {
                if (users[i] == null)
                {
                    nullCount++;
                }
            }

            if (this.users.Count == nullCount)
            {
                return true;
            }
            return false;
        }
        public static void OnSceneLoad()
        {
        }

        /// <summary>
        /// Only a newly created loader gets a reference; looking up an existing one leaves its
        /// count unchanged. New loaders from here are always isolate, so their dependencies are
        /// resolved.
        /// </summary>
        public static AssetbundleLoader Get(string name, bool cachePersisent = false, bool addref = false)
        {
            AssetbundleLoader user = null;
            allRequests.TryGetValue(name, out user);
            if (user == null)
            {
                AssetbundleLoader sceneUser = new AssetbundleLoader(name, true, cachePersisent);
                user = sceneUser;
                sceneUser.AddRefCount(true);
            }

            return user;
        }

        /// <summary>
        /// Sets the state field directly and then checks the file on disk. A missing file goes
        /// through SetState(error), which marks the loader done with its error flag set.
        /// </summary>
        public void StartLoad()
        {
            this.state = State.load;
            if (File.Exists(path))
            {
                abinf.StartLoad(true);
            }
            else
            {
                this.SetState(State.error);
            }
        }

        /// <summary>
        /// Loads the direct dependencies and this bundle synchronously. Bundles whose ABInf is
        /// already loaded are not reloaded, and the shared bundle is returned.
        /// </summary>
        public AssetBundle InstantLoad()
        {
            if (this.dependABReqs.Count > 0)
            {
                for (int i = 0; i < this.dependABReqs.Count; i++)
                {
                    AssetbundleLoader ldr = this.dependABReqs[i];
                    ldr.abinf.StartLoad();
                }
            }
            abinf.StartLoad();

            return assetbundle;
        }



        public void Update()
        {
            UpdateState();
        }


        /// <summary>
        /// Raises only the direct dependencies together with this loader; deeper dependencies are
        /// not counted.
        /// </summary>
        public void AddRefCount(bool b = false)
        {
            for (int i = 0; i < dependABReqs.Count; i++)
            {
                AssetbundleLoader br = dependABReqs[i];
                if (br != null)
                {
                    br.refCount++;
                }
            }
            refCount++;
        }
        /// <summary>
        /// Once the count drops below zero, a UI-persistent loader returns before anything is
        /// released. For other persistent loaders Destroy returns early, so their bundle stays
        /// loaded. They still lose their cached asset requests and, when removeFromDic is true,
        /// their allRequests entry.
        /// </summary>
        void RemoveRef(bool removeFromDic)
        {
            refCount--;
            if (refCount < 0)
            {
                if (UIpersisent)
                {
                    return;
                }
                Destroy();
                this.reqs.Clear();
                if (removeFromDic)
                {
                    allRequests.Remove(name);
                }
            }
        }

        /// <summary>
        /// Lowers each direct dependency before this loader, mirroring AddRefCount. A shared
        /// dependency is only destroyed when its last holder releases it: for example, two holders
        /// take it from -1 to 1, and two releases bring it back to -1.
        /// </summary>
        public void RemoveRefCount(bool removeFromDic = true)
        {
            if (this.dependABReqs.Count > 0)
            {
                for (int i = 0; i < dependABReqs.Count; i++)
                {
                    AssetbundleLoader br = dependABReqs[i];
                    if (br != null)
                    {
                        br.RemoveRef(removeFromDic);
                    }
                }
            }

            RemoveRef(removeFromDic);
        }

        public void RemoveRefCountUI()
        {
            RemoveRefCount();
        }

        /// <summary>
        /// Unload(true) also unloads assets loaded from the bundle. The object pools registered
        /// under this loader's name are then destroyed.
        /// </summary>
        public void Destroy()
        {
            if (persisent || UIpersisent)
            {
                return;
            }

            if (abinf != null)
            {
                if (isolate)
                {
                    abinf.Unload(true);
                }
                else
                {
                    abinf.Unload(true);
                }
                TeldeRiaObjectPoolMgr.Instance.DestroyPoolByName(name);
                NKPaintedAvatarMgr.Instance.DestroyPoolForceByName(name);
            }
        }

        void AddDependReq(AssetbundleLoader dependReq)
        {
            dependABReqs.Add(dependReq);
        }

        private bool _UIpersisent = false;
    }
}

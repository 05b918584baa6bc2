/*
 * Reference-counted cache over Unity's Resources loading. ResManager is a lazily created singleton
 * that holds one ResRefObject per path. Each load raises that entry's count, and ReleaseRes lowers
 * it and unloads the entry once it reaches zero or less. Each ResLoader also keeps its own
 * ResRecord of how often it loaded each path, so UnloadAllAsset can return exactly that many
 * references. MoResLoader wraps a ResLoader for components and adds an "Atlas/" prefix to sprite
 * paths. Async loads run as coroutines on MainGame.currentMainGame and report through callbacks on
 * later frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MimeRio.ResKernel
{
    /// <summary>
    /// 异步加载完成委托
    /// </summary>
    /// <param name="obj"></param>
    public delegate void AnsycLoadComplete<T>(T obj);

    /// <summary>
    /// 引用计数基类
    /// 简单实现
    /// </summary>
    public class RefBase
    {
        /// <summary>
        /// Release subtracts without a floor, so this can go below zero; ReleaseRes treats anything
        /// at or under zero as unreferenced.
        /// </summary>
        private int _refCount;

        public int RefCount
        {
            get { return _refCount; }
        }

        public RefBase()
        {
           
        }

        public void ResetRefCount()
        {
            _refCount = 0;
        }
        public virtual void Release(int count = 1)
        {
            _refCount -= count;
        }

        public virtual void Retain()
        {
            _refCount += 1;
        }
    }

    /// <summary>
    /// 资源记录
    /// 每一个加载器包含一个
    /// </summary>
    public class ResRecord
    {
        /// <summary>
        /// Keyed by path, and counts loads made through the owning loader only; the shared total
        /// lives in ResManager's cache.
        /// </summary>
        private Dictionary<string, RefBase> _resPool = new Dictionary<string, RefBase>();

        public ResRecord()
        {
            
        }
        /// <summary>
        /// 记录加载的资源
        /// </summary>
        /// <param name="path"></param>
        public void RecordRes(string path)
        {
            // A new path gets a record at count 0 that Retain lifts to 1; for example, three loads
            // of one path leave it at 3.
            RefBase refer = null;
            if (_resPool.TryGetValue(path, out refer) == false)
            {
                refer = new RefBase();
                _resPool[path] = refer;
            }

            refer.Retain();
        }

        /// <summary>
        /// 清空加载记录
        /// </summary>
        public void ClearRefPool()
        {
            // Only forgets the records and releases nothing, so it must come after the matching
            // ReleaseRes calls.
            _resPool.Clear();
        }

        public Dictionary<string,RefBase> ResPool
        {
            get { return _resPool; }
        }
    }

    /// <summary>
    /// One cache entry per path: the loaded asset plus the number of loads still holding it.
    /// </summary>
    public class ResRefObject : RefBase
    {
        
        public string m_Path;

        public Object m_ResObj;

        public ResRefObject(string path)
        {
            m_Path = path;
            // New entries start at 0, and every caller in ResManager calls Retain right after
            // creating one.
            ResetRefCount();
        }

        public Object Load()
        {
            m_ResObj = Resources.Load(m_Path);
            return m_ResObj;
        }

        public void LoadAsync<T>(string path, AnsycLoadComplete<T> complete) where T : UnityEngine.Object
        {
            // The coroutine runs on the game's main object because this class is not a component;
            // it loads the path passed in, which ResManager gives as the same path used to build
            // this entry.
            MainGame.currentMainGame.StartCoroutine(AsyncLoad(path, complete));
        }

        IEnumerator AsyncLoad<T>(string path, AnsycLoadComplete<T> complete) where T : UnityEngine.Object
        {
            var req = Resources.LoadAsync(path);
            // Resumes once the request finishes; the cast yields null if the asset is not a T.
            yield return req;

            if (complete != null)
            {
                complete(req.asset as T);
            }
        }

        /// <summary>
        /// 清理对象
        /// </summary>
        public void DestroyObj()
        {
            // Zeroes the count and unloads the asset whatever the count was; a GameObject is only
            // dropped. ReleaseRes calls this once the count is zero or less.
            ResetRefCount();
            if (!(m_ResObj is GameObject))
                Resources.UnloadAsset(m_ResObj);
            m_ResObj = null;
        }
    }

	/// <summary>
	/// Each component owns its own ResLoader, so its UnloadAllAsset returns only what that
	/// component loaded.
	/// </summary>
	public class MoResLoader : MonoBehaviour
	{
		/// <summary>
		/// 资源加载器
		/// </summary>
		private ResLoader _resLoader;
		
		public MoResLoader()
		{
			_resLoader = new ResLoader();
		}
		
		protected Sprite LoadSprite(string path)
		{
			// For example, LoadSprite("ui", "icon") builds "ui/icon" and loads "Atlas/ui/icon".
			path = "Atlas/" + path;
			return _resLoader.LoadSprite(path);
		}
		
		/// <summary>
		/// 图集中的精灵
		/// </summary>
		/// <param name="atlasName"></param>
		/// <param name="spriteName"></param>
		/// <returns></returns>
		protected Sprite LoadSprite(string atlasName, string spriteName)
		{
			string path = atlasName + "/" + spriteName;
			return LoadSprite(path);
		}
		
		/// <summary>
		/// 图集中的精灵
		/// </summary>
		/// <param name="atlasName"></param>
		/// <param name="spriteName"></param>
		/// <returns></returns>
		protected void LoadSpriteAsync(Image img, string atlasName, string spriteName, AnsycLoadComplete<Sprite> complete = null)
		{
			string path = string.Format("Atlas/{0}/{1}", atlasName, spriteName);
			_resLoader.LoadSpriteAsync(img, path, complete);
		}
		
		
		
		
		
		
		protected T Load<T>(string path) where T : Object
		{
			return _resLoader.Load<T>(path);
		}
		
		protected void LoadAsync<T>(string path, AnsycLoadComplete<T> complete) where T : Object
		{
			_resLoader.LoadAsync<T>(path, (obj)=>{
				complete(obj);
			});
		}
		
		protected void UnloadAllAsset()
		{
			// Releases every reference this component's loader recorded.
			_resLoader.UnloadAllAsset();
		}
	}

    /// <summary>
	/// 资源加载器
	/// </summary>
	public class ResLoader
	{
		/// <summary>
		/// 资源记录
		/// </summary>
		private ResRecord _resRecord;
		
		public ResLoader()
		{
			_resRecord = new ResRecord();
		}
		
		public Sprite LoadSprite(string path)
		{
			Texture2D texture = Load<Texture2D>(path);
			// Each call builds a new Sprite covering the whole texture with a centred pivot, even
			// when the texture came from the cache.
			return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
		
		public Sprite LoadSprite(string path, Rect rect, Vector2 pivot)
		{
			Texture2D texture = Load<Texture2D>(path);
			return Sprite.Create(texture, rect, pivot);
		}
		
		public void LoadSpriteAsync(Image img, string path, AnsycLoadComplete<Sprite> complete)
		{
			// The Image is checked when the callback runs, so an Image destroyed during the load
			// is left alone.
			LoadAsync<Texture2D>(path, (Texture2D texture)=>
			{
				Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				if (img != null)
					img.sprite = sprite;
				
				if (complete != null)
				{
					complete(sprite);
				}
			});
		}
		
		
		public T Load<T>(string path) where T : UnityEngine.Object
		{
			// Recorded before loading so the local count rises in step with the Retain inside
			// ResManager.Load.
			_resRecord.RecordRes(path);
			return ResManager.Instance.Load<T>(path);
		}
		
		public void LoadAsync<T>(string path, AnsycLoadComplete<T> complete) where T : UnityEngine.Object
		{
			ResManager.Instance.LoadAsync<T>(path, (obj)=>
			{
				// Recorded only on completion, so an UnloadAllAsset that runs before this callback
				// does not return this pending reference.
				_resRecord.RecordRes(path);
				if (complete != null)
				{
					complete(obj);
				}
			});
		}
		
		public void UnloadAllAsset()
		{
			// Returns each path's whole local count in one call; a path loaded three times becomes
			// ReleaseRes(path, 3).
			foreach (var pair in _resRecord.ResPool)
			{
				ResManager.Instance.ReleaseRes(pair.Key, pair.Value.RefCount);
			}
			// Cleared after the loop because changing a dictionary during foreach throws.
			_resRecord.ClearRefPool();
		}
	}

    public class ResManager
    {
        /// <summary>
        /// Created on first access to Instance; the private constructor allows no other instance.
        /// </summary>
        private static ResManager s_Instance;

        /// <summary>
        /// Path to shared entry; its count is every load by any loader minus the releases.
        /// </summary>
        private Dictionary<string, ResRefObject> _cachedResPool = new Dictionary<string, ResRefObject>();

        private ResManager()
        {
        }

        public static ResManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new ResManager();
                }

                return s_Instance;
            }
        }

        /// <summary>
        /// 异步加载资源
        /// </summary>
        /// <param name="path"></param>
        /// <param name="complete"></param>
        /// <typeparam name="T"></typeparam>
        public void LoadAsync<T>(string path, AnsycLoadComplete<T> complete) where T : UnityEngine.Object
        {
            ResRefObject refObj = null;
            //已经缓存
            if (TryLoadFromCache(path,out refObj))
            {
                // On a cache hit, complete runs synchronously before LoadAsync returns.
                refObj.Retain();
                if (complete != null)
                {
                    complete(refObj.m_ResObj as T);
                }
            }
            //还未加载
            else
            {
                // Each miss starts its own load, so two requests for one path can both be in
                // flight.
                refObj = new ResRefObject(path);
                refObj.Retain();

                refObj.LoadAsync(path, (T Obj)=>
                {
                    ResRefObject cached = null;
                    // Checked again because another request may have cached this path during the
                    // wait. The count then moves to that entry and this request's object is not
                    // stored. Two misses on one path end as a single entry with count 2.
                    if (TryLoadFromCache(path, out cached))
                    {
                        cached.Retain();
                    }
                    else
                    {
                        refObj.m_ResObj = Obj;
                        //代表这个资源可以缓存/
                        _cachedResPool[path] = refObj;
                    }
                    if (complete != null)
                    {
                        complete(Obj);
                    }
                    
                   
                });
            }
        }

        public T Load<T>(string path) where T : UnityEngine.Object
        {
            //普通资源现在就需要
            return LoadFromCacheOrLocal<T>(path);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="path"></param>
        public void ReleaseRes(string path, int count = 1)
        {
            ResRefObject refObj = null;
            if (_cachedResPool.TryGetValue(path,out refObj) == true)
            {
                // For example, a count of 2 released with count 2 reaches 0, so the asset is
                // unloaded and the next Load reads it from disk again.
                refObj.Release(count);
                if (refObj.RefCount <= 0)
                {
                    refObj.DestroyObj();
                    _cachedResPool.Remove(path);
                    refObj = null;
                }
            }
            else
            {
                // An unknown path is only logged, and nothing changes.
                NKDebugTool.LogError("you try to remove a nonexistent obj path:" + path);

            }
        }

        //尝试从缓存拿数据
        T LoadFromCacheOrLocal<T>(string path) where T : UnityEngine.Object
        {
            ResRefObject refObj = null;
            if (TryLoadFromCache(path, out refObj) == false)
            {
                // A miss loads synchronously and caches before the Retain below, so a new entry
                // starts at 1.
                refObj = new ResRefObject(path);
                refObj.Load();
                
                //代表这个资源可以缓存/
                _cachedResPool[path] = refObj;
            }
            
            refObj.Retain();
            
            // The cast gives null for an asset of another type, but the count has already been
            // raised.
            return refObj.m_ResObj as T;
        }

        //尝试从缓存中加载
        bool TryLoadFromCache(string path, out ResRefObject obj)
        {
            obj = null;
            return _cachedResPool.TryGetValue(path, out obj);
        }

    }
}

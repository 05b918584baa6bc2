/*
 * Lazily creates one manager that preloads prefabs listed in a name-to-folder table from
 * Resources, hands out instantiated copies by name, and parks actor GameObjects under a hidden
 * root so they can be reused. Init runs on the first Update call: it creates the root, fills the
 * path table and loads each listed prefab. Cached objects are keyed by GameObject name and made
 * active again when an actor asks for them. Destroy destroys the cached objects, empties all three
 * tables and unloads unused assets.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class NKMvResMgr
{
    private static NKMvResMgr _instance;
    private bool _bInited;
    /// <summary>
    /// Parent of cached, deactivated actor objects, placed at the world origin.
    /// </summary>
    private GameObject _cachRoot;
    //物体存放路径名
    private Dictionary<string,string> _dicObjPaths;
	// Preload  对象名 物体
	private Dictionary<string,GameObject> _dicResObjs;
	// 缓存
	private Dictionary<string,GameObject> _dicCachObjs;
	/// <summary>
	/// Scratch state reused by each LoadResObj call. Setting Length to 0 empties the builder before
	/// the path is built.
	/// </summary>
	private StringBuilder strBuilderInLoadResObj = new StringBuilder();
	private System.String pathInLoadResObj = string.Empty;
    private GameObject objInLoadResObj;

    public NKMvResMgr()
    {
        _dicObjPaths = new Dictionary<string, string>();
        _dicResObjs=new Dictionary<string, GameObject>();
        _dicCachObjs=new Dictionary<string, GameObject>();
    }

    public static NKMvResMgr Instance
    {
        get
        {
            if (_instance==null)
            {
                _instance=new NKMvResMgr();
            }
            return _instance;
        }
    }

    public void Init()
    {
        if (_cachRoot==null)
        {
            _cachRoot=new GameObject();
            _cachRoot.name=@"Root_MovieCachOj";
            _cachRoot.transform.position=Vector3.zero;
        }
        _initObjPath();
        _loadAllResObjs();
        _bInited=true;
    }

    //如果要缓存，那就缓存，如果无需缓存，不缓存
    //缓存中已存在了，也不再缓存
    public bool OnCheckCachActor(NKMvActor actor)
    {
        // Caches only actors that ask for it and have an object, and skips a name that is already
        // cached.
        if (actor.m_bCachActor && actor.ActorObj!=null
            && !_dicCachObjs.ContainsKey(actor.ActorObj.name))
        {
            // Returns true even when there is no root, in which case nothing is cached.
            if (_cachRoot!=null)
            {
                actor.ActorObj.transform.parent= _cachRoot.transform;
                actor.ActorObj.transform.localPosition=Vector3.zero;
                actor.ActorObj.transform.localEulerAngles=Vector3.zero;
                actor.ActorObj.SetActive(false);
                _dicCachObjs.Add(actor.ActorObj.name,actor.ActorObj);
            }
            return true;
        }
        return false;
    }

    //获取在缓存里的根物体 如果获取不到，将返回空
    public GameObject OnGetCachActorObj(NKMvActor actor)
    {
        // The lookup uses the actor's own GameObject name, so a hit needs it to equal the name of
        // the cached ActorObj.
        string actorName = actor.gameObject.name;
        if (_dicCachObjs.ContainsKey(actorName))
        {
            GameObject obj = _dicCachObjs[actorName];
            // A destroyed Unity object compares equal to null, so a stale entry is dropped and the
            // caller gets null.
            if (obj == null)
            {
                _dicCachObjs.Remove(actorName);
                return null;
            }
            if (obj.active == false)
            {
                obj.SetActive(true);
            }

            // The object stays in the cache table after it is handed out, so OnCheckCachActor will
            // not add the same name again.
            obj.transform.SetParent(actor.gameObject.transform,true);
            obj.transform.localPosition=Vector3.zero;
            obj.transform.localRotation=Quaternion.Euler(0.0f,0.0f,0.0f);

            return obj;
        }
        return null;
    }

    private void _initObjPath()
    {
        _dicObjPaths.Add("zhanjian01", "Prefabs/");
    }

    private void _loadAllResObjs()
    {
        foreach (string name in _dicObjPaths.Keys)
        {
            LoadResObj(name);
        }
    }

    public void LoadResObj(string name)
    {
        if (_dicObjPaths.ContainsKey(name))
        {
            strBuilderInLoadResObj.Length = 0;
            // For example, "Prefabs/" plus "zhanjian01" gives "Prefabs/zhanjian01".
            pathInLoadResObj = strBuilderInLoadResObj.Append(_dicObjPaths[name]).Append(name).ToString();
            objInLoadResObj = Resources.Load(pathInLoadResObj) as GameObject;
            // The first load stored for a name is kept, and later calls do not replace it.
            if (!_dicResObjs.ContainsKey(name))
            {
                _dicResObjs.Add(name,objInLoadResObj);
            }
        }
    }

    public GameObject CreateResObj(string name)
    {
        if (_dicResObjs.ContainsKey(name))
        {
            // Each call makes a new clone; a name that was never loaded gives null.
            GameObject obj = GameObject.Instantiate(_dicResObjs[name]);
            return obj;
        }

        return null;
    }

	public void Update()
	{
	    // Init runs on the first Update. Destroy leaves _bInited set, so a later Update does not
	    // run Init again.
	    if (!_bInited)
	    {
	        Init();
	    }
	}

	public void Destroy()
	{
		foreach(GameObject obj in _dicCachObjs.Values)
		{
			GameObject.Destroy(obj);
		}
		_dicCachObjs.Clear();
		
		_dicResObjs.Clear();
        _dicObjPaths.Clear();
		Resources.UnloadUnusedAssets();
	}
}

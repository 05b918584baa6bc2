/*
 * Loads UI prefabs, sprites, textures and fonts from asset bundles fetched through
 * NKAssetBundleLoadMgr, and ties each bundle path to the GameObjects that use it. AddRecord lists
 * an owner under a path and marks that path's AssetbundleLoader as UI-persistent. Each frame,
 * Update scans those lists; once every owner of a path is destroyed, it drops the path, clears the
 * flag and releases one UI reference. Sprites are also cached by path plus sprite name. Paths are
 * lowercased and given a .unity3d extension before lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using TeldeRia.Util;
using TeldeRia.Common.Resource;
using System;

public class UIABLoad2 : MonoBehaviour {
    //正在使用中的 UI
    private Dictionary<string, List<GameObject>> recordUsingDic = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Scratch list that CheckNeedDestroy fills first and removes from afterwards, so
    /// recordUsingDic is never changed while it is being enumerated.
    /// </summary>
    private List<string> needDelKeyList = new List<string>();
    public UIABMgr UiABMgr;

    //UI sprite缓存字典
    Dictionary<string, Sprite> tempSpriteCache = new Dictionary<string, Sprite>();

    /// <summary>
    /// UIABMgr.Awake calls this right after adding the component.
    /// </summary>
    public void Init(UIABMgr UiABMgr)
    {
        this.UiABMgr = UiABMgr;
    }
    //加载后加入图集加载记录 注意清除的操作
    void AddRecord(string path, GameObject obj)
    {
        // Owners are not deduplicated here, so the same GameObject can appear twice.
        // CheckNeedDestroy needs only one live entry to keep the path.
        if (!recordUsingDic.ContainsKey(path))
        {
            recordUsingDic[path] = new List<GameObject>();
        }

        recordUsingDic[path].Add(obj);
        // The flag is set to true on every add, even when the path already had a record.
        SetCacheState(path, true);
    }

    private List<string> tempKeysList;
    private bool needDel;
    private string tempKey;
    void Update()
    {
        // Runs the release scan once per frame while this component is enabled.
        CheckNeedDestroy();
    }

    //每帧检查  已经打开的   图集加载记录 的 是否打开状态
    void CheckNeedDestroy()
    {
        needDelKeyList.Clear();

        foreach (KeyValuePair<string, List<GameObject>> item in recordUsingDic)
        {
            tempKey = item.Key;
            // A destroyed GameObject compares equal to null through Unity's overloaded ==. A path
            // is released only when every listed owner is destroyed, and an empty list is released
            // as well.
            needDel = true;
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (null != item.Value[i])
                {
                    needDel = false;
                    break;
                }
            }

            if (needDel)
            {
                needDelKeyList.Add(tempKey);
            }
        }

        // Removal waits until after the foreach, because changing a Dictionary during enumeration
        // throws InvalidOperationException.
        for (int i = 0; i < needDelKeyList.Count; i++)
        {
            recordUsingDic.Remove(needDelKeyList[i]);
            SetCacheState(needDelKeyList[i], false);
        }
    }

    //设置图集UI的缓存状态
    void SetCacheState(string mPath, bool cache)
    {
        // Turning the flag off also calls RemoveRefCountUI once per release. If no loader exists
        // for the path, only an error is logged and nothing changes.
        AssetbundleLoader abLoad = AssetbundleLoader.Get(mPath);
        if (abLoad != null)
        {
            abLoad.UIpersisent = cache;
            if (!cache)
                abLoad.RemoveRefCountUI();
        }
        else
        {
            Debug.LogError("++Error++SetDestroyState++" + mPath);
        }
    }


    public GameObject LoadUiGameObject(string mPath, Transform mParent)
    {
        // For example, "UI/Main" becomes "ui/main.unity3d". A path already ending in ".unity3d" is
        // only lowercased.
        if (Path.GetExtension(mPath) != ".unity3d")
        {
            mPath += ".unity3d";
        }
        mPath = mPath.ToLower();
        // Each call instantiates a new copy of the bundle's object, and that copy becomes another
        // owner of the path.
        UnityEngine.Object unitGameobject = NKAssetBundleLoadMgr.Instance.GetObject(mPath);
        if (null != unitGameobject)
        {
            GameObject uiGo = null;
            if (null != mParent)
            {
                uiGo = GameObject.Instantiate(unitGameobject, mParent) as GameObject;
            }
            else
            {
                uiGo = GameObject.Instantiate(unitGameobject) as GameObject;
            }
            AddRecord(mPath, uiGo);
            return uiGo;
        }
        // On failure nothing is instantiated or recorded, and null is returned.
        Debug.LogError("+Error++LoadUiGameObject+" + mPath);

        return null;
    }

    //从打开的AB中加载Sprite
    //bAloneLoad  是否单独加载  单独加载时加入加载记录
    private Sprite LoadSpriteFromAB(GameObject belong, AssetBundle ab, string atalasName, string spriteName, string mPath, bool bAloneLoad = false)
    {
        // The cache key is a plain concatenation. For example, "atlas/common.unity3d" with "icon"
        // gives "atlas/common.unity3dicon".
        string key = mPath + spriteName;
        if (null != ab)
        {
            //sprite缓存
            Sprite abSprite = null;
            if (tempSpriteCache.ContainsKey(key))
            {
                abSprite = tempSpriteCache[key];
                if (null != abSprite)
                {
                    // A cache hit adds the owner to a path that is already recorded. Only a standalone
                    // load records a path whose record was released.
                    if (recordUsingDic.ContainsKey(mPath) && !recordUsingDic[mPath].Contains(belong))
                    {
                        recordUsingDic[mPath].Add(belong);
                    }
                    else if (bAloneLoad && !recordUsingDic.ContainsKey(mPath))
                    {
                        AddRecord(mPath, belong);
                    }
                    return abSprite;
                }
                else
                {
                    // Entries cached as null after a failed load, or destroyed since, land here
                    // and are dropped so the load below runs again.
                    tempSpriteCache.Remove(key);
                }
            }
            // A Sprite asset is tried first. If the bundle holds only a Texture2D under that name,
            // a sprite covering the whole texture is built with its pivot at the bottom-left
            // corner.
            abSprite = ab.LoadAsset<Sprite>(spriteName);
            if (abSprite == null)
            {
                Texture2D abSpriteTexture = ab.LoadAsset<Texture2D>(spriteName);
                if (null == abSpriteTexture)
                {
                    Debug.LogError(atalasName + "++Error++LoadSpriteFromAB++" + spriteName);
                }
                else
                {
                    abSprite = Sprite.Create(abSpriteTexture, new Rect(0, 0, abSpriteTexture.width, abSpriteTexture.height), Vector2.zero);
                }
            }

            // Without bAloneLoad, a cache miss adds no record, so this call leaves the bundle's
            // persistence unchanged.
            if (bAloneLoad)
            {
                AddRecord(mPath, belong);
            }

            // The result is cached even when it is null; the null branch above clears such entries
            // on the next request.
            tempSpriteCache[key] = abSprite;
            return abSprite;
        }

        return null;
    }

    //从打开的AB中加载Sprite
    //bAloneLoad  是否单独加载  用于加载完直接打开的图片
    public Sprite LoadSprite(GameObject belong, string atalasName, string spriteName, bool bAloneLoad = false)
    {

        // For example, atlas name "Common" maps to "atlas/common.unity3d". If that bundle isn't
        // open, LoadSpriteFromAB returns null.
        string mPath = string.Format("atlas/{0}.unity3d", atalasName);
        mPath = mPath.ToLower();
        AssetBundle ab = NKAssetBundleLoadMgr.Instance.GetAssetBuddle(mPath);
        Sprite sp = LoadSpriteFromAB(belong, ab, atalasName, spriteName, mPath, bAloneLoad);
        return sp;

    }
    public Sprite LoadSpriteNoPackingTag(GameObject belong, string atalasName, string spriteName)
    {

        // Each sprite has its own bundle here: "Icons" and "Hero" give "atlas/icons/hero.unity3d".
        // bAloneLoad is left false, so a first load adds no record.
        string mPath = string.Format("atlas/{0}/{1}.unity3d", atalasName, spriteName);
        mPath = mPath.ToLower();
        AssetBundle ab = NKAssetBundleLoadMgr.Instance.GetAssetBuddle(mPath);
        if (null != ab)
        {
            Sprite sp = LoadSpriteFromAB(belong, ab, atalasName, spriteName, mPath);
            if (null == sp)
            {
                Debug.LogError("++Error+1+LoadSpriteNoPackingTag++" + mPath);
            }
            return sp;
        }
        return null;
    }

    //从打开的AB中加载Texture
    //bAloneLoad  是否单独加载  单独加载时加入加载记录
    public Texture2D LoadSpineTexture2D(GameObject belong, string atalasName, string spriteName, bool bAloneLoad = false)
    {

        // Unlike LoadSprite, there is no cache here. A missing texture is only logged, and the
        // path is still recorded when bAloneLoad is set.
        string mPath = "atlas/" + atalasName + ".unity3d";
        mPath = mPath.ToLower();
        AssetBundle ab = NKAssetBundleLoadMgr.Instance.GetAssetBuddle(mPath);
        if (null != ab)
        {
            Texture2D abSprite = ab.LoadAsset<Texture2D>(spriteName);
            if (abSprite == null)
            {
                Debug.LogError("++Error++LoadSprite++" + mPath);
            }
            if (bAloneLoad)
            {
                AddRecord(mPath, belong);
            }
            return abSprite;
        }
        return null;
    }
    public Font LoadUiFont(string mPath, GameObject belong)
    {

        // The asset name comes from GamePathUtility.GetAssetName applied to the text after the
        // last '/'. It is taken before the extension is appended, and no record is added for
        // belong.
        string atalasName = GamePathUtility.GetAssetName(mPath.Substring(mPath.LastIndexOf('/') + 1));

        if (Path.GetExtension(mPath) != ".unity3d")
        {
            mPath += ".unity3d";
        }
        mPath = mPath.ToLower();
        AssetBundle ab = NKAssetBundleLoadMgr.Instance.GetAssetBuddle(mPath);

        Font mFont = null != ab ? ab.LoadAsset<Font>(atalasName) : null;


        return mFont;
    }

    public Texture2D LoadTexture2D(string texturePath, GameObject belongObj)
    {
        if (Path.GetExtension(texturePath) != ".unity3d")
        {
            texturePath += ".unity3d";
        }
        texturePath = texturePath.ToLower();

        UnityEngine.Object loadObj = NKAssetBundleLoadMgr.Instance.GetObject(texturePath);

        // The as cast yields null instead of throwing when the object isn't a Texture2D. Nothing
        // is recorded.
        Texture2D texture2D = loadObj as Texture2D;

        return texture2D;
    }
    public void OnRegistCallBack(string path, MeltaZoLoadAysnReq.loadDoneFunc func, object user = null, object user2 = null, object user3 = null, bool useResource = false)
    {
        if (Path.GetExtension(path) != ".unity3d")
        {
            path += ".unity3d";
        }
        path = path.ToLower();
        // The caller's callback and user objects travel inside this request, which is passed as
        // the manager's user object and read back in the completion delegate.
        MeltaZoLoadAysnReq req = new MeltaZoLoadAysnReq();
        req.m_path = path;
        req.m_sysUser = user;
        req.m_sysUser2 = user2;
        req.m_sysUser3 = user3;
        req.func2 = func;

        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path,
            delegate (NKAssetBundleLoadRequest nkAbReq)
        {
            MeltaZoLoadAysnReq doneReq = nkAbReq.m_sysUser as MeltaZoLoadAysnReq;
            // On completion the loaded object is instantiated, and that instance is recorded under
            // the path before func2 receives the request.
            GameObject tempGO = GameObject.Instantiate(nkAbReq.m_loadObj) as GameObject;
            doneReq.m_loadObj = tempGO;
            AddRecord(path, tempGO);
            if (doneReq.func2 != null)
            {
                doneReq.func2(doneReq);
            }
        }, false, req, false, false);


        // The loader is marked persistent as soon as the callback is registered, before the
        // completion delegate has run or recorded any owner.
        AssetbundleLoader abLoad = AssetbundleLoader.Get(path);
        abLoad.UIpersisent = true;
    }
}

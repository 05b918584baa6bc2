//动态加载资源管理类

using System;
using System.Collections.Generic;
using TeldeRia.Common.Resource;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks asynchronous resource loads and sets UI Image sprites from loaded prefabs. Each load is
/// wrapped in a MeltaZoLoadAysnReq that carries the path, a completion callback and up to three
/// user objects. The manager's Update drives the pending requests each frame. The sprite helpers
/// either hand off to UIManager when it uses asset bundles, or build a "Sprite/atlas-sprite" path
/// and use a prefab that ResourceSystem already holds. If ResourceSystem holds none, they queue a
/// load whose callback, SpriteLoadDoneCallBack, stores the prefab and copies its SpriteRenderer
/// sprite onto the Image.
/// </summary>
public class MeltaZoLoadAysnMgr  
{
    /// <summary>
    /// Created on the first read of Instance and shared after that.
    /// </summary>
    private static MeltaZoLoadAysnMgr _instance;

    public static MeltaZoLoadAysnMgr Instance
    {
        get
        {
            if (_instance==null)
            {
                _instance=new MeltaZoLoadAysnMgr();
            }
            return _instance;
        }
    }

    //当前是否在加载资源 防止两次加载同一个资源
    Dictionary<string,MeltaZoLoadAysnReq> _dicLoadAysnReqs=new Dictionary<string, MeltaZoLoadAysnReq>();
    /// <summary>
    /// Every registered request goes into this list, which Update drives. The dictionary above
    /// keeps only the first request for each path, so later requests for the same path live only
    /// here.
    /// </summary>
    List<MeltaZoLoadAysnReq> _lstLoadAysnReqs=new List<MeltaZoLoadAysnReq>();

    //是否正在加载中
    public bool IsLoadingAssetObject(string path)
    {
        // Returns false for an unknown path, and for a known path whose request is in any state
        // other than Loading.
        if (_dicLoadAysnReqs.ContainsKey(path))
        {
            MeltaZoLoadAysnReq req = _dicLoadAysnReqs[path];
            if (req.m_AsynState == MeltaZoLoadAysnReq.AsynState.Loading)
            {
                return true;
            }
        }
        return false;
    }

    //如果已经加载了,获取到加载物体
    public UnityEngine.Object GetExistAssetObject(string path)
    {
        // Returns a result only when the first request for the path has finished and produced an
        // object; otherwise it returns null.
        if (_dicLoadAysnReqs.ContainsKey(path))
        {
            MeltaZoLoadAysnReq req = _dicLoadAysnReqs[path];
            if (req.m_AsynState == MeltaZoLoadAysnReq.AsynState.Done && req.m_loadObj!=null)
            {
                return req.m_loadObj;
            }
        }
        return null;
    }

    public void RemoveReqFromDic(string path)
    {
        // Only the dictionary entry is dropped; the request stays in the list until Update sees it
        // Done.
        if (_dicLoadAysnReqs.ContainsKey(path))
        {
            _dicLoadAysnReqs.Remove(path);
        }
    }

    public void OnSetSpeechBubbleFont(MeltaZoLoadAysnReq req)
    {
        
    }

    private void OnLoadFont(string fontPath)
    {
        
    }


    public void OnLoadDamageFont()
    {       
        
    }

    public void OnSettest(MeltaZoLoadAysnReq req)
    {
        
    }


    /// <summary>
    /// Each unfinished request gets its Update call, and finished ones are taken out of the list.
    /// After a removal, the next element slides into slot i and is not visited until the next call.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < _lstLoadAysnReqs.Count; i++)
        {
            if (_lstLoadAysnReqs[i].m_AsynState==MeltaZoLoadAysnReq.AsynState.Done)
            {
                _lstLoadAysnReqs.Remove(_lstLoadAysnReqs[i]);
            }
            else
            {
                _lstLoadAysnReqs[i].Update();
            }
        }
    }

    /// <summary>
    /// The request is started before it is recorded, so it is already loading when it is added to
    /// the dictionary and the list.
    /// </summary>
    public void OnRegistCallBack(string path, MeltaZoLoadAysnReq.loadDoneFunc func,
        object user = null, object user2 = null, object user3 = null)
    {
        MeltaZoLoadAysnReq req = new MeltaZoLoadAysnReq();
        req.RegistCallBack(func);
        req.m_path = path;

        req.m_sysUser = user;
        req.m_sysUser2 = user2;
        req.m_sysUser3 = user3;

        req.StartLoad();
        // A second request for a path that is already known still loads and is driven through the
        // list, but lookups by path keep seeing the first request.
        if (!_dicLoadAysnReqs.ContainsKey(path))
        {
            _dicLoadAysnReqs.Add(path,req);
        }
        _lstLoadAysnReqs.Add(req);
    }

    /// <summary>
    /// The request is not added to the dictionary or the list, so Update never drives it. UIManager
    /// does the load, and the callback fills m_loadObj before passing the request to func.
    /// </summary>
    public void AbLoadGameObjectAsync(string path, MeltaZoLoadAysnReq.loadDoneFunc func,
        object user = null, object user2 = null, object user3 = null)
    {
        MeltaZoLoadAysnReq req = new MeltaZoLoadAysnReq();
        req.m_path = path;
        req.m_sysUser = user;
        req.m_sysUser2 = user2;
        req.m_sysUser3 = user3;
        UIManager.Instance.LoadGameObjectAsync(path,
            go =>
            {
                req.m_loadObj = go;
                func(req);
                return;
            });
    }


    public void OnRegistCallBack2(string path, MeltaZoLoadAysnReq.loadDoneFunc func,
        object user = null, object user2 = null, object user3 = null, bool useResource = false)
    {
        // Asset-bundle mode goes to UIManager unless useResource forces the local path, which then
        // works the same way as OnRegistCallBack.
        if (UIManager.Instance.useAB && !useResource)
        {
            UIManager.Instance.OnRegistCallBack(path, func, user, user2, user3, useResource);
        }
        else
        {
            MeltaZoLoadAysnReq req = new MeltaZoLoadAysnReq();
            req.RegistCallBack(func);
            req.m_path = path;

            req.m_sysUser = user;
            req.m_sysUser2 = user2;
            req.m_sysUser3 = user3;

            req.StartLoad();
            if (!_dicLoadAysnReqs.ContainsKey(path))
            {
                _dicLoadAysnReqs.Add(path, req);
            }
            _lstLoadAysnReqs.Add(req);
        }
    }

    public void OnLoadSprite(Image image,string atlasName,string spriteName
        ,bool bSetNativeSize=false ,bool bAloneLoad=false)
    {
        // Returns without doing anything when there is no UIManager or no target image.
        if (UIManager.Instance == null || null == image)
        {
            return;
        }
        if (UIManager.Instance.useAB)
        {
            UIManager.Instance.LoadSprite(image, atlasName, spriteName, bSetNativeSize, bAloneLoad);
            return;
        }
        else
        {
            // For example, atlas "Common" and sprite "btn" give "Sprite/Common-btn".
            string path = "Sprite/" + atlasName + "-" + spriteName;
            GameObject obj =
                ResourceSystem.GetSharedResourceNoLoad(path) as GameObject;
            //如果已经加载了直接用
            if (obj == null)
            {
                // The image is passed as user and bSetNativeSize as user2, which
                // SpriteLoadDoneCallBack reads back. useResource is true, so the load always takes
                // the local branch.
                OnRegistCallBack2(path, SpriteLoadDoneCallBack,
                    image, bSetNativeSize, null, true);
            }
            else
            {
                // The held prefab is expected to carry a SpriteRenderer.
                image.sprite = obj.GetComponent<SpriteRenderer>().sprite;
                if (bSetNativeSize)
                {
                    image.SetNativeSize();
                }
            }
        }
    }


    public void OnLoadSpriteCall(Image image, string atlasName, string spriteName
        , bool bSetNativeSize = false, MeltaZoLoadAysnReq.loadDoneFunc loadComplete = null, bool bAloneLoad = false)
    {
        if (UIManager.Instance.useAB)
        {
            UIManager.Instance.LoadSprite(image, atlasName, spriteName, bSetNativeSize, bAloneLoad);
            // In asset-bundle mode the callback runs right after LoadSprite returns. The request
            // it gets carries the image and the flag, but no path or loaded object.
            if (loadComplete != null)
            {
                MeltaZoLoadAysnReq req = new MeltaZoLoadAysnReq();
                req.m_sysUser = image;
                req.m_sysUser2 = bSetNativeSize;
                loadComplete(req);
            }
        }
        else
        {
            string path = atlasName + "-" + spriteName;
            path = "Sprite/" + path;
            GameObject obj =
                ResourceSystem.GetSharedResourceNoLoad(path) as GameObject;
            //如果已经加载了直接用
            if (obj == null)
            {

                if (loadComplete != null)
                {
                    // With a multicast delegate, the caller's callback runs first and
                    // SpriteLoadDoneCallBack runs second.
                    loadComplete += SpriteLoadDoneCallBack;
                }
                else
                {
                    loadComplete = SpriteLoadDoneCallBack;
                }
                OnRegistCallBack(path, loadComplete, image, bSetNativeSize);
            }
            else
            {
                image.sprite = obj.GetComponent<SpriteRenderer>().sprite;
                if (bSetNativeSize)
                {
                    image.SetNativeSize();
                }
                if (loadComplete != null)
                {
                    // The callback gets an empty request here, because the sprite was set
                    // synchronously.
                    loadComplete(new MeltaZoLoadAysnReq());
                }
            }
        }
    }

    /// <summary>
    /// Stops quietly at the first missing piece. The prefab is handed to ResourceSystem under its
    /// path before the image is checked, so it is stored even when there is no image to update.
    /// </summary>
    public void SpriteLoadDoneCallBack(MeltaZoLoadAysnReq req)
    {
        GameObject obj = req.m_loadObj as GameObject;
        Image image = req.m_sysUser as Image;
        if (null == obj) return;
        ResourceSystem.AddLoadedPrefabs(req.m_path, obj);
        SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
        if (null == spriteRenderer) return;
        Sprite spr = spriteRenderer.sprite;
        if (null == image) return;
        if (null != spr)
        {
            image.sprite = spr;
            // user2 is null when the caller gave no flag. A non-null value is unboxed as a bool.
            if (req.m_sysUser2 != null)
            {
                bool bSetNative = (bool)req.m_sysUser2;
                if (bSetNative)
                {
                    image.SetNativeSize();
                }
            }
        }
    }
}

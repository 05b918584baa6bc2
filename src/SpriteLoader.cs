/*
 * Assigns a sprite, named by atlas and sprite name, to an object's Image. The extension methods
 * hand the work to UIManager when its useAB flag is set (and, for the Component overload,
 * isUseResource is false). Otherwise they attach or reuse a SpriteLoader component. SpriteLoader
 * looks for a "Sprite/atlas-sprite" prefab among the already shared resources and copies its
 * SpriteRenderer sprite into the Image. On a miss it registers an asynchronous load and finishes
 * in the callback, optionally hiding the Image and restoring its color afterwards.
 * m_SpriteLoadDone receives the resulting sprite, or null when there is no Image.
 */
using UIFramework.Core;
using UnityEngine;
using System;
using UnityEngine.UI;
using TeldeRia.Common.Resource;


static class spriteLoaderExt
{
    public static void LoadSprite(this GameObject go, string atN, string spN, bool bSetNativeSize = true)
    {
        if (UIManager.Instance.useAB)
        {
            Image img = go.GetComponent<Image>();
            UIManager.Instance.LoadSprite(img, atN, spN, bSetNativeSize);
        }
        else
        {
            SpriteLoader sl = go.GetComponent<SpriteLoader>();
            if (sl == null)
            {
                sl = go.AddComponent<SpriteLoader>();
            }
            sl.SetSprite(atN, spN, bSetNativeSize, true);
        }
    }
    /// <summary>
    /// Unlike the GameObject overload, this one forwards a completion callback and can force the
    /// SpriteLoader path through isUseResource. On the UIManager path, the callback receives
    /// whatever LoadSprite returns straight away.
    /// </summary>
    public static void LoadSprite(this Component com, string atN, string spN, bool bSetNativeSize = true, Action<Sprite> loadDoneCallBack = null, bool isUseResource = false)
    {
        if (UIManager.Instance.useAB && !isUseResource)
        {
            Image img = com.GetComponent<Image>();
            Sprite sprite = UIManager.Instance.LoadSprite(img, atN, spN, bSetNativeSize);
            if (loadDoneCallBack != null)
            {
                loadDoneCallBack(sprite);
            }
        }
        else
        {
            SpriteLoader sl = com.GetComponent<SpriteLoader>();
            if (sl == null)
            {
                sl = com.gameObject.AddComponent<SpriteLoader>();
            }
            // Replaces any earlier callback, so only the caller of the latest request is notified.
            sl.m_SpriteLoadDone = loadDoneCallBack;
            sl.SetSprite(atN, spN, bSetNativeSize, true);
        }
    }

}
class SpriteLoader : MonoBehaviour
{
    /// <summary>
    /// Color.black is the marker for "no color saved". Every save and restore check compares
    /// against it.
    /// </summary>
    private Color originColor = Color.black;
    public Action<Sprite> m_SpriteLoadDone;

    void LoadDone(Sprite sprite = null)
    {
        if (m_SpriteLoadDone != null)
        {
            m_SpriteLoadDone(sprite);
        }
    }

    private string atlasName;
    private string spriteName;
    private bool bSetNativeSize;
    private Coroutine crt_load = null;
    private bool _IsResetColor = false;

    //设置seprite，脏数据设置
    private bool bDone = false;
    private int _lastDirtyCount = 0;
    private int _currDirtyCount = 1;
    /// <summary>
    /// Stores the request and starts loading at once. bDone is cleared so that OnEnable retries if
    /// the load has not completed.
    /// </summary>
    public void SetSprite(string atN, string spN, bool bsns, bool resetColor = false)
    {
        bDone = false;
        _IsResetColor = resetColor;
        atlasName = atN;
        spriteName = spN;
        bSetNativeSize = bsns;
        if (this.gameObject.activeInHierarchy)
        {
            loadSprite();
        }
        else
        {
            loadSprite();
        }

        // Starting from 1, the counter takes the values 2 through 11, and then 12 wraps to 0.
        _currDirtyCount++;
        if (_currDirtyCount > 11)
        { 
            _currDirtyCount = 0;
        }
    }

    void OnEnable()
    {
        // Repeats a load that is still pending or was cut short. A completed load is not repeated.
        if (!bDone)
        {
            loadSprite();
        }
    }

    private void loadSprite()
    {
        // With no request stored yet, nothing happens and bDone stays false.
        if (string.IsNullOrEmpty(atlasName) || string.IsNullOrEmpty(spriteName))
        {
            return;
        }
        
        Image img = GetComponent<Image>();
        if (img == null)
        {
            // Without an Image, the request counts as done and the callback receives null.
            bDone = true;
            LoadDone(null);
            return;
        }
        img.enabled = true;

        // For example, atlas "Common" and sprite "Icon" give "Sprite/Common-Icon". The async
        // callback compares against this same format.
        string path = "Sprite/" + atlasName + "-" + spriteName;

        // Only resources that are already loaded are checked here. A miss goes through the
        // asynchronous path below.
        GameObject go = ResourceSystem.GetSharedResourceNoLoad(path) as GameObject;
        if (go == null)
        {
            // The first miss saves the Image's color. A later miss while a color is still saved
            // keeps that first value instead of saving the transparent one, then the Image is
            // hidden again.
            if (_IsResetColor)
            {
                if (originColor != Color.black)
                {
                    img.color = originColor;
                }
                else
                {
                    originColor = img.color;
                }
                img.color = new Color(0, 0, 0, 0);
            }
            // The callback arrives later for this path. LoadSpriteDoneCallBack ignores it if
            // SetSprite has asked for a different sprite since then.
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack(path, LoadSpriteDoneCallBack);
            return;
        }

        if (go != null)
        {
            bDone = true;
            if (img == null)
            {
                LoadDone(null);
                return;
            }

            img.sprite = go.GetComponent<SpriteRenderer>().sprite;
            if (bSetNativeSize)
            {
                img.SetNativeSize();
            }

            // Restores the color hidden during an earlier pending load and clears the marker.
            if (originColor != Color.black)
            {
                img.color = originColor;
                originColor = Color.black;
            }
            LoadDone(img.sprite);
        }
    }

    /// <summary>
    /// Caches the loaded prefab under its path, applies its sprite and marks the load done.
    /// </summary>
    public void BundleLoadSpriteDoneCallBack(NKAssetBundleLoadRequest req)
    {
        GameObject go = req.m_loadObj as GameObject;
        if (go != null)
        {
            ResourceSystem.AddLoadedPrefabs(req.m_path, go);
            onPlaySprite(go);
            bDone = true;
        }
    }
    public void LoadSpriteDoneCallBack(MeltaZoLoadAysnReq req)
    {
        GameObject go = req.m_loadObj as GameObject;
        if (go != null)
        {
            // Caches before the path check, so a later request for this path is found
            // synchronously even when this result is dropped.
            ResourceSystem.AddLoadedPrefabs(req.m_path, go);
            if (req.m_path != "Sprite/" + atlasName + "-" + spriteName)
            {
                return;
            }
            onPlaySprite(go);
            bDone = true;
        }
    }

    void onPlaySprite(GameObject obj)
    {
        //Block:防止已经被销毁的对象，在异步回调中被访问到。
        if (this == null)
            return;

        Image img = GetComponent<Image>();

        if (obj != null)
        {
            if (img == null)
            {
                bDone = true;
                return;
            }

            img.sprite = obj.GetComponent<SpriteRenderer>().sprite;
            if (bSetNativeSize)
            {
                img.SetNativeSize();
            }

            if (originColor != Color.black)
            {
                img.color = originColor;
                originColor = Color.black;
            }
            LoadDone(img.sprite);
        }
    }

    /// <summary>
    /// Puts back a color saved during a pending load, so the Image is not left transparent while
    /// disabled.
    /// </summary>
    void OnDisable()
    {
        Image img = GetComponent<Image>();
        if (img == null)
        {
            return;
        }

        if (originColor != Color.black)
        {
            img.color = originColor;
            originColor = Color.black;
        }
    }
}

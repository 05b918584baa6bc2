/*
 * Keeps one lazily created instance that, on first access, preloads an emoji sprite for each chat
 * symbol plus a voice-play sprite into the permanent cache. It then gives sprites to UI images
 * from that cache, falling back to the image's own loader on a miss. Bundle load results can be
 * added to the same cache through the callback.
 */
using UnityEngine;
using DG.Tweening;
using TeldeRia.Common.Resource;
using UnityEngine.UI;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;

public class LinkImageTextResManager
{

    #region 常用蓝图编辑图文混排资源预加载和加载

    private static LinkImageTextResManager s_Instance = null;
    private LinkImageTextResManager()
    {

    }
    public static LinkImageTextResManager Instance
    {
        get
        {
            if( s_Instance == null )
            {
                s_Instance = new LinkImageTextResManager();
                // Preloading runs only here, when the instance is first created, so symbols added
                // to the dictionary later are not preloaded.
                s_Instance.PreloadAllEmoj();
            }
            return s_Instance;
        }
    }

    public void PreloadAllEmoj()
    {
        foreach( var pair in GameChatLogic.ChatSymbolDict )
        {
            // Forms Sprite/emoji-<ImageName>1: ImageName ab gives Sprite/emoji-ab1, the same key
            // SetSprite builds for atlas emoji and sprite ab1.
            string fullPath = string.Format( "Sprite/{0}-{1}{2}", "emoji", pair.Value.ImageName, "1" );
            PreLoadEmoj( fullPath );
        }
        PreLoadEmoj( "Sprite/chat-voiceplay_self_1" );
    }

    public void PreLoadEmoj( string fullPath )
    {
        //强缓存已经加载过的资源
        NKForeverCachMgr.Instance.PreLoadAssetResource( fullPath ,false);
    }

    //AB资源加载回调
    public void BundleLoadSpriteDoneCallBack( TeldeRia.Common.Resource.NKAssetBundleLoadRequest req )
    {
        if( req != null )
        {
            // Stores the result under the request path, so a later SetSprite with that same path
            // finds it in the cache.
            TeldeRia.Common.Resource.NKForeverCachMgr.Instance.AddCachResourceObj( req.m_path, req.m_loadObj );
        }
    }

    public void SetSprite( Image img, string atN, string spN, bool bSetNativeSize = true )
    {
        if( null == img )
        {
            return;
        }
        //缓存获取
        string path = string.Format( "Sprite/{0}-{1}", atN, spN );
        // An entry that is not a GameObject casts to null and falls through to LoadSprite.
        GameObject obj = TeldeRia.Common.Resource.NKForeverCachMgr.Instance.GetCachResourceObj( path ) as GameObject;
        if( null != obj )
        {
            img.sprite = obj.GetComponent<SpriteRenderer>().sprite;
            // A cache hit returns here without applying bSetNativeSize.
            return;
        }
        img.LoadSprite( atN, spN, bSetNativeSize, null, true );
    }

    #endregion
}

/*
 * Plays a looping sprite sequence on this object's UI Image. SetAnim and OnEnable start
 * GlobalMethod.AsynLoadFrameAnimation to fill the sprites list, and Update cycles through whatever
 * sprites it holds at framePerSecond. BundleLoadSpriteDoneCallBack can also append to that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.EventSystems;


public class FrameAnimation : MonoBehaviour
{
    public string atlasName;
    public string preName;
    public int framePerSecond = 30;

    List<Sprite> sprites = new List<Sprite>();
    int index = -1;
    float timePassed;

    public void SetAnim(string an, string pn, int fps = 30)
    {
        atlasName = an;
        // The prefix depends on GameGlobal.currentLanguage: for example, "run" becomes "frun" for
        // ChineseTraditional and "orun" for Thai, English or Korean, and stays unchanged
        // otherwise.
        preName = getPreName(pn);
        framePerSecond = fps;
        RefreshSprites();
    }

    string getPreName(string preName)
    {
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                return preName;
            case "ChineseTraditional":
                return "f" + preName;
            case "Thai":
                return "o" + preName;
            case "English":
                return "o" + preName;
            case "Korean":
                return "o" + preName;
        }
        return preName;
    }

    void OnEnable()
    {
        RefreshSprites();
    }

    void RefreshSprites()
    {
        // Started on the MainGame component, so the coroutine's lifetime follows that object, not
        // this one.
        MainGame.currentMainGame.StartCoroutine(GlobalMethod.AsynLoadFrameAnimation(gameObject, sprites, atlasName, preName));
    }

    void AsynLoadFrameAnimationWithBundle(string assetName, string spriteName)
    {
        // Probes frames 1 to 99 and stops at the first bundle file missing from persistent
        // storage; no callback is registered for frames that are already shared.
        for (int i = 1; i < 100; i++)
        {
            string path = string.Format("Sprite/{0}-{1}{2}", atlasName, spriteName, i);
			string bresPath = GamePathUtility.GetPersistentPath(path + ".unity3d", true);
            if (!File.Exists(bresPath)) 
            {
                return;
            }
            var obj = ResourceSystem.GetSharedResourceNoLoad(path) as GameObject;
            if (null == obj)
            {
                string bundleName = path.ToLower() + ".unity3d";
                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(bundleName, BundleLoadSpriteDoneCallBack, false, null, false, false);
            }
        }
    }


    public void BundleLoadSpriteDoneCallBack(NKAssetBundleLoadRequest req)
    {
        var obj = req.m_loadObj as GameObject;
        if (null != obj)
        {
            // Frames are appended, so their order follows the order in which callbacks arrive.
            ResourceSystem.AddLoadedPrefabs(req.m_path, obj);
            var spr = obj.GetComponent<SpriteRenderer>().sprite;
            if (null == sprites)
            {
                return;
            }
            if (null != spr)
            {
                sprites.Add(spr);
            }
        }
    }

    void Update()
    {
        if (sprites.Count > 0)
        {
            timePassed += Time.deltaTime;

            // At 30 fps the threshold is about 0.033 s. timePassed resets to 0 rather than
            // carrying the excess, and a framePerSecond of 0 makes the threshold infinite, so
            // frames never advance.
            if (timePassed > 1.0f / framePerSecond)
            {
                timePassed = 0;
                index++;
                if (index >= sprites.Count)
                {
                    index = 0;
                }
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = sprites[index];
            }
        }
    }
}

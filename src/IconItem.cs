/*
 * Shows an icon sprite with an optional background image from the "common" atlas. The static
 * Create coroutine fills an IconItem. With asset bundles it loads the sprite directly. Otherwise
 * it checks the shared resource cache, loads the prefab from Resources asynchronously on a miss,
 * registers it, and takes the sprite from its SpriteRenderer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TeldeRia;
using DG.Tweening;
using System.Collections.Generic;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using UIFramework.Core;

public class IconItem : NKMonoBehaviour
{
    Image imgIcon;
    Image bg;

    void Awake()
    {
        imgIcon = transform.Find("Icon").GetComponent<Image>();
        bg = transform.Find("Bg").GetComponent<Image>();
    }

    public Sprite Icon
    {
        set
        {
            // A null sprite hides the icon object; a later non-null sprite is assigned but does
            // not switch it back on.
            if (value == null)
            {
                imgIcon.gameObject.SetActive(false);
            }
            else
            {
                imgIcon.sprite = value;
            }
        }
    }

    string BgName
    {
        set
        {
            // An empty name hides the background; any other name is loaded from the "common"
            // atlas.
            if (value == string.Empty)
            {
                bg.gameObject.SetActive(false);
                return;
            }
            bg.LoadSprite("common", value);
        }
    }

    public static System.Collections.IEnumerator Create(IconItem icon, Transform parent, string assetName, string iconName, string bgName = "")
    {
        if (icon == null)
        {
            yield break;
        }
        if (UIManager.Instance.useAB)
        {
            icon.Icon = UIManager.Instance.LoadSprite(icon.gameObject,assetName, iconName);
            icon.BgName = bgName;
        }
        else
        {
            // The cache key and Resources path are "Sprite/" + assetName + "-" + iconName; for
            // example, "item" and "101" give "Sprite/item-101".
            GameObject tempObj = ResourceSystem.GetSharedResourceNoLoad("Sprite/" + assetName + "-" + iconName) as GameObject;

            if (tempObj == null)
            {
                ResourceRequest req = Resources.LoadAsync("Sprite/" + assetName + "-" + iconName);
                yield return req;
                tempObj = req.asset as GameObject;

                if (tempObj != null)
                {
                    ResourceSystem.AddLoadedPrefabs("Sprite/" + assetName + "-" + iconName, tempObj);
                    SpriteRenderer sr = tempObj.GetComponent<SpriteRenderer>();

                    if (sr != null) { icon.Icon = sr.sprite; }
                }
            }
            else
            {
                SpriteRenderer sr = tempObj.GetComponent<SpriteRenderer>();

                if (sr != null) { icon.Icon = sr.sprite; }
            }
            // The background is set even when no sprite was found, so a missing icon still gets
            // its background.
            icon.BgName = bgName;
        }
    }
}

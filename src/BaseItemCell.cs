/*
 * Wraps the icon, quality frame, name and count children of an item cell, found under a path
 * prefix. Each setter does nothing when its child or component is missing.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class BaseItemCell
{
    private Transform imgIcon;
    private Transform imgQuality;
    private Transform textName;
    private Transform textCount;
    /// <summary>
    /// Prefixed to every child path in Init, so it must be changed before Init runs to take effect.
    /// </summary>
    public string ContenName = "Content/";

    /// <summary>
    /// A null root leaves all four references null, which turns every setter into a no-op.
    /// </summary>
    public void Init(Transform root)
    {
        if (null == root)
        {
            return;
        }
        this.imgIcon = root.Find(ContenName + "ImageIcon");
        this.imgQuality = root.Find(ContenName + "ImageQuality");
        this.textCount = root.Find(ContenName + "TextCount");
        this.textName = root.Find(ContenName + "TextName");
    }

    /// <summary>
    /// The name is passed through GameGlobal.GetLang, and isShow toggles the Text's object as well.
    /// </summary>
    public void SetName(string name, bool isShow = true)
    {
        if (null != this.textName)
        {
            Text nameText = this.textName.GetComponent<Text>();
            if (null != nameText)
            {
                nameText.gameObject.SetActive(isShow);
                nameText.text = GameGlobal.GetLang(name);
            }
        }
    }

    /// <summary>
    /// The count string also goes through GameGlobal.GetLang before display.
    /// </summary>
    public void SetCount(string count, bool isShow = true)
    {
        if (null != this.textCount)
        {
            Text countText = this.textCount.GetComponent<Text>();
            if (null != countText)
            {
                countText.gameObject.SetActive(isShow);
                countText.text = GameGlobal.GetLang(count);
            }
        }
    }

    /// <summary>
    /// Sprite loading is delegated to the LoadSprite extension with the given atlas and sprite
    /// names.
    /// </summary>
    public void SetIcon(string atlasName, string spriteName)
    {
        if (null != this.imgIcon)
        {
            Image iconImage = this.imgIcon.GetComponent<Image>();
            if (null != iconImage)
            {
                iconImage.LoadSprite(atlasName, spriteName, true, null, false);
            }
        }
    }

    public void SetQuality(string atlasName, string spriteName)
    {
        if (null != this.imgQuality)
        {
            Image qualityImage = this.imgQuality.GetComponent<Image>();
            if (null != qualityImage)
            {
                qualityImage.LoadSprite(atlasName, spriteName, true, null, false);
            }
        }
    }
}

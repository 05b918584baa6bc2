/*
 * Remembers atlas and sprite names on an Image so the sprite can be reloaded for a new language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationSpriteInfo : MonoBehaviour
{
    private string _atlas;
    public string atlasName
    {
        get { return _atlas; }
        set { _atlas = value; }
    }
    private string _sprite;
    public string spriteName
    {
        get { return _sprite; }
        set { _sprite = value; }
    }
    /// <summary>
    /// Always passes bAloneLoad true, whatever the language.
    /// </summary>
    public void refreshSprite()
    {
        Image image = gameObject.GetComponent<Image>();
        LanguagesManager.Instance.OnLoadSprite(image, _atlas, _sprite, false, true);
    }
}

/*
 * Remembers which atlas and texture a Spine graphic was given so LanguagesManager can reload it
 * for a new language.
 */
using UnityEngine;
using Spine.Unity;

public class LocalizationSpineInfo : MonoBehaviour
{
    private string _path;
    public string path
    {
        get { return _path; }
        set { _path = value; }
    }
    private string _textureName;
    public string textureName
    {
        get { return _textureName; }
        set { _textureName = value; }
    }
    /// <summary>
    /// Without a SkeletonGraphic nothing happens; after reloading, the looping "animation" is
    /// restarted on track 0.
    /// </summary>
    public void refreshSpineTexture()
    {
        SkeletonGraphic graphic = gameObject.GetComponent<SkeletonGraphic>();
        if(null != graphic)
        {
            LanguagesManager.Instance.OnLoadSpineTexture(graphic, _path, _textureName);
            if (null != graphic.AnimationState)
            {
                graphic.AnimationState.SetAnimation(0, "animation", true);
            }
        }
    }

}

/*
 * Points the shouchong material at a language-specific texture from Resources, Simplified Chinese
 * on start.
 */
using UnityEngine;

public class LocalizationSpine : MonoBehaviour
{
    public Material shouchong;
    public Material qipao;
    public Material xinfeng;
    public Material material2;
    // Use this for initialization
    void Start()
    {
        Texture2D temp = Resources.Load<Texture2D>("SpineTexture/ChineseSimplified/shouchong");
        shouchong.mainTexture = temp;
    }


    #region 设置角色的语言图片
    /// <summary>
    /// Index 1 loads the Simplified texture and 2 the Traditional one; other values leave it
    /// unchanged.
    /// </summary>
    public void changeSpineTexture(int index)
    {
        if(index == 1)
        {
            Texture2D temp = Resources.Load<Texture2D>("SpineTexture/ChineseSimplified/shouchong");
            shouchong.mainTexture = temp;
        }else if(index == 2)
        {
            Texture2D temp = Resources.Load<Texture2D>("SpineTexture/ChineseTraditional/shouchong");
            shouchong.mainTexture = temp;
        }
    }
    #endregion
}

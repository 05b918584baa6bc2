/*
 * Shows one line of dialogue text that fades in or out with DOTween and then reports its Index
 * through a callback, so the owner of a list can chain cells one after another. Awake has to run
 * before FadeIn, FadeOut or a visible Content change, because it looks up the TextContent child.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CommonFadeCell : MonoBehaviour
{
    public FadeCellCallBackWithParam FadeInEndCallBack;
    public FadeCellCallBackWithParam FadeOutEndCallBack;
    public int FadeOutTime = 1;
    public float FadeInTime = 0.2f;
    public int EndFadeIn = 1;
    public int EndFadeOut = 1;
    public int Index;
    string m_Content = string.Empty;
    public string Content
    {
        get { return m_Content; }
        // Stores the value even before Awake has found the label, and only writes it to the Text
        // once txtContent exists.
        set
        {
            m_Content = value;
            if (null != txtContent)
            {
                txtContent.text = value;
            }
        }
    }

    //UIContent
    Text txtContent;

    void Awake()
    {
        txtContent = transform.Find("TextContent").GetComponent<Text>();
    }

    public void FadeIn()
    {
        txtContent.DOFade(1, FadeInTime).OnComplete(() =>
        {
            if (FadeInEndCallBack != null)
            {
                FadeInEndCallBack(Index);
            }
        });
    }

    public void FadeOut()
    {
        txtContent.DOFade(0, FadeOutTime).OnComplete(() =>
        {
            if (FadeOutEndCallBack != null)
            {
                FadeOutEndCallBack(Index);
            }
        });
    }

    public delegate void FadeCellCallBack();
    public delegate void FadeCellCallBackWithParam(int index);
}

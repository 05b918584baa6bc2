/*
 * Plays a pop effect each time the object is enabled: the image starts opaque at ten times scale,
 * shrinks to normal size, fades out, then hides its own object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FadeScaleAlpha : MonoBehaviour
{

    /// <summary>
    /// 图片
    /// </summary>
    public Image img_frame_2;

    /// <summary>
    /// 初始颜色 对应alpha 1
    /// </summary>
    Color colorTsp = new Color(1, 1, 1, 1);
    private void Awake()
    {
        // Replaces any image assigned in the Inspector with this object's own Image.
        img_frame_2 = GetComponent<Image>();
    }

    private void Start()
    {
        this.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        //恢复图片显示
        img_frame_2.color = colorTsp;
        img_frame_2.transform.localScale = new Vector3(10, 10, 10);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(img_frame_2.transform.DOScale(1, 0.3f));
        // Appended steps run one after another, so the fade starts after the 0.3 s shrink, about
        // 0.6 s in all.
        sequence.Append(img_frame_2.DOFade(0, 0.3f));
        sequence.AppendCallback(() =>
        {
            // Hiding the object lets the next SetActive(true) call OnEnable again and replay the
            // effect.
            this.gameObject.SetActive(false);
        });
    }

}

/*
 * Plays a 3-2-1 countdown, then a start image, and then closes itself. OnEnter resets the static
 * time to 3. Each step loads the sprite named from time, scales the image from half size to full
 * over 0.5 seconds, and on completion decrements time and recurses until it reaches 0. The final
 * start image uses the same tween and pops the view when it ends, so the sequence runs four
 * tweens, about two seconds.
 */
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common;

public class CountDownView : BaseView
{
    /// <summary>
    /// 图片
    /// </summary>
    public Image img_figure;
    /// <summary>
    /// 1 天梯 2挑战
    /// </summary>
    public static float open_type;
    /// <summary>
    /// 时间
    /// </summary>
    public static float time = 3;

    void Awake()
    {

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // time is static and counted down by the callbacks, so it must be reset on every entry;
        // otherwise a reopened view would start from the leftover value.
        time = 3;
        WaitShowAnswerView();
    }

    void WaitShowAnswerView()
    {
        img_figure.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        spriteLoaderExt.LoadSprite(img_figure, "common", $"time{time}", true);
        img_figure.SetNativeSize();
        var anime = img_figure.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        anime.OnComplete(() => {
            time--;
            if (time > 0)
            {
                WaitShowAnswerView();
            }
            else
            {
                WaitShowAnswerViewStart();
            }            
        }); 
    }

    void WaitShowAnswerViewStart() {
        LanguagesManager.Instance.OnLoadSprite(img_figure, "common", "FightingStart");
        img_figure.SetNativeSize();
        img_figure.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        var anime = img_figure.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        anime.OnComplete(() => {
            UISystem.Pop(UIType.CountDownView);            
        });
    }
}

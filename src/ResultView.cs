/*
 * Shows an end-of-match result screen. Awake finds the result image and the two effect objects,
 * then has LanguagesManager assign textures to the effects' mesh renderers. OnEnter reads the
 * outcome from UItype.Data, activates the matching effect, plays the matching UI sound and starts
 * a timer. The timer's callback closes the view. OnEnter relies on the effect fields that Awake
 * fills.
 */
using System;
using UnityEngine;
using ProtoBuf;
using UIFramework;
using UnityEngine.UI;
public class ResultView : BaseView
{
    private Image _winOrLose;
    private GameObject winEffect;
    private GameObject loseEffect;

    public ResultView()
    {
    }

    void Awake()
    {
        _winOrLose = transform.Find("Result").GetComponent<Image>();
        winEffect = transform.Find("Effect/shengli").gameObject;
        loseEffect = transform.Find("Effect/shibai").gameObject;

        // Each child renderer's _MainTex gets a texture from the "effectTexture" group, keyed by
        // the child's own name; if a child is missing, Find returns null and GetComponent throws.
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shibai/shi").GetComponent<MeshRenderer>(), "effectTexture", "shi", "_MainTex");
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shibai/bai").GetComponent<MeshRenderer>(), "effectTexture", "bai", "_MainTex");
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shibai/shi01").GetComponent<MeshRenderer>(), "effectTexture", "shi01", "_MainTex");
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shibai/shi02").GetComponent<MeshRenderer>(), "effectTexture", "shi02", "_MainTex");
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shibai/bai01").GetComponent<MeshRenderer>(), "effectTexture", "bai01", "_MainTex");
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shibai/bai02").GetComponent<MeshRenderer>(), "effectTexture", "bai02", "_MainTex");

        
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shengli/sheng").GetComponent<MeshRenderer>(), "effectTexture", "sheng", "_MainTex");
        LanguagesManager.Instance.setEffectTexture(transform.Find("Effect/shengli/li").GetComponent<MeshRenderer>(), "effectTexture", "li", "_MainTex");
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Unboxing a null Data into WinOrLose throws before any effect or sound is set up.
        WinOrLose tempData = (WinOrLose)UItype.Data;
        // An outcome that is neither Win nor Lose leaves both effect objects hidden.
        winEffect.SetActive(tempData == WinOrLose.Win ? true : false);
        loseEffect.SetActive(tempData == WinOrLose.Lose ? true : false);

        //在规定时间内不做任何操作退出界面
        var timer = new TeldeRia.Util.NKTimer("ResoultViewTimer");
        timer.Tick = new TeldeRia.Util.DispatcherTimerEventHandler(ResoultViewTimer);
        timer.Times = 1;
        timer.Interval = TimeSpan.FromSeconds(3f);
        timer.Start();
        
        //特效音乐
        string musicPath = string.Empty;
        switch (tempData)
        {
            case WinOrLose.Win:
                musicPath = "tg_win";
                break;
            case WinOrLose.Lose:
                musicPath = "tg_lose";
                break;
            default:
                break;
        }
        // Only Win and Lose set a path, so other outcomes play no sound.
        if (musicPath != string.Empty)
        {
            GlobalMethod.PlayUISound(musicPath, "ui");
        }
    }
    
    /// <summary>
    /// Tick handler that closes the view without checking sender or arguments.
    /// </summary>
    private void ResoultViewTimer(object sender, EventArgs a)
    {

        UISystem.CloseView(UIType.ResultView, false);
    }

}

/*
 * Tip that shows a buff's name and icon over a Spine animation. OnEnter looks up the resource row
 * and buff template, and closes at once if the data, row or template is missing. Otherwise it
 * plays the intro and fades the icon in with a timer. It also turns on a glow effect after 0.9 s,
 * pulses the panel scale and schedules closing after 3.6 s. Tapping the panel closes it early.
 * Closing fades the icon out, plays the outro and, once that completes, pops the view and
 * publishes a BufferRefresh event.
 */
using UnityEngine;
using System.Collections;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using Spine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;

public class LabaTipsView : BaseView
{
	Text buffName;
	Image buffIcon;
	/// <summary>
	/// Seconds before the view closes by itself.
	/// </summary>
	private const float waitTime = 3.6f;
	/// <summary>
	/// Serves as the length of each scale phase, the fade-in delay and the per-tick alpha step.
	/// </summary>
	private const float scaleTime = 0.2f;
	Coroutine waitCloseCor = null;
    Coroutine waitScaleCor = null;
	Image iconRoot;
    Spine.Unity.SkeletonGraphic labaspine;
	Transform _effect;
	Button _btnClose;
    void Awake()
	{
		buffName = this.transform.Find("UINode/buffName").GetComponent<Text>();
		buffIcon = this.transform.Find("UINode/buffIcon/Mask/Icon").GetComponent<Image>();
        labaspine = this.transform.Find("UINode/laba_gxhd").GetComponent<Spine.Unity.SkeletonGraphic>();
		LanguagesManager.Instance.OnLoadSpineTexture(labaspine, "SpineTexture", "laba_gxhd");
        _effect = this.transform.Find("UINode/buffIcon/ui_gonxihude");
		_btnClose = this.transform.Find("UINode").GetComponent<Button>();
		// The whole UINode acts as the close button. CloseTips disables it, and it is enabled
		// again only when an intro animation completes.
		_btnClose.onClick.AddListener(CloseTips);
		iconRoot = this.transform.Find("UINode/buffIcon/Mask").GetComponent<Image>();
	}

	/// <summary>
	/// Cancels the auto-close and scale coroutines first so neither keeps running on a closing
	/// view.
	/// </summary>
	void CloseTips()
	{
		if (waitCloseCor != null)
		{
			StopCoroutine(waitCloseCor);
			waitCloseCor = null;
		}
        if (waitScaleCor != null)
        {
            StopCoroutine(waitScaleCor);
            waitScaleCor = null;
        }
        _btnClose.enabled = false;
		CloseView();
	}

	void CloseView()
	{
		// Blocks a second close from the timer coroutine or a repeated tap; OnEnter resets the
		// flag.
		if (_isClosing)
		{
			return;
		}
		_isClosing = true;

        // Each 0.1 s tick lowers the alpha by a third, and the handler disposes the timer once the
        // alpha reaches 0 or below.
        TeldeRia.Util.NKTimer fadeOutTimer = new TeldeRia.Util.NKTimer("ShowBuffIcon");
        fadeOutTimer.Interval = System.TimeSpan.FromSeconds(0.1);
        fadeOutTimer.Times = 10;
		fadeOutTimer.Tick = BuffIconFadeOut;
        fadeOutTimer.Start();

        // The effect and wait-timer reset happens in the completion callback, so the next OnEnter
        // starts with the effect hidden.
        TrackEntry animationState = labaspine.Play("animation2", false);
        animationState.Complete += delegate(TrackEntry trackEntry)
		{
			_effect.gameObject.SetActive(false);
			_isWaitEffect = false;
			_waitTime = 0;
            UISystem.Pop(UIType.LabaTipsView, true);
            LogicEvnetSystem.Publish("BufferRefresh", "ShowAddeffect", 1);
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    bool _isClosing = false;
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
		_isClosing = false;
        // Any missing piece, whether view data, resource row or buff template, closes the view
        // instead of showing partial content.
        LabaTipsViewData viewData = context.ViewType.Data as LabaTipsViewData;
        if (viewData == null)
        {
            CloseView();
            return;
        }

        //根据buff类型获取laba资源
        LaBaResource item = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaResource(1, viewData.buffID);
        if (item == null)
        {
            CloseView();
            return;
        }
        //显示buff名称
        buffName.text = string.Format(GameGlobal.GetLang(item.TipsName), viewData.multiple);

        //根据buffId获取buffTemplate
        NodeBuff template = DataTableManager.Get<ConfigBuff>().GetNodeByID(viewData.buffID);
        if (template == null)
        {
            CloseView();
            return;
        }
        //显示buff icon
        GlobalMethod.AsynLoadSprite(buffIcon, "goods", template.IconName.ToString(), false);
		
        // Resets the skeleton so the intro plays from its start on every entry.
        SpineExt.ResetSpine(labaspine);
		TrackEntry animationState = labaspine.Play("animation", false);
		// The fade-in timer ticks every 0.1 s. The first ticks only count down this 0.2 s delay,
		// and after that each tick raises the alpha by 0.2 until it reaches 1.
		_delayShowBuffIconTime = scaleTime;
        TeldeRia.Util.NKTimer fadeInTimer = new TeldeRia.Util.NKTimer("ShowBuffIcon");
        fadeInTimer.Interval = System.TimeSpan.FromSeconds(0.1);
        fadeInTimer.Times = 10;
        fadeInTimer.Tick = BuffIconFadeIn;
        fadeInTimer.Start();

        // Update turns on the glow effect once this wait has lasted WaitEffectTime.
        _isWaitEffect = true;

        GlobalMethod.PlayUISound(@"gongxihuode", "ui");
        animationState.Complete += delegate(TrackEntry trackEntry)
        {
			// Lets a tap on the panel close the tip once the intro has finished.
			_btnClose.enabled = true;
        };
		// Both coroutines restart from scratch on each entry, stopping any earlier run.
		WaitCloseView();
		WaitScaleView();
    }

	float _delayShowBuffIconTime = 0;
	//特效到指定时间后开始显示
	private float WaitEffectTime = 0.9f;
	bool _isWaitEffect = false;
	float _waitTime = 0;
	void Update()
	{
		if (_isWaitEffect)
		{
			_waitTime += Time.deltaTime;
			// After the threshold, the effect is set active every frame until CloseView's callback
			// clears _isWaitEffect.
			if (_waitTime >= WaitEffectTime)
			{
				_effect.gameObject.SetActive(true);
			}
		}
	}

	void BuffIconFadeIn(object sender, System.EventArgs a)
	{
		_delayShowBuffIconTime -= 0.1f;
		if (_delayShowBuffIconTime >= 0)
		{
			return;
		}
		// The step equals scaleTime (0.2), and the same alpha is applied to both the mask and the
		// icon.
		float alpha = iconRoot.color.a + scaleTime;
        iconRoot.color = new Color(iconRoot.color.r, iconRoot.color.g, iconRoot.color.b, alpha);
        buffIcon.color = new Color(buffIcon.color.r, buffIcon.color.g, buffIcon.color.b, alpha);

        if (alpha >= 1)
        {
            // The sender is cast back to its NKTimer and disposed once the icon is opaque.
            var timer = sender as TeldeRia.Util.NKTimer;
            timer.Dispose();
        }
    }

    void BuffIconFadeOut(object sender, System.EventArgs a)
    {
        float alpha = iconRoot.color.a - 1f / 3f;
        iconRoot.color = new Color(iconRoot.color.r, iconRoot.color.g, iconRoot.color.b, alpha);
		buffIcon.color = new Color(buffIcon.color.r, buffIcon.color.g, buffIcon.color.b, alpha);

        if (alpha <= 0)
        {
            var timer = sender as TeldeRia.Util.NKTimer;
            timer.Dispose();
        }
    }

	private void WaitCloseView()
	{
		if (waitCloseCor != null)
		{
			StopCoroutine(waitCloseCor);
			waitCloseCor = null;
		}
		waitCloseCor = StartCoroutine(WaitTime());
	}
	/// <summary>
	/// Waits waitTime seconds, then goes through the same guarded CloseView as a tap.
	/// </summary>
	private IEnumerator WaitTime()
	{
		yield return new WaitForSeconds(waitTime);
		CloseView();
    }

    private void WaitScaleView()
    {
        if (waitScaleCor != null)
        {
            StopCoroutine(waitScaleCor);
            waitScaleCor = null;
        }
        waitScaleCor = StartCoroutine(WaitScale());
    }

    /// <summary>
    /// Runs two 0.2 s phases driven by accumulated frame time. The scale grows from 0.9 to 1.1,
    /// then settles from 1.1 to 1. For example, 0.1 s into the first phase gives Lerp(0.9, 1.1,
    /// 0.5) = 1.0. Lerp clamps its factor, so an overshooting frame ends each phase exactly on its
    /// end value.
    /// </summary>
    private IEnumerator WaitScale()
    {
        float startTime = 0;
        while (startTime < scaleTime)
        {
            startTime += Time.deltaTime;
            this.transform.Find("UINode").localScale = Vector3.Lerp(Vector3.one * 0.9f, Vector3.one * 1.1f, startTime / scaleTime);
			yield return null;
        }
        startTime = 0;
        while (startTime < scaleTime)
        {
            startTime += Time.deltaTime;
            this.transform.Find("UINode").localScale = Vector3.Lerp(Vector3.one * 1.1f, Vector3.one, startTime / scaleTime);
            yield return null;
        }
		yield return null;
    }
}

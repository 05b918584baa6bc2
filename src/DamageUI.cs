/*
 * Floating combat text on one pooled UI object. InitUIPos places it over a world object by
 * projecting through the main camera and back through the UI camera. It then remaps the requested
 * kind from whether the receiver is the player, picks a font, scale and sprite, and calls
 * PlayAnimation, which runs DOTween sequences or, for plain numbers with animType 1, a chain of
 * coroutines. InitExpPos is a separate entry for experience gains with a multiplier badge. Both
 * entries kill old tweens and reset hide and startTime, and Update returns the object to
 * DemageManager once hideTime has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common;

/// <summary>
/// 伤害数字
/// </summary>
public class DamageUI : MonoBehaviour {

	/// <summary>
	/// Selects the motion: 1 uses the coroutine pop-and-follow path for plain numbers, 2 uses
	/// DOTween arcs, and any other value only sets a 0.6 scale with the inner group transparent and
	/// starts no motion.
	/// </summary>
	public int animType = 1;
	/// <summary>
	/// Seconds from startTime until Update recycles the object; PlayAnimation sets it to 5 for type
	/// 99 and 1.2 for the other animated kinds, and InitExpPos leaves the last value in place.
	/// </summary>
	private float hideTime = 1.2f;
    /// <summary>
    /// Shared tuning in UI local units: DamageDY is halved by integer division before use (170
    /// becomes 85), DamageR sizes the arc drawn by animType 2, and DamageDX is that arc's sideways
    /// drift.
    /// </summary>
    public static int DamageDY = 170;
    public static int DamageR = 40;
    public static int DamageDX = 0;

    /// <summary>
    /// True once the object has been handed back to the pool; Update stops checking then, and both
    /// init methods clear it.
    /// </summary>
    public bool hide = false;
    private Text number;
    private TextSpaceing numberSpacing;//文字间隔

    /// <summary>
    /// Object the text was spawned over; IEFollowTarget keeps re-positioning onto it until it is
    /// destroyed.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Effective kind after the remapping in InitUIPos; it drives the switch there and the branch
    /// choice in PlayAnimation.
    /// </summary>
    private int type;
    private string damage;
    private bool isplayer;
    private Image image;
    private float startTime;
    /// <summary>
    /// cg fades the whole object and is added in Awake when missing; cg1 sits on the inner DamageUI
    /// child and carries the coroutine fade.
    /// </summary>
    private CanvasGroup cg;
    private CanvasGroup cg1;
    private Transform root;
    private GameObject jyBuff;
    private readonly string[] animaName = new string[5] { "Normal", "BLood", "XIAOGUO", "jingyan", "DamageUI1" };
    private readonly Vector3 sc_word = new Vector3(0.7f, 0.7f, 1.0f);//文字图片
    private readonly Vector3 sc_hui = new Vector3(1.2f, 1.2f, 1f);//白字
    private readonly Vector3 sc_huang = new Vector3(1.8f, 1.8f, 1f);//黄字
    private readonly Vector3 sc_hong = new Vector3(0.8f, 0.8f, 1f);//红字
    private readonly Vector3 sc_lv = new Vector3(0.8f, 0.8f, 1f);//绿字
    private readonly Vector3 sc_exp = new Vector3(0.8f, 0.8f, 1f);//经验
    private float m_posY;
    /// <summary>
    /// Image size applied to the experience icon in InitExpPos.
    /// </summary>
    private Vector2 m_imgExpRect = new Vector2(68, 32);

    public bool selfUse = false;

    /// <summary>
    /// One sequence each for movement, scaling and fading; each init kills them so tweens from a
    /// previous use cannot keep driving this reused object.
    /// </summary>
    private DG.Tweening.Sequence sqFly;
    private DG.Tweening.Sequence sqScale;
    private DG.Tweening.Sequence sqFade;
    WaitForEndOfFrame wfef = new WaitForEndOfFrame();//等等当前帧渲染
    void Awake() {
        // Child paths are fixed: the prefab needs DamageUI with Text, Image and jyBuff/jy
        // children, or these lookups throw on a null result.
        root = base.transform.Find("DamageUI");
        number = base.transform.Find("DamageUI/Text").GetComponent<Text>();
        numberSpacing = base.transform.Find("DamageUI/Text").GetComponent<TextSpaceing>();
        image = base.transform.Find("DamageUI/Image").GetComponent<Image>();
        jyBuff = base.transform.Find("DamageUI/jyBuff").gameObject;
        cg = this.GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = this.gameObject.AddComponent<CanvasGroup>();
        }
        cg1 = root.GetComponent<CanvasGroup>();
        // The experience label sprite is loaded once here; checkJYBuff later switches that jy
        // child off when a multiplier above 1 is shown.
        LanguagesManager.Instance.OnLoadSprite(jyBuff.transform.Find("jy").GetComponent<Image>(), "common", "jingyan-zi");
    }
    void OnEnable() {
        // Restarts the recycle timer when the pooled object is re-enabled, before an init call
        // resets it again.
        startTime = Time.time;
    }

    /// <summary>
    /// 初始化伤害效果位置，选择动画效果
    /// type -1 绿字; 0 白字; 1 黄字; 6 红字; 7 经验; 99 提示动画; 2、3、4、5 显示图片
    /// hide 是否已经回收
    /// </summary>
    public void InitUIPos(GameObject go, int ty, string d, bool ip)
    {
        jyBuff.SetActive(false);
        hide = false;
        startTime = Time.time;
        if (sqFly != null)
            sqFly.Kill();
        if (sqScale != null)
            sqScale.Kill();
        if (sqFade != null)
            sqFade.Kill();
        // Start with both parts hidden; the switch below reveals what each kind needs, and
        // unlisted kinds stay invisible.
        UseImage(false);
        UseNumber(false);
        target = go;
        type = ty;
        // Remap by receiver: a dodge (2) on a non-player becomes 5, white (0) or yellow (1) on the
        // player becomes red 6, and a requested 5 becomes experience 7. The chain is else-if, so a
        // 2 turned into 5 is not turned again into 7.
        if (type == 2 && !ip)
            type = 5;//闪避;
        else if (type == 0 && ip)
            type = 6;//怪打人
        else if (type == 1 && ip)
            type = 6;
        else if (type == 5)
            type = 7;//怪物躲闪是经验

        damage = d;
        isplayer = ip;
        // A "0" value is skipped for numeric kinds while the word-image kinds 2 to 5 still show.
        // On this return or the null-target one below nothing is revealed, yet hide stays false,
        // so Update still recycles the object after hideTime.
        if (damage == "0" && type != 4 && type != 3 && type != 2 && type != 5)
        {
            return;
        }

        if (null == go)
        {
            return;
        }
        // Prefer a child named Hiteffect as the anchor, falling back to the object's own position.
        GameObject hitEffect = GameUtility.FindGameObjectByName(go, "Hiteffect");
        Vector3 tempPos = go.transform.position;
        if (hitEffect != null)
            tempPos = hitEffect.transform.position;
        tempPos = GameGlobal.MainCamera.WorldToScreenPoint(tempPos);

        //统一飘字的坐标系，以相机和屏幕的比例为主
        float tempZ = this.transform.localPosition.z;
        // Setting the world position through the UI camera and reading back localPosition turns
        // screen pixels into the parent's local units; the saved z is restored so draw depth is
        // kept.
        this.transform.position = GameGlobal.UICamera.ScreenToWorldPoint(tempPos);
        tempPos = this.transform.localPosition;
        tempPos.z = tempZ;
        // Integer Random.Range excludes the maximum, so each axis shifts by -8 to 7 units.
        tempPos.x += UnityEngine.Random.Range(-8, 8);//横坐标哦偏移
        tempPos.y += UnityEngine.Random.Range(-8, 8);//纵坐标哦偏移
        this.transform.localPosition = tempPos;


        // Spacing of -5 and size 36 are the defaults; individual cases raise the size where
        // needed.
        numberSpacing._textSpacing = -5f;
        number.fontSize = 36;//默认字体
        switch (type)
        {
            case -1:
                root.localScale = sc_lv;
                number.font = SpeechBubbleManager.single.lv;
                UseNumber(true);
                UseImage(false);
                break;
            case 0:
                Vector3 tempScale = sc_hui;
                // The integer range gives -15 to 14, so rate runs 0.85 to 1.14; at -15 the white
                // scale becomes 1.2 × 0.85 = 1.02.
                float rate = 1f + UnityEngine.Random.Range(-15, 15) / 100f;//随机表现大小
                tempScale *= rate;
                number.fontSize = 42;//非标准文字
                root.localScale = tempScale;
                number.font = SpeechBubbleManager.single.hui;
                UseNumber(true);
                UseImage(false);
                break;
            case 1:
                root.localScale = sc_huang;
                number.font = SpeechBubbleManager.single.huang;
                number.fontSize = 52;//非标准文字
                UseNumber(true);
                UseImage(false);
                break;
            case 2://闪避显示图片
                root.localScale = sc_word;
                LanguagesManager.Instance.OnLoadSprite(image, "common", "Bg_Sb", true);
                UseImage(true);
                UseNumber(false);
                break;
            case 3:
                root.localScale = sc_word;
                LanguagesManager.Instance.OnLoadSprite(image, "common", "dk", true);
                UseImage(true);
                UseNumber(false);
                break;
            case 4:
                root.localScale = sc_word;
                LanguagesManager.Instance.OnLoadSprite(image, "common", "my", true);
                UseImage(true);
                UseNumber(false);
                break;

            case 5:
                root.localScale = sc_word;
                LanguagesManager.Instance.OnLoadSprite(image, "common", "Bg_Wmz", true);
                UseImage(true);
                UseNumber(false);
                break;
            case 6:
                root.localScale = sc_hong;
                number.font = SpeechBubbleManager.single.hong;
                UseNumber(true);
                UseImage(false);
                break;
            case 7://经验
                root.localScale = sc_lv;
                number.fontSize = 42;//非标准文字
                number.font = SpeechBubbleManager.single.lv;
                LanguagesManager.Instance.OnLoadSprite(image, "common", "Experience", true);
                UseNumber(true);
                UseImage(true);
                break;
            case 99:
                root.localScale = sc_lv;
                number.font = SpeechBubbleManager.single.lv;
                // For 99 the passed string is not shown as text but used as the sprite name inside
                // the JumpText set.
                LanguagesManager.Instance.OnLoadSprite(image, "JumpText", damage, true);
                UseNumber(false);
                UseImage(true);
                break;
            default:
                break;
        }
        // Only green (-1) gets a plus sign; kinds that hid the number still get the text, it is
        // just not visible.
        if (type == -1)
        {
            number.text = "+" + damage;
        }
        else
        {
            number.text = damage;
        }
        PlayAnimation();
    }

    private void UseImage(bool use)
    {
        if (use)
        {
            // Hides by scaling to zero instead of SetActive, so the object stays active.
            image.transform.localScale = Vector3.one;
        }
        else
        {
            image.transform.localScale = Vector3.zero;
        }
    }

    private void checkJYBuff(int multiple = 0)
    {
        if (null == jyBuff)
            jyBuff = base.transform.Find("DamageUI/jyBuff").gameObject;

        // Only a multiplier above 1 shows the badge, with the number in txt_num and the jy child
        // switched off; 0 or 1 hides the whole badge.
        if (multiple > 1)
        {
            Text txt_num = jyBuff.transform.Find("txt_num").GetComponent<Text>();
            txt_num.text = multiple.ToString();
            jyBuff.transform.Find("jy").gameObject.SetActive(false);
            jyBuff.SetActive(true);
        }
        else
        {
            jyBuff.SetActive(false);
        }

    }

    private void UseNumber(bool use)
    {
        if (use)
        {
            number.transform.localScale = Vector3.one;
        }
        else
        {
            number.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Experience entry: unlike InitUIPos it ignores any target, resets position to the parent's
    /// origin, scale to one and rotation to zero, and always shows both number and icon.
    /// </summary>
    public void InitExpPos(string d,int multiple)
    {
        hide = false;
        jyBuff.SetActive(false);
        startTime = Time.time;
        if (sqFly != null)
            sqFly.Kill();
        if (sqScale != null)
            sqScale.Kill();
        if (sqFade != null)
            sqFade.Kill();

        numberSpacing._textSpacing = -5f;
        cg1.alpha = 1;
        cg.alpha = 1f;
        // Integer division of the total by the multiplier, e.g. "300" with 3 gives "100" and "10"
        // with 3 gives "3"; multiple must be non-zero and d must parse as an int or this throws.
        damage = (int.Parse(d) / multiple).ToString();
        root.localScale = sc_exp;
        base.transform.localPosition = Vector3.zero;
        base.transform.localScale = Vector3.one;
        base.transform.rotation = Quaternion.Euler(Vector3.zero);

        UseImage(true);
        UseNumber(true);
        checkJYBuff(multiple);
        number.fontSize = 45;
        LanguagesManager.Instance.OnLoadSprite(image, "common", "Experience", false);
        image.rectTransform.sizeDelta = m_imgExpRect;
        number.font = SpeechBubbleManager.single.lv;
        number.text = damage;
        // Both scale tweens target sc_lv, so after the 0.05 s delay the object goes from scale one
        // to 0.8 over 0.1 s and then holds.
        sqFly = DG.Tweening.DOTween.Sequence();
        sqFly.SetDelay(0.05f);
        DG.Tweening.Tweener tw_Name_Show = base.transform.DOScale(sc_lv * 1f, 0.1f);
        sqFly.Append(tw_Name_Show);
        DG.Tweening.Tweener tw_Name_ShowZ = base.transform.DOScale(sc_lv * 1f, 0.05f);
        sqFly.Append(tw_Name_ShowZ);
        sqScale = DG.Tweening.DOTween.Sequence();
        // In parallel, rise to local y 150 over 1.2 s after 0.15 s, and fade out over 0.5 s
        // starting at 0.8 s.
        sqScale.Append(base.transform.DOLocalMoveY(150f, 1.2f, false).SetDelay(0.15f));
        sqFade = DG.Tweening.DOTween.Sequence();
        sqFade.Append(cg.DOFade(0f, 0.5f).SetDelay(0.8f));
    }

    /// <summary>
    /// 通过修改坐标播放特效
    /// 
    /// animType： 1:上下移动，2，走字移动
    /// </summary>
    private void PlayAnimation()
    {
        // Local copies, so the static settings stay untouched while this play scales them.
        float tempDamageR = DamageR;//走字效果
        float tempDamageDX = DamageDX;
        //伤害数字 往上飘动 不能太大
        float tempDamageDY = DamageDY / 2;
        // animType 2 halves all three: with the defaults R becomes 20, DX stays 0 and DY becomes
        // 42.5.
        if (animType == 2)
        {
            tempDamageR /= 2;
            tempDamageDX /= 2;
            tempDamageDY /= 2;
        }

        // Text on the player, except heals, gets half the arc and three quarters of the rise, e.g.
        // DY 85 becomes 63.75, and is nudged before oldPos is read so the tweens start from the
        // nudged spot.
        if (isplayer && type != -1)
        {
            tempDamageR = tempDamageR / 2;//伤害的效果很小
            tempDamageDY = tempDamageDY * 0.75f;
            //中间永远在范围内
            RandomMove(-1, 2);
            // After the random shift of -20 to 39 on x and 0 to 19 on y, raise it 40 more.
            SetHight(40);
        }
        if (animType == 1)
        {
            root.localPosition = Vector3.zero;
            cg1.alpha = 1;
            cg.alpha = 0.9f;
            this.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (animType == 2)
        {
            root.localPosition = Vector3.zero;
            cg1.alpha = 1;
            cg.alpha = 1;
            this.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else
        {
            // Any other animType shrinks to 0.6 and hides the inner group; the tween block below
            // is skipped for it.
            this.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            cg1.alpha = 0;
            cg.alpha = 1;
        }
        Vector3 oldPos;
        sqFly = DG.Tweening.DOTween.Sequence();
        // Read after the player nudges so every appendSeq offset chains from the current spot.
        oldPos = base.transform.localPosition;

        if (animType == 1 || animType == 2)
        {
            switch (type)
            {
                case 99://提示动画效果
                    //伤害数字 贝塞尔曲线往返
                    sqFly.AppendInterval(0.25f);
                    // After a 0.25 s pause, dip 2 units, then rise 1.3 × DY, e.g. 110.5 with DY
                    // 85.
                    appendSeq(oldPos, new Vector3(0, -2, 0), 0.1f, out oldPos);
                    appendSeq(oldPos, new Vector3(0, 1.3f * tempDamageDY, 0), 0.5f, out oldPos);
                    //伤害数字 大小效果
                    sqScale = DG.Tweening.DOTween.Sequence();
                    sqScale.Append(this.transform.DOScale(3f, 0.1f));
                    sqScale.Append(this.transform.DOScale(1f, 0.2f));
                    sqScale.AppendInterval(1f);
                    sqFade = DG.Tweening.DOTween.Sequence();
                    sqFade.Append(cg.DOFade(1f, 0.1f));
                    sqFade.AppendInterval(1f);
                    sqFade.Append(cg.DOFade(0f, 0.3f));
                    // The pulse and a 1 s hold are followed by the fade, and this kind stays for 5
                    // s before recycling.
                    hideTime = 5f;
                    break;
                case -1:
                    // Heals jump 120 up in 0.2 s, pause, then drift 40 more; the scale sequence
                    // lasts 0.75 s and ends at 0, and the fade lasts 0.9 s, both inside the 1.2 s
                    // hideTime.
                    appendSeq(oldPos, new Vector3(0, 120, 0), 0.2f, out oldPos);
                    sqFly.AppendInterval(0.1f);
                    appendSeq(oldPos, new Vector3(0, 40, 0), 0.5f, out oldPos);
                    //伤害数字 大小效果
                    sqScale = DG.Tweening.DOTween.Sequence();
                    sqScale.Append(this.transform.DOScale(0.5f, 0.2f));
                    sqScale.Append(this.transform.DOScale(1.2f, 0.1f));
                    sqScale.Append(this.transform.DOScale(1f, 0.05f));
                    sqScale.AppendInterval(0.2f);
                    sqScale.Append(this.transform.DOScale(0f, 0.2f));
                    sqFade = DG.Tweening.DOTween.Sequence();
                    sqFade.Append(cg.DOFade(1f, 0.3f));
                    sqFade.AppendInterval(0.2f);
                    sqFade.Append(cg.DOFade(0f, 0.4f));
                    //1.2s后回收
                    hideTime = 1.2f;
                    break;
                default:
                    //伤害数字 贝塞尔曲线效果
                    if (animType == 2)
                    {
                        // Rise by (DX, DY), then six short steps that curve left with equal up and
                        // down totals, and a final drop of 100; the x offsets sum to -2.5 × R,
                        // e.g. -50 with R 20.
                        appendSeq(oldPos, new Vector3(tempDamageDX, tempDamageDY, 0), 0.8f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.13f * tempDamageR, 0.5f * tempDamageR, 0), 0.1f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.37f * tempDamageR, 0.37f * tempDamageR, 0), 0.1f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.5f * tempDamageR, 0.13f * tempDamageR, 0), 0.07f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.5f * tempDamageR, -0.13f * tempDamageR, 0), 0.05f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.37f * tempDamageR, -0.37f * tempDamageR, 0), 0.05f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.13f * tempDamageR, -0.5f * tempDamageR, 0), 0.05f, out oldPos);
                        appendSeq(oldPos, new Vector3(-0.5f * tempDamageR, -100, 0), 0.1f, out oldPos);
                        //伤害数字 大小效果

                        sqScale = DG.Tweening.DOTween.Sequence();
                        // Grow from the 0.2 start scale to 1 while fading in, hold 0.4 s, then
                        // fade out.
                        sqScale.Append(this.transform.DOScale(1f, 0.3f));
                        sqFade = DG.Tweening.DOTween.Sequence();
                        sqFade.Append(cg.DOFade(1f, 0.3f));
                        sqFade.AppendInterval(0.4f);
                        //伤害数字 透明效果
                        sqFade.Append(cg.DOFade(0f, 0.3f));
                    }
                    else
                    {
                        // animType 1: clear the previous coroutine chain, then track the target
                        // and run the pop-in, which hands over to IEShrinkScale and then
                        // IEChangeAlpha.
                        base.StopCoroutine("IEAmplificationScale");
                        base.StopCoroutine("IEShrinkScale");
                        base.StopCoroutine("IEFollowTarget");
                        base.StopCoroutine("IEChangeAlpha");
                        base.StartCoroutine(IEFollowTarget());
                        base.StartCoroutine(IEAmplificationScale());
                    }
                    hideTime = 1.2f;
                    break;
            }
        }
    }

    /// <summary>
    /// 动画系统IEAmplificationScale
    /// 放大缩小动画
    /// </summary>
    private IEnumerator IEAmplificationScale() {
        // The loop counter only decreases, so the loop runs until break. From 0.1 each step
        // applies scale × 2 + 0.2, giving 0.4 and then 1.0, which ends the growth; this replaces
        // the kind scale set in InitUIPos.
        float scale = 0.1f;
        // A Vector2 assigned to localScale converts with z = 0.
        root.localScale = new Vector2(0, 0);
        for (int i = 0; i < 1; i--) {
            if (scale < 1f) {
                scale = scale * 2 + 0.2f;
                root.localScale = new Vector2(scale, scale);
                // A 0.001 s wait lasts until at least the next frame, so growth advances about one
                // step per frame.
                yield return new WaitForSeconds(0.001f);
            }
            else {
                base.StopCoroutine("IEAmplificationScale");
                //停留0.2秒后缩小
                yield return new WaitForSeconds(0.2f);
                // After the 0.2 s hold the shrink takes over and this coroutine ends.
                base.StartCoroutine(IEShrinkScale());
                break;
            }
        }
    }

    /// <summary>
    /// 动画系统IEShrinkScale
    /// 缩小动画
    /// </summary>
    private IEnumerator IEShrinkScale() {
        // Starts from the current root scale, normally 1.0 here; each step subtracts 0.2 while the
        // scale is in (0.7, 1], so 1.0 goes to 0.8 and then about 0.6, which ends the shrink.
        float scale = root.localScale.x;
        for (int i = 0; i < 1; i--) {
            if (scale <= 1f && scale > 0.7f) {
                scale -= 0.2f;
                root.localScale = new Vector2(scale, scale);
            }
            else {
                // Dim the inner group to 0.7, the value IEChangeAlpha starts from, and stop
                // following before the fade.
                cg1.alpha = 0.7f;
                base.StopCoroutine("IEShrinkScale");
                base.StopCoroutine("IEFollowTarget");
                //停留动画消失
                yield return new WaitForSeconds(0.1f);
                base.StartCoroutine(IEChangeAlpha());
                break;
            }
            yield return new WaitForSeconds(0.001f);
        }
    }

    /// <summary>
    /// 动画系统IEChangeAlpha
    /// 改变透明度
    /// </summary>
    private IEnumerator IEChangeAlpha() {
        // Lowers the inner group's alpha by 0.1 per step from 0.7 until it is no longer above
        // zero, about seven steps.
        float alpha = 0.7f;
        for (int i = 0; i < 1; i--) {
            if (alpha <= 0.7f && alpha > 0f) {
                alpha -= 0.1f;
                cg1.alpha = alpha;
            }
            else {
                base.StopCoroutine("IEChangeAlpha");
                yield break;
            }
            yield return new WaitForSeconds(0.001f);
        }
    }

    /// <summary>
    /// 动画系统IEFollowTarget
    /// 伤害数字跟随目标
    /// </summary>
    private IEnumerator IEFollowTarget() {
        //随机偏移
        int x = UnityEngine.Random.Range(-16, 16);
        // The integer range gives one fixed -16 to 15 offset per axis for the whole follow; since
        // the position is rewritten each step, it replaces the -8 to 7 jitter from InitUIPos.
        int y = UnityEngine.Random.Range(-16, 16);
        if (target != null) {
            for (int i = 0; i < 1; i--) {
                // Unity's null check is also true for a destroyed target, so tracking stops and
                // the text stays where it was.
                if (target == null) {
                    break;
                }
                //得到随人物的头顶坐标
                Vector3 pos = GameGlobal.MainCamera.WorldToScreenPoint(target.transform.position);
                Vector3 tempPos = this.transform.localPosition;
                //得到伤害UI的坐标，层级
                float tempZ = tempPos.z;
                if (isplayer) {
                    // Same camera round trip as InitUIPos, plus a world-space lift of 2 units for
                    // the player and 1.4 otherwise, then the local offset; z is kept for draw
                    // depth.
                    this.transform.position = GameGlobal.UICamera.ScreenToWorldPoint(pos) + new Vector3(0, 2f, 0F);
                }
                else {
                    this.transform.position = GameGlobal.UICamera.ScreenToWorldPoint(pos) + new Vector3(0, 1.4f, 0F);
                }
                pos = this.transform.localPosition;
                pos.z = tempZ;
                pos.x += x;
                pos.y += y;
                this.transform.localPosition = pos;
                // A zero root scale ends tracking; otherwise re-position again after the next
                // wait.
                if (root.localScale.x == 0) {
                    break;
                }
                else {
                    yield return new WaitForSeconds(0.001f);
                }
            }
        }
    }


    private void appendSeq(Vector3 oldPos, Vector3 offset, float time, out Vector3 newPos) {
        // Targets are absolute local positions built from the running oldPos, and each tween is
        // appended so the steps play one after another; callers pass the result back as oldPos to
        // chain the next offset.
        newPos = oldPos + offset;
        DG.Tweening.Tweener tweener = base.transform.DOLocalMove(newPos, time);
        sqFly.Append(tweener);
    }

    private void RandomMove(int left_x = -1, int right_x = 1) {
        // Range max is exclusive: y gains 0 to 19 and x gains left_x × 20 to right_x × 20 − 1,
        // e.g. -20 to 39 for (-1, 2).
        int random_y = UnityEngine.Random.Range(0, 20);
        int random_x = UnityEngine.Random.Range(left_x * 20, right_x * 20);
        base.transform.localPosition = new Vector3(base.transform.localPosition.x + random_x, base.transform.localPosition.y + random_y, base.transform.localPosition.z);
    }

    private void SetHight(int high) {
        // Raises only local y by high units, keeping x and z.
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + high, base.transform.localPosition.z);
    }

    /// <summary>
    /// 检测回收伤害数字，将使用中的伤害UI回收到内存池
    /// </summary>
    void Update() {
        // Already recycled: skip until an init call clears hide.
        if (hide) {
            return;
        }
        //回收设置的时长
        if (!hide && startTime + hideTime < Time.time) {
            base.StopCoroutine("IEAmplificationScale");
            base.StopCoroutine("IEShrinkScale");
            base.StopCoroutine("IEFollowTarget");
            base.StopCoroutine("IEChangeAlpha");
            // Hand the object back to the pool with selfUse, then mark it hidden so this happens
            // once per use.
            DemageManager.Instance.HideDemage(this.gameObject, selfUse);
            hide = true;
        }
    }
}

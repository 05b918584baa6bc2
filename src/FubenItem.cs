/*
 * One entry in the daily dungeon list. It shows the dungeon's name, required level and boss icon,
 * marked as locked or open, and can play a fade-in with a spine burst. SetDailyCopyData must run
 * before SetFubenInfo, because CopyData and IsOpen read the stored normal data. SetFubenInfo fills
 * the texts, starts an asset bundle load for the icon, updates isLook and the icon tint, and
 * resets the alpha. OnDestroy releases the bundle path recorded by the load callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using Spine.Unity;
using DG.Tweening;

public class FubenItem : MonoBehaviour
{   
    public delegate void DragItem(bool temp);
    [HideInInspector]
    public GameObject Content;
    public DragItem Drag_Item;
    public Text FubenName;
    public Text FubenLvText;
    public Text FubenLvValue;
    private RawImage icon;
    private string ABPatch;
    private bool isCommon;
    public DailyFuBenData fbData_com;
    public DailyFuBenData fbData_hero;

    //动画底框
    private CanvasGroup bodyCanvas;
    DG.Tweening.Tweener tw;
    //炸开的特效动画
    private SkeletonGraphic spineBule;
    private SkeletonGraphic spineGray;
    private SkeletonGraphic spinePurple;
    private SpineType spineType;
    public enum SpineType {
        NONE,
        BLUE,
        GRAY,
        PURPLE
    }

    //该item是否可做
    [HideInInspector]
    public bool isLook = true;
    //弹性效果系数
    public float maxScale = 2f;
    //动画时间
    public float duration = .3f;
    //偏移值
    public float offsetX = 50f;
    
    void Awake()
    {
        bodyCanvas = transform.Find("Body/Body").GetComponent<CanvasGroup>();
        icon = transform.Find("Body/Body/icon").GetComponent<RawImage>();
        FubenName = transform.Find("Body/Body/Name/Text").GetComponent<Text>();
        FubenLvValue = transform.Find("Body/Body/Level/Value").GetComponent<Text>();
        FubenLvText = transform.Find("Body/Body/Level/Text").GetComponent<Text>();
        spineBule = transform.Find("Body/Spine/animBule").GetComponent<SkeletonGraphic>();
        spineGray = transform.Find("Body/Spine/animGray").GetComponent<SkeletonGraphic>();
        spinePurple = transform.Find("Body/Spine/animPurple").GetComponent<SkeletonGraphic>();

        lockImage = transform.Find("Body/Body/ImageLock").GetComponent<Image>();
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    public bool IsOpen
    {
        get
        {
            // Both conditions must hold. For example, with QuestNeed 100, a completed task id of
            // 120, a union level of 30 and FuBenEnterInto 35, the entry stays locked.
            return (GameGlobal.Data.roleData.CompletedMainTaskID >= CopyData.QuestNeed) &&
            GameGlobal.GetUnionLevel() >= CopyData.FuBenEnterInto;
        }
    }

    public DailyFuBenData CopyData
    {
        get
        {
            // Always the normal-mode data, so every check in this class uses fbData_com.
            return fbData_com;
        }
    }
    private Image lockImage;
    public void SetDailyCopyData(DailyFuBenData fbData_com, DailyFuBenData fbData_hero)
    {
        this.fbData_com = fbData_com;
        this.fbData_hero = fbData_hero;
    }

    public void SetFubenInfo(bool isCommon)
    {
        this.isCommon = isCommon;
        FubenName.text = GameGlobal.GetLang(CopyData.CopyName);
        if (!IsOpen)
        {
            // A locked entry shows its level in red and shows the lock image; an open one shows
            // white text and hides the lock.
            FubenLvText.text = string.Format("<color=#F77676>{0}</color>", GameGlobal.GetLang("副本等级："));
            FubenLvValue.text = string.Format("<color=#F77676>{0}</color>", CopyData.FuBenEnterInto.ToString());
            lockImage.gameObject.SetActive(true);
        }
        else
        {
            FubenLvText.text = string.Format("<color=#FFFFFFFF>{0}</color>", GameGlobal.GetLang("副本等级："));
            FubenLvValue.text = string.Format("<color=#FFFFFFFF>{0}</color>", CopyData.FuBenEnterInto.ToString());
            lockImage.gameObject.SetActive(false);
        }
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("texture/dailyfuben/" + CopyData.BossIcon + ".png.unity3d", (NKAssetBundleLoadRequest req) =>
        {
            // The callback records the bundle path so OnDestroy can remove the request; the icon
            // texture is set only when loading completes.
            ABPatch = req.m_path; icon.texture = req.m_loadObj as Texture;
        }, false, null, false);
        updateItem();

        // With the default of 1, this kills any running fade and makes the body fully opaque.
        ChangeApha();
    }

    void OnDestroy()
    {
        if (!string.IsNullOrEmpty(ABPatch))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABPatch);
        }
    }

    void updateItem()
    {
        // Without data, isLook and the icon tint keep their previous values.
        if (CopyData == null) return;
        if (IsOpen)
        {
            isLook = true;
        }
        else
        {
            isLook = false;
        }
        changeSpineState();
    }

    void changeBgSprite()
    {
        if (CopyData == null) return;
        SpineType sType = SpineType.NONE;
        // For TabID 1, open gives GRAY and locked gives BLUE; any other tab gives PURPLE when
        // locked and GRAY when open. The result is only stored in spineType.
        if (CopyData.TabID == 1)
        {
            sType = isLook ? SpineType.GRAY : SpineType.BLUE;
        }
        else
        {
            sType = isLook == false ? SpineType.PURPLE : SpineType.GRAY;
        }
        spineType = sType;
    }
    /// <summary>
    /// 把特效放在item展示的下一层，然后叠加item动画
    /// </summary>
    public void PlayAnim(float scale) {
        // The body is set to alpha 0 first so the fade starts from invisible.
        ChangeApha(0);
        PlayApha();
        // timeScale speeds up or slows down only the burst, for example 2 plays it twice as fast;
        // the fade timing stays the same.
        spineBule.timeScale = scale;
        SpineExt.Play(spineBule, "animation", false, true);
    }

    void changeSpineState()
    {
        // Only the blue spine is activated, whatever the state; locked entries dim the icon to
        // half brightness.
        spineBule.gameObject.SetActive(true);
        if (IsOpen)
        {
            icon.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            icon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    /// <summary>
    /// 改变透明度
    /// </summary>
    /// <param name="value">0 = 全透，1 = 全不透</param>
    void ChangeApha(float value=1) {
        // Killing the old tween stops it from overwriting the alpha set here.
        if (tw != null)
        {
            tw.Kill();
        }
        bodyCanvas.alpha = value;
    }
    /// <summary>
    /// 显示炸开的动画效果
    /// </summary>
    void PlayApha(float endValue = 1, float time = 2.2f) {
        if (tw != null)
        {
            tw.Kill();
        }
        // Fades the body to fully opaque over 2.2 s after a 0.5 s delay, and keeps the tweener so
        // a later ChangeApha or PlayApha call can kill it.
        tw = bodyCanvas.DOFade(1, 2.2f).SetDelay(.5f);
    }
}

/*
 * Shows the progress step for medicine and cooking after LifeSkillPopView confirms. The context
 * only carries a LifeSKData to the view. OnPreEnter reads it, and OnEnter either runs a circular
 * progress loop for cooking or medicine or shows a confirm panel with the prize icon for other
 * categories. Each loop pass is a DOTween sequence that fills the circle over UseOneLoadingTime
 * seconds. OnComplete restarts it while passes remain and LifeSkillManager.curState is still
 * Cooking or Medicine, and sends Request_LifeSkillUse after every pass. Update cancels the loop
 * when the player moves or the map changes, and the lifeSkillOver event ends it too.
 */
#region

using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

#endregion

/// <summary>
/// 制药 炼金生活技能context
/// </summary>
public class LifeSkillSmallPopContext : BaseContext
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="lifeSkillData"></param>
    public LifeSkillSmallPopContext(LifeSKData lifeSkillData)
        : base(UIType.LifeSkillSmallPopView)
    {
        // The view reads this back in OnPreEnter.
        ViewType.Data = lifeSkillData;
    }
}

/// <summary>
/// 制药 炼金生活技能界面
/// </summary>
public class LifeSkillSmallPopView : BaseView
{
    Button btn_Close;
    Button btn_Confirm;

    Text Text_Title;
    Image Iocn;

    Transform uiNode;

    Slider bar;
    Text bartext;

    Image circle;
    Text circleText;
    Transform bar1;
    Image circleIcon;

    private Sequence mySequence;

    private LifeSKData curLifeSkillData;
    //循环次数
    private int loopCount =-1;
    //制药炼金生活技能倒计时
    private float curTime = 1f;

    private void Awake()
    {
        btn_Close = transform.Find("UINode/Btn_Close").GetComponent<Button>();
        btn_Close.onClick.AddListener(BtnCloseView);

        btn_Confirm = transform.Find("UINode/BtnOK").GetComponent<Button>();
        btn_Confirm.onClick.AddListener(Btn_Confirm);

        Text_Title = transform.Find("UINode/Title").GetComponent<Text>();
        Iocn = transform.Find("UINode/Icon/Sprite").GetComponent<Image>();

        uiNode = transform.Find("UINode").transform;

        bar = transform.Find("Bar").GetComponent<Slider>();
        bartext = transform.Find("Bar/Text").GetComponent<Text>();

        circle = transform.Find("CircleBar/Fill").GetComponent<Image>();
        circleText = transform.Find("CircleBar/Text").GetComponent<Text>();
        circleIcon = transform.Find("CircleBar/Icon").GetComponent<Image>();

        bar1 = transform.Find("CircleBar");

        // Other code can end the progress loop by raising lifeSkillOver.
        MonoEventManager.Subscribe(gameObject, "lifeSkillOver", "UI", BarOver);
    }


    private void Update()
    {
        //制药与炼金状态下判定玩家是否被打断
        if(loopCount >=0 && WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.View != null )
        {
            //主角
            RoleInfo roleInfo = WorldSystem.Instance.PlayerSelf;
            // The check runs only while loopCount is 0 or more, which includes the final pass,
            // because StartLoop decrements after the pass starts.
            if (roleInfo.MovementStateInfo.IsMoving || roleInfo.MovementStateInfo.IsSkillMoving || GameGlobal.m_IsChangingMap)
            {
                if (curLifeSkillData.category == LifeSkillCategory.Cooking)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("烹饪过程被打断,请至安全区域进行烹饪"));
                }
                else if (curLifeSkillData.category == LifeSkillCategory.Medicine)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("制药过程被打断,请至安全区域进行制药"));
                }
                // BarOver kills the tween, so OnComplete and its request do not run for the
                // interrupted pass.
                BarOver();
                return;
            }
        }
    }


    void BarOver()
    {
        if (mySequence != null)
        {
            // Kill(false) stops the tween without firing its completion callback.
            mySequence.Kill(false);
        }

        if (bar != null)
        {
            bar.gameObject.SetActive(false);
        }

        if (bar1 != null)
        {
            bar1.gameObject.SetActive(false);
        }

        CloseView();
    }

    void BtnCloseView()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        CloseView();
    }


    //关闭界面
    private void CloseView()
    {
        //停止loop
        loopCount = -1;
        // Resetting curState to None makes a pending OnComplete stop looping instead of starting
        // another pass.
        LifeSkillManager.curState = LifeSkillCategory.None;
        UISystem.CloseView(UIType.LifeSkillSmallPopView);
    }

    
    /// <summary>
    /// 确定按钮开始创建物品
    /// </summary>
    void Btn_Confirm()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (!LifeSkillManager.CheckState())
        {
            return;
        }
        //是否可使用开启生活技能    
        if (!LifeSkillManager.IsCanUseLifeSkill(curLifeSkillData.lifeSkillID))
        {
            return;
        }

        // Closes through UISystem directly, so loopCount and curState are not reset here before
        // StarAction runs.
        UISystem.CloseView(UIType.LifeSkillSmallPopView);
        //发送请求
        LifeSkillManager.StarAction(curLifeSkillData);
    }

    /// <summary>
    /// 界面销毁 移除监听
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Resets curState so a view destroyed mid-loop does not leave the manager in Cooking or
        // Medicine.
        LifeSkillManager.curState = LifeSkillCategory.None;
        if (mySequence != null)
        {
            mySequence.Kill(false);
        }
        btn_Close.onClick.RemoveListener(BtnCloseView);
        btn_Confirm.onClick.RemoveListener(Btn_Confirm);
    }

    /// <summary>
    /// 进入界面之前 传递参数
    /// </summary>
    /// <param name="context"></param>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // A missing or wrongly typed payload leaves null, and OnEnter then closes the view.
        curLifeSkillData = null;
        curLifeSkillData = context.ViewType.Data as LifeSKData;
    }  

    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="context"></param>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        if (curLifeSkillData == null)
        {
            CloseView();
            return;
        }
        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(curLifeSkillData.lifeSkillID);
        if (smallSkill == null)
        {
            return;
        }
        LifeSkillsCategory bigSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsCategory(smallSkill.SubLifeSkillId);
        if (bigSkill == null)
        {
            return;
        }

        // Cooking and medicine hide the confirm panel and start the loop at once; other categories
        // wait for Btn_Confirm.
        if (curLifeSkillData.category == LifeSkillCategory.Cooking || curLifeSkillData.category == LifeSkillCategory.Medicine)
        {
            uiNode.gameObject.SetActive(false);
            bar1.gameObject.SetActive(true);
            circleText.text = string.Format(GameGlobal.GetLang("{0}中..."), GameGlobal.GetLang(bigSkill.LifeSkillName));
            string circleIconName = string.Empty;
            if (curLifeSkillData.category == LifeSkillCategory.Cooking)
            {
                circleIconName = "pengren";
            }
            else if (curLifeSkillData.category == LifeSkillCategory.Medicine)
            {
                circleIconName = "zhiyao";
            }
            circleIcon.LoadSprite("task", circleIconName);

            curTime = smallSkill.UseOneLoadingTime;
            // With costCount 3: UseAll 1 gives loopCount 1 and one request for 3, otherwise
            // loopCount 3 and three requests for 1 each.
            if (smallSkill.UseAll == 1)
            {
                loopCount = 1;
            }
            else
            {
                loopCount = curLifeSkillData.costCount;
            }
            StartLoop();
        }
        else
        {
            uiNode.gameObject.SetActive(true);
            bar1.gameObject.SetActive(false);
            Text_Title.text = GameGlobal.GetLang(bigSkill.LifeSkillName);
            GoodNode tempNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(smallSkill.PrizeItemId);
            if (tempNode == null)
            {
                return;
            }
            Iocn.LoadSprite("goods", tempNode.IconCode);
        }
    }

    private void StartLoop()
    {
        // The fill restarts at 0 for each pass and tweens to 1 over curTime seconds.
        circle.fillAmount = 0f;
        mySequence = DOTween.Sequence();
        var tween = DOTween.To(new DOSetter<float>(v => { circle.fillAmount = v; }), 0f, 1f, curTime);
        mySequence.Append(tween);
        mySequence.OnComplete(OnComplete);
        // Decremented as each pass starts, so it counts the passes still to start: 3 becomes 2, 1,
        // then 0 over three passes.
        loopCount--;
    }

    private void OnComplete()
    {
        if (mySequence != null)
        {
            mySequence.Kill(false);
        }
        // Another pass starts only if some remain and curState was not reset by CloseView, BarOver
        // or OnDestroy.
        if (loopCount > 0 && (LifeSkillManager.curState == LifeSkillCategory.Cooking || LifeSkillManager.curState == LifeSkillCategory.Medicine))
        {
            StartLoop();
        }
        else
        {
            // CloseView runs before the request below, so the finished pass is still reported
            // after the view closes.
            CloseView();
        }
        LifeSkillsSmallCategory smallSkill = DataTableManager.Get<ConfigLifeSkill>().GetSkillsSmallCategory(curLifeSkillData.lifeSkillID);
        if (smallSkill == null)
        {
            return;
        }
        // Count sent per pass: the full costCount when UseAll is 1, otherwise 1.
        int costCount = smallSkill.UseAll == 1 ? curLifeSkillData.costCount : 1;
        LifeSKData temp = new LifeSKData();
        temp.lifeSkillID = curLifeSkillData.lifeSkillID;
        temp.costCount = costCount;
        LifeSkillManager.Request_LifeSkillUse(temp);
    }
}

/*
 * Prompts the player to use an item or perform an action for a task. The context stores a Par in
 * the view data, OnEnter reads it back to set the title and icon, and the use button dispatches by
 * task type before closing the view.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Resource;
using TeldeRia.Client.Main.UISystem;

public class UserItemViewContext : BaseContext
{
    public UserItemViewContext(UserItemView.Par par) : base(UIType.UserItemView)
    {
        // The Par is boxed into the view data here and unboxed in OnEnter, so that data must hold
        // a Par by then.
        ViewType.Data = par;
    }
}


public class UserItemView : BaseView
{
    private Transform iconPos;

    public struct Par
    {
        public int goodsID;
        public TaskTypes taskType;
        public string animName;
        public float timer;
        public TaskNode taskNode;
        /// <summary>
        /// The timer and animName are used only for UseAction, and taskNode only for UseSomething.
        /// </summary>
        public Par(int good, TaskTypes type, float ti = 0, string name = "", TaskNode tasknode = null)
        {
            goodsID = good;
            taskType = type;
            animName = name;
            timer = ti;
            taskNode = tasknode;

        }
    }

    private Par par;


    private Text title;

    private Text text;




    private void Awake()
    {
        iconPos = transform.Find("IconPos");
        title = transform.Find("Title").GetComponent<Text>();
        title.text = string.Empty;
        transform.Find("BtnClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop();
        });
        text = transform.Find("BtnUse/Text").GetComponent<Text>();
        text.text = GameGlobal.GetLang("使用");
        transform.Find("BtnUse").GetComponent<Button>().onClick.AddListener(UseBtnClick);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        par = (Par)UItype.Data;

        // UseAction shows the animation name as an icon from the "goods" set; every other type
        // shows the goods icon.
        title.text = par.taskType == TaskTypes.UseAction ? GameGlobal.GetLang("使用动作") : GameGlobal.GetLang("使用物品");
        if (par.taskType == TaskTypes.UseAction)
        {
            UIUtility.AddIcon(iconPos, "goods", par.animName);
        }
        else
        {
            UIUtility.AddGoodsIcon(this.iconPos, par.goodsID, TipsSender.ShouChong,false);
        }
    }



    private void UseBtnClick()
    {
        switch (par.taskType)
        {
            // These four types, like the two SecretSociety types below, simply use the goods.
            case TaskTypes.KillSummonMonster:
            case TaskTypes.VisitNpc:
            case TaskTypes.UseGoodSubGuildMoney:
            case TaskTypes.UseGoodSummonMonster:
                GlobalMethod.ToUseGoods(par.goodsID, true);
                break;
            case TaskTypes.UseAction:
                // With an animation name, the role dismounts and a progress-bar event carries the
                // timer and name; with no name, the click only closes the view.
                if (par.animName != null && par.animName != string.Empty)
                {
                    HouseView.DownHorse(false);
                    MainUI_ProgressBar.Par tpa = new MainUI_ProgressBar.Par();
                    tpa.type = MainUI_ProgressBar.BarType.TaskPlayAnim;
                    tpa.timer = par.timer;
                    tpa.iconName = par.animName;
                    LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, tpa);

                }
                break;
            case TaskTypes.SecretSocietyUseGood:
            case TaskTypes.SecretSocietyLucky:
                GlobalMethod.ToUseGoods(par.goodsID, true);
                break;
            case TaskTypes.UseSomething:
            if (par.taskNode != null && par.taskNode.TaskClass == 10)			//进入地图
			{
				// When this map check fails the player gets a hint and the item is not used,
				// though the view still closes.
				if (!TaskManager.IsEqualMap(par.taskNode.TargetMapCode1, -1))
				{
					HintMsgView.Hint(GameGlobal.GetLang("请根据道具提示前往指定场景"));
				}
				else
				{
					GlobalMethod.ToUseGoods(par.goodsID, true);
				}
			}
			else
			{
				GlobalMethod.ToUseGoods(par.goodsID, true);
			}
            break;
            default:
                NKDebugTool.LogErrorFormat("未知任务类型: {0}", par.taskType);
                break;
        }
        // The view is popped after every branch, including unknown task types, which are only
        // logged.
        UISystem.Pop();
    }

}

/*
 * Shows a popup with a title, a message, a configured model and a give-up button that stays locked
 * until a per-second countdown ends. Awake binds the buttons and labels and places the model
 * anchor from configuration. OnEnter reads the CommonCountDownUIContext arguments, spawns the
 * model once and starts an NKTimer whose Ontick shows the seconds left. Both buttons end in
 * OnClose, which disposes the timer and reports the popup finished. Confirming also pushes the
 * argument's view and stops auto path finding, while giving up restarts it for the current task.
 */
using System;
using System.Globalization;

using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UIFramework;

namespace TeldeRia.Client.Module.GUI
{
    /// <summary>
    /// 带倒计时的通用弹窗
    /// </summary>
    public class CommonCountDownUIView : PopupUIBaseView
    {
        private CommonCountDownArg args;

        private Button confrim;
        private Button close;
        private Text countDownText;
        private Text title;
        private Text content;
        private NKTimer timer;

        private void Awake()
        {
            // btn_2 confirms and btn_1 gives up; the countdown label sits under btn_1, so the
            // number shows on the button it locks.
            confrim = base.transform.Find("btn_2").GetComponent<Button>();
            close = base.transform.Find("btn_1").GetComponent<Button>();
            confrim.onClick.AddListener(OnConfirm);
            close.onClick.AddListener(BtnClose);
            countDownText = base.transform.Find("btn_1/txt_countdown").GetComponent<Text>();
            title = base.transform.Find("txt_title").GetComponent<Text>();
            content = base.transform.Find("txt_content").GetComponent<Text>();
            //model
            var ps = DataTableManager.Get<ConfigSystemParams>().Dict;
            string npcCfgKey = "heihuangshouchongConfig";
            if(!ps.ContainsKey(npcCfgKey))
            {
                npcCfgKey = "LaBaConfig";
            }
            // The config value is comma-separated and needs at least ten fields: npc id, the two
            // strings kept in ani1 and ani2, position x y z, rotation x y z and one uniform scale;
            // fewer fields throw IndexOutOfRangeException.
            string[] c = ps[npcCfgKey].Value.Split(',');
            npcId = int.Parse(c[0]);
            ani1 = c[1];
            ani2 = c[2];
            // Invariant culture makes a value such as 1.5 parse the same on devices whose locale
            // uses a decimal comma.
            float x = float.Parse(c[3], CultureInfo.InvariantCulture);
            float y = float.Parse(c[4], CultureInfo.InvariantCulture);
            float z = float.Parse(c[5], CultureInfo.InvariantCulture);
            float rx = float.Parse(c[6], CultureInfo.InvariantCulture);
            float ry = float.Parse(c[7], CultureInfo.InvariantCulture);
            float rz = float.Parse(c[8], CultureInfo.InvariantCulture);
            float s = float.Parse(c[9], CultureInfo.InvariantCulture);
            pos = new Vector3(x, y, z);
            rota = new Vector3(rx, ry, rz);
            scale = Vector3.one * s;

            // The anchor gets its configured transform before any model exists; OnEnter creates
            // the model under it.
            rolePoint = base.transform.Find("RolePoint");
            rolePoint.localPosition = pos;
            rolePoint.localScale = scale;
            rolePoint.localEulerAngles = rota;


        }

        private void OnConfirm()
        {
            if (args.openView != null)
            {
                UISystem.Push(args.openView, false);
            }
            OnClose();
            //前往充值栏的时候 停止遮罩
            if (TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
            {
                TeldeRia.Client.Scene.WorldSystem.Instance.StopAutoFindRoad(true);
            }
            
        }
        private void BtnClose()
        {
            OnClose();

            //点取消  继续遮罩
            if (TaskManager.taskInfo != null)//要有目标任务
            {
                TaskManager.AutoFindRoad(TaskManager.taskInfo, 2000);
            }
        }

        private void OnClose()
        {
            // Disposing stops later ticks from writing to the labels after the view has closed.
            if (timer != null)
            {
                timer.Dispose();
            }
            UIPopupQueueManager.Instance.SetPopUpFinish(PopupUIType.CommonCountDownUIView);
            UISystem.CloseView(UIFramework.UIType.CommonCountDownUIView, false);
        }
        public override void OnEnter(UIFramework.BaseContext context)
        {
            base.OnEnter(context);
            if(roleTran == null)
            {
                CreatModel(rolePoint, npcId);
            }
            currentTime = Time.time;
            args = (context as CommonCountDownUIContext).args;
            // A countdown of 0 is replaced by the configured value when that key exists; the new
            // value is written into the argument object itself, so reopening with the same args
            // keeps it.
            if (args.countDown == 0 && DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("CommonNewPopupUICountDownTime"))
            {
                args.countDown = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["CommonNewPopupUICountDownTime"].Value);
            }
            title.text = TeldeRia.Common.Data.GameGlobal.GetLang(args.title);
            content.text = TeldeRia.Common.Data.GameGlobal.GetLang(args.content);

            // Still 0 here means no configured length either, so the give-up button works at once
            // and its label has no number.
            if (args.countDown == 0)
            {
                close.interactable = true;
                countDownText.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("咬牙放弃"));

            }
            else
            {
                countDownText.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("咬牙放弃({0})"), args.countDown);

                close.interactable = false;
                // Times is the number of ticks and Interval is one second, so countDown 5 gives
                // five ticks over about five seconds.
                timer = new NKTimer(

                   "CommonCountDownUIContextTimer"
                   );

                timer.Times = args.countDown;
                timer.Interval = new TimeSpan(0, 0, 1);
                timer.Tick = Ontick;
                timer.Start();
            }
            
        }
        private void Ontick(object sender, System.EventArgs a)
        {

            NKTimer t = sender as NKTimer;
            // Seconds left are Times minus CurrentTimes: with Times 5, after the second tick the
            // label shows 3.
            countDownText.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("咬牙放弃({0})"), t.Times - t.CurrentTimes);
            // On the last tick the button unlocks and the number is dropped from its label.
            if (t.CurrentTimes >= t.Times)
            {
                close.interactable = true;
                countDownText.text = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("咬牙放弃"));

            }

        }
    }
}

/*
 * Shows a timed world quiz question with four answer toggles, sliding the panel and role portrait
 * in on enter and out on exit. OnEnter takes the question data from the context, and
 * SetWorldAnswerUI fills the texts from the question table, wires the toggles and starts a
 * countdown tween toward GlobalMethod.worldAnswerStartTime. Picking an answer sends it to the
 * server and closes the view. The close button or the end of the countdown also closes it, and
 * CloseWorldAnswerUI kills the tween first so no update runs after closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

public class WorldAnswerView:BaseView
{
		

		Text txt_tilte;
		Text txt_reminder;
		Text txt_content;
		Button btn_close;
		ToggleGroup tgl_group;
		Transform trans_group;
		Slider sld_answer;
		Text txt_answer_desc;
		WorldAnswerNode teamExamNode_;
		/// <summary>
		/// 1-based answer number sent to the server: toggle index 0 to 3 becomes 1 to 4.
		/// </summary>
		int myAnswer = 0;

		/// <summary>
		/// Countdown tween, killed before a new one starts and on close so callbacks from an
		/// earlier question never touch the view.
		/// </summary>
		Tween tw;

		WorldAnswerData data;
		Transform Panel;
		Transform LeftRole;
		SkeletonGraphic skeGraphic;
		/// <summary>
		/// The answer group must hold children named toggle_0 to toggle_3, matching answers A to D
		/// in that order.
		/// </summary>
		Toggle[] toggleGroup = new Toggle[4];
		void Awake()
		{

				Panel = transform.Find ("Panel");
				LeftRole = transform.Find ("LeftRole");
				skeGraphic = LeftRole.GetComponent<SkeletonGraphic> ();
				txt_tilte = transform.Find ("Panel/BG/TopPanel/Text").GetComponent<Text> ();
				txt_content = transform.Find ("Panel/BG/middlePanel/txt_content").GetComponent<Text> ();
				txt_reminder = transform.Find ("Panel/BG/middleReminder/txt_content").GetComponent<Text> ();
				btn_close = transform.Find ("Panel/BG/TopPanel/Btn_Close").GetComponent<Button> ();
				tgl_group = transform.Find ("Panel/BG/answerGroup").GetComponent<ToggleGroup> ();
				trans_group = transform.Find ("Panel/BG/answerGroup").transform;
				sld_answer = transform.Find ("Panel/BG/answerCDObj/slide_cd").GetComponent<Slider> ();
				txt_answer_desc = transform.Find ("Panel/BG/answerCDObj/slide_cd/answerCDDesc").GetComponent<Text> ();

				for (int i = 0; i < 4; i++) {

						toggleGroup [i] = trans_group.transform.Find (string.Format ("toggle_{0}", i)).GetComponent<Toggle> ();
				}
				// These match the off-screen starting positions that the enter animation slides in
				// from.
				Panel.localPosition = new Vector3 (912, 0, 0);
				LeftRole.localPosition = new Vector3 (-762, -228, 0);
		}

		public override void StartEx ()
		{
				base.StartEx ();
				txt_tilte.text = TeldeRia.Common.Data.GameGlobal.GetLang("世界答题");

				btn_close.onClick.AddListener (() => {
						
						GlobalMethod.PlayUISound("ui_8","ui");
						CloseWorldAnswerUI ();
				});

	 
		}

		public override void OnEnter (UIFramework.BaseContext context)
		{
				base.OnEnter (context);
				SetViewEnterAnimi ();
				data = (context as WorldAnswerContent).worldData; 
				// If the data is null, the view opens without any question filled in.
				if (data != null) {
						SetWorldAnswerUI();
				}
		}

		public override void OnExit (UIFramework.BaseContext context)
		{
				base.OnExit (context);
				SetViewPopAnimi ();
		}
		void SetViewEnterAnimi()
		{
				SpineExt.Play (skeGraphic, true);
				// Positions are reset before each tween, so re-entering mid-animation always
				// slides the panel from x 912 to 0 and the role from -762 to -330 over 0.4 s.
				Panel.localPosition = new Vector3 (912, 0, 0);
				Panel.DOLocalMoveX (0, 0.4f).SetEase (Ease.OutQuart);
				LeftRole.localPosition = new Vector3 (-762, -228, 0);
				LeftRole.DOLocalMoveX (-330, 0.4f).SetEase (Ease.OutQuart);
		}
		void SetViewPopAnimi()
		{
			// Reverse of the enter slide, shorter at 0.3 s, starting from the resting positions.
			Panel.localPosition = Vector3.zero;
			Panel.DOLocalMoveX (912, 0.3f); 

			LeftRole.localPosition = new Vector3 (-330, -228, 0);
			LeftRole.DOLocalMoveX (-762, 0.3f); 
		}


		void SetWorldAnswerUI() {
				teamExamNode_ = DataTableManager.Get<ConfigWorldAnswerQuestion>().GetWorldAnswerXmlNodeByID(data.questionID);
				// Without a question node only the hint is shown: the toggles keep their earlier
				// listeners and no countdown starts.
				if (teamExamNode_ == null) {
						HintMsgView.Hint("WorldAnswerQuestion.Xml包没打好或者表出现错误！");
						return;
				}
				// UI设置
			txt_content.text =TeldeRia.Common.Data.GameGlobal.GetLang( teamExamNode_.Question).Replace("|",TeldeRia.Common.Data.GameGlobal.GetLang("您"))+TeldeRia.Common.Data.GameGlobal.GetLang( teamExamNode_.Writers);
			txt_reminder.text =TeldeRia.Common.Data.GameGlobal.GetLang( teamExamNode_.LeaderTishi);
				toggleGroup [0].transform.Find ("Text").GetComponent<Text> ().text = GlobalMethod.ChangeStrColor (TeldeRia.Common.Data.GameGlobal.GetLang ( teamExamNode_.AnswerA),"FFFFFF");
				toggleGroup [1].transform.Find ("Text").GetComponent<Text> ().text = GlobalMethod.ChangeStrColor (TeldeRia.Common.Data.GameGlobal.GetLang ( teamExamNode_.AnswerB),"FFFFFF");
				toggleGroup [2].transform.Find ("Text").GetComponent<Text> ().text = GlobalMethod.ChangeStrColor (TeldeRia.Common.Data.GameGlobal.GetLang ( teamExamNode_.AnswerC),"FFFFFF");
				toggleGroup [3].transform.Find ("Text").GetComponent<Text> ().text = GlobalMethod.ChangeStrColor (TeldeRia.Common.Data.GameGlobal.GetLang ( teamExamNode_.AnswerD),"FFFFFF");
				TimeSpan ts = GlobalMethod.worldAnswerStartTime - TeldeRia.Common.Data.GameGlobal.GetCorrectDateTime ();
				// Initial text shown before the tween's first update. ts.Minutes is only the
				// minutes component, so any whole minute left gives minutes and seconds, and
				// otherwise only seconds.
				if (ts.Minutes > 0) {
					 	
						
						txt_answer_desc.text = string.Format (TeldeRia.Common.Data.GameGlobal.GetLang ( "剩余时间:{0:D2}:{1:D2}"), ts.Minutes, ts.Seconds);
				} else {
						txt_answer_desc.text = string.Format (TeldeRia.Common.Data.GameGlobal.GetLang ( "剩余时间:{0:D2}"), ts.Seconds);
				}
				for (int i = 0; i < toggleGroup.Length; i++) {
						// Listeners are removed before isOn is cleared, so resetting a toggle does
						// not fire the previous question's handler.
						toggleGroup [i].onValueChanged.RemoveAllListeners ();
						toggleGroup [i].enabled = true;
						toggleGroup [i].isOn = false;

				}
				for (int i = 0; i < toggleGroup.Length; i++) {
						// Copy of i, so each closure keeps its own index instead of the loop's
						// final value.
						int index = i;
						toggleGroup[i].onValueChanged.AddListener ((ison) => {
								if (ison) {
							GlobalMethod.PlayUISound("ui_6","ui");
										// Disabling every toggle before the request keeps a second
										// pick from sending another answer.
										for (int j = 0; j < toggleGroup.Length; j++) {
												toggleGroup [j].enabled = false;
										}

										myAnswer = index + 1;
										GameNetworkManager.Request_SetWorldAnswer (myAnswer);
										CloseWorldAnswerUI ();
								}
						});
				}
	 


				if (tw != null) {
						tw.Pause ();
						tw.Kill ();
				}
	 
	 
				// Whole seconds until the start time, truncated: 90.7 s left gives 90.
				long seconds = (GlobalMethod.worldAnswerStartTime.Ticks - TimeManager.GetCorrectDateTime ().Ticks) / TimeSpan.TicksPerSecond;
				float cd = seconds;
				float last_time = seconds;
				// If the start time has already passed, no tween starts and the view stays open
				// until the player answers or presses close.
				if (seconds > 0) {
						// With 90 s left and allTime 120, the slider starts at 0.75. The tween
						// runs cd from 90 to 0 over 90 s. Its value is never read; the tween only
						// paces OnUpdate and OnComplete.
						sld_answer.value = seconds / (float)data.allTime;
						tw = DOTween.To (
						() => cd,
						(x) => cd = x,
						0,
						cd
						);
						tw.OnUpdate (delegate() {
								// The display uses last_time, lowered by frame time, and rounds up
								// by adding 1. At 90.0 it shows 91 as 1 minute 31 seconds; below
								// 60 it shows only seconds, and from 3600 up the text is left
								// unchanged.
								if (last_time < 0f) {
					txt_answer_desc.text = TeldeRia.Common.Data.GameGlobal.GetLang("剩余时间：00秒");
										sld_answer.value = 0;
								} else {
										if ((int)last_time + 1 < 60) {
						txt_answer_desc.text = string.Format (TeldeRia.Common.Data.GameGlobal.GetLang("剩余时间：{0:D2}秒"), ((int)last_time + 1) % 60);
										} else if ((int)last_time + 1 < 3600 && (int)last_time + 1 >= 60) {
						txt_answer_desc.text = string.Format (TeldeRia.Common.Data.GameGlobal.GetLang("剩余时间：{0:D2}分{1:D2}秒"), ((int)last_time + 1) / 60, ((int)last_time + 1) % 60);
										}
						sld_answer.value = (last_time + 1 )/ data.allTime;
				}
										
			last_time -= Time.deltaTime;

						});

				  

						// When the tween finishes, the bar and text are zeroed and the view closes
						// itself.
						tw.OnComplete (delegate() {
			sld_answer.value = 0;
			txt_answer_desc.text = TeldeRia.Common.Data.GameGlobal.GetLang("剩余时间：00秒");
								CloseWorldAnswerUI ();

						});
				}



		}

		/// <summary>
		/// 关闭世界答题界面
		/// </summary>
		void CloseWorldAnswerUI() {
						if (tw != null) {
								tw.Pause ();
								tw.Kill ();
								// Cleared so the next SetWorldAnswerUI has no finished tween to
								// kill.
								tw = null;
						}
						UISystem.CloseView (UIFramework.UIType.WorldAnswerView, false);
				 
		}

}

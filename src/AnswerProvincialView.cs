/*
 * Shows one provincial exam question at a time from the static provincialData_ snapshot, sliding
 * the panel and character in on enter and out on exit. A toggle pick marks the result images,
 * raises correctCount, plays a sound and sends the answer to the server. Server message 893 then
 * refreshes the counters and, after two seconds, either requests the next question or, at index 19
 * or 39, offers the double reward. The close and reward buttons branch on the round in CurrentNum
 * (1 or 2) and on whether CurIndex+1 has reached 20 or 40. A reward event greys the button and
 * records GetReward.
 */
using UnityEngine;

using Spine.Unity;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using Transform = UnityEngine.Transform;
using TeldeRia.Common;
using System.Collections;

using DG.Tweening;
using System;

/// <summary>
/// 省试视图
/// </summary>
public class AnswerProvincialView : UIFramework.BaseView
{
    public Text titleText;
    /// <summary>
    /// 剩余时间
    /// </summary>
    public Text remainTimeText;
    /// <summary>
    /// 玩法描述
    /// </summary>
    public Text answerDescText;
    /// <summary>
    /// 累计正确数
    /// </summary>
    public Text countAnswerOKText;
    /// <summary>
    /// 本周已答数
    /// </summary>
    public Text completedCountAnswerText;
    /// <summary>
    /// 问题内容
    /// </summary>
    public Text answerContentText;
    // text3 - 剩余双倍次数
    public Text txt_wheel;
    // text4 - 答对越多翻倍越多
    public Text txt_wheelTip;
    // 翻倍奖励按钮
    public Button btn_reward;
    /// <summary>
    /// 回答问题组
    /// </summary>
    public Toggle[] toggleGroup;
    /// <summary>
    /// 文字组 - 问题选项
    /// </summary>
    public Text[] textGroup;
    /// <summary>
    /// 结果图片组
    /// </summary>
    public Image[] imgResult;

    /// <summary>
    /// Sprite names loaded from the "common" atlas in updateProvincialAnswerData: the image of the
    /// correct option gets the first, every other option the second.
    /// </summary>
    private string strRightImage_ = "right";
    private string strWrongImage_ = "wrong";

    /// <summary>
    /// AnswerProvincialEndDialog shows its box only while this is true, and the box's callback sets
    /// it back to false, so one setting yields at most one box.
    /// </summary>
    public static bool answerEndNotify = false;
    /// <summary>
    /// Shared exam state read by OnEnter, the refresh and both button callbacks (CurIndex,
    /// CurrentNum, GetReward, QuestionList, LeftTime, TotalRightCount); when it is null OnEnter
    /// skips the refresh and the buttons do nothing beyond the sound.
    /// </summary>
    public static ExamProvincialData provincialData_;
    /// <summary>
    /// Question ID taken from QuestionList[CurIndex]; it is sent back with the chosen option in
    /// OnTgValueChanged.
    /// </summary>
    private int provincialDataID_;
    // 省试题数据存储表属性集合
    private ExaminationsNode provincialExamNode_;
    private int currentProvincialIndex_;
    /// <summary>
    /// Absolute deadline, the corrected clock plus LeftTime seconds; the countdown coroutine runs
    /// until the corrected clock passes it.
    /// </summary>
    private DateTime dateTimeRight_;
    // 统计正确的题目数量
    static int correctCount = 0;
    // 灰幕
    private GameObject bg;
    // 动画效果进程
    private Coroutine provincial_cor;
    /// <summary>
    /// Handle of the delayed next-question coroutine started by OnProvincialAnswer.
    /// </summary>
    private Coroutine curr_change_cor;

    /// <summary>
    /// Panel and LeftRole are tweened between fixed local x positions: Panel between 912 and 0,
    /// LeftRole between -762 and -330 at y -228.
    /// </summary>
    private Transform Panel;
    private Transform LeftRole;
    private SkeletonGraphic skeGraphic;
    /// <summary>
    /// Child lookups use fixed paths, so renaming Panel, LeftRole, Panel/bg or Panel/bg/btn_close
    /// in the prefab makes these lines throw; the start positions match the ones SetViewEnterAnimi
    /// tweens from.
    /// </summary>
    void Awake()
    {
        Panel = transform.Find("Panel");
        LeftRole = transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<SkeletonGraphic>();

        transform.Find("Panel/bg/btn_close").GetComponent<Button>().onClick.AddListener(Btn_CloseBtnCallBack);

        bg = transform.Find("Panel/bg").gameObject;
       
        Panel.localPosition = new Vector3(912f, 0, 0);
        LeftRole.localPosition = new Vector3(-762f, -228f, 0);
    }

    /// <summary>
    /// Registers three sources: server message 893 (the answer reply), the
    /// "ProvincialAnswerData"/"Answer" event, which reruns the full refresh, and the reward event.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        MonoEventManager.AddServerMsgListener(base.gameObject, 893, OnProvincialAnswer);
        MonoEventManager.Subscribe(base.gameObject, "ProvincialAnswerData", "Answer", updateProvincialAnswerData);
        MonoEventManager.Subscribe(base.gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.Eve_AnswerProvincialGetReward, AnswerProvincialGetReward);
        // 点击翻倍奖励按钮
        btn_reward.onClick.AddListener(Btn_RewardCallBack);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="e"></param>
    /// <param name="t"></param>
    private void AnswerProvincialGetReward(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] t)
    {
        // Only a payload of 1 changes anything: the count shows 0, GetReward becomes 1 and the
        // button greys, so a later reward click goes to the "used up" branch of
        // Judage20And40Condition.
        int i = (int)t[0];
        if (1 == i)
        {
            txt_wheel.text = string.Format("{0}:{1}", GameGlobal.GetLang("剩余双倍次数"), i == 1 ? 0 : 1);
            provincialData_.GetReward = i;
            GraphicMaterialUtilities.SetChildGray(btn_reward.transform, true);
        }
    }

    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    void Btn_CloseBtnCallBack()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");

        if (provincialData_ != null)
        {
            // With CurrentNum 0 only a test hint appears; neither round branch below matches, so
            // the view stays open.
            if (provincialData_.CurrentNum == 0)
            {
                HintMsgView.Hint("---------服务器数据ExamProvincialData 结构中 CurrentNum == 0----这条显示仅在测试期间显示");
            }

            // Round 1 covers CurIndex 0–19. Before its last question the view simply pops; on the
            // last one (CurIndex 19, so 19 + 1 == 20) CloseBtnNeedDialog may offer the double
            // reward.
            if (provincialData_.CurrentNum == 1)
            {
                if (provincialData_.CurIndex + 1 < 20)
                {
                    UISystem.Pop(UIFramework.UIType.AnswerProvincialView);
                    return;
                }
                else if (provincialData_.CurIndex + 1 == 20)
                {
                    CloseBtnNeedDialog();
                }
            }

            if (provincialData_.CurrentNum == 2)
            {
                // Round 2 covers CurIndex 20–39; for example CurIndex 25 gives 26 < 40 and the
                // view pops, while CurIndex 39 gives 40 and goes to the reward dialog.
                if (provincialData_.CurIndex + 1 < 40)
                {
                    UISystem.Pop(UIFramework.UIType.AnswerProvincialView);
                    return;
                }
                else if (provincialData_.CurIndex + 1 == 40)
                {
                    CloseBtnNeedDialog();
                }
            }
        }
    }

    /// <summary>
    /// 20和40条件判断
    /// </summary>
    private void CloseBtnNeedDialog()
    {
        if (provincialData_ != null)
        {
            if (provincialData_.GetReward == 0)
            {
                // The view is popped before the box opens, so the box outlives the view; its
                // callback uses only static members and GameNetworkManager.
                UISystem.Pop(UIFramework.UIType.AnswerProvincialView);
                string[] str2arry = new string[] { GameGlobal.GetLang("离开"), GameGlobal.GetLang("领取双倍奖励") };
                HintMsgView.ShowMessageBox("提示", GameGlobal.GetLang("当前可获得双倍奖励，是否领取？"), str2arry, (int i) =>
                {
                    // The switch expects 1 for the first button (leave) and 2 for the second
                    // (claim); only 2 sends the reward request.
                    switch (i)
                    {
                        case 1:
                            // 退出
                            break;
                        case 2:
                            GameNetworkManager.StartExam_Provincial_GetReward();
                            break;
                    }
                    // Runs after either choice, so the end-of-exam notice follows the reward box.
                    AnswerProvincialEndDialog();
                });
            }
            else
            {
                UISystem.Pop(UIFramework.UIType.AnswerProvincialView);
            }
        }
    }

    /// <summary>
    /// 省试结束时提醒玩家进行答题
    /// </summary>
    static void AnswerProvincialEndDialog()
    {
        // Static so it can run from the message-box callback after this view has already been
        // popped.
        if (answerEndNotify)
        {
            string[] str2arryy = new string[] { GameGlobal.GetIDLang("00003") };
            HintMsgView.ShowMessageBox(GameGlobal.GetIDLang("00001"), GameGlobal.GetIDLang("100005"), str2arryy, (int i) =>
            {
                answerEndNotify = false;
            });
        }
    }

    /// <summary>
    /// 20和40条件判断
    /// </summary>
    private void Judage20And40Condition()
    {
        if (provincialData_ != null)
        {
            // GetReward 0 means the weekly double reward is still unused, so the request is sent;
            // any other value only shows the "used up" hint.
            if (provincialData_.GetReward == 0)
            {
                GameNetworkManager.StartExam_Provincial_GetReward();
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("你本周翻倍奖励次数已用完"));
            }
        }
    }

    /// <summary>
    /// 条件判断
    /// </summary>
    private void JudageLessthen20And40Condition()
    {
        // No null check here; both callers in Btn_RewardCallBack have already checked
        // provincialData_.
        if (provincialData_.GetReward == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("答完全部题目，才能领取翻倍奖励"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("你本周翻倍奖励次数已用完"));
        }
    }


    /// <summary>
    /// 翻倍奖励按钮回调
    /// </summary>
    void Btn_RewardCallBack()
    {
        if (provincialData_ != null)
        {
            // Same round split as the close button. Before the last question the player is told
            // either to finish all questions (GetReward 0) or that the reward is used up. On the
            // last question the reward is requested if unused.
            if (provincialData_.CurrentNum == 1)
            {
                if (provincialData_.CurIndex + 1 < 20)
                {
                    JudageLessthen20And40Condition();
                }
                else if (provincialData_.CurIndex + 1 == 20)
                {
                    Judage20And40Condition();
                }
            }

            if (provincialData_.CurrentNum == 2)
            {
                if (provincialData_.CurIndex + 1 < 40)
                {
                    JudageLessthen20And40Condition();
                }
                else if (provincialData_.CurIndex + 1 == 40)
                {
                    Judage20And40Condition();
                }
            }
        }
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);

        // The entry tween runs even when there is no data to show.
        SetViewEnterAnimi();

        if (provincialData_ != null)
        {
            // Past the first question the grey backdrop shows at once and any pending waitTime
            // reveal is stopped; at index 0 bg keeps its current state.
            if (provincialData_.CurIndex <= 0)
            {
            }
            else
            {
                StopCoroutine("waitTime");
                bg.SetActive(true);
            }
            updateProvincialAnswerData();
        }
    }
    private void SetViewEnterAnimi()
    {
        // Start positions are set explicitly each time, so every entry tween runs the full 0.4 s
        // OutQuart path from the same point.
        SpineExt.Play(skeGraphic, true, 1f);

        Panel.localPosition = new Vector3(912, 0, 0);
        Panel.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutQuart);
        LeftRole.localPosition = new Vector3(-762f, -228f, 0);
        LeftRole.DOLocalMoveX(-330f, 0.4f).SetEase(Ease.OutQuart);
    }

    /// <summary>
    /// Reverse of the entry tween, 0.3 s with DOTween's default ease.
    /// </summary>
    private void SetViewPopAnimi()
    {
        Panel.localPosition = Vector3.zero;
        Panel.DOLocalMoveX(912, 0.3f);
        LeftRole.localPosition = new Vector3(-330f, -228f, 0);
        LeftRole.DOLocalMoveX(-762f, 0.3f);
    }


    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);

        SetViewPopAnimi();
    }

    /// <summary>
    /// Shows the backdrop after two seconds; OnEnter stops it by name, so it must be started by
    /// name for that stop to apply.
    /// </summary>
    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(2f);
        bg.SetActive(true);
    }

    /// <summary>
    /// 更新省试答题的数据
    /// </summary>
    void updateProvincialAnswerData()
    {
        // Rebuilds the whole screen from provincialData_ without a null check, so callers must
        // ensure the data is set.
        this.titleText.text = GameGlobal.GetLang("天庭初试");
        this.answerDescText.text = GameGlobal.GetLang(TeldeRia.Common.Manager.DataTableManager.Get<ConfigSystemParams>().Dict["diduchushixianshi"].Value);
        // correctCount is reset from the server total on every refresh, replacing any local
        // increments made in OnTgValueChanged.
        correctCount = provincialData_.TotalRightCount;
        this.countAnswerOKText.text = string.Format(GameGlobal.GetLang("累计答对:{0}题目"),correctCount);
        // Shows questions answered so far as CurIndex out of the list size, e.g. CurIndex 5 of 40
        // gives 5/40.
        this.completedCountAnswerText.text = string.Format(GameGlobal.GetLang("本周已答:{0}/{1}题目"), provincialData_.CurIndex, provincialData_.QuestionList.Count);
        // ts works out to LeftTime and is shown as its Hours, Minutes and Seconds components, e.g.
        // LeftTime 3725 s shows 01:02:05.
        dateTimeRight_ = GameGlobal.GetCorrectDateTime().AddSeconds(provincialData_.LeftTime);
        TimeSpan ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
        remainTimeText.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}:{2:D2}"), ts.Hours, ts.Minutes, ts.Seconds);

        // CurIndex must be a valid index into QuestionList, or this line throws.
        this.provincialDataID_ = provincialData_.QuestionList[provincialData_.CurIndex];
        this.provincialExamNode_ = ConfigExaminations.GetProvincialXmlNodeByID(this.provincialDataID_);
        // 由于更改题型更改题目序号的问题，这里需要处理一下题号传入的参数
        int i = provincialData_.CurIndex < 20 ? provincialData_.CurIndex : provincialData_.CurIndex - 20;
        // The shown number counts within the round: CurIndex 23 gives i 3 and "4."; i + 1 is also
        // passed as {0} to the localized question text, which is used as a format string.
        string answer = string.Format("{0}.{1}", i + 1, string.Format(TeldeRia.Common.Data.GameGlobal.GetLang(provincialExamNode_.Question), i + 1));
        answerContentText.text = TeldeRia.Common.Data.GameGlobal.GetLang(answer);
        textGroup[0].text = TeldeRia.Common.Data.GameGlobal.GetLang(this.provincialExamNode_.AnswerA);
        textGroup[1].text = TeldeRia.Common.Data.GameGlobal.GetLang(this.provincialExamNode_.AnswerB);
        textGroup[2].text = TeldeRia.Common.Data.GameGlobal.GetLang(this.provincialExamNode_.AnswerC);
        textGroup[3].text = TeldeRia.Common.Data.GameGlobal.GetLang(this.provincialExamNode_.AnswerD);

        txt_wheelTip.text = TeldeRia.Common.Data.GameGlobal.GetLang("答对越多，翻倍越多");
        
        // 初试
        if (provincialData_.CurrentNum == 1 && provincialData_.CurIndex >= 0 && provincialData_.CurIndex < 20)
        {
            // During a round in progress (round 1 at 0–19, round 2 at 20–39) the reward button
            // stays grey. SpecialProvincialExam ungreys it after the last answer. The count shows
            // 0 when GetReward is 1 and 1 otherwise.
            GraphicMaterialUtilities.SetChildGray(btn_reward.transform, true);
            txt_wheel.text = string.Format("{0}:{1}", GameGlobal.GetLang("剩余双倍次数"), provincialData_.GetReward == 1 ? 0 : 1);
        }

        // 复试
        if (provincialData_.CurrentNum == 2 && provincialData_.CurIndex >= 20 && provincialData_.CurIndex < 40)
        {
            GraphicMaterialUtilities.SetChildGray(btn_reward.transform, true);
            txt_wheel.text = string.Format("{0}:{1}", GameGlobal.GetLang("剩余双倍次数"), provincialData_.GetReward == 1 ? 0 : 1);
        }

        // RightAnswer is 1-based (1 = first option); values below 1 are forced to 1 so that
        // RightAnswer - 1 used below and in OnTgValueChanged is at least 0.
        if (this.provincialExamNode_.RightAnswer < 1)
        {
            this.provincialExamNode_.RightAnswer = 1;
        }

        // Listeners are removed before isOn is reset, so clearing the previous pick does not fire
        // OnTgValueChanged and send another answer; imgResult must have at least as many entries
        // as toggleGroup.
        for (int i2 = 0; i2 < toggleGroup.Length; i2++)
        {
            toggleGroup[i2].onValueChanged.RemoveAllListeners();
            toggleGroup[i2].enabled = true;
            toggleGroup[i2].isOn = false;

            imgResult[i2].gameObject.SetActive(false);
            // Every result image gets its final sprite now but stays hidden until a pick reveals
            // it.
            imgResult[i2].LoadSprite("common", this.provincialExamNode_.RightAnswer - 1 == i2 ? strRightImage_ : strWrongImage_);
        }

        for (int i3 = 0; i3 < toggleGroup.Length; i3++)
        {
            // Copies the loop variable so each lambda captures its own index instead of the shared
            // loop counter.
            var index = i3;
            toggleGroup[index].onValueChanged.AddListener((bool ison) =>
            {
                OnTgValueChanged(ison, index);
            });
        }
        // Coroutines cannot start on an inactive object, so the countdown restarts only while
        // active; the old one is stopped first so only one updates the label.
        if (gameObject.activeInHierarchy)
        {
            if (provincial_cor != null)
            {
                StopCoroutine(provincial_cor);
            }
            provincial_cor = StartCoroutine(ProvincialCoroutineUpdate());
        }
    }

    // 题组相应
    void OnTgValueChanged(bool ison, int index)
    {
        // Deselection events (ison false) are ignored; disabling every toggle allows one answer
        // per question until the next refresh re-enables them.
        if (ison)
        {
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                toggleGroup[i].enabled = false;
            }

            imgResult[index].gameObject.SetActive(true);
            // RightAnswer - 1 maps the 1-based answer to the toggle index: RightAnswer 3 matches
            // toggle 2.
            if (this.provincialExamNode_.RightAnswer - 1 == index)
            {
                GlobalMethod.PlayUISound("correct", "ui");

                // The local increment lets OnProvincialAnswer show the new total before the next
                // refresh overwrites it with TotalRightCount.
                correctCount++;
                ResultIsRight(true);
                imgResult[index].gameObject.SetActive(true);
            }
            else
            {
                GlobalMethod.PlayUISound("error", "ui");

                ResultIsRight(false);
                imgResult[index].gameObject.SetActive(true);
                // On a wrong pick both the picked option's "wrong" image and the correct option's
                // "right" image are shown.
                imgResult[provincialExamNode_.RightAnswer - 1].gameObject.SetActive(true);
            }

            // Sends the question ID and the 1-based option, e.g. toggle 2 is sent as 3.
            GameNetworkManager.OnExamProvincialAnswer(provincialDataID_, index + 1);
        }
    }

    IEnumerator ProvincialCoroutineUpdate()
    {
        // The first label update comes after half a second; the loop ends once the corrected clock
        // reaches the deadline, leaving the last text shown.
        var waitSec05 = new WaitForSeconds(0.5f);
        while (dateTimeRight_ > GameGlobal.GetCorrectDateTime())
        {
            yield return waitSec05;
            TimeSpan ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
            remainTimeText.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}:{2:D2}"), ts.Hours, ts.Minutes, ts.Seconds);
        }
    }

    /// <summary>
    /// 结果是否正确
    /// </summary>
    /// <param name="result"></param>
    private void ResultIsRight(bool result)
    {
        if (result)
        {
            HintMsgView.Hint(GameGlobal.GetLang("恭喜您，答案正确"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("很遗憾，您答错了"));
        }
    }

    #region 网络

    /// <summary>
    /// 收到网络下发的省试信息，刷新UI
    /// </summary>
    /// <param name="e"></param>
    private void OnProvincialAnswer(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        // A first field of -1 changes nothing; any other value updates the counters and schedules
        // the next step.
        int result = Convert.ToInt32(e.fields[0]);
        if (result != -1)
        {
            this.countAnswerOKText.text = string.Format(GameGlobal.GetLang("累计答对:{0}题目"), correctCount);
            // Shows CurIndex + 1, one more than the refresh shows, to count the question just
            // answered.
            this.completedCountAnswerText.text = string.Format(GameGlobal.GetLang("本周已答:{0}/{1}题目"), provincialData_.CurIndex + 1, provincialData_.QuestionList.Count);
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("ChangeProvincialExamByDelay");
                curr_change_cor = StartCoroutine(ChangeProvincialExamByDelay());
            }
        }
    }

    // 延时更换题目
    IEnumerator ChangeProvincialExamByDelay()
    {
        // Keeps the result marks on screen for two seconds before the next question or the end
        // state.
        yield return new WaitForSeconds(2f);

        if (provincialData_ != null)
        {
            // 题目做到19：最后一道题     做到39的时候也是最后一道题
            if (provincialData_.CurIndex == 19 || provincialData_.CurIndex == 39)
            {
                // Index 19 ends round 1 and 39 ends round 2, so no next question is requested
                // there; otherwise StartExamProvincial asks for the next one.
                SpecialProvincialExam();
            }
            else
            {
                GameNetworkManager.StartExamProvincial();
            }
        }
    }

    /// <summary>
    /// 最后一题作答完
    /// </summary>
    void SpecialProvincialExam()
    {
        // Clears the global exam state: type 0 and a left time equal to the current corrected
        // time.
        GameGlobal.Data.ExamType = 0;
        GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();

        // 是否做过翻倍按钮
        if (provincialData_.GetReward == 0)
        {
            // Ungreys the reward button only while GetReward is 0 and swaps the description to the
            // claim prompt; a click then reaches Judage20And40Condition because CurIndex + 1 is 20
            // or 40.
            GraphicMaterialUtilities.SetChildGray(btn_reward.transform, false);
            answerDescText.text = GameGlobal.GetLang("你已完成一轮答题，可点击“奖励翻倍”按钮领取双倍奖励");
        }
        else
        {
            GraphicMaterialUtilities.SetChildGray(btn_reward.transform, true);
        }
    }
    #endregion

}

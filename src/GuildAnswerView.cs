/*
 * Shows one guild quiz question with four answer toggles and a countdown, and sends the answer the
 * player picks. OnEnter plays a slide-in animation. If the context carries data, SetGuildAnswerUI
 * fills the texts from the question config and resets the toggles. It also starts a slider tween
 * over data.allTime seconds, plus a coroutine that redraws the remaining time from the static
 * deadline dateTimeRight_. The view ends when an answer is picked or the tween completes, and the
 * tween is killed before a manual close.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using UIFramework;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuildAnswerView : BaseView
{

    private Text txt_tilte;
    private Text txt_reminder;
    private Text txt_content;
    private Button btn_close;
    private ToggleGroup tgl_group;
    private Toggle[] toggleGroup = new Toggle[4];
    private Transform trans_group;
    private Slider sld_answer;
    private Text txt_answer_desc;
    private ExaminationsNode teamExamNode_;
    private int myAnswer;
    /// <summary>
    /// Answer deadline shared by all instances. The countdown text is measured against it while the
    /// slider runs on data.allTime, so the two clocks are independent.
    /// </summary>
    public static DateTime dateTimeRight_;
    /// <summary>
    /// Slider countdown tween. It is set to null after each kill so a later close or refresh does
    /// not touch a dead tween.
    /// </summary>
    private Tween tw;
    private GuildAnswerData data;
    private Transform Panel;
    private Transform LeftRole;
    private Spine.Unity.SkeletonGraphic skeGraphic;

    private void Awake()
    {
        Panel = transform.Find("Panel");
        LeftRole = transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<Spine.Unity.SkeletonGraphic>();
        txt_tilte = transform.Find("Panel/BG/TopPanel/Text").GetComponent<Text>();
        txt_content = transform.Find("Panel/BG/middlePanel/txt_content").GetComponent<Text>();
        txt_reminder = transform.Find("Panel/BG/middleReminder/txt_content").GetComponent<Text>();
        btn_close = transform.Find("Panel/BG/TopPanel/Btn_Close").GetComponent<Button>();
        tgl_group = transform.Find("Panel/BG/answerGroup").GetComponent<ToggleGroup>();
        trans_group = transform.Find("Panel/BG/answerGroup");
        sld_answer = transform.Find("Panel/BG/answerCDObj/slide_cd").GetComponent<Slider>();
        txt_answer_desc = transform.Find("Panel/BG/answerCDObj/slide_cd/answerCDDesc").GetComponent<Text>();
        for (int i = 0; i < 4; i++)
            toggleGroup[i] = trans_group.transform.Find(string.Format("toggle_{0}", i)).GetComponent<Toggle>();

        // These are the same start positions SetViewEnterAnimi uses: the panel 912 to the right
        // and the role at -762 on the left.
        Panel.localPosition = new Vector3(912, 0, 0);
        LeftRole.localPosition = new Vector3(-762, -228, 0);
    }

    public override void StartEx()
    {
        base.StartEx();
        txt_tilte.text = GameGlobal.GetLang("公会答题");
        // Killing the tween first keeps its OnComplete from also running after this manual close;
        // that callback clears the chat box data and closes the view again.
        btn_close.onClick.AddListener(() =>
        {
            if (tw != null)
            {
                tw.Pause();
                tw.Kill();
                tw = null;
            }
            UISystem.CloseView(UIType.GuildAnswerView);
        });
        EventTriggerListener.Get(btn_close.gameObject).onDown = (go) =>
        {
            GlobalMethod.PlayUISound("ui_8");
        };
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetViewEnterAnimi();
        // The context is expected to be a GuildAnswerContent. With null Answerdata only the
        // animation plays and the texts stay as they were.
        data = (context as GuildAnswerContent).Answerdata;
        if (data != null)
            SetGuildAnswerUI();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        SetViewPopAnimi();
    }

    private void SetViewEnterAnimi()
    {
        skeGraphic.Play(true);
        Panel.localPosition = new Vector3(912, 0, 0);
        // The panel slides from x 912 to 0 and the role from -762 to -330 over 0.4 s.
        // SetViewPopAnimi reverses both in 0.3 s.
        Panel.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutQuart);
        LeftRole.localPosition = new Vector3(-762, -228, 0);
        LeftRole.DOLocalMoveX(-330, 0.4f).SetEase(Ease.OutQuart);
    }
    private void SetViewPopAnimi()
    {
        Panel.localPosition = Vector3.zero;
        Panel.DOLocalMoveX(912, 0.3f);
        LeftRole.localPosition = new Vector3(-330, -228, 0);
        LeftRole.DOLocalMoveX(-762, 0.3f);
    }

    private void SetGuildAnswerUI()
    {
        // With an unknown question id the view stays open without its texts, toggles or timer
        // being set.
        teamExamNode_ = ConfigExaminations.GetGuildAnswerXmlNodeByID(data.questionID);
        if (teamExamNode_ == null) return;
        // The | placeholder in the question text is replaced with the localized word for "you".
        txt_content.text = GameGlobal.GetLang(teamExamNode_.Question).Replace("|", GameGlobal.GetLang("您"));
        txt_reminder.text = GameGlobal.GetLang(teamExamNode_.wenxintishi);
        toggleGroup[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerA);
        toggleGroup[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerB);
        toggleGroup[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerC);
        toggleGroup[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerD);

        // Only the Minutes and Seconds parts are used. 90 s left gives 01:30, while 45 s falls to
        // the seconds-only format showing 45.
        var ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
        if (ts.Minutes > 0)
            txt_answer_desc.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}"), ts.Minutes, ts.Seconds);
        else
            txt_answer_desc.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}"), ts.Seconds);

        // Listeners are removed before isOn is reset, so switching every toggle off cannot fire a
        // handler left from a previous question.
        for (int i = 0; i < toggleGroup.Length; i++)
        {
            toggleGroup[i].onValueChanged.RemoveAllListeners();
            toggleGroup[i].enabled = true;
            toggleGroup[i].isOn = false;
        }

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            int index = i;
            // index is copied per iteration so each closure keeps its own option; toggle 2 sends
            // answer 3. All toggles are disabled first so a second answer cannot be sent before
            // the view pops.
            toggleGroup[i].onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    GlobalMethod.PlayUISound("ui_6");
                    for (int j = 0; j < toggleGroup.Length; j++)
                        toggleGroup[j].enabled = false;
                    myAnswer = index + 1;
                    GameNetworkManager.Request_SetGuildAnswer(myAnswer);
                    UISystem.Pop(UIType.GuildAnswerView);
                }
            });
        }
        if (tw != null) { tw.Pause(); tw.Kill(); tw = null; }
        sld_answer.value = 1;
        // The slider drains from 1 to 0 linearly over data.allTime seconds. On completion the
        // pending chat box quiz data is cleared and the view closed.
        tw = sld_answer.DOValue(0, data.allTime).SetEase(Ease.Linear);
        tw.OnComplete(() =>
        {
            MainUI_ChatBox.guildAnswerData = null;
            UISystem.CloseView(UIType.GuildAnswerView);
            tw.Pause();
            tw.Kill();
            tw = null;
        });
        // Unity cannot start a coroutine on an inactive object, so the text countdown is skipped
        // in that case.
        if (!gameObject.activeInHierarchy)
            return;
        StopCoroutine("teamCoroutineUpdate");
        StartCoroutine(teamCoroutineUpdate());
    }
    IEnumerator teamCoroutineUpdate()
    {
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);
        // Refreshes the remaining-time text every 0.5 s until the deadline passes, using the same
        // two formats as SetGuildAnswerUI.
        while (dateTimeRight_ > GameGlobal.GetCorrectDateTime())
        {
            yield return waitSec05;
            var ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
            if (ts.Minutes > 0)
                txt_answer_desc.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}:{1:D2}"), ts.Minutes, ts.Seconds);
            else
                txt_answer_desc.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}"), ts.Seconds);
        }
    }

}

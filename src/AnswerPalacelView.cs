/*
 * Runs a timed multiple-choice exam screen. The static palacelData_ supplies the question list,
 * current index, time left, score and ranking, and updatePalacelAnswerData draws the current
 * question, its four options, the countdown and the rank rows from it. Picking an option locks
 * every toggle, stores the 1-based choice and sends it to the server. The server's reply, message
 * 898, reaches OnPalacelAnswer, which reveals the right and wrong marks, rebuilds the ranking and
 * two seconds later asks the server to continue. Awake must run first, because it caches the
 * transforms and registers both listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using Spine.Unity;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TeldeRia.Common;

public class AnswerPalacelView : BaseView
{
    /// <summary>
    /// Template row, cloned once per ranked player; the clones go under rankItem_parent and are
    /// tracked in all_obj.
    /// </summary>
    public GameObject rankItem;
    public GameObject rankItem_parent;
    public Text answerTitleText;
    public Text rightTitleText1;
    public Text rightTitleText2;
    public Text answerContentText;
    public Text answerRemainder;
    public Text answerRemainTimeText;
    public Slider slide_cd;

    /// <summary>
    /// The four option toggles; index i matches answers A to D and the 1-based choice i + 1 that is
    /// sent to the server.
    /// </summary>
    public Toggle[] toggleGroup;

    /// <summary>
    /// Result marks, aligned with toggleGroup by index; each one gets the right or wrong sprite
    /// when a question loads, but is shown only after the answer arrives.
    /// </summary>
    public Image[] imgGroup;

    public static bool first_answer;

    /// <summary>
    /// 1-based index of the option picked for the current question, or -1 when none is picked;
    /// showAnswer resets it to -1.
    /// </summary>
    private int currentChooseIndex_ = -1;
    private string strRightImage_ = "right";
    private string strWrongImage_ = "wrong";

    private Button btnClose_;

    private int palacelDataID_;
    private ExaminationsNode palacelExamNode_;
    private int answerPrepareTime_;
    /// <summary>
    /// Local deadline for the current question; PalacelCoroutineUpdate pushes it two seconds later
    /// before counting down to it.
    /// </summary>
    private DateTime dateTimeRight_;

    public static bool isOpen;

    /// <summary>
    /// Shared exam state; it must be set before OnEnter or the "Answer" event, since
    /// updatePalacelAnswerData reads it without a null check.
    /// </summary>
    public static ExamNationalData palacelData_;

    private int myAnswer;

    bool bCheckClick = true;
    private int cmdID;
    /// <summary>
    /// Countdown tween on slide_cd; it is killed before a new one starts, so two tweens never drive
    /// the slider at once.
    /// </summary>
    Tweener tw;

    /// <summary>
    /// Score shown in the header; it starts from the server's Score, and showAnswer adds one
    /// locally for each correct choice.
    /// </summary>
    int curr_score = -1;

    private GameObject bg;

    /// <summary>
    /// Rank rows created by this view; they are destroyed before each rebuild so rows never pile
    /// up.
    /// </summary>
    List<GameObject> all_obj = new List<GameObject>();

    Transform Panel;
    Transform LeftRole;
    SkeletonGraphic skeGraphic;
    /// <summary>
    /// Finds children by path, so Panel, LeftRole and Panel/bg/btn_close must exist. Both listeners
    /// are tied to gameObject, and the start positions match those used by SetViewEnterAnimi.
    /// </summary>
    private void Awake()
    {
        Panel = transform.Find("Panel");
        LeftRole = transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<SkeletonGraphic>();

        bg = transform.Find("Panel/bg").gameObject;
        btnClose_ = transform.Find("Panel/bg/btn_close").GetComponent<Button>();

        MonoEventManager.AddServerMsgListener(gameObject, 898, OnPalacelAnswer);
        MonoEventManager.Subscribe(gameObject, "PalacelAnswerData", "Answer", updatePalacelAnswerData);
        Panel.localPosition = new Vector3(922, 0, 0);
        LeftRole.localPosition = new Vector3(-767, -213, 0);
    }

    public override void StartEx()
    {
        base.StartEx();
        // Closing pops this view; the sound plays on press (onDown) rather than on click.
        btnClose_.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.AnswerPalacelView);
        });
        EventTriggerListener.Get(btnClose_.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    override public void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetViewEnterAnimi();

        if (AnswerPalacelView.palacelData_ != null)
        {
            // At index 0 or below nothing extra happens; past the first question the background is
            // shown at once and the waitTime coroutine, which would show it after 2 s, is stopped
            // by name.
            if (AnswerPalacelView.palacelData_.CurIndex <= 0)
            {
            }
            else
            {
                bg.SetActive(true);
                StopCoroutine("waitTime");
            }

            updatePalacelAnswerData();
        }
        isOpen = true;
    }

    /// <summary>
    /// Slides Panel from x 922 to 0 and LeftRole from x -767 to -368, both over 0.4 s with OutQuad
    /// easing, while the Spine animation plays.
    /// </summary>
    void SetViewEnterAnimi()
    {
        //播放入场动画
        SpineExt.Play(skeGraphic, true);
        //载入界面右滑动画
        Panel.localPosition = new Vector3(922, 0, 0);
        Panel.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutQuad);

        //载入界面左滑动画
        LeftRole.localPosition = new Vector3(-767, -213, 0);
        LeftRole.DOLocalMoveX(-368, 0.4f).SetEase(Ease.OutQuad);
    }
    /// <summary>
    /// Reverses the entry slide in 0.3 s, snapping both parts to their on-screen positions first so
    /// the tweens start from a known place.
    /// </summary>
    void SetViewPopAnimi()
    {
        Panel.localPosition = Vector3.zero;
        Panel.DOLocalMoveX(922, 0.3f);
        LeftRole.localPosition = new Vector3(-368, -213, 0);
        LeftRole.DOLocalMoveX(-767, 0.3f);
    }
    /// <summary>
    /// Shows the background after a two-second delay.
    /// </summary>
    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(2.0f);
        bg.SetActive(true);
    }

    override public void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Stops the countdown by name, which matches the name-based start in
        // updatePalacelAnswerData.
        StopCoroutine("PalacelCoroutineUpdate");
        isOpen = false;
        SetViewPopAnimi();
    }

    /// <summary>
    /// Redraws the whole screen from palacelData_: the title, counters, question, options,
    /// countdown, slider, toggle wiring and ranking.
    /// </summary>
    private void updatePalacelAnswerData()
    {
        palacelDataID_ = palacelData_.QuestionList[palacelData_.CurIndex];
        // QuestionType 1 reads the provincial question table; any other value reads the national
        // table.
        if (palacelData_.QuestionType == 1)
        {
            palacelExamNode_ = ConfigExaminations.GetProvincialXmlNodeByID(palacelDataID_);
            answerTitleText.GetComponent<Text>().text = GameGlobal.GetLang("天庭复试");
        }
        else
        {
            palacelExamNode_ = ConfigExaminations.GetNationalXmlNodeByID(palacelDataID_);
            answerTitleText.GetComponent<Text>().text = GameGlobal.GetLang("天庭帝试");
        }
        // The answered count is CurIndex, so with CurIndex 3 and 10 questions the header reads
        // 3/10 and the question is numbered 4.
        rightTitleText1.GetComponent<Text>().text = string.Format(GameGlobal.GetLang("今日已答:{0}/{1}题目"), palacelData_.CurIndex, palacelData_.QuestionList.Count);
        curr_score = palacelData_.Score;
        rightTitleText2.GetComponent<Text>().text = string.Format(GameGlobal.GetLang("得分:{0}"), curr_score);
        string content = string.Format("{0}.{1}", palacelData_.CurIndex + 1, string.Format(GameGlobal.GetLang(palacelExamNode_.Question), palacelData_.CurIndex + 1));
        answerContentText.text = GameGlobal.GetLang(content);
        NodeSystemParams syspara = null;
        // If the "diduchushixianshi" key is missing, answerRemainder is left empty.
        DataTableManager.Get<ConfigSystemParams>().Dict.TryGetValue("diduchushixianshi", out syspara);
        string sys = string.Empty;
        if (syspara != null)
        {
            sys = syspara.Value;
        }
        answerRemainder.text = sys;
        toggleGroup[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerA);
        toggleGroup[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerB);
        toggleGroup[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerC);
        toggleGroup[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerD);
        dateTimeRight_ = GameGlobal.GetCorrectDateTime().AddSeconds(palacelData_.LeftTime);
        TimeSpan time = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
        // {0:D2} pads to two digits, so 7 seconds shows as 07; only the seconds part of the span
        // is used.
        answerRemainTimeText.GetComponent<Text>().text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}秒"), time.Seconds);
        // The clamp keeps RightAnswer - 1 a valid index; a value of 0 would otherwise index -1.
        if (palacelExamNode_.RightAnswer < 1)
        {
            palacelExamNode_.RightAnswer = 1;
        }

        // A choice is already recorded, so it is restored. Listeners are removed first so that
        // setting isOn sends nothing, and each toggle is enabled only while isOn is set, then
        // disabled to keep it locked.
        if (currentChooseIndex_ > 0)
        {
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                toggleGroup[i].onValueChanged.RemoveAllListeners();
                toggleGroup[i].enabled = true;
                toggleGroup[i].isOn = (currentChooseIndex_ - 1 == i);
                toggleGroup[i].enabled = false;
                imgGroup[i].gameObject.SetActive(false);
                imgGroup[i].LoadSprite("common", (palacelExamNode_.RightAnswer - 1 == i ? strRightImage_ : strWrongImage_));
            }
        }
        else
        {
            // No choice yet: every toggle is cleared and unlocked, then rewired.
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                toggleGroup[i].onValueChanged.RemoveAllListeners();
                toggleGroup[i].enabled = true;
                toggleGroup[i].isOn = false;
                imgGroup[i].gameObject.SetActive(false);
                imgGroup[i].LoadSprite("common", (palacelExamNode_.RightAnswer - 1 == i ? strRightImage_ : strWrongImage_));
            }
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                // Copy of the loop variable, so each closure captures its own option index.
                int index = i;
                toggleGroup[i].onValueChanged.AddListener(delegate (bool ison)
                {
                    // Only a toggle turning on submits; all toggles are disabled at once, so one
                    // answer is sent per question.
                    if (ison)
                    {
                        GlobalMethod.PlayUISound("ui_6", "ui");
                        for (int a = 0; a < toggleGroup.Length; a++)
                        {
                            toggleGroup[a].enabled = false;
                        }
                        currentChooseIndex_ = index + 1;
                        GameNetworkManager.OnExamPalaceAnswer(palacelDataID_, (index + 1));
                    }
                });
            }
        }

        if (tw != null)
        {
            tw.Pause();
            tw.Kill();
            tw = null;
        }
        slide_cd.value = 1;
        // The slider runs two seconds longer than the time left; for example, a LeftTime of 15
        // drains it from 1 to 0 over 17 s.
        tw = slide_cd.DOValue(0, palacelData_.LeftTime + 2).SetEase(Ease.Linear);//加两秒网络延时

        // Stopping by name before starting keeps a single countdown coroutine running.
        StopCoroutine("PalacelCoroutineUpdate");
        StartCoroutine("PalacelCoroutineUpdate");

        for (int i = 0; i < all_obj.Count; i++)
        {
            Destroy(all_obj[i]);
        }
        all_obj.Clear();
        if (palacelData_.PlayerScoreList != null)
        {
            for (int i = 0; i < palacelData_.PlayerScoreList.Count; i++)
            {
                // Rows follow the list's order, and row i gets rank i + 1.
                GameObject obj = Instantiate(rankItem);
                obj.transform.SetParent(rankItem_parent.transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                AnswerRankItem item = obj.GetComponent<AnswerRankItem>();
                item.SetExamRankItem(i + 1, palacelData_.PlayerScoreList[i].Name, palacelData_.PlayerScoreList[i].Score);
                obj.SetActive(true);
                all_obj.Add(obj);
            }
        }
    }

    /// <summary>
    /// Waits before each refresh, so the first text update comes half a second after start; the
    /// loop ends once the deadline has passed.
    /// </summary>
    IEnumerator PalacelCoroutineUpdate()
    {
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);
        dateTimeRight_ = dateTimeRight_.AddSeconds(2);//加两秒网络延时
        while (dateTimeRight_ > GameGlobal.GetCorrectDateTime())
        {
            yield return waitSec05;

            TimeSpan ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
            answerRemainTimeText.GetComponent<Text>().text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}秒"), ts.Seconds);
        }
    }

    void OnPalacelAnswer(NetworkEventArgs e)
    {
        ExamNationalAnswerData examNationalAnswerData = e.protoObj as ExamNationalAnswerData;
        showAnswer(examNationalAnswerData);
        LogSystem.Info(this.gameObject.name);
        // After two seconds, asks the server to move the exam on.
        StartCoroutine(WaitTime());
    }
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(2f);
        GameNetworkManager.StartExamPalace();
    }

    /// <summary>
    /// Locks the options, marks the result, rebuilds the ranking and clears the choice for the next
    /// question.
    /// </summary>
    void showAnswer(ExamNationalAnswerData answerData)
    {
        for (int i = 0; i < toggleGroup.Length; i++)
        {
            if (toggleGroup[i].enabled)
                toggleGroup[i].enabled = false;
        }
        if (answerData.RightAnswer < 1)
            answerData.RightAnswer = 1;
        // Three cases. A correct choice adds one point and shows only the right mark. No choice
        // (-1) shows the right mark. A wrong choice, for example 2 when the answer is 4, shows the
        // wrong mark on imgGroup[1] and the right mark on imgGroup[3].
        if (currentChooseIndex_ == answerData.RightAnswer)
        {
            curr_score++;
            imgGroup[answerData.RightAnswer - 1].gameObject.SetActive(true);
        }
        else if (currentChooseIndex_ == -1)
        {
            imgGroup[answerData.RightAnswer - 1].gameObject.SetActive(true);
        }
        else
        {
            imgGroup[currentChooseIndex_ - 1].gameObject.SetActive(true);
            imgGroup[answerData.RightAnswer - 1].gameObject.SetActive(true);
        }

        for (int i = 0; i < all_obj.Count; i++)
        {
            Destroy(all_obj[i]);
        }
        all_obj.Clear();
        // Rows are rebuilt from palacelData_, which this handler does not change, so they keep the
        // list's current order.
        if (palacelData_.PlayerScoreList != null)
        {
            LogSystem.Info("a排行榜数据:" + palacelData_.PlayerScoreList.Count);
            for (int i = 0; i < palacelData_.PlayerScoreList.Count; i++)
            {
                GameObject obj = Instantiate(rankItem);
                obj.transform.SetParent(rankItem_parent.transform);
                obj.transform.localScale = Vector3.one;
                AnswerRankItem item = obj.GetComponent<AnswerRankItem>();
                item.SetExamRankItem(i + 1, palacelData_.PlayerScoreList[i].Name, palacelData_.PlayerScoreList[i].Score);
                obj.SetActive(true);
                all_obj.Add(obj);
            }
        }
        // Cleared so the next question starts with no choice.
        currentChooseIndex_ = -1;
    }
    /// <summary>
    /// After two seconds, advances to the next question locally and redraws it, or ends the exam
    /// once CurIndex reaches 20.
    /// </summary>
    IEnumerator ChangePalacelExamByDelay()
    {
        yield return new WaitForSeconds(2.0f);


        if (palacelData_ != null && palacelData_.CurIndex < 20)
        {
            palacelData_.CurIndex++;
            palacelDataID_ = palacelData_.QuestionList[palacelData_.CurIndex];
            if (palacelData_.QuestionType == 1)
            {
                palacelExamNode_ = ConfigExaminations.GetProvincialXmlNodeByID(palacelDataID_);
            }
            else
            {
                palacelExamNode_ = ConfigExaminations.GetNationalXmlNodeByID(palacelDataID_);
            }
            rightTitleText1.GetComponent<Text>().text = string.Format(GameGlobal.GetLang("今日已答:{0}/{1}题目"), palacelData_.CurIndex, palacelData_.QuestionList.Count);
            rightTitleText2.GetComponent<Text>().text = string.Format(GameGlobal.GetIDLang("得分:{0}"), curr_score);
            string content = string.Format("{0}.{1}", palacelData_.CurIndex + 1, string.Format(GameGlobal.GetLang(palacelExamNode_.Question), palacelData_.CurIndex + 1));
            answerContentText.text = GameGlobal.GetLang(content);
            NodeSystemParams syspara = null;
            DataTableManager.Get<ConfigSystemParams>().Dict.TryGetValue("diduchushixianshi", out syspara);
            string sys = string.Empty;
            if (syspara != null)
            {
                sys = syspara.Value;
            }
            answerRemainder.text = sys;
            toggleGroup[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerA);
            toggleGroup[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerB);
            toggleGroup[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerC);
            toggleGroup[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(palacelExamNode_.AnswerD);
            // The deadline here comes from AnswerTime, while the slider below runs over LeftTime.
            dateTimeRight_ = GameGlobal.GetCorrectDateTime().AddSeconds(palacelData_.AnswerTime);
            currentChooseIndex_ = -1;
            if (palacelExamNode_.RightAnswer < 1)
            {
                palacelExamNode_.RightAnswer = 1;
            }
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                toggleGroup[i].enabled = true;
                toggleGroup[i].isOn = false;
                // Listeners are removed before new ones are added, so each toggle submits only
                // once per change.
                toggleGroup[i].onValueChanged.RemoveAllListeners();
                imgGroup[i].gameObject.SetActive(false);
                imgGroup[i].LoadSprite("common", (palacelExamNode_.RightAnswer - 1 == i ? strRightImage_ : strWrongImage_));
            }
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                int index = i;
                toggleGroup[i].onValueChanged.AddListener(delegate (bool ison)
                {
                    if (ison)
                    {
                        for (int a = 0; a < toggleGroup.Length; a++)
                        {
                            toggleGroup[a].enabled = false;
                        }
                        currentChooseIndex_ = index + 1;
                        GameNetworkManager.OnExamPalaceAnswer(palacelDataID_, (index + 1));
                    }
                });
            }

            if (tw != null)
            {
                tw.Pause();
                tw.Kill();
                tw = null;
            }
            slide_cd.value = 1;
            tw = slide_cd.DOValue(0, palacelData_.LeftTime).SetEase(Ease.Linear);

            StopCoroutine(PalacelCoroutineUpdate());
            StartCoroutine(PalacelCoroutineUpdate());

            for (int i = 0; i < all_obj.Count; i++)
            {
                Destroy(all_obj[i]);
            }
            all_obj.Clear();
            if (palacelData_.PlayerScoreList != null)
            {

                // Negating CompareTo sorts by score, highest first: scores 12, 30, 25 become 30,
                // 25, 12. The shared list is reordered in place.
                palacelData_.PlayerScoreList.Sort(delegate (AnswerPlayerData x, AnswerPlayerData y)
                {
                    return -x.Score.CompareTo(y.Score);
                });

                for (int i = 0; i < palacelData_.PlayerScoreList.Count; i++)
                {
                    GameObject obj = Instantiate(rankItem);
                    obj.transform.SetParent(rankItem_parent.transform);
                    obj.transform.localScale = Vector3.one;
                    AnswerRankItem item = obj.GetComponent<AnswerRankItem>();
                    item.SetExamRankItem(i + 1, palacelData_.PlayerScoreList[i].Name, palacelData_.PlayerScoreList[i].Score);
                    obj.SetActive(true);
                    all_obj.Add(obj);
                }
            }
        }
        else
        {
            // Ending clears the exam type to 0 and sets the exam's left time to the current time.
            GameGlobal.Data.ExamType = 0;
            GameGlobal.Data.ExamLeftTime = GameGlobal.GetCorrectDateTime();
        }
    }
}

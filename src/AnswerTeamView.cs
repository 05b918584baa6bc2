/*
 * Runs the team quiz in two roles: AnswerTeamContext carries an AnswerTeamData whose cmdID selects
 * leader mode (900) or member mode (902). OnEnter copies that data, and updateTeamAnswerData fills
 * the question, hint and four answers. Picking a toggle locks the group, sends the answer with the
 * question id and cmdID, and publishes a TeamAnswer logic event. Server messages 901 and 903,
 * registered in Awake, carry result codes to OnTeamLeaderNotify and OnTeamMemberNotify. These
 * handlers show a hint for each known code and close the view one second later through
 * ChangeExamByDelay. Panel and LeftRole slide in on enter and out on exit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;
using System;
using TeldeRia.Common.Manager;
using DG.Tweening;

public class AnswerTeamContext : UIFramework.BaseContext
{
    public AnswerTeamData teamdata;

    public AnswerTeamContext(AnswerTeamData data) : base(UIFramework.UIType.AnswerTeamView)
    {
        this.teamdata = data;
    }
}

/// <summary>
/// Carrier filled by whoever opens the view; rightId is the 1-based correct answer, used only in
/// member mode and only when above 0.
/// </summary>
public class AnswerTeamData
{
    public int questionID;
    public int allTime;
    public int leftTime;
    public int rightId;
    public int cmdID;
}

public class AnswerTeamView : UIFramework.BaseView
{
    public Text titleText;
    public Text answerContent;
    public Text leftDesc;
    public Text leftReminder;
    /// <summary>
    /// Both arrays must hold at least four entries, because answers A to D go to indexes 0 to 3 and
    /// a pick at index i is answer i + 1.
    /// </summary>
    public Toggle[] toggleGroup;
    public Image[] imgResult;
    int teamQuestionID_;
    int leftTime_;
    int cmdID_;
    int rightID_;

    string strRightImage_ = "right";
    string strWrongImage_ = "wrong";
    bool bCheckClick = true;

    TeamAnswerNode teamExamNode_;
    AnswerTeamData teamData;
    DateTime dateTimeRight_;
    int myAnswer;
    GameObject result_right_eff;

    Transform Panel;
    Transform LeftRole;
    Spine.Unity.SkeletonGraphic skeGraphic;

    void Awake()
    {
        Panel = transform.Find("Panel");
        LeftRole = transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<Spine.Unity.SkeletonGraphic>();

        result_right_eff = transform.Find("Panel/bg/huidazhengque").gameObject;

        transform.Find("Panel/bg/btn_close").GetComponent<Button>().onClick.AddListener(()=> {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.CloseView(UIFramework.UIType.AnswerTeamView);
        });

        // Result codes for leader submissions arrive as message 901, those for member submissions
        // as 903.
        MonoEventManager.AddServerMsgListener(this.gameObject, 901, OnTeamLeaderNotify);
        MonoEventManager.AddServerMsgListener(this.gameObject, 903, OnTeamMemberNotify);

        Panel.localPosition = new Vector3(912f, 0f, 0f);
        LeftRole.localPosition = new Vector3(-762f, -228f, 0f);
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        SetViewEnterAnimi();

        // Hides the correct-answer effect that may remain from an earlier question.
        result_right_eff.SetActive(false);
        teamData = (context as AnswerTeamContext).teamdata;
        // A null teamdata leaves the labels from the previous opening in place.
        if (teamData != null)
        {
            teamQuestionID_ = teamData.questionID;
            leftTime_ = teamData.leftTime;
            cmdID_ = teamData.cmdID;
            rightID_ = teamData.rightId;
            updateTeamAnswerData(teamQuestionID_, leftTime_, cmdID_, rightID_);
        }
    }

    private void SetViewEnterAnimi()
    {
        SpineExt.Play(skeGraphic, true, 1.0f);
        Panel.localPosition = new Vector3(912f, 0f, 0f);
        Panel.DOLocalMoveX(0f, 0.4f).SetEase(Ease.InSine);

        LeftRole.localPosition = new Vector3(-762f, -228f, 0f);
        LeftRole.DOLocalMoveX(-330f, 0.4f).SetEase(Ease.InSine);
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);

        SetViewPopAnimi();
    }

    private void SetViewPopAnimi()
    {
        Panel.localPosition = Vector3.zero;
        Panel.DOLocalMoveX(912f, 0.3f);

        LeftRole.localPosition = new Vector3(-330f, -228f, 0f);
        LeftRole.DOLocalMoveX(-762f, 0.3f);
    }

    private void updateTeamAnswerData(int qID, int lTime, int cmdID, int rId = 0)
    {
        // The side text comes from the system parameter "diduwendaxianshi", which must exist in
        // that table.
        leftDesc.text = DataTableManager.Get<ConfigSystemParams>().Dict["diduwendaxianshi"].Value;
        teamExamNode_ = ConfigExaminations.GetTeamXmlNodeByID(qID);

        // Any cmdID other than 900 or 902 leaves the title, question and hint unchanged, though
        // the answer texts are still refreshed.
        if (cmdID == 900)
        {
            titleText.text = GameGlobal.GetLang("队长答题");
            answerContent.text = GameGlobal.GetLang(teamExamNode_.LeaderQuestion);
            leftReminder.text = GameGlobal.GetLang(teamExamNode_.LeaderTishi);
        }
        else if (cmdID == 902)
        {
            titleText.text = GameGlobal.GetLang("队员答题");
            answerContent.text = GameGlobal.GetLang(teamExamNode_.MemberQuestion);
            leftReminder.text = GameGlobal.GetLang(teamExamNode_.MemberTishi);
        }

        toggleGroup[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerA);
        toggleGroup[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerB);
        toggleGroup[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerC);
        toggleGroup[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerD);

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            // Removing old listeners first means the isOn reset below triggers nothing, and
            // repeated openings do not stack callbacks.
            toggleGroup[i].onValueChanged.RemoveAllListeners();
            toggleGroup[i].enabled = true;
            toggleGroup[i].isOn = false;

            imgResult[i].gameObject.SetActive(false);
            // Slot rId - 1 gets the right sprite and every other slot the wrong one; for example
            // rId 2 marks slot 1. With rId 0, no slot is marked right.
            imgResult[i].LoadSprite("common", rId - 1 != i ? strWrongImage_ : strRightImage_);
        }

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            int index = i;
            toggleGroup[i].onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    for (int j = 0; j < toggleGroup.Length; j++)
                    {
                        toggleGroup[j].enabled = false;
                    }

                    myAnswer = index + 1;
                    GameNetworkManager.OnExamTeamAnswer(teamQuestionID_, myAnswer, cmdID_);

                    // Drops the team-quiz data stored on MainUI_ChatBox once this question has
                    // been answered.
                    MainUI_ChatBox.answerTeamData = null;
                    // Leaders (900) never see result icons; members see them only when the correct
                    // answer is known. On a wrong pick, both the chosen slot and the correct slot
                    // are shown.
                    if (cmdID == 902&&rId>0)
                    {
                        if (rId == myAnswer)
                        {
                            imgResult[index].gameObject.SetActive(true);
                        }
                        else
                        {
                            imgResult[index].gameObject.SetActive(true);
                            imgResult[rId - 1].gameObject.SetActive(true);
                        }

                    }
                    // Published after every pick, in both modes.
                    LogicEvnetSystem.Publish("AnswerTeamView", "TeamAnswer");
                }
            });
        }
    }

    /// <summary>
    /// The one-second wait keeps the hint and any result icons on screen before the view closes.
    /// </summary>
    private IEnumerator ChangeExamByDelay()
    {
        yield return new WaitForSeconds(1.0f);
        UISystem.CloseView(UIFramework.UIType.AnswerTeamView);
    }

    /// <summary>
    /// Counts down to dateTimeRight_, refreshing the teamAnswerCDDesc label every 0.5 s. With 75 s
    /// left it shows 01 minutes 15 seconds; with 40 s left it shows only seconds. ts.Minutes is the
    /// minute component, so whole hours are not displayed.
    /// </summary>
    private IEnumerator TeamCoroutineUpdate()
    {
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);

        // The loop ends once the corrected time reaches dateTimeRight_, leaving the last text in
        // place.
        while (dateTimeRight_ > GameGlobal.GetCorrectDateTime())
        {
            yield return waitSec05;
            TimeSpan ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
            Text cdDesc = transform.Find("teamAnswerCDDesc").GetComponent<Text>();
            if (ts.Minutes > 0)
            {
                cdDesc.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}分{1:D2}秒"), ts.Minutes, ts.Seconds);
            }
            else
            {
                cdDesc.text = string.Format(GameGlobal.GetLang("剩余时间:{0:D2}秒"), ts.Seconds);
            }
        }
    }

    public void OnTeamMemberNotify(NetworkEventArgs e)
    {
        int ret = Convert.ToInt32(e.fields[0]);
        int qid = Convert.ToInt32(e.fields[1]);

        // A positive code means the answer was accepted; the view closes without a hint.
        if (ret > 0)
        {
            if (gameObject.activeInHierarchy)
            {
                // Coroutines can start only on an active object, hence the activeInHierarchy
                // guard; an inactive view is left as it is.
                StopCoroutine("ChangeExamByDelay");
                StartCoroutine(ChangeExamByDelay());
            }
        }
        else
        {
            // Codes -1 to -7 each map to a hint, and 0 or unlisted negatives show nothing; the
            // view still closes below in every case.
            switch (ret)
            {
                case -1: HintMsgView.Hint(GameGlobal.GetLang("不存在的答案")); break;
                case -2: HintMsgView.Hint(GameGlobal.GetLang("您当前不在队伍中，无法回答问题")); break;
                case -3: HintMsgView.Hint(GameGlobal.GetLang("队伍已发生变更，本次答题没有奖励！")); break;
                case -4: HintMsgView.Hint(GameGlobal.GetLang("队伍已发生变更，本次答题没有奖励！")); break;
                case -5: HintMsgView.Hint(GameGlobal.GetLang("您当前不在队伍中，无法回答问题")); break;
                case -6: HintMsgView.Hint(GameGlobal.GetLang("已经回答过问题")); break;
                case -7: HintMsgView.Hint(GameGlobal.GetLang("队长已被变更，无法回答问题")); break;
                default: break;
            }

            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("ChangeExamByDelay");
                StartCoroutine(ChangeExamByDelay());
            }
        }
    }

    public void OnTeamLeaderNotify(NetworkEventArgs e)
    {
        int ret = Convert.ToInt32(e.fields[0]);

        // Leader success is code 0, unlike the member reply, where success is positive. Positive
        // codes match neither branch, so the view stays open with no hint.
        if (ret == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("答案确认成功，队伍内成员回答正确后，您可获得大量经验奖励"));
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("ChangeExamByDelay");
                StartCoroutine(ChangeExamByDelay());
            }
        }
        else if (ret < 0)
        {
            switch (ret)
            {
                case -1: HintMsgView.Hint(GameGlobal.GetLang("不存在的答案")); break;
                case -2: HintMsgView.Hint(GameGlobal.GetLang("队伍已解散，无法设置问题答案")); break;
                case -3: HintMsgView.Hint(GameGlobal.GetLang("答题已失效")); break;
                case -4: HintMsgView.Hint(GameGlobal.GetLang("您不是队长，无法设置问题答案")); break;
                case -5: HintMsgView.Hint(GameGlobal.GetLang("队伍成员必须大于两人")); break;
                default: break;
            }

            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("ChangeExamByDelay");
                StartCoroutine(ChangeExamByDelay());
            }
        }
    }

    static UnityEngine.Events.UnityAction ctu;
    private void OnGetItemAnswerResult(NetworkEventArgs obj)
    {
        int ret = Convert.ToInt32(obj.fields[0]);
        int qid = Convert.ToInt32(obj.fields[1]);

        // Closes after the delay, whatever code arrives.
        StartCoroutine(ChangeExamByDelay());
    }
}

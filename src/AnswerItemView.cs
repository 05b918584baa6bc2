/*
 * Presents one quiz question with four toggle answers and handles the player's pick. Callers set
 * the static question_id and type before the view opens; OnEnter slides the panels in and fills
 * the text and result marks from ConfigExaminations. For type 2, a wrong pick shows a hint and
 * reloads the same question after two seconds. Otherwise the pick is sent through
 * GameNetworkManager.OnExamItemAnswer, and server message 907 closes the view one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Network;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;


/// <summary>
/// Passes any object through to the view as ViewType.Data.
/// </summary>
public class AnswerItemContext : BaseContext
{
    public AnswerItemContext(object par) :base(UIType.AnswerItemView)
    {
        this.ViewType.Data = par;
    }
}
public class AnswerItemView : BaseView
{
    /// <summary>
    /// Static, so it must be set before the view enters; OnEnter and the retry coroutine both read
    /// it.
    /// </summary>
    public static int question_id;
    /// <summary>
    /// Selects the side description key and the flow: 2 allows retries after a wrong answer, and
    /// any other value submits the first pick.
    /// </summary>
    public static int type;

    public Text titleText, answerContent, leftDesc, leftReminder;
    public Toggle[] toggleGroup;
    public Image[] imgResult;

    private Button btn_close;
    private GameObject result_right_eff;

    private Transform Panel;
    private Transform LeftRole;
    private Spine.Unity.SkeletonGraphic skeGraphic;

    private string strRightImage_ = "right";
    private string strWrongImage_ = "wrong";
    void Awake()
    {
        Panel = this.transform.Find("Panel");
        LeftRole = this.transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<Spine.Unity.SkeletonGraphic>();

        btn_close = transform.Find("Panel/bg/btn_close").GetComponent<Button>();
        MonoEventManager.AddServerMsgListener(gameObject, 907, OnGetItemAnswerResult);

        result_right_eff = transform.Find("Panel/bg/huidazhengque").gameObject;

        // Off-screen start positions, the same ones SetViewEnterAnimi resets to.
        Panel.localPosition = new Vector3(912, 0, 0);
        LeftRole.localPosition = new Vector3(-762, -228, 0);
    }
    public override void StartEx()
    {
        base.StartEx();
        btn_close.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.AnswerItemView);
        });
        EventTriggerListener.Get(btn_close.gameObject).onDown = o =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        SetViewEnterAnimi();

        result_right_eff.SetActive(false);
        RefreshItemUIView(question_id);
    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        SetViewPopAnimi();
    }
    /// <summary>
    /// The panel slides from x 912 to 0 and the role from -762 to -330 over 0.4 s; SetViewPopAnimi
    /// runs the reverse in 0.3 s.
    /// </summary>
    void SetViewEnterAnimi()
    {
        SpineExt.Play(skeGraphic, true);

        Panel.localPosition = new Vector3(912, 0, 0);
        Panel.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutQuart);

        LeftRole.localPosition = new Vector3(-762, -228, 0);
        LeftRole.DOLocalMoveX(-330, 0.4f).SetEase(Ease.OutQuart);
    }
    void SetViewPopAnimi()
    {
        Panel.localPosition = new Vector3(0, 0, 0);
        Panel.DOLocalMoveX(912, 0.3f);

        LeftRole.localPosition = new Vector3(-330, -228, 0);
        LeftRole.DOLocalMoveX(-762, 0.3f);
    }

    void RefreshItemUIView(int qID)
    {
        string desStr = string.Empty;
        // Any type other than 1 or 2 leaves the description empty.
        switch (type)
        {
            case 1:
                desStr = DataTableManager.Get<ConfigSystemParams>().Dict["shuijingzhixinxianshi"].Value;
                break;
            case 2:
                desStr = DataTableManager.Get<ConfigSystemParams>().Dict["diduwendaxianshi"].Value;
                break;
        }
        leftDesc.text = desStr;
        titleText.GetComponent<Text>().text = GameGlobal.GetLang("天庭问答");
        ExaminationsNode question_node_ = ConfigExaminations.GetItemXmlNodeByID(qID);
        leftReminder.text = GameGlobal.GetLang(question_node_.wenxintishi);
        answerContent.GetComponent<Text>().text = GameGlobal.GetLang(question_node_.Question);
        toggleGroup[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(question_node_.AnswerA);
        toggleGroup[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(question_node_.AnswerB);
        toggleGroup[2].transform.Find("Text").GetComponent<Text>().text =GameGlobal.GetLang(question_node_.AnswerC);
        toggleGroup[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(question_node_.AnswerD);
        // Clamps a configured answer below 1, so RightAnswer - 1 is at least 0 when it is used as
        // an index into imgResult.
        if (question_node_.RightAnswer < 1)
        {
            question_node_.RightAnswer = 1;
        }
        // Resets every toggle and removes old listeners, so a retry reload does not stack
        // handlers. Each mark is loaded with the right or wrong sprite but stays hidden until a
        // pick.
        for (int i = 0; i < toggleGroup.Length; i++)
        {
            toggleGroup[i].gameObject.SetActive(true);
            toggleGroup[i].enabled = true;
            toggleGroup[i].isOn = false;
            toggleGroup[i].onValueChanged.RemoveAllListeners();
            imgResult[i].gameObject.SetActive(false);
            imgResult[i].LoadSprite("common", question_node_.RightAnswer - 1 == i ? strRightImage_ : strWrongImage_, true, null, false);
        }
        for (int i = 0; i < toggleGroup.Length; i++)
        {
            // Copy of i, so each listener keeps its own index instead of sharing the loop
            // variable.
            int index = i;
            toggleGroup[i].onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    bool result = false;
                    // Disabling every toggle blocks a second pick until the question is reloaded.
                    for (int j = 0; j < toggleGroup.Length; j++)
                    {
                        toggleGroup[j].enabled = false;
                    }
                    if (question_node_.RightAnswer - 1 == index)
                    {
                        GlobalMethod.PlayUISound("correct", "ui");
                        imgResult[index].gameObject.SetActive(true);
                        result = true;
                    }
                    else
                    {
                        GlobalMethod.PlayUISound("error", "ui");
                        imgResult[index].gameObject.SetActive(true);
                        // A wrong pick reveals both the chosen mark and the correct one.
                        imgResult[question_node_.RightAnswer - 1].gameObject.SetActive(true);
                    }

                    // Example: type 2, correct answer B, and the player picks A. The hint shows
                    // and WaitTimeRefreshQ reloads the question after 2 s, with nothing sent.
                    // Picking B instead goes to the else branch and sends answer 2.
                    if (!result && type == 2)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("回答错误，天选者大人请重新回答"));
                        if (gameObject.activeInHierarchy)
                        {
                            this.StopCoroutine("WaitTimeRefreshQ");
                            this.StartCoroutine(WaitTimeRefreshQ());
                        }
                    }
                    else
                    {
                        ResultIsRight(result);
                        int answer_ = index + 1;
                        // The npc id comes from the view's data, or 0 when none was given.
                        int npcid_ = UItype.Data == null ? 0 : (int)UItype.Data;
                        GameNetworkManager.OnExamItemAnswer(question_id, answer_, type, npcid_);
                    }

                }
            });
        }
    }
    /// <summary>
    /// Closes the view one second after the server answers, if the view is still active.
    /// </summary>
    void OnGetItemAnswerResult(TeldeRia.Network.EventSystem.NetworkEventArgs obj)
    {
        int result = Convert.ToInt32(obj.fields[0]);
        int idx = Convert.ToInt32(obj.fields[1]);
        if (gameObject.activeInHierarchy)
        {
            this.StopCoroutine("WaitTimeClose");
            this.StartCoroutine(WaitTimeClose());
        }
    }

    IEnumerator WaitTimeClose()
    {
        yield return new WaitForSeconds(1);
        UISystem.Pop(UIType.AnswerItemView);
    }

    /// <summary>
    /// Cached two second delay reused by each retry.
    /// </summary>
    WaitForSeconds waitSec2 = new WaitForSeconds(2f);
    IEnumerator WaitTimeRefreshQ()
    {
        yield return waitSec2;
        RefreshItemUIView(question_id);
    }
    /// <summary>
    /// For type 2, a correct answer restarts the effect object by turning it off and on. The
    /// wrong-answer hint is only reached for other types, since type 2 wrong picks take the retry
    /// path.
    /// </summary>
    void ResultIsRight(bool result)
    {
        if (result)
        {
            if (result && type == 2)
            {
                result_right_eff.SetActive(false);
                result_right_eff.SetActive(true);
            }
            else
                HintMsgView.Hint(GameGlobal.GetLang("恭喜您，答案正确"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("很遗憾，您答错了"));
        }
    }
}

/*
 * Runs a four-step questionnaire for finding a master or an apprentice, then shows a summary and
 * sends the answers to the server. OnEnter reads the panel type from the UI data and starts at S1.
 * Each of the three option buttons calls OnClickBtnCallBack, which records the chosen index in
 * selectInfo and moves State on by one. The State setter rewrites the labels for each step and, at
 * S5, swaps to the summary panel. The summary's two buttons either restart at S1 or build a
 * MatchInfoMasterData, send it and pop the view.
 */
using System;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine.UI;

public class MasterViewSubmit : BaseView
{
    public enum PanelType
    {
        FindMaster,
        FindStudent
    }
    UnityEngine.UI.Text title2;
    UnityEngine.UI.Text btnText1;
    UnityEngine.UI.Text btnText2;
    UnityEngine.UI.Text btnText3;
    UnityEngine.UI.Button btn3;

    /// <summary>
    /// Set in OnEnter from the UI data. It picks which prompt column (index 3 or 4) each msg array
    /// shows and how the answers map to fields on submit.
    /// </summary>
    PanelType panelType;
    /// <summary>
    /// Slots 0 to 3 hold the 0-based button index chosen at S1 to S4. OnClickBtnCallBack writes
    /// them, and the S5 summary and the submit handler read them.
    /// </summary>
    int[] selectInfo = new int[5];
    /// <summary>
    /// Each msg array has the same layout: indices 0 to 2 are the three option labels, index 3 is
    /// the FindMaster prompt and index 4 the FindStudent prompt. Because of this, a stored answer
    /// index also picks its own label in the summary.
    /// </summary>
    string[] msg1 = new string[] { "男", "女", "无所谓", "您希望师傅性别是:", "您希望徒弟的性别是:" };
    /// <summary>
    /// Index 2 is empty because this step offers only two answers; the S2 state hides the third
    /// button.
    /// </summary>
    string[] msg2 = new string[] { "男", "女", string.Empty, "您的性别是:", "您的性别是:" };
    string[] msg3 = new string[] { "喜欢PK", "喜欢和平", "话很多", "您要找:", "您觉得您是:" };
    string[] msg4 = new string[] { "白天", "晚上", "24小时", "您希望师傅的活动时间是:", "您希望徒弟的活动时间是:" };
    string msg5 = "{0}, 我们收到的信息如下:";

    PanelState mState;

    /// <summary>
    /// Assigning a state redraws the panel for that step. This setter is the only place the
    /// question labels change, so the next step's text appears as soon as OnClickBtnCallBack
    /// increments State.
    /// </summary>
    PanelState State
    {
        get { return mState; }
        set
        {
            mState = value;
            switch (value)
            {
                case PanelState.S1:
                    btnText1.text = GameGlobal.GetLang(msg1[0]);
                    btnText2.text = GameGlobal.GetLang(msg1[1]);
                    btnText3.text = GameGlobal.GetLang(msg1[2]);
                    if (panelType == PanelType.FindMaster)
                        title2.text = GameGlobal.GetLang(msg1[3]);
                    else if (panelType == PanelType.FindStudent)
                        title2.text = GameGlobal.GetLang(msg1[4]);
                    break;
                case PanelState.S2:
                    btnText1.text = GameGlobal.GetLang(msg2[0]);
                    btnText2.text = GameGlobal.GetLang(msg2[1]);
                    btnText3.text = GameGlobal.GetLang(msg2[2]);
                    if (panelType == PanelType.FindMaster)
                        title2.text = GameGlobal.GetLang(msg2[3]);
                    else if (panelType == PanelType.FindStudent)
                        title2.text = GameGlobal.GetLang(msg2[4]);
                    // Hidden here and shown again at S3, so the third choice cannot be picked
                    // while the player's own sex is being asked.
                    btn3.gameObject.SetActive(false);
                    break;
                case PanelState.S3:
                    btnText1.text = GameGlobal.GetLang(msg3[0]);
                    btnText2.text = GameGlobal.GetLang(msg3[1]);
                    btnText3.text = GameGlobal.GetLang(msg3[2]);
                    if (panelType == PanelType.FindMaster)
                        title2.text = GameGlobal.GetLang(msg3[3]);
                    else if (panelType == PanelType.FindStudent)
                        title2.text = GameGlobal.GetLang(msg3[4]);
                    btn3.gameObject.SetActive(true);
                    break;
                case PanelState.S4:
                    btnText1.text = GameGlobal.GetLang(msg4[0]);
                    btnText2.text = GameGlobal.GetLang(msg4[1]);
                    btnText3.text = GameGlobal.GetLang(msg4[2]);
                    if (panelType == PanelType.FindMaster)
                        title2.text = GameGlobal.GetLang(msg4[3]);
                    else if (panelType == PanelType.FindStudent)
                        title2.text = GameGlobal.GetLang(msg4[4]);
                    break;
                case PanelState.S5:
                    // After the fourth answer the question panel is replaced by the summary, which
                    // lists each step's prompt with the label of the chosen answer.
                    transform.Find("SelectPanel").gameObject.SetActive(false);
                    transform.Find("SumitPanel").gameObject.SetActive(true);
                    transform.Find("SumitPanel/Title").GetComponent<UnityEngine.UI.Text>().text = string.Format(GameGlobal.GetLang(msg5), PlayerInfo.GetStr(PlayerInfo.Type.Name));
                    if (panelType == PanelType.FindMaster)
                    {
                        transform.Find("SumitPanel/Texts/Text (1)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg1[3]);
                        transform.Find("SumitPanel/Texts/Text (2)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg2[3]);
                        transform.Find("SumitPanel/Texts/Text (3)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg3[3]);
                        transform.Find("SumitPanel/Texts/Text (4)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg4[3]);
                    }
                    else if (panelType == PanelType.FindStudent)
                    {
                        transform.Find("SumitPanel/Texts/Text (1)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg1[4]);
                        transform.Find("SumitPanel/Texts/Text (2)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg2[4]);
                        transform.Find("SumitPanel/Texts/Text (3)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg3[4]);
                        transform.Find("SumitPanel/Texts/Text (4)").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg4[4]);
                    }
                    // The stored index looks up the label again; for example, selectInfo[0] = 2
                    // shows msg1[2].
                    transform.Find("SumitPanel/Texts/Text (1)/Text").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg1[selectInfo[0]]);
                    transform.Find("SumitPanel/Texts/Text (2)/Text").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg2[selectInfo[1]]);
                    transform.Find("SumitPanel/Texts/Text (3)/Text").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg3[selectInfo[2]]);
                    transform.Find("SumitPanel/Texts/Text (4)/Text").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang(msg4[selectInfo[3]]);
                    break;
            }
        }
    }

    /// <summary>
    /// Caches the text and button references that the State setter and OnEnter rely on, and wires
    /// every button once. The three option buttons pass indexes 0, 1 and 2.
    /// </summary>
    void Awake()
    {
        #region 关闭按钮

        transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.MasterViewSubmit);
        });

        transform.Find("Title1").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang("确认信息");
        #endregion

        #region 第一个面板

        title2 = transform.Find("SelectPanel/Title2").GetComponent<UnityEngine.UI.Text>();
        btnText1 = transform.Find("SelectPanel/Btns/Button (1)/Text").GetComponent<UnityEngine.UI.Text>();
        btnText2 = transform.Find("SelectPanel/Btns/Button (2)/Text").GetComponent<UnityEngine.UI.Text>();
        btnText3 = transform.Find("SelectPanel/Btns/Button (3)/Text").GetComponent<UnityEngine.UI.Text>();

        transform.Find("SelectPanel/Btns/Button (1)").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            OnClickBtnCallBack(0);
        });

        transform.Find("SelectPanel/Btns/Button (2)").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            OnClickBtnCallBack(1);
        });

        transform.Find("SelectPanel/Btns/Button (3)").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            OnClickBtnCallBack(2);
        });

        btn3 = transform.Find("SelectPanel/Btns/Button (3)").GetComponent<UnityEngine.UI.Button>();

        #endregion

        #region 第二个面板

        transform.Find("SumitPanel/Button (1)/Text").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang("重新填写");
        // Restarting shows the question panel again and re-enables the third button that S2 hid.
        // Old answers stay in selectInfo until the new clicks overwrite them.
        transform.Find("SumitPanel/Button (1)").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            transform.Find("SelectPanel").gameObject.SetActive(true);
            transform.Find("SumitPanel").gameObject.SetActive(false);
            btn3.gameObject.SetActive(true);
            State = PanelState.S1;
        });

        transform.Find("SumitPanel/Button (2)/Text").GetComponent<UnityEngine.UI.Text>().text = GameGlobal.GetLang("确认提交");
        transform.Find("SumitPanel/Button (2)").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // Answers are turned from 0-based button indexes into 1-based values; for example, the
            // second button (index 1) is sent as 2.
            MatchInfoMasterData d = new MatchInfoMasterData();
            if (panelType == PanelType.FindMaster)
            {
                d.masterSex = selectInfo[0] + 1;
                d.prenticeSex = selectInfo[1] + 1;
                d.type = selectInfo[2] + 1;
                d.timeType = selectInfo[3] + 1;
                GameNetworkManager.Request_SubmitWantedAsStudent(d);
            } 
            else if (panelType == PanelType.FindStudent)
            {
                // For FindStudent the first question asks the apprentice's sex and the second the
                // player's own, so the first two answers fill the sex fields the other way round
                // from FindMaster.
                d.prenticeSex = selectInfo[0] + 1;
                d.masterSex = selectInfo[1] + 1;
                d.type = selectInfo[2] + 1;
                d.timeType = selectInfo[3] + 1;
                GameNetworkManager.S_SubmitWantedAsMaster(d);
            }
            UISystem.Pop(UIType.MasterViewSubmit);
        });

        #endregion
    }

    /// <summary>
    /// Resets to the question panel each time the view opens. If the UI data is null, panelType
    /// keeps its previous value, which on a new instance is FindMaster, the enum's zero value.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        transform.Find("SelectPanel").gameObject.SetActive(true);
        transform.Find("SumitPanel").gameObject.SetActive(false);
        btn3.gameObject.SetActive(true);

        if (UItype.Data != null)
        {
            panelType = (PanelType)UItype.Data;
        }
        State = PanelState.S1;
    }

    /// <summary>
    /// Stores the clicked index in the slot for the current step, then moves on one step; from S4
    /// this reaches S5 and shows the summary.
    /// </summary>
    void OnClickBtnCallBack(int index)
    {
        switch(State)
        {
            case PanelState.S1:
                selectInfo[0] = index;
                break;
            case PanelState.S2:
                selectInfo[1] = index;
                break;
            case PanelState.S3:
                selectInfo[2] = index;
                break;
            case PanelState.S4:
                selectInfo[3] = index;
                break;
        }

        // Adding 1 to the enum relies on S1 to S5 being consecutive values.
        State = State + 1;
    }

    /// <summary>
    /// Order matters here, because OnClickBtnCallBack steps through these values by arithmetic.
    /// </summary>
    enum PanelState
    {
        S1,
        S2,
        S3,
        S4,
        S5
    }
}

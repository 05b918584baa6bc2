/*
 * Shows a master–apprentice question in a slide-in panel, picking the question text from AnswerID
 * and from whether the local role leads the current team. It shuffles the four options across the
 * toggles and sends the chosen option's original index to the server. The context given to OnEnter
 * supplies the first question; EVE_Teacher_Question events redraw from a new one, while
 * EVE_Teacher_Answer events only update the tip saying whether the other side has chosen. One
 * pick, or a pick already recorded in the question, disables all toggles. The small classes are
 * payloads for these steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using Spine.Unity;
using DG.Tweening;

/// <summary>
/// AnswerID 0 or 1 selects which question texts are shown; AlreadyAnswerIndex -1 means no pick yet,
/// and 0–3 is an original option index, not a toggle position.
/// </summary>
public class MasterPrenticeQuestionProto
{
    /// <summary>
    ///题目ID
    /// </summary>
    public int QusetionID;
    /// <summary>
    /// 答案ID
    /// </summary>
    public int AnswerID;
    /// <summary>
    /// 已回答者角色ID
    /// </summary>
    public int AlreadyAnswerID;
    /// <summary>
    /// 已选答案（0：A 1:B 2:C 3:D）
    /// </summary>
    public int AlreadyAnswerIndex = -1;
}

/// <summary>
/// A role ID of 0 or the local role's ID is read as "the other side has not chosen".
/// </summary>
public class MasterPrenticeSelectProto
{
    /// <summary>
    /// 已回答的角色ID
    /// </summary>
    public int AlreadyAnswerRoleID;
}

/// <summary>
/// 答题考试界面
/// </summary>
public class AnswerTeacherContext : UIFramework.BaseContext
{
    public MasterPrenticeQuestionProto data;
    /// <summary>
    /// OnEnter casts its context to this type to get the question.
    /// </summary>
    public AnswerTeacherContext(MasterPrenticeQuestionProto data) : base(UIFramework.UIType.AnswerTeacherView)
    {
        this.data = data;
    }
}

/// <summary>
/// 答题考试界面
/// </summary>
public class AnswerTeacherView : UIFramework.BaseView
{
    /// <summary>
    /// 做题状态
    /// </summary>
    private Text tipText;
    /// <summary>
    /// 内容
    /// </summary>
    public Text answerContent;
    /// <summary>
    /// 组
    /// </summary>
    public Toggle[] toggleGroup;
    /// <summary>
    /// 答题状态
    /// </summary>
    public Image[] imgResult;

    /// <summary>
    /// Original (unshuffled) option index of the local pick, reset to -1 on each redraw.
    /// </summary>
    private int myAnswer = -1;
    private TeacherAnswerNode teacherExamNode_;
    private MasterPrenticeQuestionProto AnswerData;
    private GameObject result_right_eff; //绿色勾勾特效 

    private Transform Panel;
    private Transform LeftRole;
    private SkeletonGraphic skeGraphic;
    /// <summary>
    /// Both logic events go to CommonEvent, which tells them apart by event type; they are
    /// subscribed in Awake, so they arrive even between enters.
    /// </summary>
    void Awake()
    {
        Panel = transform.Find("Panel");
        LeftRole = transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<SkeletonGraphic>();

        result_right_eff = transform.Find("Panel/bg/huidazhengque").gameObject;

        transform.Find("Panel/bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIFramework.UIType.AnswerTeacherView);
        });

        tipText = transform.Find("Panel/bg/txt_tip").GetComponent<Text>();

        Panel.localPosition = new Vector3(912f, 0, 0);
        LeftRole.localPosition = new Vector3(-762f, -228f, 0);

        // 发送师徒问答题目事件
        MonoEventManager.Subscribe(base.gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_Teacher_Question, CommonEvent);
        // 处理接收到的师徒问答题目答案
        MonoEventManager.Subscribe(base.gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_Teacher_Answer, CommonEvent);
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        SetViewEnterAnimi();

        result_right_eff.SetActive(false);
        // A null data payload skips the redraw and leaves the previous question on screen.
        AnswerData = (context as AnswerTeacherContext).data;
        if (AnswerData != null)
        {
            updateAnswerData(AnswerData);
        }
    }
    private void SetViewEnterAnimi()
    {
        SpineExt.Play(skeGraphic, true, 1f);

        Panel.localPosition = new Vector3(912, 0, 0);
        Panel.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutQuart);
        LeftRole.localPosition = new Vector3(-762f, -228f, 0);
        LeftRole.DOLocalMoveX(-330f, 0.4f).SetEase(Ease.OutQuart);
    }

    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);

        SetViewPopAnimi();
    }

    private void SetViewPopAnimi()
    {
        Panel.localPosition = Vector3.zero;
        Panel.DOLocalMoveX(912, 0.3f);
        LeftRole.localPosition = new Vector3(-330f, -228f, 0);
        LeftRole.DOLocalMoveX(-762f, 0.3f);
    }
    void updateAnswerData(MasterPrenticeQuestionProto data)
    {
        // Without a current team the player counts as not the leader.
        bool isTeamLeader = false;
        // 玩家是队长吗？
        if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.RoleID)
        {
            isTeamLeader = true;
        }

        this.teacherExamNode_ = ConfigExaminations.GetTeacherAnswerXmlNodeByID(data.QusetionID);
        // 0：代表师傅，读取师傅的题目（不可见参考答案），玩家则需要读取徒弟的题目
        if (data.AnswerID == 0)
        {
            // AnswerID 0: the leader sees YouQuestion and others see DiscipleQuestion.
            if (isTeamLeader)
            {
                answerContent.text = TeldeRia.Common.Data.GameGlobal.GetLang(this.teacherExamNode_.YouQuestion);
            }
            else
            {
                answerContent.text = TeldeRia.Common.Data.GameGlobal.GetLang(this.teacherExamNode_.DiscipleQuestion);
            }
        }

        // 1：代表徒弟，读取徒弟的题目（不可见参考答案），玩家需要读取师傅的题目
        if (data.AnswerID == 1)
        {
            // AnswerID 1: the leader sees MasterQuestion and others see YouQuestion; any other
            // AnswerID leaves the previous text.
            if (isTeamLeader)
            {
                answerContent.text = TeldeRia.Common.Data.GameGlobal.GetLang(this.teacherExamNode_.MasterQuestion);
            }
            else
            {
                answerContent.text = TeldeRia.Common.Data.GameGlobal.GetLang(this.teacherExamNode_.YouQuestion);
            }
        }
        // 无人回答或自己已回答：对方尚未选择
        if (data.AlreadyAnswerID == 0 || data.AlreadyAnswerID == GameGlobal.Data.RoleID)
        {
            // Yellow (231, 215, 0) means the other side has not chosen, green (17, 231, 0) means
            // it has; CommonEvent applies the same rule.
            tipText.text = TeldeRia.Common.Data.GameGlobal.GetLang("对方尚未选择");
            tipText.color = new Color(231f / 255f, 215f / 255f, 0);
        }
        else
        {
            tipText.text = TeldeRia.Common.Data.GameGlobal.GetLang("对方已选择");
            tipText.color = new Color(17 / 255.0f, 231 / 255.0f, 0);
        }

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            // Listeners are removed before isOn is cleared and re-added only at the end, so
            // neither the reset nor restoring a previous pick sends a selection.
            toggleGroup[i].onValueChanged.RemoveAllListeners();
            toggleGroup[i].enabled = true;
            toggleGroup[i].isOn = false;
        }

        string[] answerList = new string[] { teacherExamNode_.AnswerA, teacherExamNode_.AnswerB, teacherExamNode_.AnswerC, teacherExamNode_.AnswerD };

        // 随机集合
        List<int> willRemoveList = new List<int>(new int[] { 0, 1, 2, 3 });
        // Shuffles by placing option i into a random unused toggle and storing i in its name.
        // Example with draws 2, 0, 1, 0: A goes to toggle 2 (left 0, 1, 3), B to toggle 0 (left 1,
        // 3), C to toggle 3, D to toggle 1. toggleGroup needs four entries, each with a "Text"
        // child.
        for (int i = 0; i < 4; i++)
        {
            // 临时变量，保存下标值
            int temp = UnityEngine.Random.Range(0, willRemoveList.Count);

            toggleGroup[willRemoveList[temp]].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(answerList[i]);
            toggleGroup[willRemoveList[temp]].name = i.ToString();

            // Restores a pick recorded earlier and locks the toggles, so the player cannot pick
            // again.
            if (data.AlreadyAnswerIndex == i)
            {
                toggleGroup[willRemoveList[temp]].isOn = true;
                SelectedAnswer();
            }

            // 用完了移除已有的下标
            willRemoveList.RemoveAt(temp);
        }

        myAnswer = -1;

        // Each handler reads its own toggle's name, so the server receives the original option
        // index whatever position the shuffle gave it.
        toggleGroup[0].onValueChanged.AddListener(OnvalueChanged0);
        toggleGroup[1].onValueChanged.AddListener(OnvalueChanged1);
        toggleGroup[2].onValueChanged.AddListener(OnvalueChanged2);
        toggleGroup[3].onValueChanged.AddListener(OnvalueChanged3);
    }

    /// <summary>
    /// 选项一
    /// </summary>
    /// <param name="ison"></param>
    void OnvalueChanged0(bool ison)
    {
        if (ison)
        {
            // For example, toggle 0 holding option B is named "1", so 1 is sent.
            myAnswer = int.Parse(toggleGroup[0].name);
            GameNetworkManager.SendPrenticeSelect(myAnswer);
            SelectedAnswer();
        }
    }
    /// <summary>
    /// 选项二
    /// </summary>
    /// <param name="ison"></param>
    void OnvalueChanged1(bool ison)
    {
        if (ison)
        {
            myAnswer = int.Parse(toggleGroup[1].name);
            GameNetworkManager.SendPrenticeSelect(myAnswer);
            SelectedAnswer();
        }
    }
    /// <summary>
    /// 选项三
    /// </summary>
    /// <param name="ison"></param>
    void OnvalueChanged2(bool ison)
    {
        if (ison)
        {
            myAnswer = int.Parse(toggleGroup[2].name);
            GameNetworkManager.SendPrenticeSelect(myAnswer);
            SelectedAnswer();
        }
    }
    /// <summary>
    /// 选项四
    /// </summary>
    /// <param name="ison"></param>
    void OnvalueChanged3(bool ison)
    {
        if (ison)
        {
            myAnswer = int.Parse(toggleGroup[3].name);
            GameNetworkManager.SendPrenticeSelect(myAnswer);
            SelectedAnswer();
        }
    }

    /// <summary>
    /// 回答问题
    /// </summary>
    void SelectedAnswer()
    {
        // Disabled toggles ignore clicks until updateAnswerData re-enables them for the next
        // question.
        for (int i = 0; i < toggleGroup.Length; i++)
        {
            toggleGroup[i].enabled = false;
        }
    }

    void CommonEvent(TeldeRia.Common.EvnetSystem.LogicEventType e, object[] T)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so events
        // arriving after destruction are dropped.
        if (this == null)
            return;

        if (e == TeldeRia.Common.EvnetSystem.LogicEventType.EVE_Teacher_Question)
        {
            if (T == null)
            {
                return;
            }
            MasterPrenticeQuestionProto master_data = (MasterPrenticeQuestionProto)T[0];
            updateAnswerData(master_data);
        }

        if (e == TeldeRia.Common.EvnetSystem.LogicEventType.EVE_Teacher_Answer)
        {
            if (T == null)
            {
                return;
            }
            MasterPrenticeSelectProto select_Data = (MasterPrenticeSelectProto)T[0];
            // Same rule as in updateAnswerData: 0 or the local role ID means the other side has
            // not chosen.
            if (select_Data.AlreadyAnswerRoleID == 0 || select_Data.AlreadyAnswerRoleID == GameGlobal.Data.RoleID)
            {
                tipText.text = TeldeRia.Common.Data.GameGlobal.GetLang("对方尚未选择");
                tipText.color = new Color(231f / 255f, 215f / 255f, 0);
            }
            else
            {
                tipText.text = TeldeRia.Common.Data.GameGlobal.GetLang("对方已选择");
                tipText.color = new Color(17 / 255.0f, 231 / 255.0f, 0);
            }
        }
    }
}

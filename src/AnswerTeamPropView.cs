/*
 * Shows one team-quiz question opened from an item whose Props string packs the question id, the
 * correct answer, the team leader's role id and the leader's name, and lets the player pick one of
 * four answers. OnEnter parses that string and fills the labels and toggles through
 * updateTeamAnswerData. A chosen toggle locks the group, uses the item with that answer, reveals
 * the result icons and closes the view two seconds later. The query button asks the server for the
 * leader's role data, and the reply, delivered as a logic event to OpenFriendViewLatelyChat, opens
 * a chat with the leader prefilled with a random plea naming the leader's question. Panel and
 * LeftRole slide in on enter and out on exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;

public class AnswerTeamPropView : UIFramework.BaseView
{
    Text titleText;
    Text answerContent;
    Text leftReminder;
    Button btn_QueryLeader;

    int _teamQuestionID = 0;
    int _rightID = 0;
    int _teamLeaderID = 0;
    string _strTeamLeaderName = string.Empty;
    TeamAnswerNode teamExamNode_;
    /// <summary>
    /// Four slots, matched by index to the toggle_0 to toggle_3 children found in Awake; slot i
    /// stands for answer i + 1.
    /// </summary>
    Toggle[] toggleGroup = new Toggle[4];
    Image[] imgResult = new Image[4];
    GoodsData _mteamData;
    string _mstrTeamDAta;

    string strRightImage_ = "right";
    string strWrongImage_ = "wrong";

    DateTime dateTimeRight_;
    int myAnswer;

    Transform Panel;
    Transform LeftRole;
    Spine.Unity.SkeletonGraphic skeGraphic;

    /// <summary>
    /// Chat templates; {0} receives the localized leader question when OpenFriendViewLatelyChat
    /// formats one of them.
    /// </summary>
    string msg1 = "后空翻360度转体接托马斯回旋猛虎扑地式［#5］跪求队长组队问答答案［#41］，{0}这题答案是啥啊？［#17］";
    string msg2 = "队长救命啊！［#44］满地打跪求组队问答答案［#41］，{0}这题答案是啥啊？［#17］";
    string msg3 = "唉呀！不小心摔倒了［#4］，要队长的组队问答答案才能起来！［#33］{0}这题答案是啥啊？［#17］";
    List<string> _strQueryLeader = new List<string>();

    void Awake()
    {
        Panel = transform.Find("Panel");
        LeftRole = transform.Find("LeftRole");
        skeGraphic = LeftRole.GetComponent<Spine.Unity.SkeletonGraphic>();

        titleText = transform.Find("Panel/bg/txt_title").GetComponent<Text>();
        answerContent = transform.Find("Panel/bg/contentObj/group_question/right_content/lab_question").GetComponent<Text>();
        leftReminder = transform.Find("Panel/bg/contentObj/group_question/right_content/leftReminder").GetComponent<Text>();

        btn_QueryLeader = transform.Find("Panel/bg/contentObj/group_question/right_content/Button").GetComponent<Button>();

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            string togglepath = string.Format("Panel/bg/contentObj/group_question/answerGroup/toggle_{0}", i);
            string imgpath = string.Format("Panel/bg/contentObj/group_question/answerGroup/toggle_{0}/img_result", i);

            toggleGroup[i] = transform.Find(togglepath).GetComponent<Toggle>();
            imgResult[i] = transform.Find(imgpath).GetComponent<Image>();
        }

        transform.Find("Panel/bg/btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.CloseView(UIFramework.UIType.AnswerTeamPropView);
        });

        // Start off-screen, with the panel to the right at x 912 and the character to the left at
        // x -762, so nothing shows in place before the enter slide runs.
        Panel.localPosition = new Vector3(912f, 0f, 0f);
        LeftRole.localPosition = new Vector3(-762f, -228f, 0f);
    }

    public override void StartEx()
    {
        base.StartEx();

        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ReturnRoleDataFriendLately, OpenFriendViewLatelyChat);
        btn_QueryLeader.onClick.AddListener(BtnQueryLeaderCallBack);

        // These three entries are the list OpenFriendViewLatelyChat picks from at random.
        _strQueryLeader.Add(msg1);
        _strQueryLeader.Add(msg2);
        _strQueryLeader.Add(msg3);
    }

    public void BtnQueryLeaderCallBack()
    {
        // Only requests data; the chat opens later, when the reply arrives as
        // EVE_ReturnRoleDataFriendLately.
        GameNetworkManager.Request_OtherRoleInfo(_teamLeaderID, 16);
    }

    public void OpenFriendViewLatelyChat(LogicEventType e, object[] t)
    {
        StreamRoleDataToClient roleInfo = (StreamRoleDataToClient)t[0];
        // The same event can carry other roles' data, so a reply for anyone but the leader parsed
        // in OnEnter is ignored.
        if (null == roleInfo || null == roleInfo.olineData || roleInfo.olineData.RoleID != _teamLeaderID)
            return;

        // Range with int bounds excludes the upper bound, so queryIndex is always a valid index (0 to 2
        // here).
        int queryIndex = UnityEngine.Random.Range(0, _strQueryLeader.Count);
        // Uses teamExamNode_, which is set only after OnEnter has parsed a non-empty Props string.
        string strContent = string.Format(GameGlobal.GetLang(_strQueryLeader[queryIndex]), GameGlobal.GetLang(teamExamNode_.LeaderQuestion));

        FriendView.Par par = new FriendView.Par();
        par.tabType = FriendView.FriendTabEnum.FriendTab;
        par.friendPageEnum = FriendView.MainFriendPageEnum.Lately;
        par.friendRoleID = _teamLeaderID;
        par.ChatData = new FriendChatRoleData()
        {
            ID = _teamLeaderID,
            Name = roleInfo.olineData.Name,
            Level = roleInfo.olineData.Level,
            Occupation = roleInfo.olineData.Occupation,
            RoleSex = roleInfo.olineData.RoleSex,
        };
        par.msg = strContent;

        UISystem.Push(new FriendContext(par));
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        SetViewEnterAnimi();

        // Requires an AnswerTeamPropContent context; the item it carries is kept for the later
        // use-item request.
        _mteamData = (context as AnswerTeamPropContent).teamProp;
        _mstrTeamDAta = _mteamData.Props;

        if (!string.IsNullOrEmpty(_mstrTeamDAta))
        {
            // Props is colon-separated as question id, correct answer (1-based), leader role id
            // and leader name; a value starting 12:3:500 gives question 12, correct answer C and
            // leader 500. An empty Props leaves the previous fields untouched.
            string[] str = _mstrTeamDAta.Split(':');
            _teamQuestionID = int.Parse(str[0]);

            _rightID = int.Parse(str[1]);
            _teamLeaderID = int.Parse(str[2]);
            _strTeamLeaderName = str[3];

            updateTeamAnswerData(_teamQuestionID, _rightID);
        }
    }

    private void SetViewEnterAnimi()
    {
        SpineExt.Play(skeGraphic, true, 1.0f);
        Panel.localPosition = new Vector3(912f, 0f, 0f);
        // Resetting the position first makes the 0.4 s slide from x 912 to 0 always start from the
        // same place, even if an exit tween was still running.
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
        // Reverse of the enter slide, taking 0.3 s back to the starting positions set in Awake.
        Panel.DOLocalMoveX(912f, 0.3f);

        LeftRole.localPosition = new Vector3(-330f, -228f, 0f);
        LeftRole.DOLocalMoveX(-762f, 0.3f);
    }


    private void updateTeamAnswerData(int qID, int rId = 0)
    {
        // The config node supplies the member question, its hint and the four answer texts.
        teamExamNode_ = ConfigExaminations.GetTeamXmlNodeByID(qID);

        titleText.text = GameGlobal.GetLang("组队道具答题");
        answerContent.text = GameGlobal.GetLang(teamExamNode_.MemberQuestion);
        leftReminder.text = teamExamNode_.MemberTishi;

        toggleGroup[0].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerA);
        toggleGroup[1].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerB);
        toggleGroup[2].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerC);
        toggleGroup[3].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(teamExamNode_.AnswerD);

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            // Listeners from the previous question are cleared before isOn is reset, so the reset
            // fires no old callback and callbacks do not pile up across openings.
            toggleGroup[i].onValueChanged.RemoveAllListeners();
            toggleGroup[i].enabled = true;
            toggleGroup[i].isOn = false;

            imgResult[i].gameObject.SetActive(false);
            // Preloads each icon: only slot rId - 1 gets the right sprite. With rId 3, slot 2 is
            // right and the rest wrong; with rId 0 every slot is wrong. Icons stay hidden until a
            // pick.
            imgResult[i].LoadSprite("common", rId - 1 != i ? strWrongImage_ : strRightImage_);
        }

        for (int i = 0; i < toggleGroup.Length; i++)
        {
            // The for-loop variable is shared by all iterations, so each listener needs its own
            // copy of the slot number.
            int index = i;
            toggleGroup[i].onValueChanged.AddListener((ison) =>
            {
                // Only a toggle turning on acts; turning off, including the reset above, is
                // ignored.
                if (ison)
                {
                    // Disabling every toggle makes the first choice final.
                    for (int j = 0; j < toggleGroup.Length; j++)
                    {
                        toggleGroup[j].enabled = false;
                    }

                    myAnswer = index + 1;
                        
                    // Uses one of this item, passing the 1-based answer as the extra argument.
                    GameNetworkManager.SpriteUseGoods(_mteamData.Id,_mteamData.GoodsID, 1,myAnswer, string.Empty);

                    // A wrong pick shows both the picked slot's wrong icon and the correct slot's
                    // icon; a right pick shows only its own icon. A correct answer of 0 or less
                    // shows none.
                    if (rId > 0)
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
                    // One-shot timer (Times 1, 2 s interval) that closes the view, leaving the
                    // result icons visible meanwhile.
                    TeldeRia.Util.NKTimer closeTimer = new global::TeldeRia.Util.NKTimer("CloseTeamPropViewTick");
                    closeTimer.Tick  += CloseTeamPropViewTick;
                    closeTimer.Interval = TimeSpan.FromSeconds(2);
                    closeTimer.Times = 1;
                    closeTimer.Start();

                }
            });
        }
    }

    void CloseTeamPropViewTick(object sender, System.EventArgs args)
    {
        UISystem.CloseView(UIFramework.UIType.AnswerTeamPropView);
    }

    static UnityEngine.Events.UnityAction cts;
}

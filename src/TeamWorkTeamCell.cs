/*
 * Drives one team panel: Awake clones a hidden member template into five named member cells and
 * wires each to this panel's move callbacks. SetInfo stores the team data, and Refresh hands its
 * roles to the cells in order, marking the first cell as lead. Dragging BtnLeave copies the member
 * panel under the grandparent, moves the copy with the pointer, then raycasts on release and
 * publishes a move event for the team under the pointer. SetTargeObj must be called before any
 * drag or member callback, because the delegates are invoked directly.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamWorkTeamCell : MonoBehaviour
{
    public delegate void GetMoveObjAction(GameObject obj);
    public delegate bool GetIsMoveTeam();
    /// <summary>
    /// The dragged copy and its RectTransform are created on begin drag, moved on drag, and
    /// destroyed on end drag.
    /// </summary>
    GameObject targeObj = null;
    RectTransform rectTarge = null;
    Transform PanelMember;
    Text title;
    Transform BtnLeave;
    Transform ContentMenber;
    Transform MemberCell;
    /// <summary>
    /// 生成移动对象的方法
    /// </summary>
    public GetMoveObjAction MoveObjAction = null;
    /// <summary>
    /// 是否允许移动小队
    /// </summary>
    public GetIsMoveTeam MoveTeamAction = null;
    /// <summary>
    /// 小队编号
    /// </summary>
    public int GroupValue = 0;
    TeamworkTeamData currGroupInfo;
    /// <summary>
    /// Number of member cells built in Awake, keyed 1 to 5 in memberDic; memberName needs at least
    /// this many entries.
    /// </summary>
    const int MaxMemberValue = 5;
    Vector2 differ = Vector2.zero;
    /// <summary>
    /// Last pointer position in the grandparent's local space; each drag event moves the copy by
    /// the delta from it.
    /// </summary>
    Vector2 beginPoint = Vector2.zero;
    /// <summary>
    /// Order matters: a drop on the entry at index k reports team number k+1.
    /// </summary>
    string[] teamName = new string[] { "TeamOne", "TeamTwo", "TeamThree", "TeamFour", "TeamFive", "TeamSix" };
    string[] memberName = new string[] { "MemberOne", "MemberTwo", "MemberThree", "MemberFour", "MemberFive" };
    Dictionary<int, TeamWorkMemberCell> memberDic = new Dictionary<int, TeamWorkMemberCell>();
    void Awake()
    {
        BtnLeave = transform.Find("BtnLeave");
        PanelMember = transform.Find("PanelMember");
        title = PanelMember.Find("Text").GetComponent<Text>();
        ContentMenber = PanelMember.Find("ContentMenber");
        MemberCell = PanelMember.Find("MemberCell");
        // The template stays hidden so that only its clones show.
        MemberCell.gameObject.SetActive(false);
        for (int i = 1; i <= MaxMemberValue; i++)
        {
            GameObject itemobj = Instantiate(MemberCell).gameObject;
            itemobj.transform.SetParent(ContentMenber);
            itemobj.transform.localPosition = Vector3.zero;
            itemobj.transform.localScale = Vector3.one;
            itemobj.gameObject.SetActive(true);
            itemobj.name = memberName[i - 1];
            var teamscript = itemobj.GetComponent<TeamWorkMemberCell>();
            if (teamscript == null)
            {
                teamscript = itemobj.AddComponent<TeamWorkMemberCell>();
            }
            memberDic.Add(i, teamscript);
            // Each cell reports through this panel's forwarders and uses the grandparent as its
            // drag container.
            teamscript.SetMemberObj(TeamMoveObjAction, GetIsMoveTeamBool, transform.parent.parent);
        }

    }


    void Start()
    {

        EventTriggerListener.Get(BtnLeave.gameObject).onBeginDrag = OnBtnLeaveBeginDrag;
        EventTriggerListener.Get(BtnLeave.gameObject).onDrag = OnBtnLeaveDrag;
        EventTriggerListener.Get(BtnLeave.gameObject).onEndDrag = OnBtnLeaveEndDrag;
    }
    public void SetTeamTitle(int i)
    {
        GroupValue = i;
        // For example, 3 gives "3队".
        string text = string.Format("{0}队", i);
        title.text = text;
    }
    /// <summary>
    /// 设置刷新小队信息
    /// </summary>
    /// <param name="groupInfo"></param>
    public void SetInfo(TeamworkTeamData groupInfo)
    {
        currGroupInfo = groupInfo;
        Refresh();
    }
    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        List<TeamMemberData> teamList = null;
        if (currGroupInfo != null)
        {
            teamList = currGroupInfo.TeamRoles;
        }

        // i is the position in memberDic's enumeration and selects the role from teamList. With
        // two roles, cells 0 and 1 get them and cells 2 to 4 get null. With no team data, every
        // cell gets null and none is lead. The first cell is lead whenever team data exists, even
        // if the list is empty.
        int i = 0;
        foreach (TeamWorkMemberCell item in memberDic.Values)
        {
            bool islead = false;
            if (currGroupInfo != null && i == 0)
            {
                islead = true;
            }
            TeamMemberData memberinfo = null;
            if (currGroupInfo != null && i < teamList.Count && teamList[i] != null)
            {
                memberinfo = teamList[i];
            }
            item.SetMemberInfo(memberinfo,islead);
            i++;
        }
    }

    public void SetTargeObj(GetMoveObjAction objAction, GetIsMoveTeam MoveAction)
    {
        MoveObjAction = objAction;
        MoveTeamAction = MoveAction;
    }
    /// <summary>
    /// 询问父类是否允许移动小队
    /// </summary>
    /// <returns></returns>
    bool GetIsMoveTeamBool()
    {
        return MoveTeamAction();
    }
    #region 控制移动相关

    #region 队员移动相关

    /// <summary>
    /// 通知父类生成对象
    /// </summary>
    /// <param name="obj"></param>
    void TeamMoveObjAction(GameObject obj)
    {
        MoveObjAction(obj);
    }
    #endregion
    /// <summary>
    /// 屏幕坐标转换
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private Vector2 ScreenPointTransform(Vector2 point)
    {
        Vector2 vec2;
        RectTransform parentRectTransform = transform.parent.parent.GetComponent<RectTransform>();
        // The point argument is ignored here; the current mouse position is converted into the
        // grandparent's local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, GameGlobal.UICamera, out vec2);
        return vec2;
    }
    #region 离开小队按钮
    void OnBtnLeaveBeginDrag(GameObject go, PointerEventData e)
    {
        // The argument 0 is passed as the manager expects; a non-leader gets a hint and no drag
        // starts.
        if (!TeamWorkManager.IsTeamWorkLeader(0))//不是队长无法进行拖动
        {
            HintMsgView.Hint(GameGlobal.GetLang("你没有权限执行该操作"));
            return;
        }
        // The team data is saved before the permission check, because the drag and end-drag
        // handlers read it back from the manager.
        TeamWorkManager.SetSaveTeamData(currGroupInfo);
        if (!MoveTeamAction() || currGroupInfo == null)
        {
            return;
        }
        beginPoint = ScreenPointTransform(Input.mousePosition);
        // The copy is placed under the grandparent with this cell's pivot, 180 units below the
        // pointer.
        targeObj = Instantiate(PanelMember).gameObject;
        rectTarge = targeObj.transform.GetComponent<RectTransform>();
        targeObj.transform.parent = transform.parent.parent;
        RectTransform targertrans = this.transform.GetComponent<RectTransform>();
        rectTarge.pivot = targertrans.pivot;

        rectTarge.anchoredPosition = new Vector2(beginPoint.x, beginPoint.y-180);
        targeObj.transform.localScale = Vector3.one;
        Debug.LogError("坐标转换：" + beginPoint);
        // Hands the copy to the owner, which end drag later clears with null.
        MoveObjAction(targeObj.gameObject);
    }

    void OnBtnLeaveDrag(GameObject go, PointerEventData e)
    {
        if (!TeamWorkManager.IsTeamWorkLeader(0))//不是队长无法进行拖动
        {
            return;
        }
        var savegroup = TeamWorkManager.GetSaveTeamData();
        if (!MoveTeamAction() || savegroup == null)
        {
            return;
        }
        // rectTarge is null when begin drag returned before creating the copy.
        if (rectTarge == null)
        {
            return;
        }
        Vector2 point = ScreenPointTransform(Input.mousePosition);
        // Example: with beginPoint (100,50) and pointer (110,40), the delta is (10,-10). The copy
        // moves by that delta, and beginPoint becomes (110,40).
        differ = point - beginPoint;
        rectTarge.anchoredPosition += differ;
        beginPoint = point;
    }

    void OnBtnLeaveEndDrag(GameObject go, PointerEventData e)
    {
        if (!TeamWorkManager.IsTeamWorkLeader(0))//不是队长无法进行拖动
        {
            return;
        }
        var savegroup = TeamWorkManager.GetSaveTeamData();
        if (!MoveTeamAction() || savegroup == null)
        {
            return;
        }
        Ray ray = GameGlobal.UICamera.ScreenPointToRay(Input.mousePosition);
        // Physics.RaycastAll only hits 3D colliders, so team targets need them, and they are
        // matched by their collider names.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        bool isfind = false;
        string teamStr = string.Empty;
        // findindex grows once per non-matching name. For a single hit named "TeamThree", it goes
        // 1, 2, 3 and stops at index 2, giving 3.
        int findindex = 1;
        foreach (var item in hits)
        {
            string objName = item.collider.name;
            if (objName.Contains("Team"))
            {
                for (int i = 0; i < teamName.Length; i++)
                {
                    if (objName.Contains(teamName[i]))
                    {

                        teamStr = teamName[i];
                        isfind = true;
                        break;
                    }
                    findindex++;
                }
            }
        }

        if (isfind)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkMoveMember, "grouop", teamStr,0, savegroup.TeamID, findindex,0);
        }
        // The owner is cleared and the copy destroyed whether or not a team was hit.
        MoveObjAction(null);
        Destroy(targeObj);
    }

    #endregion
    #endregion
}

/*
 * Drives one member slot in the team-work roster: it shows a member's life bar, class icon, level,
 * name and post badge, and lets the team-work leader drag that member onto another slot.
 * SetMemberInfo fills the slot, and SetMemberObj supplies the two delegates that every drag step
 * calls. A click stores the member's role id in TeamWorkManager and publishes EVE_TeamWorkSetting,
 * which is how TeamWorkMemberSetting learns whom to act on. A drag saves the member in
 * TeamWorkManager at its start, moves a floating copy of MemberMsg, and on release raycasts for a
 * Team/Member collider before publishing EVE_TeamWorkMoveMember.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamWorkMemberCell : MonoBehaviour
{
    private   Transform   memberObj;
    private Image ImgLife;
    private Image ImgOcc;
    private Image ImgTop;
    private Text TxtPost;

    private Text TxtLv;
    private Outline lineLv;

    private Text TxtName;
    private Outline lineName;

    private GameObject targeMemberObj;
    private RectTransform rectTarge;

    /// <summary>
    /// Pointer position from the previous drag step, in the local space of the cell's grandparent;
    /// differ is the step-to-step delta applied to the floating copy.
    /// </summary>
    private Vector2 differ = Vector3.zero;
    private Vector2 beginPoint = Vector3.zero;

    public delegate void GetMemberMoveObjAction(GameObject obj);

    public delegate bool GetMemberIsMoveTeam();

    public GetMemberMoveObjAction MoveObjAction;
    public GetMemberIsMoveTeam MoveTeamAction;
    /// <summary>
    /// Array order defines the 1-based team and member indices sent when a drag ends, so reordering
    /// these arrays changes which slot a drop targets.
    /// </summary>
    private string[] teamName = new string[] { "TeamOne", "TeamTwo", "TeamThree", "TeamFour", "TeamFive", "TeamSix" };
    private string[] memberName = new string[] { "MemberOne", "MemberTwo", "MemberThree", "MemberFour", "MemberFive" };
    public Transform memberParent;

    private TeamMemberData currMemberData;

    void Awake()
    {
        // Every lookup below assumes this child hierarchy; TxtLv and TxtName each carry both a
        // Text and an Outline on the same object.
        memberObj = transform.Find("MemberMsg");
        ImgLife = memberObj.Find("ImgLife").GetComponent<Image>();
        ImgOcc = memberObj.Find("ImgOcc").GetComponent<Image>();
        ImgTop = memberObj.Find("ImgTop").GetComponent<Image>();
        TxtPost = ImgTop.transform.Find("TxtPost").GetComponent<Text>();
        TxtLv = memberObj.Find("TxtLv").GetComponent<Text>();
        lineLv = memberObj.Find("TxtLv").GetComponent<Outline>();
        TxtName = memberObj.Find("TxtName").GetComponent<Text>();
        lineName = memberObj.Find("TxtName").GetComponent<Outline>();
    }

    void Start()
    {
        // Plain assignment replaces any handler already on the listener, so this cell owns the
        // click and drag callbacks of its GameObject.
        EventTriggerListener.Get(gameObject).onClick =
            new EventTriggerListener.VoidDelegate(OnMemberClick);


        EventTriggerListener.Get(gameObject).onBeginDrag =
            new EventTriggerListener.DragDelegate(OnMemberBeginDrag);


        EventTriggerListener.Get(gameObject).onDrag =
            new EventTriggerListener.DragDelegate(OnMemberDrag);


        EventTriggerListener.Get(gameObject).onEndDrag =
            new EventTriggerListener.DragDelegate(OnMemberEndDrag);
    }

    /// <summary>
    /// 设置成员数据
    /// </summary>
    /// <param name="memberData"></param>
    /// <param name="isCaptain"></param>
    public void SetMemberInfo(TeamMemberData memberData = null, bool isCaptain = false)
    {
        currMemberData = memberData;

        bool isLeader = false;
        if (currMemberData != null)
        {
            // Passing null clears the slot: every element below is hidden and the data fields are
            // left as they were.
            isLeader = TeamWorkManager.IsTeamWorkLeader(currMemberData.RoleID);
        }
        ImgLife.gameObject.SetActive(currMemberData != null);
        ImgOcc.gameObject.SetActive(currMemberData != null);
        // The post badge shows for a captain or for the team-work leader; when both apply, the
        // leader label wins below.
        ImgTop.gameObject.SetActive(currMemberData != null && (isCaptain ? true : isLeader));
        TxtLv.gameObject.SetActive(currMemberData != null);
        TxtName.gameObject.SetActive(currMemberData != null);

        if (currMemberData != null)
        {
            ImgLife.gameObject.SetActive(true);
            // Life ratio, e.g. 300 of 1200 gives fillAmount 0.25.
            ImgLife.fillAmount = currMemberData.CurrentLifeV / (float)currMemberData.MaxLifeV;

            string bgName = "bg-tuandui-tz-N";
            Color color1 = new Color(0.93f, 0.95f, 0.98f);
            Color color2 = new Color(0.74f, 0.85f, 0.99f);
            Color color3 = new Color(0.03f, 0.1f, 0.19f, 0.14f);
            // Members who can administer get the H background and warmer text and outline colours;
            // all others keep the N set.
            if (TeamWorkManager.IsCanAdministration(currMemberData.RoleID))
            {
                bgName = "bg-tuandui-tz-H";
                color1 = new Color(0.95f, 0.36f, 0.23f);
                color2 = Color.white;
                color3 = new Color(0.79f, 0f, 0f, 0.22f);
            }
            spriteLoaderExt.LoadSprite(ImgLife, "teamWork", bgName, true);

            SetMemberOccupation(ImgOcc);

            string lang = string.Empty;
            if (isLeader)
            {
                lang = GameGlobal.GetLang("团长");
            }
            else if (isCaptain)
            {
                lang = GameGlobal.GetLang("队长");
            }
            TxtPost.text = lang;
            TxtLv.text =  string.Format("Lv.{0}", currMemberData.Level.ToString());
            TxtLv.color = color1;

            TxtName.text = currMemberData.RoleName;
            TxtName.color = color2;
            lineName.effectColor = color3;

            TeamMemberData mainData = TeamWorkManager.GetMemberInfoByRoleId(GameGlobal.Data.roleData.RoleID);
            if (mainData != null)
            {
                // The life bar is hidden when the local player's own record is found and this
                // member is on another map or copy map.
                if (mainData.MapCode != currMemberData.MapCode || mainData.CopyMapID != currMemberData.CopyMapID)
                {
                    ImgLife.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 设置成员职业
    /// </summary>
    /// <param name="imgOcc"></param>
    public void SetMemberOccupation(Image imgOcc)
    {
        // Reads currMemberData without a null check; SetMemberInfo calls it only after confirming
        // the data is set.
        string occName = string.Empty;
        string caption = "N";
        if (TeamWorkManager.IsCanAdministration(currMemberData.RoleID))
        {
            caption = "H";
        }
        // Occupations 0 to 3 map to icon names with the N or H suffix; any other value leaves
        // occName empty.
        switch (currMemberData.Occupation)
        {
            case 0:
                occName = "icon-tuandui-zhanshi-" + caption;
                break;
            case 1:
                occName = "icon-tuandui-fashi-" + caption;
                break;
            case 2:
                occName = "icon-tuandui-cike-" + caption;
                break;
            case 3:
                occName = "icon-tuandui-yisheng-" + caption;
                break;
        }
        spriteLoaderExt.LoadSprite(imgOcc, "teamWork", occName, true);
    }

    /// <summary>
    /// 创建移动中的返回
    /// </summary>
    /// <param name="objAction"></param>
    /// <param name="MoveAction"></param>
    /// <param name="parent"></param>
    public void SetMemberObj(GetMemberMoveObjAction objAction, GetMemberIsMoveTeam MoveAction, Transform parent)
    {
        // The drag handlers call both delegates, so this must run before a drag starts on the
        // cell.
        MoveObjAction = objAction;
        MoveTeamAction = MoveAction;
        memberParent = parent;
    }

    #region 点击
    /// <summary>
    /// 打开成员设置面板
    /// </summary>
    /// <param name="go"></param>
    private void OnMemberClick(GameObject go)
    {
        // Empty slots and the local player's own slot open no settings panel.
        if (currMemberData == null)
        {
            return;
        }
        else if (currMemberData.RoleID == GameGlobal.Data.roleData.RoleID)
        {
            return;
        }
        // TeamWorkMemberSetting reads this id back in its OnEnable to pick the member it acts on.
        TeamWorkManager.SetCurrChoiseRoleId(currMemberData.RoleID);

        LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkSetting);
    }
    #endregion

    #region 拖拽
    /// <summary>
    /// 屏幕坐标转移
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private Vector2 ScreenPointTransform(Vector2 point)
    {
        Vector2 cellPoint = new Vector2();
        // Converts the current mouse position, not the argument, into the grandparent's local
        // space, the same parent the floating copy is placed under.
        RectTransform pre = transform.parent.parent.GetComponent<RectTransform>();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pre, Input.mousePosition, GameGlobal.UICamera,out cellPoint);
        return cellPoint;
    }

    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="go"></param>
    /// <param name="e"></param>
    private void OnMemberBeginDrag(GameObject go, PointerEventData e)
    {
        if (!TeamWorkManager.IsTeamWorkLeader())
        {
            HintMsgView.Hint(GameGlobal.GetLang("你没有权限执行该操作"));
            return;
        }

        // The member is saved before the later checks, and OnMemberDrag and OnMemberEndDrag read
        // it back from TeamWorkManager rather than from this cell.
        TeamWorkManager.SetSaveMemberData(currMemberData);
        if (!MoveTeamAction() || currMemberData == null)
        {
            return;
        }

        beginPoint = ScreenPointTransform(Input.mousePosition);

        // The copy of MemberMsg is what the user sees moving; the slot itself stays in place.
        targeMemberObj = Instantiate<Transform>(memberObj).gameObject;
        rectTarge = targeMemberObj.transform.GetComponent<RectTransform>();
        targeMemberObj.transform.parent = transform.parent.parent;
        // An overriding Canvas whose sorting order comes from TeamWorkManager makes the copy draw
        // as its own layer.
        Canvas comp = targeMemberObj.AddComponent<Canvas>();
        comp.overrideSorting = true;
        comp.sortingOrder = TeamWorkManager.GetMemberCanvas();
        targeMemberObj.AddComponent<UIEffectOrder>();

        RectTransform parentObj = transform.GetComponent<RectTransform>();
        rectTarge.anchorMin = parentObj.anchorMin;
        rectTarge.anchorMax = parentObj.anchorMax;
        rectTarge.pivot = parentObj.pivot;
        // The copy takes the cell's anchors and pivot and is offset from the pointer by fixed
        // amounts.
        rectTarge.anchoredPosition = new Vector2(beginPoint.x + 80, beginPoint.y - 180 - 35);
        targeMemberObj.transform.localScale = transform.localScale;
        MoveObjAction(targeMemberObj.gameObject);
    }

    /// <summary>
    /// 拖拽过程
    /// </summary>
    /// <param name="go"></param>
    /// <param name="e"></param>
    private void OnMemberDrag(GameObject go, PointerEventData e)
    {
        if (!TeamWorkManager.IsTeamWorkLeader())
        {
            return;
        }

        TeamMemberData data = TeamWorkManager.GetSaveMemberData();

        if (!MoveTeamAction() || data == null)
        {
            return;
        }
        if (rectTarge == null)
        {
            return;
        }
        Vector2 point = ScreenPointTransform(Input.mousePosition);
        // Only the delta is applied: beginPoint (100,50) and point (110,45) give differ (10,-5),
        // which is added to the copy's position, then beginPoint becomes (110,45) for the next
        // step.
        differ = point - beginPoint;
        rectTarge.anchoredPosition = rectTarge.anchoredPosition + differ;
        beginPoint = point;
    }

    /// <summary>
    /// 移动成员队伍
    /// </summary>
    /// <param name="go"></param>
    /// <param name="e"></param>
    private void OnMemberEndDrag(GameObject go, PointerEventData e)
    {
        if (!TeamWorkManager.IsTeamWorkLeader())
        {
            return;
        }
        TeamMemberData data = TeamWorkManager.GetSaveMemberData();

        if (!MoveTeamAction() || data == null)
        {
            return;
        }

        Ray ray = GameGlobal.UICamera.ScreenPointToRay(Input.mousePosition);
        // Drop targets are found with 3D physics colliders hit by a ray from the UI camera through
        // the pointer.
        RaycastHit[] allHitPoints = Physics.RaycastAll(ray);
        bool isMatch = false;
        int previveTeamIndex = 1;
        int previveMemberIndex = 1;
        string previveMemberName = string.Empty;
        foreach (var item in allHitPoints)
        {
            var name = item.collider.name;
            if (name.Contains("Team"))
            {
                // The index counts from 1 in teamName order; if the only team hit is a collider
                // whose name contains TeamThree, the index ends at 3.
                for (int i = 0; i < teamName.Length; i++)
                {
                    if (name.Contains(teamName[i]))
                    {
                        break;
                    }
                    previveTeamIndex++;
                }
            }
            if (name.Contains("Member"))
            {
                for (int j = 0; j < memberName.Length; j++)
                {
                    if (name.Contains(memberName[j]))
                    {
                        previveMemberName = memberName[j];
                        // Only a member-slot hit sets isMatch; a team hit alone publishes nothing.
                        isMatch = true;
                        break;
                    }
                    previveMemberIndex++;
                }
            }
        }
        if (isMatch)
        {
            LogicEvnetSystem.Publish(LogicEventType.EVE_TeamWorkMoveMember, "member", previveMemberName, data.RoleID, 0, previveTeamIndex, previveMemberIndex);
        }
        // Whether or not a slot matched, the holder is told there is no moving object and the
        // floating copy is destroyed.
        MoveObjAction(null);
        Destroy(targeMemberObj);
    }
    #endregion
}

/*
 * A UI cell that shows one team member or applicant: level, name, two scaled stat values and a 3D
 * character model, plus badges for leader, selection and auto-matching. Setting MemberData copies
 * the member's fields into a new TeamUIItemNode and assigns Node, whose setter fills or clears the
 * texts, updates the matching badge and builds or removes the model. Type decides whether the
 * leader badge shows, and clicks are passed on through onClickCell. Awake must run before any of
 * these properties is set, because it finds every child widget that the setters write to.
 */
using DG.Tweening;
using TeldeRia;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class TeamUIViewCell : NKMonoBehaviour
{
    public enum ViewType
    {
        Team,
        Apply
    };

    private Text level;
    private Text roleName;
    private Text xiuwei;
    private Text xiuweiV;
    private Text xiulian;
    private Text xiulianV;
    private GameObject Leader;
    private GameObject Selected;
    private GameObject Match;
    private Transform ModelParent;

    public System.Action<TeamUIViewCell> onClickCell;

    public TeamMemberData memberData;

    public TeamMemberData MemberData
    {
        get { return memberData; }
        set
        {
            memberData = value;
            if (value == null)
            {
                // The check reads the old node, which is only cleared on the next line, so
                // OnSetLeaderModelBack(false) runs only when the cell was holding the local
                // player's own role.
                if (node != null && node.OtherRoleID == GameGlobal.Data.RoleID)
                {
                    NKRolesSpore.Instance.OnSetLeaderModelBack(false);
                }
                Node = null;
            }
            else
            {
                // A fresh node is built on each assignment, so Node's setter always rebuilds the
                // texts and the model.
                var itemNode = new TeamUIItemNode();
                itemNode.OtherRoleID = value.RoleID;
                itemNode.OtherRoleName = value.RoleName;
                itemNode.Occupation = value.Occupation;
                itemNode.Level = value.Level;
                itemNode.Xiuwei = value.InnerBeauty;
                itemNode.Xiulian = value.Practice;
                itemNode.GoodsDataList = value.GoodsData;
                itemNode.MyWingData = value.WingData;
                itemNode.roleSex = value.RoleSex;
                itemNode.DressList = value.DressList;
                itemNode.DressShowList = value.DressShowList;
                Node = itemNode;
            }
        }
    }

    private TeamUIItemNode node = null;

    public TeamUIItemNode Node
    {
        get { return node; }
        set
        {
            node = value;
            if (Node != null)
            {
                level.text = string.Format("Lv.{0}", Node.Level);
                roleName.text = Node.OtherRoleName;
                xiuwei.text = PlayerInfo.GetStrName(PlayerInfo.Type.Xiuwei);
                // Stored values are scaled by 0.0001 and formatted with F, so 12345 shows as 1.23
                // with the default two decimals.
                xiuweiV.text = string.Format("{0:F}", Node.Xiuwei * 0.0001f);
                xiulian.text = PlayerInfo.GetStrName(PlayerInfo.Type.Xiulian);
                xiulianV.text = string.Format("{0:F}", Node.Xiulian * 0.0001f);
                // A filled cell never shows the matching badge, because the AutoMatching setter
                // hides Match whenever Node is set.
                AutoMatching = false;
                Show3DModel();
            }
            else
            {
                level.text = string.Empty;
                roleName.text = string.Empty;
                xiuwei.text = string.Empty;
                xiuweiV.text = string.Empty;
                xiulian.text = string.Empty;
                xiulianV.text = string.Empty;
                // An empty cell shows the matching badge only when the current team's AutoMatch
                // flag equals 1.
                AutoMatching = GameGlobal.Data.CurrentTeamData.AutoMatch == 1;
                UIUtility.DestroyAllChild(ModelParent);
            }
        }
    }

    private ViewType viewType = ViewType.Team;

    public ViewType Type
    {
        get { return viewType; }
        set
        {
            viewType = value;
            switch (value)
            {
                case ViewType.Team:
                    // The badge is worked out only when Type is set, so assigning Node later does
                    // not refresh it. An empty cell gets no badge.
                    IsLeader = Node != null ? TeamManager.IsLeader(Node.OtherRoleID) : false;
                    break;
                case ViewType.Apply:
                    IsLeader = false;
                    break;
            }
        }
    }

    private bool isSelected = false;

    public bool IsSelected
    {
        get { return isSelected; }
        set
        {
            // Calls on an empty cell are ignored, and isSelected keeps its previous value.
            if (Node == null)
            {
                return;
            }
            isSelected = value;
            Selected.SetActive(value);
        }
    }

    public bool IsLeader
    {
        set
        {
            Leader.SetActive(value);
            // For English, spaces in the badge label become line breaks and the line spacing is
            // tightened. Running this again is harmless because no spaces remain after the first
            // time.
            if (value && GameGlobal.currentLanguage == "English")
            {
                Leader.transform.Find("Text").GetComponent<Text>().text = Leader.transform.Find("Text").GetComponent<Text>().text.Replace(' ', '\n');
                Leader.transform.Find("Text").GetComponent<Text>().lineSpacing = 0.7f;
            }
        }
    }

    public int index = -1;

    private bool autoMatching = false;

    public bool AutoMatching
    {
        get { return autoMatching; }
        set
        {
            autoMatching = value;
            // The flag is always stored, but the badge is visible only while the cell is empty.
            if (Node == null)
            {
                Match.SetActive(value);
            }
            else
            {
                Match.SetActive(false);
            }
        }
    }

    public void Awake()
    {
        level = transform.Find("Level").GetComponent<Text>();
        roleName = transform.Find("Name").GetComponent<Text>();
        xiuwei = transform.Find("Xiuwei").GetComponent<Text>();
        xiuweiV = transform.Find("Xiuwei/Text").GetComponent<Text>();
        xiulian = transform.Find("Xiulian").GetComponent<Text>();
        xiulianV = transform.Find("Xiulian/Text").GetComponent<Text>();
        Leader = transform.Find("Leader").gameObject;
        Selected = transform.Find("Selected").gameObject;
        Match = transform.Find("Match").gameObject;
        ModelParent = transform.Find("3DParent");

        // A click passes the cell itself to onClickCell, if a handler is assigned.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (onClickCell != null)
            {
                onClickCell(this);
            }
        });
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// Clears the model and the texts and hides the matching badge, but leaves Node and memberData
    /// set.
    /// </summary>
    public void DestroyModel()
    {
        UIUtility.DestroyAllChild(ModelParent);
        level.text = string.Empty;
        roleName.text = string.Empty;
        xiuwei.text = string.Empty;
        xiuweiV.text = string.Empty;
        xiulian.text = string.Empty;
        xiulianV.text = string.Empty;
        AutoMatching = false;
    }

    void Show3DModel()
    {
        // When the cell is inactive in the hierarchy, no model is built until Node is assigned
        // again.
        if (!transform.gameObject.activeInHierarchy)
            return;

        UIUtility.DestroyAllChild(ModelParent);

        var clotheList = GameGlobal.GetOpenClothesByGoodsData(Node.DressList, Node.DressShowList);

        // Once the model object is created, the callback adds effects to it based on the node's
        // goods list.
        GlobalMethod.CreatePlayer3dModel(Node.Occupation, Node.roleSex, Node.OtherRoleName, ModelParent, Node.GoodsDataList,
            Node.MyWingData, clotheList, 120.0f, go =>
            {
                GameGlobal.AddStrongEffect2Role(Node.OtherRoleID, go, Node.GoodsDataList, Node.Occupation, true);
            }, -1, NDKRoleSpore.AniControllerName.Skill);
    }
    
    /// <summary>
    /// Runs on every destruction, whichever member the cell held.
    /// </summary>
    private void OnDestroy()
    {
        NKRolesSpore.Instance.OnSetLeaderModelBack(false);
    }
}

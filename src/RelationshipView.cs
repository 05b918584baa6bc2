/*
 * Builds a role's relationship page from a RelationshipContext: the role itself, partner, master,
 * master's partner, fellow disciples, sworn siblings and apprentices. OnEnter first sorts the
 * context's relationship list into fields by RelationshipType, then InitUI draws every head slot
 * from those fields. Most slots end in one of four states, set by setHeadInfo (filled), setHeadAdd
 * (add prompt), setHeadClear (blank placeholder) or setHeadNull (none marker). Add prompts appear
 * only when the viewed role is the logged-in role, and clicking one opens a popup that can path to
 * an NPC. Disciple and sibling rank labels are looked up in the name dictionaries using keys built
 * from slot index, seniority and sex.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

public class RelationshipView : UIFramework.BaseView
{
    private Button Button_Close;

    // 玩家的信息
    private int roleID;
    /// <summary>
    /// Compared with each sworn sibling's BirthDay in GetSwornBrotherName to pick rank offset and
    /// seniority flag.
    /// </summary>
    private int roleBirthDay;
    /// <summary>
    /// Compared with each fellow disciple's ApprenticeTime in GetMasterApprenticeName to decide who
    /// ranks above the viewed role.
    /// </summary>
    private long roleApprenticeTime;
    private int roleSex;
    private int roleOccupation;
    private string roleName;
    /// <summary>
    /// Read once in Awake from global role data, then compared with roleID in InitDate on every
    /// OnEnter.
    /// </summary>
    private int myRoleID;
    /// <summary>
    /// Gates every add prompt; when false, empty relations show the none marker or a blank slot
    /// instead.
    /// </summary>
    private bool isMyRelationShip; //是否自己查看自己关系页

    // 各种类型的关系数据
    private TeldeRia.Common.Data.RelationshipRoleData masterData; //师傅
    private TeldeRia.Common.Data.RelationshipRoleData masterCoupleData; //师公师娘
    /// <summary>
    /// Holds either an Engaged or a Spouse entry; if the list has both, the later one wins.
    /// </summary>
    private TeldeRia.Common.Data.RelationshipRoleData CoupleData; //情侣或配偶
    /// <summary>
    /// These lists are reused across OnEnter calls and cleared in InitListDate before refilling.
    /// </summary>
    private List<TeldeRia.Common.Data.RelationshipRoleData> masterApprenticeData = new List<RelationshipRoleData>(); //同门师兄弟
    private List<TeldeRia.Common.Data.RelationshipRoleData> swornBrotherData = new List<RelationshipRoleData>(); //结拜兄弟
    private List<TeldeRia.Common.Data.RelationshipRoleData> apprenticeData = new List<RelationshipRoleData>(); //徒弟

    // UI组件
    private GameObject ownHead;
    private GameObject coupleHead;
    private GameObject masterHead;
    private GameObject masterCoupleHead;
    private GameObject masterCoupleImg; //师公/师娘的背景
    /// <summary>
    /// Slot counts cap what is shown: the fill loops run over the array length, so entries beyond
    /// it are not displayed.
    /// </summary>
    public GameObject[] classMateAry = new GameObject[4]; //同门师兄弟UI数组
    public GameObject[] swornBrotherAry = new GameObject[4]; //结拜兄弟UI数组
    public GameObject[] apprenticeAry = new GameObject[5]; //徒弟UI数组

    // 关系类型的字典
    private Dictionary<string, string> MasterApprenticeName = new Dictionary<string, string>()
    {
        { "110", "大师兄"},
        { "210", "二师兄"},
        { "310", "三师兄"},
        { "410", "四师兄"},
        { "111", "大师姐"},
        { "211", "二师姐"},
        { "311", "三师姐"},
        { "411", "四师姐"},
        { "200", "二师弟"},
        { "300", "三师弟"},
        { "400", "四师弟"},
        { "500", "小师弟"},
        { "201", "二师妹"},
        { "301", "三师妹"},
        { "401", "四师妹"},
        { "501", "小师妹"},
    };
    /// <summary>
    /// Same key layout as MasterApprenticeName, built by GetSwornBrotherName with BirthDay deciding
    /// the flag.
    /// </summary>
    private Dictionary<string, string> SwornBrotherName = new Dictionary<string, string>()
    {
        { "110", "大哥"},
        { "210", "二哥"},
        { "310", "三哥"},
        { "410", "四哥"},
        { "111", "大姐"},
        { "211", "二姐"},
        { "311", "三姐"},
        { "411", "四姐"},
        { "200", "二弟"},
        { "300", "三弟"},
        { "400", "四弟"},
        { "500", "五弟"},
        { "201", "二妹"},
        { "301", "三妹"},
        { "401", "四妹"},
        { "501", "五妹"},
    };
    /// <summary>
    /// Keyed by slot index plus one, so it covers exactly the five apprentice slots.
    /// </summary>
    private Dictionary<int, string> ApprenticeName = new Dictionary<int, string>()
    {
        {1, "大徒弟"},
        {2, "二徒弟"},
        {3, "三徒弟"},
        {4, "四徒弟"},
        {5, "小徒弟"},
    };

    /// <summary>
    /// Cast to int and compared with RelationshipType, so declaration order is the wire code:
    /// Engaged is 0 and MasterEngaged is 7; reordering changes the mapping.
    /// </summary>
    public enum RelationshipEnum
    {
        Engaged, //订婚
        Spouse,   //情侣或配偶
        Master,      //师傅
        MasterSpouse, //师公或师娘
        SwornBrother, //结拜兄弟
        MasterApprentice, //同门师兄弟
        Apprentice,   //徒弟
        MasterEngaged, //师傅订婚
    }

    #region UI 初始化
    /// <summary>
    /// Captures the logged-in role id, then caches child objects so the close handler below can be
    /// wired.
    /// </summary>
    private void Awake()
    {
        myRoleID = GameGlobal.Data.roleData.RoleID;
        initObj();

        // Closing also pops an open RolePop first, so the role popup does not stay behind the
        // closed page.
        Button_Close.onClick.AddListener(() =>
        {
            if (UISystem.IsUIOpen(UIType.RolePop))
            {
                UISystem.Pop(UIType.RolePop);
            }
            UISystem.Pop(UIType.RelationshipView);
        });
        // The click sound plays on pointer down, independently of the onClick close handler.
        EventTriggerListener.Get(Button_Close.gameObject).onDown = delegate (GameObject o)
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
    }

    /// <summary>
    /// Paths must match the prefab hierarchy; a missing child makes Find return null and the
    /// GetComponent or gameObject access fail.
    /// </summary>
    private void initObj()
    {
        Button_Close = transform.Find("BG/Button_Close").GetComponent<Button>();
        ownHead = transform.Find("BG/InnerBg/Own/OwnBg").gameObject;
        coupleHead = transform.Find("BG/InnerBg/Own/CoupleBg").gameObject;
        masterHead = transform.Find("BG/InnerBg/Master/MasterBg").gameObject;
        masterCoupleHead = transform.Find("BG/InnerBg/Master/MasterCouple").gameObject;
        masterCoupleImg = transform.Find("BG/InnerBg/Master/TutorCoupleImg").gameObject;
    }
    #endregion

    /// <summary>
    /// Data must be loaded before InitUI, which reads only the fields filled here.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // 数据
        InitDate(context);
        // UI
        InitUI();
    }

    #region 初始化数据
    private void InitDate(BaseContext context)
    {
        // The context must be a RelationshipContext; any other type throws InvalidCastException.
        var relationshipContext = (RelationshipContext)context;
        var relationData = relationshipContext.relationData.relationshipList;
        roleBirthDay = relationshipContext.relationData.BirthDay;
        roleApprenticeTime = relationshipContext.relationData.ApprenticeTime;
        roleID = relationshipContext.relationData.RoleID;
        roleSex = relationshipContext.relationData.Sex;
        roleOccupation = relationshipContext.relationData.Occupation;
        roleName = relationshipContext.relationData.RoleName;
        isMyRelationShip = myRoleID == roleID;

        InitListDate(relationData);
    }

    /// <summary>
    /// Resets every relation field before reading, so a reused view never shows the previous role's
    /// data; a null list leaves all relations empty.
    /// </summary>
    private void InitListDate(List<RelationshipRoleData> relationData)
    {
        CoupleData = null;
        masterData = null;
        masterCoupleData = null;

        apprenticeData.Clear();
        masterApprenticeData.Clear();
        swornBrotherData.Clear();
        if(relationData == null)
        {
            return;
        }
        for (int i = 0; i < relationData.Count; i ++)
        {
            // Single-valued relations keep the last matching entry; Engaged/Spouse share
            // CoupleData and MasterEngaged/MasterSpouse share masterCoupleData.
            switch(relationData[i].RelationshipType)
            {
                case ((int)RelationshipEnum.Apprentice):
                    apprenticeData.Add(relationData[i]);
                    break;
                case ((int)RelationshipEnum.Engaged):
                    CoupleData = relationData[i];
                    break;
                case ((int)RelationshipEnum.Spouse):
                    CoupleData = relationData[i];
                    break;
                case ((int)RelationshipEnum.Master):
                    masterData = relationData[i];
                    break;
                case ((int)RelationshipEnum.MasterApprentice):
                    // Entries carrying the viewed role's own id are skipped so the role is not
                    // listed as its own classmate or sibling.
                    if (relationData[i].RoleID != roleID)
                    {
                        masterApprenticeData.Add(relationData[i]);
                    }
                    break;    
                case ((int)RelationshipEnum.MasterEngaged):
                    masterCoupleData = relationData[i];  // 订婚对象当伴侣显示
                    break;
                case ((int)RelationshipEnum.MasterSpouse):
                    masterCoupleData = relationData[i];
                    break;
                case ((int)RelationshipEnum.SwornBrother):
                    if (relationData[i].RoleID != roleID)
                    {
                        swornBrotherData.Add(relationData[i]);
                    }
                    break;
            }
        }
        // Sorting must follow filling because the UI derives each rank from list position.
        SortList();
    }

    private void SortList()
    {
        apprenticeData.Sort(ApprenticeDataSort);
        masterApprenticeData.Sort(ApprenticeDataSort);
        swornBrotherData.Sort(SwornBrotherDataSort);
    }

    /// <summary>
    /// Orders ascending by ApprenticeTime with RoleID as tiebreak; times 80, 20, 50 sort to 20, 50,
    /// 80, so index 0 is the earliest.
    /// </summary>
    private int ApprenticeDataSort(RelationshipRoleData data, RelationshipRoleData data1)
    {
        if (data.ApprenticeTime.CompareTo(data1.ApprenticeTime) != 0)
        {
            return data.ApprenticeTime.CompareTo(data1.ApprenticeTime);
        }
        else
        {
            return data.RoleID.CompareTo(data1.RoleID);
        }
    }

    /// <summary>
    /// Orders ascending by BirthDay, then RoleID, matching the comparison in GetSwornBrotherName so
    /// positions map to contiguous ranks.
    /// </summary>
    private int SwornBrotherDataSort(RelationshipRoleData data, RelationshipRoleData data1)
    {
        if (data.BirthDay.CompareTo(data1.BirthDay) != 0)
        {
            return data.BirthDay.CompareTo(data1.BirthDay);
        }
        else
        {
            return data.RoleID.CompareTo(data1.RoleID);
        }
    }
    #endregion

    #region 初始化页面
    private void InitUI()
    {
        InitMyUI();   //角色自己的页面
        InitCouPleUI();  //自己的情侣或配偶
        InitMasterUI();  //师傅
        InitMasterCouple();  //师公或师娘 订婚对象也走此方法
        InitMasterApprenticeAryUI(masterApprenticeData, classMateAry);  //破空弟子
        InitswornBrotherAryUI(swornBrotherData, swornBrotherAry);  //结拜兄弟
        InitApprenticeAryUI(apprenticeData, apprenticeAry);  //徒弟
    }

    /// <summary>
    /// 角色自己的页面
    /// </summary>
    private void InitMyUI()
    {
        Image AddMark = ownHead.transform.Find("AddMark").GetComponent<Image>();
        Text nameText = ownHead.transform.Find("NameBg/Name").GetComponent<Text>();
        Button button = ownHead.GetComponent<Button>();
        //name
        nameText.text = GameGlobal.GetLang(roleName);
        //头像
        string resName = roleOccupation + "_" + roleSex;
        // Sprite name is Occupation_Sex, e.g. occupation 3 and sex 1 load "3_1".
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(AddMark, "Relationship", resName);
    }
    /// <summary>
    /// 初始化情侣或配偶信息
    /// </summary>
    private void InitCouPleUI()
    {
        // No partner: SetAddCouPle shows an add prompt on one's own page or the none marker
        // otherwise.
        if (CoupleData == null) 
        {
            SetAddCouPle();
        }
        else
        {
            setHeadInfo(coupleHead, CoupleData);
            Text RelationName = masterCoupleImg.transform.Find("RelationName").GetComponent<Text>();
            if (CoupleData.RelationshipType == ((int)RelationshipEnum.Engaged))
            {
                RelationName.text = GameGlobal.GetLang("情侣");
            }
            else if (CoupleData.RelationshipType == ((int)RelationshipEnum.Spouse))
            {
                RelationName.text = GameGlobal.GetLang("伴侣");
            }
        }
    }
    /// <summary>
    /// 初始化师傅信息
    /// </summary>
    private void InitMasterUI()
    {
        // No master: SetAddMaster decides between add prompt and none marker.
        if (masterData == null)
        {
            SetAddMaster();
        }
        else
        {
            setHeadInfo(masterHead, masterData);

            // RelationState is hidden by default in the filled-master case, so it is switched on
            // before its text is set.
            masterHead.transform.Find("RelationState").gameObject.SetActive(true);
            Text RelationState = masterHead.transform.Find("RelationState").GetComponent<Text>();
            RelationState.text = "师傅";
        }
    }
    /// <summary>
    /// 初始化师公或师娘信息
    /// </summary>
    private void InitMasterCouple()
    {
        // Sex 0 selects the first title and any other value the second; with no data the slot
        // shows a placeholder and a combined label.
        Text RelationName = masterCoupleImg.transform.Find("RelationName").GetComponent<Text>();
        if (masterCoupleData != null)
        {
            setHeadInfo(masterCoupleHead, masterCoupleData);
            masterCoupleHead.GetComponent<Button>().interactable = true;
            if (masterCoupleData.Sex == 0)
            {
                RelationName.text = GameGlobal.GetLang("师公");
            }
            else
            {
                RelationName.text = GameGlobal.GetLang("师娘");
            }
        }
        else
        {
            Image AddMark = masterCoupleHead.transform.Find("AddMark").GetComponent<Image>();
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(AddMark, "Relationship", "N_bg_wenhao");
            Text nameText = masterCoupleHead.transform.Find("NameBg/Name").GetComponent<Text>();
            nameText.text = string.Empty;
            RelationName.text = GameGlobal.GetLang("师公/ 师娘");
            masterCoupleHead.transform.Find("NameBg").gameObject.SetActive(false);

            // Listeners are removed and the button disabled so a handler attached for an earlier
            // role cannot fire.
            Button masterCoupleButton = masterCoupleHead.GetComponent<Button>();
            masterCoupleButton.onClick.RemoveAllListeners();
            masterCoupleButton.interactable = false;
        }
    }
    /// <summary>
    /// 初始化破空弟子
    /// </summary>
    private void InitMasterApprenticeAryUI(List<RelationshipRoleData> dataAry, GameObject[] objAry)
    {
        // Fills the first dataCount slots with ranked heads and blanks the rest; classmates never
        // get an add prompt.
        int dataCount = dataAry.Count;
        for (int i = 0; i < objAry.Length; i++)
        {
            if( i < dataCount)
            {
                setHeadInfo(objAry[i], dataAry[i]);
                objAry[i].GetComponent<Button>().interactable = true;
                // Index i feeds the rank; e.g. viewed role joined at 50, classmates at 20 and 80:
                // i=0 gives "110", i=1 (80 > 50) gives rank 3 and "300" for Sex 0.
                string relationStateStr = GameGlobal.GetLang(
                    MasterApprenticeName[GetMasterApprenticeName(dataAry[i], i)]);
                Text RelationState = objAry[i].transform.Find("RelationState").GetComponent<Text>();
                RelationState.text = relationStateStr;
            }
            else
            {
                setHeadClear(objAry[i]);
            }

        }
    }

    /// <summary>
    /// 初始化结拜兄弟
    /// </summary>
    private void InitswornBrotherAryUI(List<RelationshipRoleData> dataAry, GameObject[] objAry)
    {
        int dataCount = dataAry.Count;
        // With no siblings, slot 0 gets the add prompt (or none marker on another role's page) and
        // the remaining slots are blanked.
        if (dataCount == 0)
        {
            for (int i = 0; i < objAry.Length; i ++)
            {
                if (i != 0)
                {
                    setHeadClear(objAry[i]);
                }
                else
                {
                    SetAddBrother(objAry[0]);
                }
            }
        }
        else
        {
            for (int i = 0; i < objAry.Length; i++)
            {
                if (i < dataCount)
                {
                    setHeadInfo(objAry[i], dataAry[i]);
                    objAry[i].GetComponent<Button>().interactable = true;
                    // Same ranking as classmates but by BirthDay; e.g. viewed BirthDay 10,
                    // siblings 5 and 12 give "110" and "300" for Sex 0.
                    string relationStateStr = GameGlobal.GetLang(
                        SwornBrotherName[GetSwornBrotherName(dataAry[i], i)]);
                    Text RelationState = objAry[i].transform.Find("RelationState").GetComponent<Text>();
                    RelationState.text = relationStateStr;
                }
                else
                {
                    setHeadClear(objAry[i]);
                }
            }
        }
    }

    /// <summary>
    /// 初始化徒弟
    /// </summary>
    private void InitApprenticeAryUI(List<RelationshipRoleData> dataAry, GameObject[] objAry)
    {
        int dataCount = dataAry.Count;
        // Filled slots come first. The slot directly after the last student shows the add prompt
        // for one's own page. When all five slots are filled, i never equals dataCount and no add prompt
        // appears.
        for (int i = 0; i < objAry.Length; i++)
        {
            if(i < dataCount)
            {
                objAry[i].transform.Find("RelationState").gameObject.SetActive(true);
                // Slot 0 uses key 1, slot 4 key 5.
                string relationStateStr = GameGlobal.GetLang(ApprenticeName[i + 1]);
                Text RelationState = objAry[i].transform.Find("RelationState").GetComponent<Text>();
                RelationState.text = relationStateStr;
                setHeadInfo(objAry[i], dataAry[i]);
                objAry[i].GetComponent<Button>().interactable = true;
            }
            else if (i == 0)
            {
                if (isMyRelationShip)
                {
                    SetAddApprentice(objAry[i]);
                }
                else
                {
                    setHeadNull(objAry[i]);
                }
            }
            else if (i == dataCount)
            {
                if (isMyRelationShip)
                {
                    SetAddApprentice(objAry[i]);
                }
                else
                {
                    setHeadClear(objAry[i]);
                }
            }
            else
            {
                setHeadClear(objAry[i]);
            }
        }
    }
    #endregion

    #region 响应界面刷新
    /// <summary>
    /// 还没有师傅响应
    /// </summary>
    private void SetAddMaster()
    {
        // Reads the break-level node for the server's seal id; OpenMaster above 0 supplies the
        // level range, below 0 means the feature is closed, and exactly 0 reaches the popup with
        // both levels at 0.
        if (isMyRelationShip)
        {
            setHeadAdd(masterHead, "点击拜师");
            BreakLevelNode breakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(
                GameGlobal.Data.roleData.ServerSealID);
            int minLevel = 0;
            int maxLevel = 0;

            if (breakLevelNode.OpenMaster > 0)
            {
                minLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(
                     breakLevelNode.OpenMaster, MasterApprenticeType.MinimumLevel);
                maxLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(
                   breakLevelNode.OpenMaster, MasterApprenticeType.MaximumLevel);
            }
            // The same NPC id is passed to ShowPopup so confirming paths to that NPC.
            NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(132);
            string npcName = npcNode.SName;
            Button masterButton = masterHead.GetComponent<Button>();
            masterButton.interactable = true;
            // Clearing before adding keeps repeated OnEnter calls from stacking handlers on the
            // same button.
            masterButton.onClick.RemoveAllListeners();
            if (breakLevelNode.OpenMaster < 0)
            {
                masterButton.onClick.AddListener(() =>
                {
                    HintMsgView.Hint("封印未开放，无法拜师");
                });
            }
            else
            {
                masterButton.onClick.AddListener(() =>
                {
                    ShowPopup(132, string.Format(GameGlobal.GetLang("您尚未拜师，是否立即前往【{0}】处找个师傅，带您共同游戏？" +
                    "当前拜师需要{1}级-{2}级，并且服务器已开启拜师功能"), GameGlobal.GetLang(npcName), minLevel, maxLevel));
                });
            }
        }
        else
        {
            setHeadNull(masterHead);
        }
    }

    /// <summary>
    /// 还没有情侣或配偶响应
    /// </summary>
    private void SetAddCouPle()
    {
        // Shown only on one's own page; the popup formats the raw config strings, and int.Parse
        // throws FormatException if either value is not an integer.
        if (isMyRelationShip)
        {
            setHeadAdd(coupleHead, "点击订婚");
            NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(10112);
            string npcName = npcNode.SName;
            string minLevel = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedMinLevel");
            int needLevel = int.Parse(minLevel);
            string friendValue = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedFriendValue");
            int needFriendValue = int.Parse(friendValue);
            Button coupleHeadBtn = coupleHead.GetComponent<Button>();
            coupleHeadBtn.interactable = true;
            coupleHeadBtn.onClick.RemoveAllListeners();
            coupleHeadBtn.onClick.AddListener(() =>
            {
                ShowPopup(10112, string.Format(GameGlobal.GetLang("您当前尚未订婚，是否立即前往【{0}】处去求段姻缘？" +
                    "订婚需要{1}级以上，互相好友度达到【{2}】才可订婚"), GameGlobal.GetLang(npcName), minLevel, friendValue));
            });
        }
        else
        {
            setHeadNull(coupleHead);
        }
    }

    /// <summary>
    /// 还没有结拜兄弟响应
    /// </summary>
    private void SetAddBrother(GameObject head)
    {
        // Level and friendship thresholds come from the sworn config and are fixed when the
        // handler is built, not on click.
        if (isMyRelationShip)
        {
            this.setHeadAdd(head, "点击结拜");
            Button AddBotherBtn = head.GetComponent<Button>();
            head.GetComponent<Button>().interactable = true;
            NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(10113);
            string npcName = npcNode.SName;
            int needLevel = DataTableManager.Get<ConfigSworn>().Needlevel();
            int minTeamFriendValue = DataTableManager.Get<ConfigSworn>().MinTeamFriendValue();
            AddBotherBtn.onClick.RemoveAllListeners();
            AddBotherBtn.onClick.AddListener(() =>
            {
                ShowPopup(10113, string.Format(GameGlobal.GetLang("是否立即到【{0}】处寻个并肩作战的兄弟？结拜需要{1}级以上，" +
                    "互相好友度达到【{2}】才可结拜"), GameGlobal.GetLang(npcName), needLevel, minTeamFriendValue));
            });
        }
        else
        {
            setHeadNull(head);
        }
    }

    /// <summary>
    /// 还没有徒弟响应
    /// </summary>
    private void SetAddApprentice(GameObject head)
    {
        // Does not check isMyRelationShip; InitApprenticeAryUI calls it only on one's own page.
        setHeadAdd(head, "点击收徒");
        BreakLevelNode breakLevelNode = DataTableManager.Get<ConfigBreakLevel>().GetBackBreakLevelNode(
                GameGlobal.Data.roleData.ServerSealID);
        int minLevel = 0;
        if (breakLevelNode.OpenMaster > 0)
        {
            minLevel = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(
            breakLevelNode.OpenMaster, MasterApprenticeType.AnApprenticeRank);
        }
        Button button = head.GetComponent<Button>();
        NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(132);
        string npcName = npcNode.SName;
        button.onClick.RemoveAllListeners();
        // Mirrors SetAddMaster: a negative OpenMaster shows a hint, otherwise the popup uses the
        // apprentice rank level.
        if (breakLevelNode.OpenMaster < 0)
        {
            button.onClick.AddListener(() =>
            {
                HintMsgView.Hint("封印未开放，无法收徒");
            });
        }
        else
        {
            button.onClick.AddListener(() =>
            {
                ShowPopup(132, string.Format(GameGlobal.GetLang("是否立即前往【{0}】处收个徒弟，带他共同游戏？" +
                "当前收徒需要{1}级以上，并且服务器已开启拜师功能"), GameGlobal.GetLang(npcName), minLevel));
            });
        }
    }

    /// <summary>
    /// 有关系数据时角色头像UI响应
    /// </summary>
    private void setHeadInfo(GameObject headObj, RelationshipRoleData roleData)
    {
        // A null roleData leaves the slot untouched.
        if (roleData != null)
        {
            Image headImg = headObj.transform.Find("AddMark").GetComponent<Image>();
            Button headBtn = headObj.GetComponent<Button>();
            Text nameText = headObj.transform.Find("NameBg/Name").GetComponent<Text>();
            string resName = roleData.Occupation + "_" + roleData.Sex;
            headImg.gameObject.SetActive(true);
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(headImg, "Relationship", resName);
            headBtn.interactable = true;
            headBtn.onClick.RemoveAllListeners();
            // The logged-in role's own head gets no listener, so clicking it does nothing, while
            // other heads request that role's info.
            if (GameGlobal.Data.RoleID != roleData.RoleID)
            {
                headBtn.onClick.AddListener(() =>
                {
                    GameNetworkManager.Request_OtherRoleInfo(roleData.RoleID, 7);
                });
            }
            headObj.transform.Find("NameBg").gameObject.SetActive(true);
            nameText.text = GameGlobal.GetLang(roleData.RoleName);
            Transform ss = headImg.transform.Find("Null");
            // Hides the none marker that setHeadNull may have shown on a reused slot.
            headObj.transform.Find("Null").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 未开启时False, 清空数据
    /// </summary>
    /// <param name="head"></param>
    private void setHeadClear(GameObject head)
    {
        // Blank state: placeholder sprite, disabled button, empty texts and none marker hidden;
        // used for unused slots.
        Image headImg = head.transform.Find("AddMark").GetComponent<Image>();
        headImg.gameObject.SetActive(true);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(headImg, "Relationship", "N_bg_wenhao");
        Button headBtn = head.GetComponent<Button>();
        headBtn.interactable = false;
        head.transform.Find("NameBg").gameObject.SetActive(false);
        Text nameText = head.transform.Find("NameBg/Name").GetComponent<Text>();
        nameText.text = string.Empty;
        Text relationState = head.transform.Find("RelationState").GetComponent<Text>();
        relationState.text = string.Empty;
        head.transform.Find("Null").gameObject.SetActive(false);
    }

    /// <summary>
    /// 完成所有主要关系的页面
    /// </summary>
    /// <param name="head"></param>
    private void setHeadNull(GameObject head)
    {
        // None state for another role's page: image hidden, button disabled, texts cleared and the
        // none marker shown.
        Image headImg = head.transform.Find("AddMark").GetComponent<Image>();
        headImg.gameObject.SetActive(false);
        Button headBtn = head.GetComponent<Button>();
        headBtn.interactable = false;
        head.transform.Find("NameBg").gameObject.SetActive(false);
        Text nameText = head.transform.Find("NameBg/Name").GetComponent<Text>();
        nameText.text = string.Empty;
        Text relationState = head.transform.Find("RelationState").GetComponent<Text>();
        relationState.text = string.Empty;
        head.transform.Find("Null").gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示添加带Text关系的界面
    /// </summary>
    /// <param name="head"></param>
    private void setHeadAdd(GameObject head, string setContent)
    {
        // Add state: enables the button and shows the prompt text, but attaches no listener;
        // callers add the click handler.
        Image headImg = head.transform.Find("AddMark").GetComponent<Image>();
        headImg.gameObject.SetActive(true);
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(headImg, "Relationship", "N_bg_jia");
        head.transform.Find("Null").gameObject.SetActive(false);
        head.transform.Find("NameBg").gameObject.SetActive(true);
        head.GetComponent<Button>().interactable = true;
        Text nameText = head.transform.Find("NameBg/Name").GetComponent<Text>();
        nameText.text = GameGlobal.GetLang(setContent);
        Text relationState = head.transform.Find("RelationState").GetComponent<Text>();
        relationState.text = string.Empty;
    }

    /// <summary>
    /// 显示前往处理弹出框
    /// </summary>
    /// <param name="npc"></param>
    /// <param name="lang"></param>
    private void ShowPopup(int npc, string lang)
    {
        // Only a callback value of 2 acts: it auto-paths to the NPC's dialog and then pops all
        // views.
        string[] btntext = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(lang), btntext, (int i) =>
        {
            if (i == 2)
            {
                TaskManager.TaskInfo nInfo = TaskManager.GetAutoFindNPCInfo(npc, TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_NPCDLG);
                TaskManager.AutoFindRoad(nInfo, 2000);
                UISystem.PopAllView();
            }
        }
        );
    }
    #endregion

    #region 获取关系对应UI显示文字

    /// <summary>
    /// 获取师兄弟排位名称：大、二、三、四师兄、弟
    /// </summary>
    private string GetMasterApprenticeName(RelationshipRoleData RoleData, int rank)
    {
        // Joined no later than the viewed role means senior: rank+1, flag 1; later means junior:
        // rank+2, skipping the viewed role's own position.
        int baiOrZhao = 0; //是否为拜师, 1为拜师
        if (RoleData.ApprenticeTime > roleApprenticeTime)
        {
            rank += 2;
        }
        else
        {
            rank += 1;
            baiOrZhao = 1;
        }
        // Starting with string.Empty makes + join the digits instead of adding them; rank 2, flag
        // 0, Sex 1 gives "201".
        string apprenticeName = string.Empty + rank + baiOrZhao + RoleData.Sex;
        return apprenticeName;
    }

    /// <summary>
    /// 获取结拜兄弟排位名称：大、二、三、四哥弟
    /// </summary>
    private string GetSwornBrotherName(RelationshipRoleData RoleData, int rank)
    {
        // Larger BirthDay ranks below the viewed role (rank+2, flag 0), smaller ranks above it
        // (rank+1, flag 1).
        int zuoOrYou = 0; //是否结在左,左为1
        if(RoleData.BirthDay > roleBirthDay)
        {
            rank += 2;
        }
        else if(RoleData.BirthDay == roleBirthDay)
        {
            // Equal BirthDay falls back to RoleID, the same tiebreak as SwornBrotherDataSort, so
            // ranks stay in list order.
            if(RoleData.RoleID > roleID ) //用ID比较
            {
                rank += 2;
            }
            else
            {
                rank += 1;
                zuoOrYou = 1;
            }
        }
        else
        {
            rank += 1;
            zuoOrYou = 1;
        }
        string apprenticeName = string.Empty + rank + zuoOrYou + RoleData.Sex;
        return apprenticeName;
    }
    #endregion
}

/*
 * Builds and drives a two-level collapsible friend list. Init clones one main toggle per
 * FriendGroupingData from the MainToggle template and one vice toggle per FriendData from the
 * ViceToggle template, nests the vice toggles under the main toggle's ViceToggles child, and
 * records each pairing in dictionaries keyed by the created GameObjects. Type1 tracks the expanded
 * main toggle and Type2 the selected vice toggle; once initialized, setting Type2 resizes the
 * scroll content and passes the chosen FriendData to onValueChanged. Toggle listeners route into
 * OnValueChange1 and OnValueChange2, which start DOTween moves that push later main rows down to
 * make room for the open group's entries or pull them back. Init must run before any selection,
 * animation or red-point call, since those read the dictionaries it fills.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
//   双层(二级)toggle

public class MyDoubleToggle : MonoBehaviour
{
    /// <summary>
    /// Receives the FriendData of the selected vice toggle, or null when nothing is selected; the
    /// Type2 setter calls it directly once isInited is true, so Init assigns it before that point,
    /// and Clear resets it to null.
    /// </summary>
    public Action<FriendData> onValueChanged;

    //主标签数据的列表
    List<MainItem> mainTags = new List<MainItem>();
    // 主标签id和objID的关系
    Dictionary<int, Transform> mainGroupDic = new Dictionary<int, Transform>();

    //副标签数据
    Dictionary<GameObject, List<Transform>> viceTags = new Dictionary<GameObject, List<Transform>>();

    //大标签是否是第一次弹出	
    public bool m_IsFirstAni;

    /// <summary>
    /// Length in seconds of every DOTween move and scale used to open and collapse groups.
    /// </summary>
    [HideInInspector]
    private float AnimationDuration = 0.15f;

    //大小标签的间距
    public float Spacing = -40f;
    /// <summary>
    /// Both spacings are negative because rows are laid out downward in local Y; MaxHeight and
    /// MinHeight negate them to get positive heights, so with the defaults, 3 groups and an open
    /// group of 5 entries give MaxHeight 3*40 + 5*40 = 320.
    /// </summary>
    public float Spacing2 = -40f;
    /// <summary>
    /// Flipped each time the already-open main toggle reports on again; true means the next such
    /// event collapses the group, false means it reopens it.
    /// </summary>
    public bool isshow = true;
    //大标签的总高度
    public float MaxHeight
    {
        get
        {
            // Reads viceTags[Type1], so Type1 must already be a main toggle created by Init.
            return mainTags.Count * -Spacing + viceTags[Type1].Count * -Spacing2;
        }
    }
    public float MinHeight
    {
        get
        {
            // Height with every group collapsed: main rows only.
            return mainTags.Count * -Spacing;
        }
    }
    private GameObject type1;
    //当前选中的大标签
    public GameObject Type1
    {
        // Plain accessors: unlike Type2, setting Type1 has no side effects, so callers run
        // PlayMainTagAnimation themselves afterwards.
        get { return type1; }
        set { type1 = value; }
    }
    //当前选中的小标签
    private GameObject type2;

    public GameObject Type2
    {
        get { return type2; }
        set
        {
            // The field is stored first, so the Type2 reads further down already see the new
            // value.
            type2 = value;
            if (text2 != null)
            {
                text2.text = string.Empty;
            }
            // Before Init finishes, an assignment only stores the field, so Init can tick toggles
            // while it builds the list without firing onValueChanged, resizing or playing sounds
            // for each one.
            if (isInited)
            {
                // Three cases: the open group has entries, so the chosen entry (or null) is
                // reported and the content grows to MaxHeight; the group is empty but a value is
                // held; or there is no value at all, which reports null and shrinks to MinHeight.
                if (this.Type1 != null && this.viceTags[this.Type1].Count > 0)
                {
                    if (value != null)
                    {
                        // If the toggle was off, Unity fires its onValueChanged, which reaches
                        // OnValueChange2 and re-enters this setter once; the inner pass finds isOn
                        // already true, so the re-entry stops there.
                        value.GetComponent<Toggle>().isOn = true;
                        _content.sizeDelta = new Vector2(_content.sizeDelta.x, MaxHeight);

                        // Selecting an entry hides its red dot and removes its OtherRoleID from
                        // the unread lists.
                        ShowRedPoint(value, false);
                        // twodic holds every vice toggle built by Init, so value must be one of
                        // those objects.
                        onValueChanged(twodic[value]);
                    }
                    else
                    {
                        // No entry given while the open group has entries: report null but keep
                        // the expanded height.
                        onValueChanged(null);
                        _content.sizeDelta = new Vector2(_content.sizeDelta.x, MaxHeight);
                    }
                }
                else if (Type2 != null)
                {
                    // The open group is empty yet a value is held, for example the previous
                    // selection re-assigned by OnValueChange1: clear its dot, report null and size
                    // as expanded.
                    ShowRedPoint(Type2, false);
                    onValueChanged(null);
                    _content.sizeDelta = new Vector2(_content.sizeDelta.x, MaxHeight);
                }
                else
                {
                    onValueChanged(null);
                    _content.sizeDelta = new Vector2(_content.sizeDelta.x, MinHeight);
                }
                // Plays on every assignment after init, including the re-entrant one from setting
                // isOn.
                GlobalMethod.PlayUISound("ui_4", "ui");
            }
        }
    }

    //文本-----记录小标签的内容，当切换大标签时将内容设为空
    private Text text2;

    //主标签的obj
    private GameObject mainCell;
    //副标签的obj
    private GameObject viceCell;

    private GameObject signSelectToggle1;//置顶
    private GameObject signSelectToggle2;
    public void CancelSignSelectToggle()
    {
        if (signSelectToggle1 != null)
        {
            signSelectToggle1.SetActive(false);
        }
        if (signSelectToggle2 != null)
        {
            signSelectToggle2.SetActive(false);
        }
    }

    //主标签的字典 key为主标签的obj，value为主标签数据对象
    private Dictionary<GameObject, FriendGroupingData> onedic;
    //副标签的字典 key为副标签的obj，value为信息数据对象
    private Dictionary<GameObject, FriendData> twodic = new Dictionary<GameObject, FriendData>();
    //三级菜单 key打开小菜单的按钮引用  value 信息数据对象
    private Dictionary<Button, FriendData> threedic;
    //玩家Id索引菜单 key 玩家的id
    private static Dictionary<int, GameObject> friendId2Obj = new Dictionary<int, GameObject>();

    /// <summary>
    /// Both id maps are static and so shared by every instance; each Init replaces them with new
    /// dictionaries, so SelectListItem and ShowRedPoindById search only the rows of the latest
    /// build.
    /// </summary>
    private static Dictionary<int, GameObject> blackId2Obj = new Dictionary<int, GameObject>();
    //排序索引 key 排序值（0 系统，1 ,2 ,3 ...）
    private Dictionary<GameObject, int> oneIndexDic;
    //数据字典 key 主标签的Name 
    private Dictionary<string, FriendData[]> tagCount;

    //是否已经初始化完成
    private bool isInited = false;
    //灰色材质
    Material grayMaterial;
    /// <summary>
    /// _content is the scroll content whose height follows MaxHeight and MinHeight; _scrollRect's
    /// Viewport child gives the visible height for scrollGoToPos. Both are set by Init.
    /// </summary>
    RectTransform _content;
    ScrollRect _scrollRect;
    /// <summary>
    /// Returns to the uninitialized state so the next Init rebuilds; destroying each main row also
    /// destroys the vice toggles parented beneath it, after which the lists and the group map are
    /// emptied.
    /// </summary>
    public void Clear()
    {
        isInited = false;

        foreach (var i in mainTags)
        {
            Destroy(i.transform.gameObject);
        }
        onValueChanged = null;
        tagCount = null;
        mainTags.Clear();
        viceTags.Clear();
        mainGroupDic.Clear();
    }
    /// <summary>
    /// Group position and entry position to tick on the next Init when no target is passed; written
    /// by getCurrentShowIndex and by OnValueChange2.
    /// </summary>
    private int lastShowType;
    private int lastShowIndex;
    /// <summary>
    /// Position of the selected entry inside its group, which scrollGoToPos uses to bring it into
    /// view.
    /// </summary>
    private int selectIndex;

    /// <summary>
    /// 获取当前显示选择类别
    /// </summary>
    /// <param name="friendData"></param>
    /// <param name="friendid"></param>
    private void getCurrentShowIndex(List<FriendGroupingData> friendData, int friendid)
    {
        // Null data resets to the first group's first entry.
        if (friendData == null)
        {
            lastShowType = 0;
            lastShowIndex = 0;
            return;
        }
        // Searches groups in order for an entry whose DbID equals friendid and records its group
        // and entry positions; the first match wins.
        for (int i = 0; i < friendData.Count; i++)
        {
            if (friendData[i].friendDataList != null)
            {
                for (int j = 0; j < friendData[i].friendDataList.Count; j++)
                {
                    if (friendData[i].friendDataList[j].DbID == friendid)
                    {
                        lastShowType = i;
                        lastShowIndex = j;
                        return;
                    }
                }
                // When the id is not found up to the previously shown group and that group has
                // entries, its first entry is kept. Example: lastShowType 2, id absent from groups
                // 0 to 2, group 2 non-empty, giving type 2 and index 0.
                if (lastShowType == i && friendData[i].friendDataList.Count > 0)
                {
                    lastShowType = i;
                    lastShowIndex = 0;
                    return;
                }
            }
        }
        // Nothing matched and no fallback applied: default to the first group's first entry.
        lastShowType = 0;
        lastShowIndex = 0;
    }
    //初始化标签
    public void Init(RectTransform content, ScrollRect scroll, List<FriendGroupingData> tagCount, Action<FriendData> onValueChanged, FriendData toSelected = null, int one = 0, int two = 0)
    {
        // The gray material is loaded from Resources once and reused for offline rows across
        // rebuilds.
        if (grayMaterial == null)
        {
            grayMaterial = Resources.Load<Material>("Materials/GrayMaterial");
        }
        // A second Init without Clear builds nothing and ignores the new data and callback; it
        // only scrolls to the top when no target was given.
        if (isInited)
        {
            if (toSelected != null)
            {
                return;
            }
            scroll.verticalNormalizedPosition = 1;
            return;
        }
        this._content = content;
        this._scrollRect = scroll;
        // The row to preselect is worked out before any toggle exists, so the build loop below can
        // tick it as it is created.
        if (toSelected != null)
        {
            getCurrentShowIndex(tagCount, toSelected.DbID);
        }
        else
        {
            lastShowType = 0;
            lastShowIndex = 0;
        }
        // Both templates must be direct children with these names, or the gameObject access
        // throws.
        mainCell = transform.Find("MainToggle").gameObject;
        viceCell = transform.Find("ViceToggle").gameObject;
        this.onValueChanged = onValueChanged;
        // Every per-build map is recreated, so no entry from an earlier build survives.
        onedic = new Dictionary<GameObject, FriendGroupingData>();
        twodic = new Dictionary<GameObject, FriendData>();
        threedic = new Dictionary<Button, FriendData>();
        friendId2Obj = new Dictionary<int, GameObject>();
        blackId2Obj = new Dictionary<int, GameObject>();
        oneIndexDic = new Dictionary<GameObject, int>();

        // Collect the main and vice toggle to select; both stay null when tagCount is null or
        // nothing matched.
        GameObject oneToggle = null;
        GameObject twoToggle = null;

        #region   新增两层  2016-9-5
        if (tagCount != null)
        {
            for (int i = 0; i < tagCount.Count; i++)
            {
                GameObject go = GameObject.Instantiate(mainCell);
                if (go == null)
                {
                    continue;
                }
                MainItem item = new MainItem();
                item.transform = go.transform;
                item.bg = go.transform.Find("Background").GetComponent<Image>();
                go.transform.SetParent(transform);
                go.transform.Find("Text").GetComponent<Text>().text = tagCount[i].GroupingName;
                // Main rows start stacked at i*Spacing: with Spacing -40, the row at position 2
                // sits at y = -80.
                go.transform.localPosition = new Vector3(0, i * Spacing, 0);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);

                onedic.Add(go, tagCount[i]);
                // Stores the group position plus one. PlayMainTagAnimation keeps rows below that
                // number in place and pushes the rest down, so an open group at position 1 stores
                // 2 and rows 0 and 1 stay put.
                oneIndexDic.Add(go, i + 1);
                // Ticks the group named by the one argument; a later matching entry in the loop
                // can replace oneToggle.
                if (i == one)
                {
                    go.GetComponent<Toggle>().isOn = true;
                    oneToggle = go;
                }
                // go is declared inside the loop, so each listener captures its own main toggle.
                go.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool b)
                {
                    OnValueChange1(b, go);
                }
                );
                mainTags.Add(item);
                // Indexed by GroupingID for RefreshOnlineNum; a repeated GroupingID keeps the row
                // built later.
                mainGroupDic[tagCount[i].GroupingID] = go.transform;
                List<Transform> views = new List<Transform>();
                if (tagCount[i].friendDataList == null)
                {
                    // A missing list is replaced in the caller's data, so later reads of
                    // friendDataList never see null.
                    tagCount[i].friendDataList = new List<FriendData>();
                }
                // Sorted with the shared comparer, then reordered so the DbID<0 entry leads,
                // followed by the entries with unread chat and then the rest.
                tagCount[i].friendDataList.Sort(GlobalMethod.SortFriendData);
                tagCount[i].friendDataList = SetFrendFirstPos(tagCount[i].friendDataList);
                for (int j = 0; j < tagCount[i].friendDataList.Count; j++)
                {
                    GameObject go1 = GameObject.Instantiate(viceCell);
                    if (go1 == null)
                    {
                        continue;
                    }
                    // The red dot shows when the friend's OtherRoleID is in
                    // PlayerInfo.newfriendChat.
                    ShowRedPoint(go1, PlayerInfo.newfriendChat.IndexOf(tagCount[i].friendDataList[j].OtherRoleID) >= 0);
                    Text txt = go1.transform.Find("Text").GetComponent<Text>();
                    Transform gtitle = go1.transform.Find("group_title");

                    txt.text = tagCount[i].friendDataList[j].OtherRoleName ?? string.Empty;

                    // A negative DbID marks the system entry: it gets a fixed localized name and
                    // no head icon, level or arrow, and it is kept first in each list.
                    if (tagCount[i].friendDataList[j].DbID < 0)
                        txt.text = GameGlobal.GetLang("小囡囡");
                    //主之契使用表
                    Image imageRole = go1.transform.Find("group_title/SwornImg").GetComponent<Image>();
                    Text swornTitleText = go1.transform.Find("group_title/SwornImg/SwornTitle").GetComponent<Text>();
                    // The sworn title image shows only when GetSwornTitle returns a non-empty
                    // string.
                    if (FriendView.GetSwornTitle(tagCount[i].friendDataList[j].OtherRoleID, tagCount[i].friendDataList[j].RoleSex) != string.Empty)
                    {
                        imageRole.gameObject.SetActive(true);
                        swornTitleText.text = FriendView.GetSwornTitle(tagCount[i].friendDataList[j].OtherRoleID, tagCount[i].friendDataList[j].RoleSex);
                    }
                    else
                    {
                        imageRole.gameObject.SetActive(false);
                    }
                    float x = 0;
                    gtitle.transform.localPosition = new Vector3(x, -5, 0f);
                    //显示关系图标
                    GameObject go2 = go1.transform.Find("img_relation").gameObject;
                    List<int> RelationshipList = tagCount[i].friendDataList[j].RelationshipList;
                    if (RelationshipList != null)
                    {
                        // Each relationship code present adds a badge cloned from img_relation
                        // into group_title and moved to the front, so with all four present the
                        // sibling order ends up 5, 6, 4, 3, the reverse of the order checked.
                        if (RelationshipList.Contains(3))
                        {
                            var iimg = UIUtility.AddCell(go2, gtitle);
                            var ii = iimg.GetComponent<Image>();
                            ii.LoadSprite("friend", "SF_UI", true, null, false);
                            iimg.transform.Find("txt_relation").GetComponent<Text>().text = GameGlobal.GetLang("师父");
                            iimg.transform.SetAsFirstSibling();
                        }
                        if (RelationshipList.Contains(4))
                        {
                            var iimg = UIUtility.AddCell(go2, gtitle);
                            var ii = iimg.GetComponent<Image>();
                            ii.LoadSprite("friend", "SF_UI", true, null, false);
                            iimg.transform.Find("txt_relation").GetComponent<Text>().text = GameGlobal.GetLang("徒弟");
                            iimg.transform.SetAsFirstSibling();
                        }
                        if (RelationshipList.Contains(6))
                        {
                            var iimg = UIUtility.AddCell(go2, gtitle);
                            var ii = iimg.GetComponent<Image>();
                            ii.LoadSprite("friend", "QL_UI", true, null, false);
                            iimg.transform.Find("txt_relation").GetComponent<Text>().text = GameGlobal.GetLang("情侣");
                            iimg.transform.SetAsFirstSibling();
                        }
                        if (RelationshipList.Contains(5))
                        {
                            var iimg = UIUtility.AddCell(go2, gtitle);
                            var ii = iimg.GetComponent<Image>();
                            ii.LoadSprite("friend", "QL_UI", true, null, false);
                            iimg.transform.Find("txt_relation").GetComponent<Text>().text = GameGlobal.GetLang("夫妻");
                            iimg.transform.SetAsFirstSibling();
                        }
                    }
                    if (tagCount[i].friendDataList[j].DbID >= 0)
                    {
                        GlobalMethod.GetRoleHead(go1.transform.Find("IconBG/Icon").gameObject, tagCount[i].friendDataList[j].Occupation,
                            tagCount[i].friendDataList[j].RoleSex);
                    }
                    go1.transform.Find("IconBG/Icon").gameObject.SetActive(tagCount[i].friendDataList[j].DbID >= 0);
                    Image bgig2 = go1.transform.Find("Background").GetComponent<Image>();
                    Text bgtx2 = go1.transform.Find("Text").GetComponent<Text>();

                    string name = "Nhaoyou_title_di";

                    // Offline rows (OnlineState 0) and rows with MutualFriend 0 get the gray head
                    // material, the title background, tinted text and the logout date.
                    if (tagCount[i].friendDataList[j].OnlineState == 0 || tagCount[i].friendDataList[j].MutualFriend == 0)//不在线或者被拉黑
                    {
                        //灰色 headbg
                        Image imghead = go1.transform.Find("IconBG/Icon").GetComponent<Image>();
                        imghead.material = grayMaterial;
                        name = "Nhaoyou_title_di";
                        bgig2.LoadSprite("friend", name, false, null, false);
                        //正方文本
                        bgtx2.color = new Color(191.0f / 255.0f, 239.0f / 255.0f, 1);

                        Text offlineTimeTxt = go1.transform.Find("offlineTime").GetComponent<Text>();
                        string time = GameGlobal.GetLang("离线:");
                        // DateTime ticks are 100 ns, so multiplying by 10,000,000 reads LogoutTime
                        // as whole seconds counted from DateTime's zero point.
                        System.DateTime ttd = new System.DateTime(tagCount[i].friendDataList[j].LogoutTime * 10000000);
                        offlineTimeTxt.text = time + ttd.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        go1.transform.Find("offlineTime").GetComponent<Text>().text = string.Empty;
                        name = "Nhaoyou_list_buttn";
                        bgig2.LoadSprite("friend", name, false, null, false);
                        bgtx2.color = new Color(1, 1, 1);
                    }

                    go1.transform.Find("IconBG/systemicon").gameObject.SetActive(tagCount[i].friendDataList[j].DbID < 0);
                    if (tagCount[i].friendDataList[j].DbID >= 0)
                    {
                        // Shows FriendChangeLifeLev*100 + OtherLevel; for example 2 and 35 show as
                        // 235.
                        go1.transform.Find("IconBG/Text").GetComponent<Text>().text = ((tagCount[i].friendDataList[j].FriendChangeLifeLev * 100) + tagCount[i].friendDataList[j].OtherLevel).ToString();
                    }
                    else
                    {
                        go1.transform.Find("IconBG/Text").gameObject.SetActive(false);
                        go1.transform.Find("IconBG/LevelBG").gameObject.SetActive(false);
                    }

                    // Entries start collapsed: parented under the group's ViceToggles, stacked at
                    // the group origin at half height and inactive until PlayViceToggleAnimation
                    // spreads them out.
                    go1.transform.SetParent(go.transform.Find("ViceToggles").transform);
                    Button arrow = go1.transform.Find("Arrow").GetComponent<Button>();
                    arrow.gameObject.SetActive(tagCount[i].friendDataList[j].DbID >= 0);
                    go1.transform.localPosition = Vector3.zero;
                    go1.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    go1.SetActive(false);
                    // twodic and threedic are keyed by newly created objects, so Add never meets a
                    // duplicate; friendId2Obj uses the indexer by OtherRoleID, so a friend listed
                    // in two groups maps to the row built last.
                    twodic.Add(go1, tagCount[i].friendDataList[j]);
                    //三级小图标绑定函数
                    threedic.Add(arrow, tagCount[i].friendDataList[j]);
                    friendId2Obj[tagCount[i].friendDataList[j].OtherRoleID] = go1;//引用索引id
                    (go1).name = tagCount[i].friendDataList[j].OtherRoleID.ToString();
                    // Only non-system entries get an arrow listener; savei captures the
                    // GroupingID, which BtnArrowCallBack turns into a request type.
                    if (tagCount[i].friendDataList[j].DbID >= 0)
                    {
                        int savei = tagCount[i].GroupingID;
                        arrow.onClick.AddListener(delegate
                         {
                             BtnArrowCallBack(savei, arrow);
                         });
                    }
                    // The loop variables are copied so each listener reports its own positions to
                    // setLastSelectFriendIndex.
                    int type = i;
                    int index = j;
                    go1.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool b)
                    {
                        OnValueChange2(b, go1, type, index);
                    }
                    );
                    // With no target, the remembered row is ticked; otherwise, the row whose
                    // OtherRoleID matches. Either way its main toggle is ticked too, replacing the
                    // choice made through the one argument.
                    if (toSelected == null)
                    {
                        if (i == lastShowType && j == lastShowIndex)
                        {
                            go1.GetComponent<Toggle>().isOn = true;
                            twoToggle = go1;
                            go.GetComponent<Toggle>().isOn = true;
                            oneToggle = go;
                            selectIndex = lastShowIndex;
                        }
                    }
                    else if (tagCount[i].friendDataList[j].OtherRoleID == toSelected.OtherRoleID)
                    {
                        go1.GetComponent<Toggle>().isOn = true;
                        twoToggle = go1;
                        go.GetComponent<Toggle>().isOn = true;
                        oneToggle = go;
                        selectIndex = j;
                    }
                    // A group's entries share that group's ToggleGroup, so turning one on turns
                    // the others in the same group off.
                    go1.GetComponent<Toggle>().group = go.transform.Find("ViceToggles").GetComponent<ToggleGroup>();
                    views.Add(go1.transform);
                }
                // Entries are kept in build order, which is the order PlayViceToggleAnimation
                // spaces them.
                viceTags[go] = views;//小标签们的引用存储到字典里
            }
        }
        #endregion
        // Set only now, so the Type2 assignment below is the first one that reports to
        // onValueChanged and resizes the content.
        isInited = true;

        // If nothing was ticked, Type1 keeps its previous value; the calls below read
        // viceTags[Type1] and oneIndexDic[Type1], so they need some main toggle to have been
        // chosen.
        if (oneToggle != null)
        {
            Type1 = oneToggle;
        }
        Type2 = twoToggle;
        PlayMainTagAnimation();
        RefreshOnlineNum();
        scrollGoToPos();
    }

    /// <summary>
    /// 收起标签
    /// </summary>
    public void CloseList()
    {
        // Collapses the open group without changing Type1 or Type2.
        if (null != Type1)
        {
            CloseMainTagAnimation(Type1);
        }
    }

    /// <summary>
    /// 设置记录（最后）
    ///
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    private void setLastSelectFriendIndex(int type, int index)
    {
        this.lastShowType = type;
        this.lastShowIndex = index;
    }

    /// <summary>
    /// 让系统好玩家放到第一位
    /// </summary>
    /// <param name="frendCell"></param>
    private List<FriendData> SetFrendFirstPos(List<FriendData> frendCell)
    {
        // Builds a new list and only reads the input. Example: [A, S with DbID<0, B unread, C
        // unread] gives [S, C, B, A], because each unread entry is inserted at the front.
        List<FriendData> friendCells = new List<FriendData>();
        FriendData syscell = null;
        for (int i = 0; i < frendCell.Count; i++)
        {
            if (frendCell[i].DbID < 0)
            {
                syscell = frendCell[i];
            }
            else if (PlayerInfo.newfriendChat.IndexOf(frendCell[i].OtherRoleID) >= 0)
            {
                friendCells.Insert(0, frendCell[i]);
            }
            else
            {
                friendCells.Add(frendCell[i]);
            }
        }
        if (syscell != null)
        {
            friendCells.Insert(0, syscell);
        }
        return friendCells;
    }

    //三级菜单起效
    private void BtnArrowCallBack(int savei, Button roleID)
    {
        GlobalMethod.PlayUISound("ui_2", "ui");
        // GroupingID 1, 2 and 3 each pass a different second argument to Request_OtherRoleInfo;
        // any other id plays the sound and sends nothing.
        if (savei == 1)
        {
            GameNetworkManager.Request_OtherRoleInfo(threedic[roleID].OtherRoleID, 4);//请求枷锁人信息	
        }
        else if (savei == 2)
        {
            //黑名单就打开黑名单菜单
            GameNetworkManager.Request_OtherRoleInfo(threedic[roleID].OtherRoleID, 5);//请求枷锁人信息	
        }
        else if (savei == 3)
        {
            //仇人菜单
            GameNetworkManager.Request_OtherRoleInfo(threedic[roleID].OtherRoleID, 6);//请求枷锁人信息	
        }
    }

    /// <summary>
    /// Joins the localized label of each known relationship code in list order through
    /// SubRelationStr; unknown codes are skipped and a null list gives an empty string.
    /// </summary>
    private static string GetRelationStr(List<int> relationshipList)
    {
        string returnStr = string.Empty;
        if (relationshipList != null)
        {
            for (int i = 0; i < relationshipList.Count; i++)
            {
                switch (relationshipList[i])
                {
                    case 4:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("徒弟"));
                        break;
                    case 3:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("师傅"));
                        break;
                    case 2:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("仇人"));
                        break;
                    case 1:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("好友"));
                        break;
                    case 5:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("夫妻"));
                        break;
                    case 6:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("情侣"));
                        break;
                    case 7:
                        returnStr = SubRelationStr(returnStr, GameGlobal.GetLang("结拜"));
                        break;
                }
            }
        }
        return returnStr;
    }

    /// <summary>
    /// 刷新管理页面的在线数量
    /// </summary>
    void RefreshOnlineNum()
    {
        // Iterates PlayerInfo.MyFriendGroupList rather than the data given to Init and looks up
        // each GroupingID in mainGroupDic, so every group there needs a row built by Init. A group
        // with 3 of 10 entries at OnlineState 1 shows 3/10, and a null list shows 0/0.
        for (int i = 0; i < PlayerInfo.MyFriendGroupList.Count; i++)
        {
            int onlineCount = 0;
            if (PlayerInfo.MyFriendGroupList[i].friendDataList != null)
            {
                for (int j = 0; j < PlayerInfo.MyFriendGroupList[i].friendDataList.Count; j++)
                {
                    if (PlayerInfo.MyFriendGroupList[i].friendDataList[j].OnlineState == 1)
                    {
                        onlineCount++;
                    }
                }
                mainGroupDic[PlayerInfo.MyFriendGroupList[i].GroupingID].Find("Num").GetComponent<Text>().text =
                    onlineCount + "/" + PlayerInfo.MyFriendGroupList[i].friendDataList.Count;
            }
            else
            {
                mainGroupDic[PlayerInfo.MyFriendGroupList[i].GroupingID].Find("Num").GetComponent<Text>().text =
                   onlineCount + "/" + 0;
            }
        }
    }

    /// <summary>
    /// 返回一个拼接好的字符串
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    /// <returns></returns>
    public static string SubRelationStr(string str1, string str2)
    {
        // An empty or null str1 returns str2; otherwise the result is str1 and str2 joined by a
        // comma, so ("a", "b") gives "a,b".
        if (string.IsNullOrEmpty(str1))
        {
            str1 = str2;
        }
        else
        {
            str1 = str1 + "," + str2;
        }
        return str1;
    }


    /// <summary>
    /// 大标签toggle选中关系变化的时候触发
    /// 除了改变当前选中的大标签之外，还需要从该标签字典找到默认选中的小标签并触发改变
    /// </summary>
    /// <param name="b">大标签是否为选中状态</param>
    /// <param name="toggle">大标签的gameobject</param>
    private void OnValueChange1(bool b, GameObject toggle)
    {
        //如果选中--------从第二个菜单过来的
        if (b && Type1 != toggle)
        {
            // Switching groups: every vice toggle in twodic whose DbID equals the new group's
            // first entry's DbID is assigned to Type2, and every other vice toggle in any group is
            // turned off.
            Type1 = toggle;
            if (onedic[Type1].friendDataList.Count > 0)
            {
                foreach (var i in twodic)
                {
                    if (i.Value.DbID == onedic[Type1].friendDataList[0].DbID)
                    {
                        Type2 = i.Key;
                    }
                    else
                    {
                        i.Key.GetComponent<Toggle>().isOn = false;
                    }
                }
            }
            else
            {
                // An empty group assigns the current selection again, so the setter reruns and
                // resizes the content for the new Type1.
                Type2 = type2;
            }

            PlayMainTagAnimation();
        }
        else if (b && Type1 == toggle)//从他信息过来的
        {
            // Re-selecting the open group alternates between collapsing it and reopening it.
            if (isshow)
            {
                CloseMainTagAnimation(toggle);
            }
            else
            {
                Type2 = type2;

                PlayMainTagAnimation();
            }
            isshow = !isshow;
        }
        else
        {
            // An off event collapses the entries of the group being turned off.
            CloseViceToggleAnimation(toggle);
        }
    }
    /// <summary>
    /// 小标签toggle选中关系变化的时候触发
    /// </summary>
    /// <param name="b"></param>
    private void OnValueChange2(bool b, GameObject toggle, int type = 0, int index = 0)
    {
        // Only on events act; off events from ToggleGroup switching are ignored.
        if (b && toggle)
        {
            Type2 = toggle;
            setLastSelectFriendIndex(type, index);
        }
    }

    /// <summary>
    /// 播放大标签的动画
    /// </summary>
    void PlayMainTagAnimation()
    {
        for (int i = 0; i < mainTags.Count; i++)
        {
            float y = 0.0f;
            // Rows up to and including the open group keep their base position; later rows drop by
            // the open group's entry count times Spacing2. With both spacings at -40 and group 0
            // open with 3 entries, row 1 moves to -40 - 120 = -160.
            if (i < this.oneIndexDic[Type1])
            {
                y = i * Spacing;
            }
            else
            {
                y = i * Spacing + viceTags[Type1].Count * Spacing2;
            }
            // When m_IsFirstAni is set, the position is applied directly with no tween and the
            // flag is cleared.
            if (m_IsFirstAni)
            {
                var rect = mainTags[i].transform.GetComponent<RectTransform>();
                rect.localPosition = new Vector3(rect.localPosition.x, y, rect.localPosition.z);
                m_IsFirstAni = false;
            }
            else
            {
                mainTags[i].transform.GetComponent<RectTransform>().DOLocalMoveY(y, AnimationDuration);
            }
            // Runs once per main row, and each call targets the same entry positions.
            PlayViceToggleAnimation();
        }
    }


    void CloseMainTagAnimation(GameObject go)
    {
        for (int i = 0; i < mainTags.Count; i++)
        {
            // Returns each main row to i*Spacing, its collapsed place, and collapses go's entries.
            mainTags[i].transform.GetComponent<RectTransform>().DOLocalMoveY(i * Spacing, AnimationDuration);
            CloseViceToggleAnimation(go);
        }
    }

    /// <summary>
    /// 播放小标签的动画
    /// </summary>
    void PlayViceToggleAnimation()
    {

        if (viceTags.ContainsKey(Type1))
        {
            for (int i = 0; i < this.viceTags[Type1].Count; i++)
            {
                var rect = viceTags[Type1][i].GetComponent<RectTransform>();
                if (m_IsFirstAni)
                {
                    // Entry i sits at i*Spacing2 + Spacing - 25 within its group: with both
                    // spacings at -40, entry 0 lands at -65 and entry 2 at -145.
                    rect.localPosition = new Vector3(rect.localPosition.x, i * Spacing2 + Spacing - 25, rect.localPosition.z);
                    viceTags[Type1][i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    m_IsFirstAni = false;
                }
                else
                {
                    rect.DOLocalMoveY(i * Spacing2 + Spacing - 25, AnimationDuration);
                    viceTags[Type1][i].GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), AnimationDuration);
                }
                viceTags[Type1][i].gameObject.SetActive(true);
            }
        }

    }

    private void scrollGoToPos()
    {
        // h is the full content height as a positive number: with both spacings at -40, 4 groups
        // and 6 open entries give h = 400.
        float h = -(mainTags.Count * Spacing + (Type1 != null ? viceTags[Type1].Count : 0) * Spacing2);
        float realHeight;
        var size = _scrollRect.transform.Find("Viewport").GetComponent<RectTransform>().sizeDelta;
        realHeight = size.y;//viewport的高度
        //转移焦点的时候显示在玩家中间
        float curDis = -(selectIndex * Spacing2 + Spacing * 2) - 57;
        // The first entry keeps the list scrolled to the top.
        if (selectIndex == 0)
        {
            _scrollRect.verticalNormalizedPosition = 1;
        }
        else
        {
            // A normalized position of 1 is the top, so the offset is divided by the scrollable
            // range; h 1000, viewport 300 and curDis 143 give 1 - 143/700, about 0.80.
            _scrollRect.verticalNormalizedPosition = 1f - (curDis) / (h - realHeight);
        }
    }

    //为收起动画添加一个参数用来处理关掉该大类型标签下的小类型偏移动画
    void CloseViceToggleAnimation(GameObject obj)
    {
        // Only main toggles have viceTags entries; any other object is ignored.
        if (viceTags.ContainsKey(obj))
        {
            for (int i = 0; i < viceTags[obj].Count; i++)
            {
                viceTags[obj][i].GetComponent<RectTransform>().DOLocalMoveY(0, AnimationDuration);
                viceTags[obj][i].GetComponent<RectTransform>().DOScale(new Vector3(1, 0.5f, 1), AnimationDuration);
                // Entries are deactivated at once, so the move back to 0 and the half-height scale
                // finish while hidden, matching the collapsed state Init builds.
                viceTags[obj][i].gameObject.SetActive(false);
            }
            GlobalMethod.PlayUISound("ui_4", "ui");
            // The content height stays 0 until a later Type2 assignment sets MaxHeight or
            // MinHeight.
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, 0);
        }
    }

    /// <summary>
    ///  菜单跳转认人设置对应列表当前选中项目
    /// </summary>
    public void SelectListItem(int otherRoleID, List<FriendGroupingData> friendData)
    {
        // Acts only on friends from the latest build: it recomputes the remembered positions from
        // friendData, then selects the row through OnValueChange2 with that method's default
        // positions.
        if (friendId2Obj.ContainsKey(otherRoleID))
        {
            GameObject tempObj;
            friendId2Obj.TryGetValue(otherRoleID, out tempObj);
            getCurrentShowIndex(friendData, otherRoleID);
            OnValueChange2(true, tempObj);
        }
    }
    /// <summary>
    /// 设置列表小红点
    /// </summary>
    public void ShowRedPoindById(int roleID)
    {
        // Shows the row's red dot, then moves the row to the top of its group through
        // DisposeFriendPos.
        if (friendId2Obj.ContainsKey(roleID))
        {
            ShowRedPoint(friendId2Obj[roleID], true);
            DisposeFriendPos(friendId2Obj[roleID]);
        }
    }

    void DisposeFriendPos(GameObject firstObj)
    {
        if (friendId2Obj == null)
        {
            return;
        }
        // The system row is the friendId2Obj entry with a negative key; FirstOrDefault gives null
        // when there is none.
        GameObject syscell = friendId2Obj.FirstOrDefault(q => q.Key < 0).Value;
        Transform ftans = firstObj.transform.parent;
        List<GameObject> friendObjs = new List<GameObject>();
        // Rebuilds the group's order: system row first, then firstObj, then the other rows in
        // their current order.
        for (int i = 0; i < ftans.childCount; i++)
        {
            Transform tran = ftans.GetChild(i);
            if (syscell != null && syscell == tran.gameObject)
            {
                continue;
            }
            if (tran.gameObject == firstObj)
            {
                friendObjs.Insert(0, tran.gameObject);
            }
            else
            {
                friendObjs.Add(tran.gameObject);
            }
        }
        if (syscell != null)
        {
            friendObjs.Insert(0, syscell);
        }
        for (int i = 0; i < friendObjs.Count; i++)
        {
            // Fixed layout of 100 units per row starting at -79, so the third row goes to -279;
            // calling SetAsLastSibling in list order makes the hierarchy match.
            float pos_y = -79 - i * 100;
            friendObjs[i].transform.localPosition = new Vector3(0f, pos_y, 0);
            friendObjs[i].transform.SetAsLastSibling();
        }

    }
    //显示副标签的小红点
    void ShowRedPoint(GameObject obj, bool on)
    {
        // Turning the dot off for a known entry also removes its OtherRoleID from both unread
        // lists, which Init and SetFrendFirstPos read on the next build; turning it on leaves the
        // lists alone.
        if (!on && twodic.ContainsKey(obj))
        {
            PlayerInfo.newlatelyChat.Remove(twodic[obj].OtherRoleID);
            PlayerInfo.newfriendChat.Remove(twodic[obj].OtherRoleID);
        }
        // obj must have an ActivityTipIcon child.
        obj.transform.Find("ActivityTipIcon").gameObject.SetActive(on);
    }

    //主标签
    private class MainItem
    {
        /// <summary>
        /// Pairs each main row's transform with its Background image; Clear destroys rows through
        /// transform.
        /// </summary>
        public Transform transform;
        public Image bg;
    }
}

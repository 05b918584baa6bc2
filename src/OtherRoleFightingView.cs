/*
 * Lists another role's fighting power by category beside the viewer's own, plus the role's total.
 * OtherRoleFightingContent carries the RoleData, and OnEnter stores it and rebuilds the list.
 * RefreshFightPoint first fills fightDic with the role's points for types 1 to 10. It then clones
 * the hidden Cell template once for each ConfigFightingView entry whose level range covers the
 * role. Finally it writes both point values into each cell and the total into the header.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class OtherRoleFightingContent : BaseContext
{
    public RoleData OtherRoleInfo;
    public OtherRoleFightingContent(RoleData OtherRoleData) : base(UIType.OtherRoleFightingView)
    {
        OtherRoleInfo = OtherRoleData;
    }
}

public class OtherRoleFightingView : BaseView
{
    private Text txt_Title;

    private Text txt_AllFight;

    private Button btn_Close;

    private Transform cell;

    private Transform cellParent;

    private RectTransform content;

    /// <summary>
    /// Cloned cells keyed by ConfigFightingView id. They are rebuilt on every entry.
    /// </summary>
    private Dictionary<int, GameObject> cellDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// The other role's points by GetFightType. This is filled before the cells read from it.
    /// </summary>
    private Dictionary<GetFightType, int> fightDic = new Dictionary<GetFightType, int>();
    RoleData OtherRoleData = new RoleData();
    private void Awake()
    {
        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();
        txt_Title = transform.Find("Text").GetComponent<Text>();
        txt_AllFight = transform.Find("Bg/Image/Title").GetComponent<Text>();
        cell = transform.Find("Scroll View/Cell").transform;
        // The template stays hidden; only its clones are shown.
        cell.gameObject.SetActive(false);
        cellParent = transform.Find("Scroll View/Viewport/Content").transform;
        content = cellParent.GetComponent<RectTransform>();
    }

    public override void StartEx()
    {
        base.StartEx();
        btn_Close.onClick.AddListener(() =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.OtherRoleFightingView);
        });
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        PlayerInfo.GetAllFightingPoint();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context); 

        OtherRoleData = (context as OtherRoleFightingContent).OtherRoleInfo;
        RefreshFightPoint();
        // Puts the list content back at its local origin on each entry.
        cellParent.localPosition = Vector3.zero;
    }

    private void RefreshFightPoint()
    {

        if (OtherRoleData == null)
            return;

        txt_Title.text = GameGlobal.GetLang(string.Format("{0}(UID:{1})", OtherRoleData.RoleName, OtherRoleData.RoleID));

        if (fightDic != null)
        {
            fightDic.Clear();
        }

        // Covers GetFightType values 1 through 10. A config entry with any other Type has no key
        // here, and its lookup in RefreshFightPointCells throws.
        for (int i = 1; i < 11; i++)
        {
            fightDic[(GetFightType)i] = PlayerInfo.GetFightPointByType((GetFightType)i, OtherRoleData);
        }

        // Old clones are destroyed and cellDic is emptied before the rebuild, so repeated entries
        // do not stack cells.
        UIUtility.DestroyAllChild(cellParent);
        cellDic.Clear();
        foreach (var d in DataTableManager.Get<ConfigFightingView>().Dict)
        {
            //小于配置的最小等级 或 超过最大配置的等级
            if (d.Value.MinLv > OtherRoleData.Level || d.Value.MaxLv < OtherRoleData.Level)
                continue;
            // Both bounds are inclusive. With MinLv 10 and MaxLv 50, a level 30 role gets this
            // cell and a level 60 role does not.
            SetFightPointCell(d.Key);
        }
        RefreshFightPointCells();
        RefreshFightPointAll();
    }

    private void SetFightPointCell(int id)
    {
        GameObject obj = Instantiate(cell.gameObject);
        if (obj == null)
            return;
        obj.SetActive(true);
        obj.name = id.ToString();
        // SetParent keeps the world position by default, so the local position and scale are reset
        // right after it.
        obj.transform.SetParent(cellParent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        NodeFightingView node = DataTableManager.Get<ConfigFightingView>().Dict[id];
        if (node != null)
        {
            obj.transform.Find("Name").GetComponent<Text>().text = GameGlobal.GetLang(node.Name);
            var icon = obj.transform.Find("IconPos").GetComponent<Image>();
            if (icon != null)
                icon.gameObject.SetActive(false);
            // The icon stays hidden until the async sprite load calls back, so no empty image
            // shows while it loads.
            MeltaZoLoadAysnMgr.Instance.OnLoadSpriteCall(icon, "attribute", node.Icon, false, (loadReq) =>
            {
                icon.gameObject.SetActive(true);
            });
        }
        // Stored by id so that RefreshFightPointCells can find the config row again.
        cellDic[id] = obj;
    }

    private void RefreshFightPointAll()
    {
        int allFightPoint = 0;
        // The total comes from GetAllFightPoint on the role, not from adding up fightDic.
        allFightPoint = PlayerInfo.GetAllFightPoint(OtherRoleData);
        txt_AllFight.text = GameGlobal.GetLang("总战斗力") + ":" + allFightPoint;
    }

    private void RefreshFightPointCells()
    {
        foreach (var node in cellDic)
        {
            NodeFightingView node2 = DataTableManager.Get<ConfigFightingView>().Dict[node.Key];
            if (node2 != null)
            {
                GetFightType type = (GetFightType)node2.Type;
                // The first value is the other role's points for this type. The second comes from
                // the one-argument GetFightPointByType and fills the My label.
                int myPoint = fightDic[type];
                int morePoint = PlayerInfo.GetFightPointByType(type);
                GameObject obj = null;
                if (cellDic.TryGetValue(node.Key, out obj))
                {
                    obj.transform.Find("Condition").GetComponent<Text>().text = GameGlobal.GetLang("当前战斗力") + string.Format(": {0}", myPoint);
                    obj.transform.Find("My").GetComponent<Text>().text = GameGlobal.GetLang("我的") + string.Format(": {0}", morePoint);
                }
            }
        }
    }
}

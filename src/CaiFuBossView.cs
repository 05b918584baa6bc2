/*
 * Shows, for one kind of special boss, the maps where those bosses stand, with a remaining count
 * and a go-to button for each map. OnEnter sets BossType, which picks the NPC list and title, then
 * TypeOfCaifuBoss rebuilds the rows. The rebuild runs in a fixed order: collect distinct map
 * codes, grow the row pool, then fill or hide each row. The shared NPC list, caiFuListData, feeds
 * the counting, filtering and nearest-boss search. The Refresh button reruns the same rebuild, and
 * the create, join and go buttons each close the view after acting.
 */
using UnityEngine;
using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
public class CaiFuBossView : BaseView
{
    GameObject obj_item;
    Transform thePatent;
    RectTransform rectParent;

    Button btn_Close;
    Button btn_Refresh;
    Button btn_Creat;
    Button btn_Join;

    Text txt_Refresh;
    Text txt_Name;

    string Name;

    /// <summary>
    /// Wealth monster config keyed by NPC keyID; InitBossMapIds uses it only as a filter on which
    /// NPCs yield a map row.
    /// </summary>
    Dictionary<int, CaiFuBossData> CaiFuBossDic;
    List<NPCRole> caiFuListData;
    /// <summary>
    /// Reusable buffer handed out by GetBackListFromByMapId; each call clears it, so a list
    /// returned earlier is overwritten by the next call.
    /// </summary>
    List<NPCRole> curMapList = new List<NPCRole>();
    List<int> BossMapIds = new List<int>();
    SpecialBossType bossType;

    public SpecialBossType BossType
    {
        // Needs Awake to have run first, because it writes txt_Name. A value outside the three
        // cases leaves the previous list and name in place.
        set
        {
            bossType = value;
            switch (value)
            {
                case SpecialBossType.CaifuBoss:
                    caiFuListData = SpecialBossManager.NPCCaiFu;
                    Name = SpecialBossManager.CaifuName;
                    txt_Name.text = GameGlobal.GetLang(Name);
                    break;
                case SpecialBossType.ExperienBoss:
                    caiFuListData = SpecialBossManager.NPCExp;
                    Name = SpecialBossManager.ExpName;
                    txt_Name.text = GameGlobal.GetLang(Name);
                    break;
                case SpecialBossType.GoldBoss:
                    caiFuListData = SpecialBossManager.NPCGold;
                    Name = SpecialBossManager.GoldName;
                    txt_Name.text = GameGlobal.GetLang(Name);
                    break;
            }
        }
    }
  
    void Awake()
    {
        CaiFuBossDic = DataTableManager.Get<ConfigWealthMonsters>().WealthDic;
        thePatent = transform.Find("Scroll View/Viewport/Content");
        txt_Name = transform.Find("bg/Text").GetComponent<Text>();
        txt_Refresh = transform.Find("bg/Refresh/Text").GetComponent<Text>();
        rectParent = thePatent.GetComponent<RectTransform>();

        // The template row is itself a child of the content, so it is counted and reused as the
        // first row rather than kept hidden.
        obj_item = thePatent.Find("CaifubossItem").gameObject;


        btn_Close = transform.Find("Btn_Close").GetComponent<Button>();
        btn_Refresh = transform.Find("bg/Refresh").GetComponent<Button>();
        btn_Creat = transform.Find("bg/CreatTeam").GetComponent<Button>();
        btn_Join = transform.Find("bg/FreeTeam").GetComponent<Button>();

        btn_Close.onClick.RemoveAllListeners();
        btn_Close.onClick.AddListener(() =>
        {
            UISystem.Pop(UIType.CaiFuBossView, true);
        });
        btn_Refresh.onClick.AddListener(TypeOfCaifuBoss);
        btn_Creat.onClick.AddListener(OnClickCreat);
        btn_Join.onClick.AddListener(OnClickJoin);
        EventTriggerListener.Get(btn_Close.gameObject).onDown = (evt) =>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };
        EventTriggerListener.Get(btn_Refresh.gameObject).onDown = (evt) =>
        {
            GlobalMethod.PlayUISound("ui_13", "ui");
        };
        EventTriggerListener.Get(btn_Creat.gameObject).onDown = (evt) =>
        {
            GlobalMethod.PlayUISound("ui_13", "ui");
        };
        EventTriggerListener.Get(btn_Join.gameObject).onDown = (evt) =>
        {
            GlobalMethod.PlayUISound("ui_13", "ui");
        };

        LanguagesManager.Instance.SetTextsInChildren(transform);
        txt_Refresh.text = GameGlobal.GetLang("刷新");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    /// <summary>
    /// Picks the team button type by the boss name, falling back to 0 when no entry matches, then
    /// opens the team UI and closes this view.
    /// </summary>
    private void OnClickCreat()
    {
        int buttonType = 0;
        TeamButtonData cd = DataTableManager.Get<ConfigBuildTeamButtonData>().FindTeamButtonDataByName(Name);
        if (cd != null)
            buttonType = cd.Type;
        UISystem.Push(new TeamUIContext(1, buttonType), false);
        UISystem.Pop(UIType.CaiFuBossView, true);
    }
    private void OnClickJoin()
    {
        UISystem.Push(new TeamUIContext(3, Name, 0), false);
        UISystem.Pop(UIType.CaiFuBossView, true);
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The view's context data must hold a SpecialBossType, because it is unboxed straight to
        // that enum.
        BossType = (SpecialBossType)context.ViewType.Data;
        TypeOfCaifuBoss();
    }

    void TypeOfCaifuBoss()
    {
        // Without a list for the chosen type there are no rows to build, so the whole content is
        // hidden.
        if (caiFuListData == null)
        {
            thePatent.gameObject.SetActive(false);
            return;
        }
        InitBossMapIds();
        HandleBossItemCount();
        HandleBossItemInfo();
    }
    /// <summary>
    /// Child i shows map BossMapIds[i], and surplus pooled rows are hidden instead of destroyed.
    /// The content height is 55 per map, so 3 maps give a height of 165.
    /// </summary>
    void HandleBossItemInfo()
    {
        for (int i = 0; i < thePatent.childCount; i++)
        {
            Transform child = thePatent.GetChild(i);
            if (i < BossMapIds.Count)
            {
                SetBossItemInfo(child, BossMapIds[i]);
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);

            }
        }
        Vector2 contentV2 = new Vector2(0, 55 * BossMapIds.Count);
        rectParent.sizeDelta = contentV2;
    }
    /// <summary>
    /// 设置单个BossItem的值
    /// </summary>
    void SetBossItemInfo(Transform boosItem, int mapId)
    {
        Text mapName = boosItem.Find("mapName").GetComponent<Text>();
        Text remainCount = boosItem.Find("RemainCount").GetComponent<Text>();
        Button btnGo = boosItem.Find("GoToBoos").GetComponent<Button>();

        mapName.text = GameGlobal.GetLang(DataTableManager.Get<ConfigWorldMap>().GetMapNameByMapCode(mapId));
        // Counts every NPC on the map, including ones the config filter in InitBossMapIds would
        // skip, with each NPC weighted by its line count.
        int bossCount = GetBackIntBossInMapCount(mapId);
        remainCount.text = string.Format(GameGlobal.GetLang("剩余")+":{0}", bossCount);

        // Rows are reused across refreshes, so old listeners are cleared before the new map code
        // is bound.
        btnGo.onClick.RemoveAllListeners();
        btnGo.onClick.AddListener(()=> { SetBtnOnClick(mapId); });
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    void SetBtnOnClick(int mapId)
    {
        GlobalMethod.PlayUISound("ui_3", "ui");

        NPCRole boss = FindClosestFromNPCS(mapId);
        TaskManager.TaskInfo taskInfo = TaskManager.GetInfoSpecialBoss(boss);
        // Auto-fight is stopped before path-finding starts toward the chosen boss.
        GlobalMethod.StopAutoFight();
        TaskManager.AutoFindRoad(taskInfo, 2000);

        UISystem.Pop(UIType.CaiFuBossView, true);
    }
    /// <summary>
    /// On the player's own map it picks the boss nearest the player. On another map player
    /// coordinates mean nothing, so the first listed boss is taken. When the current map has no
    /// bosses, a new empty NPCRole is returned.
    /// </summary>
    NPCRole FindClosestFromNPCS(int MapCode)
    {
        NPCRole boss = new NPCRole();

        if (MapCode == TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode)
        {
            int bossCount = GetBackIntBossInMapCount(MapCode);
            if (bossCount > 0)
            {
                List<NPCRole> bossInCurMaps = GetBackListFromByMapId(MapCode);
                boss = GetBackClosestDistance(bossInCurMaps);
            }
        }
        else
        {
            List<NPCRole> bossInCurMaps = GetBackListFromByMapId(MapCode);
            boss = bossInCurMaps[0];
        }      
        return boss;
    }
    /// <summary>
    /// Only grows the pool: with 1 child (the template) and 4 maps, 3 clones are made. When there
    /// are as many children as maps or more, nothing changes.
    /// </summary>
    void HandleBossItemCount()
    {
        int addCount = 0;
        if (BossMapIds.Count > thePatent.childCount)
        {
            addCount = BossMapIds.Count - thePatent.childCount;
        }
        else
            return;
        for (int i = 0; i < addCount; i++)
        {
            GameObject obj = Instantiate(obj_item);
            obj.transform.SetParent(thePatent);
            obj.transform.localPosition = Vector3.one;
            obj.transform.localScale = Vector3.one;
        }

    }
    /// <summary>
    /// Collects distinct map codes in first-seen order, so row order follows the NPC list order.
    /// </summary>
    void InitBossMapIds()
    {
        BossMapIds.Clear();
        for (int i = 0; i < caiFuListData.Count; i++)
        {
            if (CaiFuBossDic.ContainsKey(caiFuListData[i].keyID))
            {
                int mapCode = caiFuListData[i].MapCode;
                if (!BossMapIds.Contains(mapCode))
                {
                    BossMapIds.Add(mapCode);              
                }
            }
        }
    }
    int GetBackIntBossInMapCount(int mapId)
    {
        int count = 0;
        for (int i = 0; i < caiFuListData.Count; i++)
        {
            if (caiFuListData[i].MapCode == mapId)
            {
                count += GetBossCountFromAllLind(caiFuListData[i]);
            }
        }
        return count;
    }
    /// <summary>
    /// An NPC with no line IDs still counts as one boss. With three line IDs it counts as three.
    /// </summary>
    int GetBossCountFromAllLind(NPCRole boss)
    {
        if (boss == null)
            return 0;
        if (boss.lineID.Count == 0)
            return 1;
        return boss.lineID.Count;
    }

    /// <summary>
    /// Linear scan for the smallest distance. Because the comparison uses &lt;=, ties go to the
    /// later entry: with the player at (0,0), NPCs at (3,4) and (4,3) are both 5 away, and the
    /// second is returned.
    /// </summary>
    NPCRole GetBackClosestDistance(List<NPCRole> NpcList)
    {
        NPCRole needNpc;
        Vector2 playerV2 = new Vector2(TeldeRia.Common.Data.GameGlobal.Data.roleData.PosX, TeldeRia.Common.Data.GameGlobal.Data.roleData.PosY);
        if (NpcList.Count == 1)
        {
            return NpcList[0];
        }
        else
        {
            needNpc = NpcList[0];
            Vector2 npcV2 = new Vector2(NpcList[0].PosX, NpcList[0].PosY);
            float MinDistance = Vector2.Distance(playerV2, npcV2);
            for (int i = 1; i < NpcList.Count; i++)
            {
                float distance;
                npcV2 = new Vector2(NpcList[i].PosX, NpcList[i].PosY);
                distance = Vector2.Distance(npcV2, playerV2);
                if (distance <= MinDistance)
                {
                    needNpc = NpcList[i];
                    MinDistance = distance;
                }
            }
            return needNpc;          
        }
    }

    List<NPCRole> GetBackListFromByMapId(int MapId)
    {
        curMapList.Clear();
        if (caiFuListData == null)
            return null;
        foreach (NPCRole tmp in caiFuListData)
        {
            if (tmp.MapCode == MapId)
            {
                curMapList.Add(tmp);
            }
        }
        return curMapList;
    }
}

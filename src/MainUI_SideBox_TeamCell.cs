/*
 * Displays one team member in the side box: assigning Data hides the cell for null, otherwise
 * shows it and redraws icon, combined level, leader and follow tags, map or distance, HP and the
 * world-boss key images from that member record. Awake caches child widgets by path and wires two
 * clicks: the inner button requests the member's role info, and the cell itself targets the member
 * if the world holds that character. StreamRoleDataToClient payloads routed to OnClickBtn then
 * open the side box's action buttons for this cell. RefreshDestance and CalcDistance are public,
 * so distance can be updated without a full refresh.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Client;

/// <summary>
/// 组队界面成员单元格
/// </summary>
public class MainUI_SideBox_TeamCell : MonoBehaviour
{
    Image roleIcon;
    Text roleName;
    Text level;
    Text mapName;
    Text destance;
    Slider hpBar;
    Button ctlBtn;
    GameObject leaderTag;
    GameObject followTag;
    GameObject wbKey1;
    GameObject wbKey2;
    TeamMemberData data;
    /// <summary>
    /// Reassigning a non-null record, even the same object, redraws every field from it.
    /// </summary>
    public TeamMemberData Data
    {
        get { return data; }
        set
        {
            data = value;
            if (value == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                RefreshInfo();
            }
        }
    }

    public void Awake()
    {
        // Each lookup throws if the child path is missing, because Find returns null before
        // GetComponent or gameObject is read.
        roleIcon = transform.Find("IconPos/Icon").GetComponent<Image>();
        roleName = transform.Find("Name").GetComponent<Text>();
        level = transform.Find("Level").GetComponent<Text>();
        mapName = transform.Find("MapName").GetComponent<Text>();
        destance = transform.Find("Destance").GetComponent<Text>();
        hpBar = transform.Find("Slider").GetComponent<Slider>();
        ctlBtn = transform.Find("Button").GetComponent<Button>();
        leaderTag = transform.Find("LeaderTag").gameObject;
        followTag = transform.Find("FollowTag").gameObject;
        wbKey1 = transform.Find("WBKeyImage1").gameObject;
        wbKey2 = transform.Find("WBKeyImage2").gameObject;

        // Clearing first leaves this request as the button's only runtime listener.
        ctlBtn.onClick.RemoveAllListeners();
        ctlBtn.onClick.AddListener(delegate
        {
            GameNetworkManager.Request_OtherRoleInfo(Data.RoleID, 13);
        });

        // The cell's own Button selects the member as a target only when the world holds a
        // character with that RoleID; otherwise an out-of-range hint is shown.
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            WorldSystem.Instance.ClearTargetCharInfo();
            NKCharacterInfo characterInfo = WorldSystem.Instance.GetCharacterById(Data.RoleID);
            if (characterInfo != null)
                LogicEvnetSystem.Publish(LogicEventName.EvE_ClickMonster, LogicEventName.GROUP_UI, characterInfo);
            else
                HintMsgView.Hint(GameGlobal.GetLang("所选目标不在范围之内"));
        });

        // Payloads published under this name and group go to OnClickBtn, which filters them by
        // RoleID.
        MonoEventManager.Subscribe<StreamRoleDataToClient>(gameObject, "OnClickBtn", "ctlBtn", OnClickBtn);

        // Tags and key images start hidden; RefreshInfo turns them on per member.
        leaderTag.SetActive(false);
        followTag.SetActive(false);
        wbKey1.SetActive(false);
        wbKey2.SetActive(false);

        LanguagesManager.Instance.OnLoadSprite(transform.Find("LeaderTag").GetComponent<Image>(), "team", "Icon_duizhang", false, false);
        // refreshLang runs now and again on each EVE_ChangeLang event.
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_ChangeLang, refreshNameLang);
        refreshLang();
    }

    void refreshNameLang(LogicEventType e, object[] t)
    {
        refreshLang();
    }

    void refreshLang()
    {
        level.fontSize = 16;
    }

    void RefreshInfo()
    {
        //职业图标
        GlobalMethod.GetRoleHead(roleIcon.gameObject, Data.Occupation, Data.RoleSex);
        roleIcon.rectTransform.sizeDelta = new Vector2(34, 34);

        roleName.text = Data.RoleName;
        // The shown level folds ChangeLifeLev into hundreds: Level 45 with ChangeLifeLev 2 shows
        // 245.
        level.text = (Data.Level + Data.ChangeLifeLev * 100).ToString();
        // RefreshDestance fills the distance label before RefreshMapInfo decides whether that
        // label or the map name is visible.
        RefreshDestance();
        leaderTag.gameObject.SetActive(TeamManager.IsLeader(Data.RoleID));
        followTag.gameObject.SetActive(Data.FallowState == 1);
        RefreshMapInfo();
        RefreshHp();
        RefreshWBKey();
    }
    void OnClickBtn(StreamRoleDataToClient streamRoleData = null)
    {
        // Nothing happens for an empty cell or for the local player's own entry.
        if (Data == null || GameGlobal.Data.RoleID == Data.RoleID)
        { return; }
        // A payload about a different role is ignored; a null payload passes through.
        if (streamRoleData != null && streamRoleData.olineData.RoleID != Data.RoleID)
        { return; }
        MainUI_SideBox.shared.ShowBtns(this, true, streamRoleData);
    }

    void RefreshMapInfo()
    {
        if (GameGlobal.Data.roleData == null || Data == null)
            return;

        // A member counts as nearby only on the same map code and, when that matches, the same
        // CopyMapID as the local player's own team entry.
        bool visible = Data.MapCode == GameGlobal.Data.roleData.MapCode;
        if (visible)
        {
            visible = Data.CopyMapID == TeamManager.GetMemberInfo(GameGlobal.Data.roleData.RoleID).CopyMapID;
        }

        // Nearby members show the HP bar and distance; others show their map name, which is filled
        // in either way.
        if (hpBar != null)
            hpBar.gameObject.SetActive(visible);

        if (destance != null)
            destance.gameObject.SetActive(visible);

        if (mapName != null)
            mapName.gameObject.SetActive(!visible);

        if (mapName != null)
        {
            LanguagesManager.Instance.ResumeLocalizationInfo(mapName, GlobalMethod.GetMapNameByCode(Data.MapCode, false));
        }
    }

    void RefreshHp()
    {
        // HP as a fraction of max: 300 of 1200 gives 0.25.
        hpBar.value = Data.CurrentLifeV / (float)Data.MaxLifeV;
    }

    public void RefreshDestance()
    {
        RoleInfo roleInfo = WorldSystem.Instance.PlayerSelf;
        // On the player's map with a LineID other than MainUI_RadarMap.BranchLine, the distance
        // label shows a map name instead of metres.
        if (roleInfo != null && roleInfo.GameObj != null && roleInfo.RoleData.MapCode == Data.MapCode && Data.LineID != MainUI_RadarMap.BranchLine)
        {
            string mapName = string.Empty;
            SettingNode node = null;
            if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(Data.MapCode, out node))
            {
                mapName = node.Name;
            }
            else
            {
                NKDebugTool.LogError("加载 地图 配置表失败");
                // Without a config entry the label keeps its previous text.
                return;
            }

            if (!string.IsNullOrEmpty(FubenSystemUIView.guildName))
            {
                // A non-empty FubenSystemUIView.guildName replaces the configured map name.
                mapName = FubenSystemUIView.guildName;
            }


            destance.text = mapName;
        }
        else
        {
            float len = CalcDistance(Data);
            // CalcDistance yields -1 when the local player or its GameObj is missing; that case
            // shows the over-100m text.
            if (len == -1)
            {
                destance.text = GameGlobal.GetLang("超过100m");
                return;
            }
            // Metres are truncated, so 4.9 shows as 4m.
            destance.text = ((int)len).ToString() + "m";
        }
    }

    /// <summary>
    /// Distance on the horizontal plane between the local player and a member, ignoring height.
    /// </summary>
    public static float CalcDistance(TeamMemberData tmd)
    {
        RoleInfo playerInfo = WorldSystem.Instance.PlayerSelf; ;
        if (playerInfo == null || playerInfo.GameObj == null)
            return -1;
        Vector3 own = new Vector3(playerInfo.GameObj.transform.position.x, 0, playerInfo.GameObj.transform.position.z);
        // Member PosX and PosY are scaled by 0.001 into world X and Z: PosX 12000, PosY 5000
        // becomes (12, 0, 5), so a player at x 12, z 9 is 4 apart.
        Vector3 other = new Vector3(tmd.PosX, 0, tmd.PosY) * 0.001f;
        return Vector3.Distance(other, own);
    }

    void RefreshWBKey()
    {
        // Both images are cleared first, so outside a WorldBoss scene they stay hidden.
        wbKey1.SetActive(false);
        wbKey2.SetActive(false);

        SceneUIClasses displayType = GameGlobal.GetMapSceneUIClass(-1);
        if (displayType == SceneUIClasses.WorldBoss)
        {
            int[] arrMap = GameGlobal.GetSystemParamIntArrayByName("WorldBossMapId", ',');
            // Only members with IsKeyGoods equal to 1 get an image.
            bool bIsKeyGoodValid = (this.data.IsKeyGoods == 1) ? true : false;
            if (bIsKeyGoodValid)
            {
                if (GameGlobal.Data.roleData != null && arrMap.Length > 0)
                {
                    // The image shown depends on whether the local player is on the first map
                    // listed in WorldBossMapId; an empty list shows neither.
                    if (GameGlobal.Data.roleData.MapCode == arrMap[0])
                    {
                        wbKey1.SetActive(true);
                        wbKey2.SetActive(false);
                    }
                    else
                    {
                        wbKey1.SetActive(false);
                        wbKey2.SetActive(true);
                    }
                }
            }
            else
            {
                wbKey1.SetActive(false);
                wbKey2.SetActive(false);
            }
        }
    }

}

/// <summary>
/// Lets the local player change another guild member's position through a two-level menu. OnEnter
/// stores the target role from the context and builds page 1 from the tab IDs in the player's own
/// Permiss entry (its changPosition array). Clicking a tab that includes one position acts at once.
/// Otherwise page 2 opens, listing that tab's positions and sliding in from the side. Choosing a
/// position sends either a position update or, for Position 1, a president transfer. Page 1 is
/// rebuilt on EVE_CHGBHMEMBERZHIWU, and the view closes on EVE_CloseChangePosition or on a member
/// update for the local player or the target; _tabDic and _permissDic link spawned cells to their
/// config rows for the click handlers.
/// </summary>
public class ChangePositionView : UIFramework.BaseView {
    /// <summary>
    /// Template cell cloned by UIUtility.AddCell for both page 1 and page 2 entries.
    /// </summary>
    private UnityEngine.GameObject _positionItem;

    private UnityEngine.GameObject page_1;

    private UnityEngine.GameObject page_2;

    private UnityEngine.Transform parent_1;

    private UnityEngine.Transform parent_2;

    private UnityEngine.UI.Button btn_close;

    private UnityEngine.UI.Button btn_closeBtn2;

    /// <summary>
    /// Target of every change request; it is null until OnEnter assigns it from the context.
    /// </summary>
    private TeldeRia.Common.Data.RoleData otherRoleData;

    /// <summary>
    /// Read by ClickFirstItem to learn which tab a clicked page 1 cell stands for.
    /// </summary>
    private System.Collections.Generic.Dictionary<UnityEngine.GameObject, PermissTab> _tabDic = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, PermissTab>();

    /// <summary>
    /// Read by ClickSecondItem to learn which position a clicked page 2 cell stands for.
    /// </summary>
    private System.Collections.Generic.Dictionary<UnityEngine.GameObject, Permiss> _permissDic = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, Permiss>();

    /// <summary>
    /// Children are resolved by fixed hierarchy paths, so renaming a prefab node breaks these
    /// lookups. The page 2 mask button hides only page 2, while btn_Close pops the whole view.
    /// </summary>
    private void Awake() {
        _positionItem = transform.Find("UIBody/PositionItem").gameObject;
        page_1 = transform.Find("UIBody/Page_1").gameObject;
        page_2 = transform.Find("UIBody/Page_2").gameObject;
        parent_1 = transform.Find("UIBody/Page_1/PositionScrollView/Viewport/Content");
        parent_2 = transform.Find("UIBody/Page_2/PositionScrollView/Viewport/Content");
        btn_close = transform.Find("UIBody/btn_Close").GetComponent<UnityEngine.UI.Button>();
        btn_closeBtn2 = transform.Find("UIBody/Page_2/Mask").GetComponent<UnityEngine.UI.Button>();
        btn_close.onClick.AddListener(CloseView);
        btn_closeBtn2.onClick.AddListener(ClosePage2);
    }

    /// <summary>
    /// Subscriptions are registered against this gameObject through MonoEventManager, with the
    /// handlers below as callbacks.
    /// </summary>
    public override void StartEx() {
        base.StartEx();
        MonoEventManager.Subscribe<int, int, int, int>(gameObject, TeldeRia.Common.EvnetSystem.LogicEventName.EVE_CHGBHMEMBERZHIWU, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, new TeldeRia.Common.EvnetSystem.LogicEvnetSystem.MyAction<int, int, int, int>(NotifyBangHuiMemberZhiWu));
        MonoEventManager.Subscribe(gameObject, TeldeRia.Common.EvnetSystem.LogicEventName.EVE_CloseChangePosition, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, new TeldeRia.Common.EvnetSystem.LogicEvnetSystem.MyAction(CloseView));
        MonoEventManager.Subscribe<TeldeRia.Common.Data.BangHuiMemberUpdateData>(gameObject, TeldeRia.Common.EvnetSystem.LogicEventName.EVE_MemberUpdate, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, new TeldeRia.Common.EvnetSystem.LogicEvnetSystem.MyAction<TeldeRia.Common.Data.BangHuiMemberUpdateData>(MemberUpdate));
    }

    /// <summary>
    /// All arguments, retCode included, are ignored, so page 1 is rebuilt on every notification.
    /// This refreshes the holder names appended to single-holder labels.
    /// </summary>
    private void NotifyBangHuiMemberZhiWu(int retCode, int bhid, int otherRoleID, int zhiWu) {
        SetPage1Info();
    }

    private void ClosePage2() {
        page_2.SetActive(false);
    }

    private void CloseView() {
        UISystem.Pop(UIFramework.UIType.ChangePositionView, true);
    }

    /// <summary>
    /// Closes if the changed member is the local player or the target role. Both checks run in
    /// order, and the target check is skipped while otherRoleData is still null.
    /// </summary>
    private void MemberUpdate(TeldeRia.Common.Data.BangHuiMemberUpdateData memberData) {
        if (memberData == null || TeldeRia.Common.Data.GameGlobal.Data.roleData == null || memberData.Member == null) {
            return;
        }
        if (memberData.Member.RoleID == TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID) {
            CloseView();
        }
        if (otherRoleData == null) {
            return;
        }
        if (otherRoleData.RoleID == memberData.Member.RoleID) {
            CloseView();
        }
    }

    public override void OnEnter(UIFramework.BaseContext context) {
        base.OnEnter(context);
        // The cast assumes the opener put a RoleData into the context's ViewType.Data.
        otherRoleData = (TeldeRia.Common.Data.RoleData)context.ViewType.Data;
        SetPage1Info();
    }

    /// <summary>
    /// Hides page 2, resets its position and clears both lists before rebuilding page 1. The tabs
    /// come from permissionDic keyed by the local player's own BHZhiWu, so what is offered depends
    /// on the caller's rank.
    /// </summary>
    private void SetPage1Info() {
        page_2.SetActive(false);
        page_2.transform.localPosition = UnityEngine.Vector3.zero;
        UIUtility.DestroyAllChild(parent_1);
        UIUtility.DestroyAllChild(parent_2);
        ConfigGuild guildConfig = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGuild>();
        Permiss myPermiss = guildConfig.permissionDic[TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.BHZhiWu];
        int[] tabIds = myPermiss.changPosition;
        for (int i = 0; i < tabIds.Length; i++) {
            UnityEngine.GameObject item = UIUtility.AddCell(_positionItem, parent_1);
            UnityEngine.UI.Text label = item.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
            PermissTab tab = guildConfig.permissionTabDic[tabIds[i]];
            label.text = TeldeRia.Common.Data.GameGlobal.GetLang(tab.TabName);
            // A tab holding a single position shows that position's holder inline. For example, a
            // tab including only a position with MaxLimit 1 whose holder is found gets "\n(Name)"
            // appended, putting the name on a second line.
            if (tab.IncludeID.Length <= 1) {
                label.text = label.text + GetPosRoleName(guildConfig.permissionDic[tab.IncludeID[0]].Position);
            }
            _tabDic[item] = tab;
            EventTriggerListener.Get(item, null).onClick = ClickFirstItem;
        }
        // Six or fewer cells are centred in the grid; more are anchored upper-left so the list
        // starts at the top.
        if (tabIds.Length <= 6) {
            parent_1.GetComponent<UnityEngine.UI.GridLayoutGroup>().childAlignment = UnityEngine.TextAnchor.MiddleCenter;
        } else {
            parent_1.GetComponent<UnityEngine.UI.GridLayoutGroup>().childAlignment = UnityEngine.TextAnchor.UpperLeft;
        }
    }

    /// <summary>
    /// Returns "\n(" + RoleName + ")" only when the position allows one holder and a member with
    /// that BHZhiwu is found; otherwise it returns an empty string.
    /// </summary>
    private string GetPosRoleName(int posititon) {
        Permiss permiss = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGuild>().permissionDic[posititon];
        TeldeRia.Common.Data.BangHuiMemberData member = GetMemberDataByPos(posititon);
        if (permiss.MaxLimit == 1 && member != null) {
            return "\n(" + member.RoleName + ")";
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the first member in PlayerInfo.MyGuildMemberList whose BHZhiwu matches, or null when
    /// the list is null or nothing matches.
    /// </summary>
    private TeldeRia.Common.Data.BangHuiMemberData GetMemberDataByPos(int position) {
        if (PlayerInfo.MyGuildMemberList != null) {
            foreach (TeldeRia.Common.Data.BangHuiMemberData member in PlayerInfo.MyGuildMemberList) {
                if (member.BHZhiwu == position) {
                    return member;
                }
            }
        }
        return null;
    }

    private void SetPage2Info(int[] changPosition) {
        // Page 2 is reset to its local origin first, so every opening tweens from x 0 to x -370
        // over 0.2 seconds.
        page_2.transform.localPosition = UnityEngine.Vector3.zero;
        UIUtility.DestroyAllChild(parent_2);
        ConfigGuild guildConfig = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGuild>();
        for (int i = 0; i < changPosition.Length; i++) {
            UnityEngine.GameObject item = UIUtility.AddCell(_positionItem, parent_2);
            UnityEngine.UI.Text label = item.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
            Permiss permiss = guildConfig.permissionDic[changPosition[i]];
            label.text = TeldeRia.Common.Data.GameGlobal.GetLang(permiss.name);
            if (permiss.MaxLimit == 1) {
                label.text = label.text + GetPosRoleName(changPosition[i]);
            }
            _permissDic[item] = permiss;
            EventTriggerListener.Get(item, null).onClick = ClickSecondItem;
        }
        page_2.SetActive(true);
        // The threshold for the vertical list is four entries, compared with six for the page 1
        // grid.
        if (changPosition.Length <= 4) {
            parent_2.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().childAlignment = UnityEngine.TextAnchor.MiddleCenter;
        } else {
            parent_2.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().childAlignment = UnityEngine.TextAnchor.UpperLeft;
        }
        // setUseEstimatedTime makes the slide run on real time, independent of Time.timeScale.
        LeanTween.moveLocalX(page_2, -370f, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
    }

    /// <summary>
    /// Sends the request without any confirmation. Position 1 goes through TRANSFERPRESIDENT; every
    /// other position goes through SpriteUpdateBHMemberZhiWu with the caller's Faction.
    /// </summary>
    private void ClickSecondItem(UnityEngine.GameObject go) {
        Permiss permiss = _permissDic[go];
        if (permiss.Position != 1) {
            GameNetworkManager.SpriteUpdateBHMemberZhiWu(TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.Faction, otherRoleData.RoleID, permiss.Position);
        } else {
            GameNetworkManager.TRANSFERPRESIDENT(otherRoleData.RoleID);
        }
    }

    /// <summary>
    /// Page 2 is hidden and reset first, so switching tabs never leaves a stale second list on
    /// screen.
    /// </summary>
    private void ClickFirstItem(UnityEngine.GameObject go) {
        page_2.SetActive(false);
        page_2.transform.localPosition = UnityEngine.Vector3.zero;
        PermissTab tab = _tabDic[go];
        int tabId = tab.TabID;
        ConfigGuild guildConfig = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGuild>();
        int[] includeIds = guildConfig.permissionTabDic[tabId].IncludeID;
        if (includeIds.Length <= 1) {
            Permiss permiss = guildConfig.permissionDic[includeIds[0]];
            if (permiss.Position != 1) {
                GameNetworkManager.SpriteUpdateBHMemberZhiWu(TeldeRia.Common.Data.GameGlobal.Data.CurrentSession.roleData.Faction, otherRoleData.RoleID, permiss.Position);
            } else {
                // Transferring via page 1 asks for confirmation in a two-button message box; the
                // callback below receives the chosen index.
                string[] buttons = new string[] { TeldeRia.Common.Data.GameGlobal.GetLang("取消"), TeldeRia.Common.Data.GameGlobal.GetLang("确认") };
                string message = TeldeRia.Common.Data.GameGlobal.GetLang("您确定要转让会长吗？转让后您将变成普通会员");
                HintMsgView.ShowMessageBox(TeldeRia.Common.Data.GameGlobal.GetLang("提示"), message, buttons, (int index) => {
                    // Index 2 is the second button in the array, the confirm entry; only that
                    // choice plays the sound and sends the transfer.
                    if (index == 2) {
                        GlobalMethod.PlayUISound("ui_5", "ui");
                        GameNetworkManager.TRANSFERPRESIDENT(otherRoleData.RoleID);
                    }
                }, "default", false, 0, 0, true, true, null, false);
            }
            // Single-position tabs stop here and never open page 2.
            return;
        }
        SetPage2Info(includeIds);
    }
}

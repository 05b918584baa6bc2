/*
 * Shows another player's profile. OtherRoleInfoContent carries the role into OnEnter, which copies
 * it into a RoleData that EquipScoreMgr can read until OnExit clears it, fills the text fields,
 * then refreshes the equipment slots. For an online role, worn goods go into ten PackItem slots
 * created on first use, the 3D model is built under RolePoint and the forge-suit level is
 * computed. For an offline role the slots stay empty, the model is removed, the score shows 0 and
 * the view buttons are disabled. Buttons push detail views for skills, fighting, pets, fabao and
 * suit bonuses, and drags turn the model.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Context that opens OtherRoleInfoView; OnEnter reads the role it carries once.
/// </summary>
public class OtherRoleInfoContent : BaseContext
{
    public RoleDataSelect Roledata;

    public OtherRoleInfoContent(RoleDataSelect data)
        : base(UIType.OtherRoleInfoView)
    {
        Roledata = data;
    }
}

public class OtherRoleInfoView : BaseView
{
    private Transform _coinPoint;
    private Image img_RoleIcon;
    private Text txt_rolename;
    private Text txt_UID;
    private Text txt_Level;
    private Text txt_Magic;
    private Text txt_Practice;
    private Text txt_Pause;
    private Text txt_Guild;
    private Text txt_Team;
    private Text txt_Space;
    private Text txt_OffLine;
    private Text txt_ForceAddition;
    private Button btn_SeeSkill;
    private Button btn_SeeChallenge;
    private Button btn_SeePet;
    private Button btn_SeeFabao;
    private Button btn_ForceAddition;
    private Button btn_close;
    private Transform _bodyContent;
    private Transform _bodyPage;
    private Text _equipScore;
    private UiItemControl _dragArea;
    private Vector2 _dragStartPos;
    private Transform _RolePoint;
    private NPCDialogAnimCtl roleAnimCtl;

    /// <summary>
    /// The role being shown. OnEnter takes it from the context, and every button callback reads it.
    /// </summary>
    private RoleDataSelect OtherRoleData;
    private GameObject oldRole;
    /// <summary>
    /// Holds selected OtherRoleData fields. The same instance is reused on each open and is handed
    /// to EquipScoreMgr and OtherRoleFightingContent.
    /// </summary>
    RoleData RoleData = new RoleData();
    /// <summary>
    /// Worn goods keyed by goods Id; SetItemsOnbody rebuilds it on each refresh.
    /// </summary>
    private readonly Dictionary<long, GoodsData> goodsDicOnBody = new Dictionary<long, GoodsData>();
    void Awake()
    {
        this._coinPoint = this.transform.Find("UIBody/CoinPoint");
        this.btn_close = transform.Find("UIBody/bg/btn_close").GetComponent<Button>();
        // Fixed row captions are localized once here. ShowOtherRoleInfo writes the matching
        // values.
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc/Name").GetComponent<Text>().text = GameGlobal.GetLang("UID");
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (1)/Name").GetComponent<Text>().text = GameGlobal.GetLang("等级");
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (2)/Name").GetComponent<Text>().text = GameGlobal.GetLang("修为");
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (3)/Name").GetComponent<Text>().text = GameGlobal.GetLang("情侣");
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (4)/Name").GetComponent<Text>().text = GameGlobal.GetLang("公会");
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (5)/Name").GetComponent<Text>().text = GameGlobal.GetLang("队伍");
        this.transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (6)/Name").GetComponent<Text>().text = GameGlobal.GetLang("空间");
        txt_OffLine = transform.Find("UIBody/BodyPage/txt_OffLine").GetComponent<Text>();
        txt_OffLine.text = GameGlobal.GetLang("该玩家不在线，无法查看其\n装备和模型信息");
        this.img_RoleIcon = transform.Find("UIBody/LeftRoleInfo/UpperObj/RoleIcon/img_head").GetComponent<Image>();
        this.btn_SeeSkill = transform.Find("UIBody/LeftRoleInfo/Btn_Skill").GetComponent<Button>();
        this.btn_SeeChallenge = transform.Find("UIBody/LeftRoleInfo/Btn_Fight").GetComponent<Button>();
        this.btn_SeePet = transform.Find("UIBody/BodyPage/rightPart/btn_pet").GetComponent<Button>();
        this.btn_SeeFabao = transform.Find("UIBody/BodyPage/rightPart/btn_fabao").GetComponent<Button>();
        this.btn_ForceAddition = transform.Find("UIBody/BodyPage/rightPart/btn_suit").GetComponent<Button>();
        this.txt_ForceAddition = transform.Find("UIBody/BodyPage/rightPart/btn_suit/txt_suit").GetComponent<Text>();
        this.txt_rolename = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_title/Text").GetComponent<Text>();
        this.txt_UID = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc/Level").GetComponent<Text>();
        this.txt_Level = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (1)/Level").GetComponent<Text>();
        this.txt_Magic = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (2)/Level").GetComponent<Text>();
        this.txt_Practice = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (7)/Level").GetComponent<Text>();
        this.txt_Pause = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (3)/Level").GetComponent<Text>();
        this.txt_Guild = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (4)/Level").GetComponent<Text>();
        this.txt_Team = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (5)/Level").GetComponent<Text>();
        this.txt_Space = transform.Find("UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (6)/Level").GetComponent<Text>();
        this._equipScore = transform.Find("UIBody/BodyPage/rightPart/ScoreImage/EquipScore").GetComponent<Text>();
        this._RolePoint = transform.Find("UIBody/BodyPage/RolePoint");
        this._bodyPage = transform.Find("UIBody/BodyPage");
        this._bodyContent = this._bodyPage.Find("BodyContent");
        this._dragArea = transform.Find("UIBody/BodyPage/DragArea").GetComponent<UiItemControl>();
        LanguagesManager.Instance.OnLoadSprite(transform.Find("UIBody/BodyPage/rightPart/btn_pet/Image").GetComponent<Image>(), "mainui", "NZ_cw");
    }


    public override void StartEx()
    {
        base.StartEx();
        this.btn_SeeSkill.onClick.AddListener(btn_SeeSkillCallBack);
        this.btn_SeeChallenge.onClick.AddListener(btn_SeeChallengeCallBack);
        this.btn_SeePet.onClick.AddListener(btn_SeePetCallBack);
        this.btn_SeeFabao.onClick.AddListener(btn_SeeFabaoCallBack);
        this.btn_ForceAddition.onClick.AddListener(btn_ForceAdditionCallBack);
        this.btn_close.onClick.AddListener(BtnCloseCallBack);
        this._dragArea.ItemDragBegin += DragModelBegin;
        this._dragArea.ItemDrag += DragModel;
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        OtherRoleData = (context as OtherRoleInfoContent).Roledata;
        ShowOtherRoleInfo();
    }



    /// <summary>
    /// Suit index found by RefreshBuffUI. A value of -1 means no suit bonus, and the suit button
    /// then only shows a hint.
    /// </summary>
    int CurrentTaoZhuangIndex = -1;
    private void ShowOtherRoleInfo()
    {
        if (OtherRoleData == null) return;


        // Fields are copied one by one. Lists such as GoodsDataList are assigned by reference, so
        // both objects share the same list.
        RoleData.RoleID = OtherRoleData.RoleID;
        RoleData.RoleName = OtherRoleData.RoleName;
        RoleData.RoleSex = OtherRoleData.RoleSex;
        RoleData.Occupation = OtherRoleData.Occupation;
        RoleData.Level = OtherRoleData.Level;
        RoleData.Faction = OtherRoleData.Faction;
        RoleData.OtherName = OtherRoleData.OtherName;
        RoleData.MyWingData = OtherRoleData.MyWingData;
        RoleData.CombatForce = OtherRoleData.CombatForce;
        RoleData.BHName = OtherRoleData.BhName;
        RoleData.SkillDataList = OtherRoleData.SkillDataList;
        RoleData.GoodsDataList = OtherRoleData.GoodsDataList;
        RoleData.roleProp = OtherRoleData.roleProp;
        RoleData.BHSkillData = OtherRoleData.BHSkillData;
        RoleData.FabaoIndex = OtherRoleData.FabaoIndex;
        RoleData.FabaoSetAttr = OtherRoleData.FabaoSetAttr;
        RoleData.PetDbID = OtherRoleData.PetDbID;
        RoleData.PetClientList = OtherRoleData.PetClientList;

        // Left here for equipment-score code while this view is open; OnExit sets it back to null.
        EquipScoreMgr.Share.otherRoleDataSelect = RoleData;

        txt_rolename.text = OtherRoleData.RoleName;
        txt_UID.text = OtherRoleData.RoleID.ToString();
        txt_Level.text = OtherRoleData.Level.ToString();
        // Shows the value in units of 10000, truncated to one decimal. For 123456: divided by
        // 10000 is 12.3456, times 10 is 123.456, truncated is 123, divided by 10 is 12.3.
        txt_Magic.text = (Math.Truncate(OtherRoleData.MagicKa / 10000f * 10) / 10).ToString();
        txt_Practice.text = (Math.Truncate(OtherRoleData.Parctice / 10000f * 10) / 10).ToString();
        txt_Pause.text = OtherRoleData.SpouseName;
        // Only an exactly empty guild name shows the no-guild label; every other name, null
        // included, goes through GetLang.
        txt_Guild.text = OtherRoleData.BhName == string.Empty ? GameGlobal.GetLang("无公会") : GameGlobal.GetLang(string.Format("{0}", OtherRoleData.BhName));
        // Shows members over the configured Teamlimit, so 3 members with a limit of 5 gives 3/5.
        // The config value must parse as an int or this throws.
        txt_Team.text = OtherRoleData.TeamRidCount == 0 ? GameGlobal.GetLang("未组队") : string.Format("{0}/{1}", OtherRoleData.TeamRidCount,int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["Teamlimit"].Value));

        GlobalMethod.GetRoleHead(this.img_RoleIcon.gameObject, OtherRoleData.Occupation, OtherRoleData.RoleSex);
        // The score is always computed, but an offline role (IsOnLine == 0) shows 0.
        int curscore = PlayerInfo.CommonGetEquipScoreByScore(RoleData);
        int score = OtherRoleData.IsOnLine == 0 ? 0 : curscore;
        _equipScore.text = GameGlobal.GetLang("装评") + string.Format("：{0}", score);
        this.txt_OffLine.gameObject.SetActive(OtherRoleData.IsOnLine == 0 ? true : false);
        // All five view buttons are disabled for an offline role, in step with the empty slots and
        // missing model.
        this.btn_SeeSkill.interactable = OtherRoleData.IsOnLine == 0 ? false : true;
        this.btn_SeeChallenge.interactable = OtherRoleData.IsOnLine == 0 ? false : true;
        this.btn_SeePet.interactable = OtherRoleData.IsOnLine == 0 ? false : true;
        this.btn_SeeFabao.interactable = OtherRoleData.IsOnLine == 0 ? false : true;
        this.btn_ForceAddition.interactable = OtherRoleData.IsOnLine == 0 ? false : true;
        // Runs last because it also builds the model and sets CurrentTaoZhuangIndex, which the
        // suit button reads.
        RefreshItemsOnbody();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        EquipScoreMgr.Share.otherRoleDataSelect = null;
    }

    /// <summary>
    /// 查看武功
    /// </summary>
    void btn_SeeSkillCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // The skill view gets the role's skill, equip and goods fields copied into its own context
        // rather than the role itself.
        SkillSelectViewContext context = new SkillSelectViewContext();
        context.Occupation = OtherRoleData.Occupation;
        context.MagicKa = OtherRoleData.MagicKa;
        context.Level = OtherRoleData.Level;
        context.SkillDataList = OtherRoleData.SkillDataList;
        context.SkillEquipList = OtherRoleData.SkillEquipList;
        context.GoodsDataList = OtherRoleData.GoodsDataList;
        UISystem.Push(context, false);
    }
    /// <summary>
    /// 查看战力
    /// </summary>
    void btn_SeeChallengeCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // Passes the copied RoleData, not OtherRoleData.
        UISystem.Push(new OtherRoleFightingContent(RoleData), false);
    }

    /// <summary>
    /// 查看宠物
    /// </summary>
    void btn_SeePetCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // A null or empty pet list stops here with a hint, so the pet view never opens without
        // pets.
        if (OtherRoleData.PetClientList == null || OtherRoleData.PetClientList.Count == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该玩家没有宠物"));
            return;
        }
        UISystem.Push(new OtherRolePetContext(OtherRoleData), false);
    }
    /// <summary>
    /// 查看法宝
    /// </summary>
    void btn_SeeFabaoCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        UISystem.Push(new OtherRoleFabaoContext(OtherRoleData), false);
    }


    /// <summary>
    /// 查看套装强化
    /// </summary>
    void btn_ForceAdditionCallBack()
    {
        GlobalMethod.PlayUISound("ui_3", "ui");
        // Only RefreshBuffUI sets this index, and it runs only for online roles; for offline roles
        // the button is disabled anyway.
        if (CurrentTaoZhuangIndex == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("该玩家没达到强化套装效果"));
            return;
        }
        UISystem.Push(new OtherRoleTaoZhuangBuffContent(OtherRoleData.GoodsDataList, OtherRoleData.Occupation), false);
    }

    /// <summary>
    /// Shows a hint, then stops when the role has no mount data or a mount id of 0; otherwise opens
    /// OtherRoleHouseView for this role.
    /// </summary>
    void btn_AmountCallBack()
    {
        HintMsgView.Hint(GameGlobal.GetLang("查看坐骑"));
        GlobalMethod.PlayUISound("ui_6", "ui");
        if (OtherRoleData.MountData == null || OtherRoleData.MountData.MountID == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有坐骑！"));
            return;
        }
        UISystem.Push(new OtherRoleHouseContent(OtherRoleData), false);
    }
    void BtnCloseCallBack()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIType.OtherRoleInfoView, true);
    }


    /// <summary>
    /// Maps a slot key (a View_Part value as int) to its PackItem. It is filled once and reused by
    /// every later refresh.
    /// </summary>
    private readonly Dictionary<int, PackItem> m_BodyItemDic = new Dictionary<int, PackItem>();
    private void RefreshItemsOnbody()
    {
        SetItemsOnbody();

        // Slots are created only on the first refresh; later opens of this view reuse them.
        if (m_BodyItemDic.Count <= 0)
        {
            List<PackItem> bodyitemlist = new List<PackItem>();
            // Ten items are created in order and mapped below by list position, so their sibling
            // order under _bodyContent follows that mapping.
            for (int i = 0; i < 10; ++i)
            {
                var itemobj = GlobalMethod.NEW<PackItem>();
                itemobj.transform.SetParent(this._bodyContent);
                itemobj.transform.localScale = Vector3.one;
                itemobj.transform.localPosition = Vector3.zero;
                itemobj.name = "BodyItem" + i;
                itemobj.transform.SetAsLastSibling();
                var packitem = itemobj.GetComponent<PackItem>();
                packitem._packItemType = PackItemType.OnBody;
                bodyitemlist.Add(packitem);
                RegisterItemClick(packitem);
            }
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.hat] = bodyitemlist[0];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.clothes] = bodyitemlist[1];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.weapon] = bodyitemlist[2];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.magic] = bodyitemlist[3];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.shoe] = bodyitemlist[4];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.secondringleft] = bodyitemlist[5];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.jewelry] = bodyitemlist[6];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.medal] = bodyitemlist[7];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.maizi] = bodyitemlist[8];
            this.m_BodyItemDic[(int)OccuTypeEnums.View_Part.wing] = bodyitemlist[9];
        }

        // Every slot is emptied and given its default background before filling, so items from a
        // previously shown role do not remain.
        foreach (KeyValuePair<int, PackItem> slot in m_BodyItemDic)
        {
            slot.Value.GoodInfo = null;
            slot.Value.SetBackImg(PackView.GetEquipBackImg(slot.Key));
        }
        // Offline roles stop here, with empty slots and no model.
        if (OtherRoleData.IsOnLine == 0)
        {
            ClearLastRole();
            return;
        }
        foreach (GoodsData data in goodsDicOnBody.Values)
        {
            GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(data.GoodsID);
            // Categories 11 to 21 all use slot key 11, so a category of 15 is treated as 11.
            // Categories with no matching slot are skipped.
            var categoriy = node.Categoriy;
            if (categoriy >= 11 && categoriy < 22)
            {
                categoriy = 11;
            }
            if (!m_BodyItemDic.ContainsKey(categoriy))
                continue;
            // The first item of a category fills its slot. A second item of category 6 goes to the
            // secondringleft slot, replacing whatever is there; other repeats are dropped.
            if (m_BodyItemDic[categoriy].GoodInfo == null)
                m_BodyItemDic[categoriy].GoodInfo = data;
            else
            {
                if (categoriy == 6)
                {
                    m_BodyItemDic[(int)OccuTypeEnums.View_Part.secondringleft].GoodInfo = data;
                }
            }
        }
        ShowRoleModel();
        RefreshBuffUI();
    }
    /// <summary>
    /// Keeps goods with Using &gt; 0 that are not magic weapons; a null goods list leaves the
    /// dictionary empty. Dictionary.Add throws if two kept goods share an Id.
    /// </summary>
    private void SetItemsOnbody()
    {
        goodsDicOnBody.Clear();
        List<GoodsData> goodsList = OtherRoleData.GoodsDataList;
        if (null == goodsList)
            return;

        foreach (GoodsData data in goodsList)
        {
            if (data.Using > 0 && !MagicWeaponManager.Instance.IsMagicWeapon(data.GoodsID))
            {
                goodsDicOnBody.Add(data.Id, data);
            }
        }
    }
    private void RegisterItemClick(PackItem sender)
    {
        sender.ClickItem += ClickItemEvent;
    }
    /// <summary>
    /// 点击道具后的处理
    /// </summary>
    /// <param name="sender"></param>
    private void ClickItemEvent(PackItem sender)
    {
        // An empty slot does nothing; a filled slot opens a tip marked as coming from another
        // role's body.
        if (sender.GoodInfo != null)
            UISystem.Push(new TipsContext(new TipsData(sender.GoodInfo, TipsSender.OtherBody)), false);

    }
    public void SetBackImg(string getEquipBackImg)
    {

    }
    /// <summary>
    /// Removes the previous model, then builds a new one from the role's goods and visible clothes,
    /// passing null wing data. The callback keeps the model for dragging, adds the dialog animation
    /// control and the enhancement effects, and resets the effect children.
    /// </summary>
    void ShowRoleModel()
    {
        RoleDataSelect role = OtherRoleData;
        this.ClearLastRole();

        // The network-wait overlay is hidden as soon as CreatePlayer3dModel returns.
        HintMsgView.ShowNetWaiting(30, 1);
        List<ClothesNode> nodelist = GameGlobal.GetOpenClothesByGoodsData(OtherRoleData.DressList, OtherRoleData.DressShowList);
        GlobalMethod.CreatePlayer3dModel(role.Occupation, role.RoleSex, role.RoleName, this._RolePoint.transform, role.GoodsDataList,null, nodelist, 160, (go) =>
        {
            this.oldRole = go;
            this.roleAnimCtl = this.oldRole.AddComponent<NPCDialogAnimCtl>();
            GameGlobal.AddStrongEffect2Role(role.RoleID, oldRole, OtherRoleData.GoodsDataList,
            OtherRoleData.Occupation,true);
            RefreshRoleEffectLayer();
        }, -1, NDKRoleSpore.AniControllerName.Skill);
        HintMsgView.HideNetWaiting();
    }
    /// <summary>
    /// Needs the model to have an Effectroot child. Each direct child of it is reset to zero local
    /// position and unit scale.
    /// </summary>
    void RefreshRoleEffectLayer()
    {
        if (null != oldRole)
        {
            Transform tra = oldRole.transform.Find("Effectroot");
            var co = ComponentExt.TryGetComponent<UIEffectOrder>(tra, true);
            for (int i = 0; i < tra.childCount; i++)
            {
                Transform child = tra.GetChild(i);
                child.localPosition = Vector3.zero;
                child.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Unlike SetItemsOnbody, this collects every worn item, magic weapons included; items are
    /// keyed by Id, so a repeated Id keeps the last one.
    /// </summary>
    private void RefreshBuffUI()
    {
        CurrentTaoZhuangIndex = -1;
        int level;
        string TaozhuangName;
        //获取当前身上的装备数据
        var curequiplist = new Dictionary<long, GoodsData>();
        // With no goods list the index stays -1 and the label keeps its previous text.
        if (OtherRoleData.GoodsDataList != null)
        {
            for (int i = 0; i < OtherRoleData.GoodsDataList.Count; i++)
            {
                if (OtherRoleData.GoodsDataList[i].Using > 0)
                {
                    curequiplist[OtherRoleData.GoodsDataList[i].Id] = OtherRoleData.GoodsDataList[i];
                }
            }
            CurrentTaoZhuangIndex = GameGlobal.GetCurrentTaoZhuangIndex(out level, out TaozhuangName, curequiplist, true, OtherRoleData.Occupation);
            if (CurrentTaoZhuangIndex < 0)
            {
                txt_ForceAddition.text = "0";
            }
            else if (DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic.Count > 0)
            {
                // The forge level is read by suit index only when the config has entries; an empty
                // config leaves the label unchanged.
                txt_ForceAddition.text = DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic[CurrentTaoZhuangIndex].ForgeLevel.ToString();
            }
        }
    }

    /// <summary>
    /// oldRole keeps its reference after Destroy. Unity removes the object at the end of the frame,
    /// after which it compares equal to null.
    /// </summary>
    private void ClearLastRole()
    {
        if (null != oldRole)
            Destroy(oldRole);
    }
    /// <summary>
    /// 拖拽处理
    /// </summary>
    /// <param name="eventdata"></param>
    private void DragModel(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        // The turn angle is -0.5 * dx * 2, which is minus the horizontal move in degrees, so a 20
        // px drag right turns the model by -20 degrees; vertical movement is ignored.
        Vector2 dir = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        if (this.oldRole!=null)
            this.oldRole.transform.localRotation =
           Quaternion.Euler(0, (-0.5f * dir.x * 2), 0) * this.oldRole.transform.localRotation;
    }

    //拖动开始处理
    private void DragModelBegin(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        // Resets the reference point so the first move is measured from where the drag began.
        _dragStartPos = eventdata.position;
    }



}

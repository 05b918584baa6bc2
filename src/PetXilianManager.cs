/*
 * Drives the pet reroll panel. The left column shows the current pet's stats, and the right column
 * shows the rerolled candidate stored in ResetAptData, with arrows marking which values went up or
 * down. Every view reads PetManager.CurrentActionPet directly. UpdatePanel,
 * setTargetXilianDetailInfo and UpdateCostPanel are rerun from OnPreEnter and from the two UI
 * events subscribed in Awake. Clicking reroll checks the cost item first, optionally covering a
 * shortfall with diamonds, then sends a reroll packet; clicking replace sends a packet that adopts
 * the candidate. Two drag areas rotate the two 3D pet models by horizontal pointer movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.Core;



public class PetXilianManager :BaseView
{
    /// <summary>
    /// Model anchors: index 0 holds the current pet model and index 1 the rerolled one;
    /// setTargetXilianDetailInfo clears the children of index 1 when there is no candidate.
    /// </summary>
    public List<Transform> petParents = new List<Transform>();
    /// <summary>
    /// Across these paired UI lists, element 0 belongs to the current pet and element 1 to the
    /// rerolled candidate.
    /// </summary>
    public List<Text> PetFightValue;
    public List<Text> PetGrowth;                                 //成长率
    public List<Image> PetType;                                  //品质
    public List<Image> PetSex;
    public List<Image> PetPJ;                                    //品阶
    public List<Text> PetPJValue;
    public List<GameObject> ZizhiStar0;
    public List<GameObject> ZizhiStar1;
    public List<Text> LLZZValue;
    public List<Text> ZLZZValue;
    public List<Text> TLZZValue;
    public List<Text> MJZZValue;
    /// <summary>
    /// Indexed by stat: element 0 is growth, and elements 2 to 5 are strength, intelligence,
    /// dexterity and constitution, as set in setArrowStation.
    /// </summary>
    public List<GameObject> ArrowListUp;
    public List<GameObject> ArrowListDown;
    /// <summary>
    /// When on, a shortfall of the cost item may be covered with diamonds; toggling it reruns
    /// UpdateCostPanel, which shows or hides the diamond panel.
    /// </summary>
    public Toggle CheckDimond;
    public Button XilianStart;
    public Button ReplaceOldProperty;

    public Button Compare;
    public Text CostDimondValue;
    public Text OwnDimondValue;
    public Transform TargetPetValues;
    public Button closeBtn;
    /// <summary>
    /// Found under panel/costtips in Awake; its visibility follows CheckDimond.
    /// </summary>
    private Transform _DiamondPanel;
    private PackItem _CostItem;
    private Text _costItemName;
    // 添加钻石
    private Button _Btn_AddDiamond;
    /// <summary>
    /// Fixed at 1 here, so the diamond cost covers at most one missing item.
    /// </summary>
    private int _needItemNum = 1; //所需道具数量
    private int _hasItemNum;
    /// <summary>
    /// Derived in CalculateCount; it keeps its previous value if the mall lookup fails.
    /// </summary>
    private long _needDiamondNum; //所需钻石数量
    private long _hasDiamondNum;
    private List<RolePetData> xilianPet = new List<RolePetData>();
    /// <summary>
    /// -1 means no model has been built, which forces createCurrentPet3DModel to build one; OnExit
    /// resets both ids to -1 so that reopening the panel rebuilds the models.
    /// </summary>
    private int _currentPetModelId = -1;  //now model
    /// <summary>
    /// Set to 0 when there is no candidate, so a later candidate rebuilds the right model unless
    /// the pet's ModelID is also 0.
    /// </summary>
    private int _targerPetModelId = -1;
    private GameObject cuPetObj_Left, cuPetObj_Right;
    /// <summary>
    /// Element 0 drives the left model and element 1 the right; the handlers are attached in
    /// createCurrentPet3DModel.
    /// </summary>
    public List<UiItemControl> _dragArea;  //要拖拽的区域
    /// <summary>
    /// Shared by both drag handlers. Each drag step measures from the last pointer position, and
    /// DragModelBegin reseeds it at the start of every drag.
    /// </summary>
    private Vector3 _dragStartPos = Vector3.zero;
    void Awake()
    {
        // Paths are resolved relative to this view's transform, so renaming nodes in the prefab
        // breaks these lookups.
        _DiamondPanel = transform.Find("panel/costtips/diamondPanel");
        _CostItem = PackItem.CreateSmithyIcon(transform.Find("panel/costtips/costitem/packItem"), PackItemType.SmithyCostL);
        _Btn_AddDiamond = _DiamondPanel.Find("ownpanel/add_btn").transform.GetComponent<Button>();
		_costItemName = transform.Find("panel/costtips/costitem/name").GetComponent<Text>();
        // ResetAptCallBack refreshes only the candidate side and the cost, while the EVE_PetSetApt
        // handler on the next line redraws both sides.
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_PetResetApt, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(ResetAptCallBack));
        MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_PetSetApt, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(UpdatePanel));
        LanguagesManager.Instance.OnLoadSprite(transform.Find("panel/currentpetvalue/title/icon").GetComponent<Image>(), "pet", "N_tubiao");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("panel/targetpetvalue/title/icon").GetComponent<Image>(), "pet", "N_tubiao");
        LanguagesManager.Instance.OnLoadSprite(transform.Find("panel/targetpetvalue/ZZstar1/Compare").GetComponent<Image>(), "smithy", "n_BI");
   

        // For Korean text, best-fit resizing is turned off on the two action button labels.
        if (GameGlobal.currentLanguage == "Korean")
        {
            ReplaceOldProperty.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
            XilianStart.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
        }
        
            
    }
    /// <summary>
    /// Wires the buttons, the diamond toggle and the press sounds. It also fills the cost item's
    /// display name from the goods table; if no goods node matches the reroll item id, the name
    /// label is left unchanged.
    /// </summary>
    public override void StartEx()
    {
        XilianStart.onClick.AddListener(OnClickXilian);
        ReplaceOldProperty.onClick.AddListener(OnclickReplace);
        Compare.onClick.AddListener(OnClickCompare);
        closeBtn.onClick.AddListener(BtnCloseCallBack);
        // 添加钻石
        _Btn_AddDiamond.onClick.AddListener(OnClickAddDiamond);
        // Toggling plays a sound and redraws the cost panel, which shows the diamond panel only
        // while the toggle is on.
        CheckDimond.onValueChanged.AddListener((b) =>
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
            UpdateCostPanel();
        });
        GoodNode good = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(PetManager.GetXilianItemId());
        if (null != good)
        {
            _costItemName.text = GameGlobal.GetLang(good.Title);
        }


        // Press sounds play on pointer down, separately from the click handlers; the close button
        // uses a different sound.
        EventTriggerListener.Get(XilianStart.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_5", "ui"); };
        EventTriggerListener.Get(ReplaceOldProperty.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_5", "ui"); };
        EventTriggerListener.Get(Compare.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_5", "ui"); };
        EventTriggerListener.Get(closeBtn.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_8", "ui"); };
        EventTriggerListener.Get(_Btn_AddDiamond.gameObject).onDown = (GameObject o) => { GlobalMethod.PlayUISound("ui_5", "ui"); };
    }  

    private void BtnCloseCallBack()
    {
        UISystem.Pop();
    }

    /// <summary>
    /// Handler for EVE_PetResetApt; it leaves the left column untouched.
    /// </summary>
    void ResetAptCallBack()
    {
        setTargetXilianDetailInfo();
        UpdateCostPanel();
    }
    

    /// <summary>
    /// Sets the cost icon to the reroll item before UpdatePanel, so the cost panel reads the right
    /// goods.
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        _CostItem.GoodInfo = GameGlobal.GetDummyGoodsData(PetManager.GetXilianItemId());
        UpdatePanel();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }
    /// <summary>
    /// Resetting the model ids makes the next entry rebuild both models after they are recycled
    /// here.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        _currentPetModelId = -1;
        _targerPetModelId = -1;
        GlobalMethod.RecyclePet3dModel(cuPetObj_Left);
        GlobalMethod.RecyclePet3dModel(cuPetObj_Right);
    }

    /// <summary>
    /// setTargetXilianDetailInfo also refreshes the arrows, and UpdateCostPanel recomputes the item
    /// and diamond counts.
    /// </summary>
    void UpdatePanel()
    {
        setCurrentXilianDetailinfo();
        setTargetXilianDetailInfo();
        UpdateCostPanel();
      
    }

    /// <summary>
    /// Does nothing unless HasEnoughItem passes. With no candidate (ResetAptData null or DbID 0) it
    /// rerolls at once. With a candidate that IsTargetBetter rates higher, it asks for
    /// confirmation, because a new reroll replaces that candidate. Otherwise it rerolls directly.
    /// </summary>
    void OnClickXilian()
    {
        if (HasEnoughItem())
        {  
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData == null || PetManager.CurrentActionPet.ClientPetData.ResetAptData.DbID == 0)
            {
                StartXilian();
                
            }
            else
            {
                if (IsTargetBetter())
                {
                    // Here confirm is the first label, and the callback continues only on index 1,
                    // which matches that first label.
                    string[] strs = new string[] { GameGlobal.GetLang("确定"), GameGlobal.GetLang("取消") };
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前新属性较好,是否确认继续启灵？继续启灵将重新生成新属性？"), strs, (i) =>
                    {
                        if (i != 1)
                        {
                            return;
                        }else
                        {
                            StartXilian();
                        }
                    });  
                }
                else
                {
                    StartXilian();
                }
            }
            
        }
    }


    /// <summary>
    /// If the candidate rates higher, the replace packet goes out immediately; otherwise the player
    /// must confirm. IsTargetBetter is false without a candidate, but the replace button is
    /// non-interactable in that case.
    /// </summary>
    void OnclickReplace()
    {
        if (IsTargetBetter())
        {
            // Packets go out only while GameGlobal.Data.PlayGame is true; otherwise the click has
            // no effect.
            if (GameGlobal.Data.PlayGame)
            {
                HintMsgView.ShowNetWaiting(10f, 1f);
                GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, PetManager.CurrentActionPet.ClientPetData.DbID.ToString(), (short)TCPOutPacketType.TOTYPE_PET_Resetlinsuccess));
            }
        }
        else
        {
            // Here the labels are cancel then confirm, so index 2 is the confirm choice and index
            // 1 does nothing.
            string[] strs = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("原属性评分较高，是否确定替换"), strs, (i) =>
            {
                switch (i)
                {
                    case 1:
                        break;
                    case 2:
                        if (GameGlobal.Data.PlayGame)
                        {
                            HintMsgView.ShowNetWaiting(10f, 1f);
                            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, PetManager.CurrentActionPet.ClientPetData.DbID.ToString(), (short)TCPOutPacketType.TOTYPE_PET_Resetlinsuccess));
                        }
                        break;
                }
            });
        }
       
    }

    /// <summary>
    /// Builds one "name|old|new|Up/Down" entry per stat that differs, then pushes the comparison
    /// view. It reads ResetAptData directly, which the Compare button allows only because the
    /// button is hidden when there is no candidate.
    /// </summary>
    void OnClickCompare()
    {
        List<string> compareItems = new List<string>();
        AddCompareItem(GameGlobal.GetLang("生命上限"), PetManager.CurrentActionPet.ClientPetData.MaxHP, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MaxHP, compareItems);
        AddCompareItem(GameGlobal.GetLang("最小攻击"), PetManager.CurrentActionPet.ClientPetData.MinAttack, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MinAttack, compareItems);
        AddCompareItem(GameGlobal.GetLang("最大攻击"), PetManager.CurrentActionPet.ClientPetData.MaxAttack, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MaxAttack, compareItems);
        AddCompareItem(GameGlobal.GetLang("物理防御"), PetManager.CurrentActionPet.ClientPetData.Defense, PetManager.CurrentActionPet.ClientPetData.ResetAptData.Defense, compareItems);
        AddCompareItem(GameGlobal.GetLang("魔法防御"), PetManager.CurrentActionPet.ClientPetData.MDefense, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MDefense, compareItems);
        AddCompareItem(GameGlobal.GetLang("物理命中"), PetManager.CurrentActionPet.ClientPetData.PHHit, PetManager.CurrentActionPet.ClientPetData.ResetAptData.PHHit, compareItems);
        AddCompareItem(GameGlobal.GetLang("魔法命中"), PetManager.CurrentActionPet.ClientPetData.MHit, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MHit, compareItems);
        AddCompareItem(GameGlobal.GetLang("物理闪避"), PetManager.CurrentActionPet.ClientPetData.PHDoge, PetManager.CurrentActionPet.ClientPetData.ResetAptData.PHDoge, compareItems);
        AddCompareItem(GameGlobal.GetLang("魔法闪避"), PetManager.CurrentActionPet.ClientPetData.MHDoge, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MHDoge, compareItems);
        AddCompareItem(GameGlobal.GetLang("物理暴击"), PetManager.CurrentActionPet.ClientPetData.PHCrit, PetManager.CurrentActionPet.ClientPetData.ResetAptData.PHCrit, compareItems);
        AddCompareItem(GameGlobal.GetLang("魔法暴击"), PetManager.CurrentActionPet.ClientPetData.MHCrit, PetManager.CurrentActionPet.ClientPetData.ResetAptData.MHCrit, compareItems);
        UISystem.Push(new EquipScoreContext(compareItems), false);
    }

    /// <summary>
    /// Equal values are skipped. Example: the name 生命上限 with 100 and 120 produces
    /// "生命上限|100|120|Up", while 120 and 100 end in "Down". The Up branch tests &lt;=, but equal
    /// values never reach it.
    /// </summary>
    void AddCompareItem(string name, int value1, int value2, List<string> resultList)
    {
        if (value1 != value2)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(name);
            sb.Append("|");
            sb.Append(value1.ToString());
            sb.Append("|");
            sb.Append(value2.ToString());
            sb.Append("|");
            sb.Append(value1 <= value2 ? "Up" : "Down");
            resultList.Add(sb.ToString());
        }
    }

    /// <summary>
    /// Reuses an open recharge view by switching it to the recharge tab; otherwise pushes a new
    /// view on that tab.
    /// </summary>
    void OnClickAddDiamond()
    {
        if (UISystem.IsUIOpen(UIType.ShopRechargeView))
        {
            UISystem.GetSingleUI(UIType.ShopRechargeView).GetComponent<ShopRechargeView>().SetShowByTabType(ShopTabType.chongzhi);
        }
        else
        {
            UISystem.Push(new ShopRechargeContext(ShopTabType.chongzhi));
        }
    }


    #region 显示数据
    /// <summary>
    /// Fills column 0 from the live pet data. The growth text is the raw value followed by its type
    /// in parentheses; for example, 1.25 with a type "A" gives "1.25(A)".
    /// </summary>
    void setCurrentXilianDetailinfo()
    {
        float growthValue = (float)PetManager.CurrentActionPet.ClientPetData.growth;
        string growthType = "(" + PetManager.GetCurrentPetGrownthType(PetManager.CurrentActionPet.ClientPetData.PetTemplateID, growthValue, PetManager.CurrentActionPet.ClientPetData.stage) + ")";
        PetGrowth[0].text = growthValue.ToString() + growthType;

        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(PetSex[0].GetComponent<Image>(), "pet", PetManager.GetPetSexIconName(PetManager.CurrentActionPet.ClientPetData.gender));
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(PetPJ[0].GetComponent<Image>(), "pet", PetManager.GetPetQualityIconName(PetManager.CurrentActionPet.ClientPetData.quality));
        PetPJValue[0].text = PetManager.GetPetPinJieInfo(PetManager.CurrentActionPet.ClientPetData.stage);
        //神兽判断
        PetType[0].gameObject.SetActive(PetManager.CurrentActionPet.ClientPetData.MythicalType == (int)MythicalType.MythicalTypeOn);
        //资质
        GlobalMethod.SetCurrentPetStarStation(ZizhiStar0, PetManager.CurrentActionPet.ClientPetData.aptitude_lev);
        // The first argument selects the stat slot (0 LL, 1 ZL, 2 MJ, 3 TL as used here). The
        // current pet passes 0 as the second argument, while the candidate column passes the
        // rerolled aptitude instead. Results are truncated to int.
        LLZZValue[0].text = ((int)PetManager.GetCurrentZZValue(0, 0)).ToString();
        ZLZZValue[0].text = ((int)PetManager.GetCurrentZZValue(1, 0)).ToString();
        MJZZValue[0].text = ((int)PetManager.GetCurrentZZValue(2, 0)).ToString();
        TLZZValue[0].text = ((int)PetManager.GetCurrentZZValue(3, 0)).ToString();
        // The model build is skipped when the ModelID already matches _currentPetModelId.
        createCurrentPet3DModel(0);
    }

    /// <summary>
    /// Arrows are set first, then column 1 is either hidden or filled. A candidate exists only when
    /// ResetAptData is non-null and its DbID is non-zero. The same test is used in OnClickXilian,
    /// setArrowStation and IsTargetBetter.
    /// </summary>
    void setTargetXilianDetailInfo()
    {
        setArrowStation();
        if (PetManager.CurrentActionPet.ClientPetData.ResetAptData == null || PetManager.CurrentActionPet.ClientPetData.ResetAptData.DbID == 0)
        {
            PetPJ[1].gameObject.SetActive(false);
            PetSex[1].gameObject.SetActive(false);
            PetPJValue[1].gameObject.SetActive(false);
            PetType[1].gameObject.SetActive(false);
            PetGrowth[1].gameObject.SetActive(false);
            LLZZValue[1].gameObject.SetActive(false);
            TLZZValue[1].gameObject.SetActive(false);
            ZLZZValue[1].gameObject.SetActive(false);
            MJZZValue[1].gameObject.SetActive(false);
            Compare.gameObject.SetActive(false);
          
           
            // With no candidate, the stars go to level 0, the right model objects are destroyed
            // and replace is disabled.
            GlobalMethod.SetCurrentPetStarStation(ZizhiStar1, 0);
            UIUtility.DestroyAllChild(petParents[1]);
            ReplaceOldProperty.interactable = false;
            _targerPetModelId = 0;
        }
        else
        {
            // The right model is built from the current pet's ModelID, not from the candidate
            // data.
            createCurrentPet3DModel(1);
            PetPJ[1].gameObject.SetActive(true);
            PetSex[1].gameObject.SetActive(true);
            PetPJValue[1].gameObject.SetActive(true);
            PetType[1].gameObject.SetActive(true);
            PetGrowth[1].gameObject.SetActive(true);
            LLZZValue[1].gameObject.SetActive(true);
            TLZZValue[1].gameObject.SetActive(true);
            ZLZZValue[1].gameObject.SetActive(true);
            MJZZValue[1].gameObject.SetActive(true);
            Compare.gameObject.SetActive(true);
         
            // The sex icon and the mythical flag come from the current pet. Quality, stage, growth
            // and aptitudes come from ResetAptData.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(PetSex[1].GetComponent<Image>(), "pet", PetManager.GetPetSexIconName(PetManager.CurrentActionPet.ClientPetData.gender));
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(PetPJ[1].GetComponent<Image>(), "pet", PetManager.GetPetQualityIconName(PetManager.CurrentActionPet.ClientPetData.ResetAptData.quality));
            PetPJValue[1].text = PetManager.GetPetPinJieInfo(PetManager.CurrentActionPet.ClientPetData.ResetAptData.stage);
            //神兽判断
            PetType[1].gameObject.SetActive(PetManager.CurrentActionPet.ClientPetData.MythicalType == (int)MythicalType.MythicalTypeOn);
            //成长率
            float growthValue = (float)PetManager.CurrentActionPet.ClientPetData.ResetAptData.growth;
            string growthType = "(" + PetManager.GetCurrentPetGrownthType(PetManager.CurrentActionPet.ClientPetData.ResetAptData.PetTemplateID, growthValue, PetManager.CurrentActionPet.ClientPetData.ResetAptData.stage) + ")";
            PetGrowth[1].text = growthValue.ToString() + growthType;
            //资质星
            GlobalMethod.SetCurrentPetStarStation(ZizhiStar1, PetManager.CurrentActionPet.ClientPetData.ResetAptData.aptitude_lev);
            //资质
            LLZZValue[1].text = ((int)PetManager.GetCurrentZZValue(0, PetManager.CurrentActionPet.ClientPetData.ResetAptData.strength_aptitude)).ToString();
            ZLZZValue[1].text = ((int)PetManager.GetCurrentZZValue(1, PetManager.CurrentActionPet.ClientPetData.ResetAptData.intelligence_aptitude)).ToString();
            MJZZValue[1].text = ((int)PetManager.GetCurrentZZValue(2, PetManager.CurrentActionPet.ClientPetData.ResetAptData.dexterity_aptitude)).ToString();
            TLZZValue[1].text = ((int)PetManager.GetCurrentZZValue(3, PetManager.CurrentActionPet.ClientPetData.ResetAptData.constitution_aptitude)).ToString();
            ReplaceOldProperty.interactable = true;
        }
    }

    /// <summary>
    /// Index 0 builds the left model and index 1 the right. Each is skipped through an early return
    /// when its cached id equals the pet's ModelID. The drag handler is attached in the callback
    /// passed to CreatPet3dModel, where the object is stored, and the begin handler is attached
    /// after each build request.
    /// </summary>
    void createCurrentPet3DModel(int index)
    {
        if (index == 0)
        {
            if (PetManager.CurrentActionPet.ClientPetData.ModelID == _currentPetModelId)
            { return; }
            _currentPetModelId = PetManager.CurrentActionPet.ClientPetData.ModelID;
            GlobalMethod.CreatPet3dModel(PetManager.CurrentActionPet.ClientPetData.ModelID, petParents[index], 100f, new Vector3(0, 0, -170), go =>
            {
                cuPetObj_Left = go;
                _dragArea[0].ItemDrag += new DragtemEventHandler(DragModelLeft);
            });
        }
        else if (index == 1)
        {
            if (PetManager.CurrentActionPet.ClientPetData.ModelID == _targerPetModelId)
            { return; }
            _targerPetModelId = PetManager.CurrentActionPet.ClientPetData.ModelID;
            GlobalMethod.CreatPet3dModel(PetManager.CurrentActionPet.ClientPetData.ModelID, petParents[index], 100f, new Vector3(0, 0, -170), go =>
            {
                cuPetObj_Right = go;
                _dragArea[1].ItemDrag += new DragtemEventHandler(DragModelRight);
            });
        }
      _dragArea[index].ItemDragBegin += new DragBeginItemEventHandler(DragModelBegin);
    }

    #region 3D视图拖拽模型
    /// <summary>
    /// Rotates around the local Y axis by -delta.x degrees (-0.5 × 2), and only the x part affects
    /// rotation. For example, a 30-pixel rightward drag turns the model by -30 degrees.
    /// </summary>
    void DragModelLeft(PointerEventData eventdata)
    {
        // Returns until the model callback has stored the object.
        if (cuPetObj_Left == null)
        { return; }
        Vector2 delta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        cuPetObj_Left.transform.localRotation = Quaternion.Euler(0,-0.5f * delta.x * 2,0) * cuPetObj_Left.transform.localRotation;
    }

    void DragModelRight(PointerEventData eventdata)
    {
        if (cuPetObj_Right == null)
        { return; }
        Vector2 delta = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        cuPetObj_Right.transform.localRotation = Quaternion.Euler(0,-0.5f * delta.x * 2,0) * cuPetObj_Right.transform.localRotation;
    }

    void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }
    #endregion


    /// <summary>
    /// Compares the candidate against the current pet for each stat: a higher value shows the up
    /// arrow, a lower one shows the down arrow, and an equal one hides both. Without a candidate,
    /// every arrow in both lists is hidden.
    /// </summary>
    void setArrowStation()
    {
        if (PetManager.CurrentActionPet.ClientPetData.ResetAptData == null || PetManager.CurrentActionPet.ClientPetData.ResetAptData.DbID == 0)
        {
            foreach (GameObject go in ArrowListUp)
            {
                go.gameObject.SetActive(false);
            }
            foreach (GameObject go in ArrowListDown)
            {
                go.gameObject.SetActive(false);
            }
        }
        else
        {
            //成长
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.growth > PetManager.CurrentActionPet.ClientPetData.growth)
            {
                ArrowListUp[0].gameObject.SetActive(true);
                ArrowListDown[0].gameObject.SetActive(false);
            }
            else if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.growth < PetManager.CurrentActionPet.ClientPetData.growth)
            {
                ArrowListUp[0].gameObject.SetActive(false);
                ArrowListDown[0].gameObject.SetActive(true);
            }
            else
            {
                ArrowListUp[0].gameObject.SetActive(false);
                ArrowListDown[0].gameObject.SetActive(false);
            }
            //力量
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.strength_aptitude > PetManager.CurrentActionPet.ClientPetData.strength_aptitude)
            {
                ArrowListUp[2].gameObject.SetActive(true);
                ArrowListDown[2].gameObject.SetActive(false);
            }
            else if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.strength_aptitude < PetManager.CurrentActionPet.ClientPetData.strength_aptitude)
            {
                ArrowListUp[2].gameObject.SetActive(false);
                ArrowListDown[2].gameObject.SetActive(true);
            }
            else
            {
                ArrowListUp[2].gameObject.SetActive(false);
                ArrowListDown[2].gameObject.SetActive(false);
            }
            //智力
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.intelligence_aptitude > PetManager.CurrentActionPet.ClientPetData.intelligence_aptitude)
            {
                ArrowListUp[3].gameObject.SetActive(true);
                ArrowListDown[3].gameObject.SetActive(false);
            }
            else if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.intelligence_aptitude < PetManager.CurrentActionPet.ClientPetData.intelligence_aptitude)
            {
                ArrowListUp[3].gameObject.SetActive(false);
                ArrowListDown[3].gameObject.SetActive(true);
            }
            else
            {
                ArrowListUp[3].gameObject.SetActive(false);
                ArrowListDown[3].gameObject.SetActive(false);
            }
            //敏捷
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.dexterity_aptitude > PetManager.CurrentActionPet.ClientPetData.dexterity_aptitude)
            {
                ArrowListUp[4].gameObject.SetActive(true);
                ArrowListDown[4].gameObject.SetActive(false);
            }
            else if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.dexterity_aptitude < PetManager.CurrentActionPet.ClientPetData.dexterity_aptitude)
            {
                ArrowListUp[4].gameObject.SetActive(false);
                ArrowListDown[4].gameObject.SetActive(true);
            }
            else
            {
                ArrowListUp[4].gameObject.SetActive(false);
                ArrowListDown[4].gameObject.SetActive(false);
            }
            //体力
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.constitution_aptitude > PetManager.CurrentActionPet.ClientPetData.constitution_aptitude)
            {
                ArrowListUp[5].gameObject.SetActive(true);
                ArrowListDown[5].gameObject.SetActive(false);
            }
            else if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.constitution_aptitude < PetManager.CurrentActionPet.ClientPetData.constitution_aptitude)
            {
                ArrowListUp[5].gameObject.SetActive(false);
                ArrowListDown[5].gameObject.SetActive(true);
            }
            else
            {
                ArrowListUp[5].gameObject.SetActive(false);
                ArrowListDown[5].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Quality decides first: when the qualities differ, the higher one wins. Only on equal quality
    /// is totalcombatforce compared, and strictly, so equal values count as not better. Example:
    /// same quality, candidate 4800 vs current 5000 gives false.
    /// </summary>
    bool IsTargetBetter()
    {
        if (PetManager.CurrentActionPet.ClientPetData.ResetAptData == null || PetManager.CurrentActionPet.ClientPetData.ResetAptData.DbID == 0)
        {
            return false;
        }
        else
        {
            if (PetManager.CurrentActionPet.ClientPetData.ResetAptData.quality != PetManager.CurrentActionPet.ClientPetData.quality)
            {
                return PetManager.CurrentActionPet.ClientPetData.ResetAptData.quality > PetManager.CurrentActionPet.ClientPetData.quality;
            }
            else
            {
                return PetManager.CurrentActionPet.ClientPetData.ResetAptData.totalcombatforce > PetManager.CurrentActionPet.ClientPetData.totalcombatforce;
            }
        }
    }
    #region 扣除费用处理
    /// <summary>
    /// Sets the item count display, passing CalculateCount as the callback that computes the owned
    /// and needed amounts. The diamond panel is shown only while the toggle is on.
    /// </summary>
    void UpdateCostPanel()
    {
        _CostItem.SetSmithyCount(_needItemNum, CalculateCount);
        
        _CostItem.ShowName(false);
        if (CheckDimond.isOn)
        {
            _DiamondPanel.gameObject.SetActive(true);
        }
        else
        {
            _DiamondPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needed diamonds are zero when enough items are owned; otherwise they are the shortfall times
    /// the mall's original price from table 1. Example: need 1, own 0, price 50 gives 50.
    /// </summary>
    private void CalculateCount(int need)
    {
        // 获取钻石数量
        _hasDiamondNum = PlayerInfo.GetLong(PlayerInfo.Type.Money4);
        OwnDimondValue.text = _hasDiamondNum.ToString();
        // 道具信息
        int goodsID = PetManager.GetXilianItemId();
        _hasItemNum = GameGlobal.GetTotalGoodsCountByID(goodsID);
        if (_hasItemNum >= _needItemNum)
        {
            _needDiamondNum = 0;
        }
        else
        {
            // If the mall has no entry for the item, an error hint shows and _needDiamondNum keeps
            // its old value.
            NodeMall mall = DataTableManager.Get<ConfigMall>().GetGoodByID(1, goodsID);
            if (mall == null)
            {
                HintMsgView.Hint(GameGlobal.GetLang("error：商城中没有此商品"));
            }
            else
            {
                _needDiamondNum = (_needItemNum - _hasItemNum) * mall.OrigPrice;
            }
        }

        CostDimondValue.text = _needDiamondNum.ToString();
    }
    #endregion
    
    /// <summary>
    /// Calls UpdateCostPanel first to refresh the counts. Owned items alone are enough; otherwise
    /// diamonds cover the gap only while the toggle is on. A failure shows either the
    /// not-enough-money hint or a prompt to tick the toggle.
    /// </summary>
    private bool HasEnoughItem()
    {
        UpdateCostPanel();

        if (_hasItemNum >= _needItemNum)
        {
            return true;
        }
        if (CheckDimond.isOn)
        {
            if (_hasDiamondNum >= _needDiamondNum)
            {
                return true;
            }
            else
            {
                HintMsgView.ShowNotEnoughMoney(PlayerInfo.Type.Money4);
                return false;
            }
        }
        HintMsgView.Hint(GameGlobal.GetLang("道具不足，可勾选钻石补充，自动商场购买"));
        return false;
    }
    /// <summary>
    /// Shows the wait overlay, then sends the reroll request with the pet's DbID as a string, only
    /// while GameGlobal.Data.PlayGame is true. Nothing here redraws the panel; redraws come from
    /// the events subscribed in Awake.
    /// </summary>
    void StartXilian()
    {
        if (GameGlobal.Data.PlayGame)
        {
            HintMsgView.ShowNetWaiting(10f, 1f);
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, PetManager.CurrentActionPet.ClientPetData.DbID.ToString(), (short)TCPOutPacketType.TOTYPE_PET_Resetlin));
        }
    }
}

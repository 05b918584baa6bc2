/*
 * Drives a pet panel for raising two pet values, cultivation and comprehend, by spending one item
 * each. Awake finds the panel's child nodes, binds the cost-item icons and buttons, and subscribes
 * to two logic events. Callers fill the panel for PetManager.CurrentActionPet through
 * SetCurrentImproveIntelligentPetInfo, the two Set…CostInfo methods and createCurrentPet3DModle. A
 * click either opens the item guide or sends a TCP request with the pet's DbID. The subscribed
 * events then re-run the display methods, drag input turns the pet model, and OnExit recycles it.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Core;
using TeldeRia.Network;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TeldeRia.Common.EvnetSystem;

public class PetIntelligentManager : MonoBehaviour
{

    #region property
    public Text PetLevel;
    public Text PetName;
    public Image PetPinjiIcon;
    public Text PetPinjieValue;
    public Image PetSexIcon;
    public Text PetFightValue;
    public List<GameObject> ZZStar;
    public List<Text> ZZValue;
    public List<Text> ZZChangeValue;

    /// <summary>
    /// Resolved again on every createCurrentPet3DModle call; it is the parent the pet model is
    /// loaded under.
    /// </summary>
    private Transform petTrans;
    private Transform _currentPetInfo;
    private Transform _CultivationCostInfo;
    private Transform _ComprehendCostInfo;
    private PackItem _CultivationCostItems;
    private PackItem _ComprehendCostItems;
    private Button _CultivationBtn;//提升修为按钮
    private Button _ComprehendBtn;//提升悟性按钮
    private Text _CultivationCurrentValue;//当前修为值
    private Text _ComprehendCurrentValue;//当前悟性值
    private Text _CultivationCostItemName;
    private Text _ComprehendCostItemName;
    private Text _CultivationBtnText;//提升修为按钮走字
    private Text _ComprehendBtnText;//提升悟性按钮走字
    private Text _CultivationUnOpenTag;//修为未开启提示
    private Text _ComprehendUnOpenTag;//悟性未开启提示
    /// <summary>
    /// Passed to SetSmithyCount and compared with the player's stock of the cultivation item to
    /// choose the button label.
    /// </summary>
    private int _needXiuWeiItemNum = 1;//升级需要修为值道具个数
    private int _needWuXingItemNum = 1;//升级需要悟性值道具个数
    private PetCompNewConfig _valueChangedByComprehend = null;//悟性值改变属性
    private double _valueChangedByCultivation = default(double);//修为值改变属性
    private Image _petType;
    #endregion


    #region GUI
    /// <summary>
    /// Every Find path must exist under this object, or the GetComponent call chained onto it
    /// throws before the rest of setup runs.
    /// </summary>
    private void Awake()
    {
        _currentPetInfo = transform.Find("ui/currentpetinfo");
        _petType = _currentPetInfo.Find("lvframe/icon").GetComponent<Image>();
        _CultivationCostInfo = transform.Find("ui/XWcostinfo");
        _CultivationCostItemName = _CultivationCostInfo.Find("iconDI/name").GetComponent<Text>();
        _CultivationCurrentValue = _CultivationCostInfo.Find("currentvalue").GetComponent<Text>();
        // The icon is bound to dummy goods data for the item id from PetManager, so it shows that
        // item whether or not the player owns any.
        _CultivationCostItems = PackItem.CreateSmithyIcon(_CultivationCostInfo.Find("iconDI/packitem"), PackItemType.SmithyCostL);
        _CultivationCostItems.GoodInfo = GameGlobal.GetDummyGoodsData(PetManager.GetXiuWeiItemId());
        GoodNode xwitem_node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(PetManager.GetXiuWeiItemId());
        // When the goods table has no entry for the id, the name label keeps whatever text it
        // already had.
        if (xwitem_node != null)
        {
            _CultivationCostItemName.text = GameGlobal.GetLang(xwitem_node.Title);
        }
        _CultivationBtn = _CultivationCostInfo.Find("get_btn").GetComponent<Button>();
        _CultivationBtn.onClick.AddListener(()=> { OnClickCultivation(); });
        _CultivationBtnText = _CultivationCostInfo.Find("get_btn/Text").GetComponent<Text>();
        _CultivationUnOpenTag = _CultivationCostInfo.Find("UnOpenTag").GetComponent<Text>();
        _ComprehendCostInfo = transform.Find("ui/WXcostinfo");
        _ComprehendCostItemName = _ComprehendCostInfo.Find("iconDI/name").GetComponent<Text>();
        _ComprehendCurrentValue = _ComprehendCostInfo.Find("currentvalue").GetComponent<Text>();
        _ComprehendCostItems = PackItem.CreateSmithyIcon(_ComprehendCostInfo.Find("iconDI/packitem"), PackItemType.SmithyCostL);
        _ComprehendCostItems.GoodInfo = GameGlobal.GetDummyGoodsData(PetManager.GetWuXingItemId());
        GoodNode wxitem_node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(PetManager.GetWuXingItemId());
        if (wxitem_node != null)
        {
            _ComprehendCostItemName.text = GameGlobal.GetLang(wxitem_node.Title);
        }
        _ComprehendBtn = _ComprehendCostInfo.Find("get_btn").GetComponent<Button>();
        _ComprehendBtn.onClick.AddListener(()=> { OnClickComprehend(); });
        _ComprehendBtnText = _ComprehendCostInfo.Find("get_btn/Text").GetComponent<Text>();
        _ComprehendUnOpenTag = _ComprehendCostInfo.Find("UnOpenTag").GetComponent<Text>();
        // Both subscriptions are bound to this gameObject; each callback redraws the pet info and
        // the matching cost block after the server result is raised as an event.
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PetAddComprehen, LogicEventName.GROUP_UI,AddComprehenCallBack);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PetAddCultivation, LogicEventName.GROUP_UI, AddCultivationCallBack);
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// Runs after Awake, so the cost icons already exist; it refreshes the required counts each
    /// time the panel is shown again.
    /// </summary>
    private void OnEnable()
    {
        _CultivationCostItems.SetSmithyCount(_needXiuWeiItemNum, OnUpdateCultivationItemCount);
        _ComprehendCostItems.SetSmithyCount(_needWuXingItemNum, OnUpdateComprehendItemCount);
    }


    /// <summary>
    /// Frees the model stored by the load callback in createCurrentPet3DModle.
    /// </summary>
    public void OnExit()
    {
        GlobalMethod.RecyclePet3dModel(cuPetObj);
    }



    public void SetCurrentImproveIntelligentPetInfo()
    {
        // With no current pet, the whole info block is hidden and nothing below reads pet data.
        if (PetManager.CurrentActionPet == null)
        {
            _currentPetInfo.gameObject.SetActive(false);
            return;
        }
        _currentPetInfo.gameObject.SetActive(true);
        PetLevel.text = "LV." + Convert.ToString(PetManager.CurrentActionPet.ClientPetData.Level);
        PetName.text = GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName);
        PetPinjiIcon.LoadSprite("pet", PetManager.GetPetQualityIconName(PetManager.CurrentActionPet.ClientPetData.quality));
        PetPinjieValue.text = Convert.ToString(PetManager.GetPetPinJieInfo(PetManager.CurrentActionPet.ClientPetData.stage));
        PetSexIcon.LoadSprite("pet", PetManager.GetPetSexIconName(PetManager.CurrentActionPet.ClientPetData.gender));
        PetFightValue.text = GameGlobal.GetLang("总战力") + ":" + PetManager.CurrentActionPet.ClientPetData.totalcombatforce;
        // A MythicalType of 1 hides the type icon under the level frame; any other value shows it.
        if (PetManager.CurrentActionPet.ClientPetData.MythicalType == 1)
        {
            _petType.gameObject.SetActive(false);
        }
        else
        {
            _petType.gameObject.SetActive(true);
        }
        GlobalMethod.SetCurrentPetStarStation(ZZStar, PetManager.CurrentActionPet.ClientPetData.aptitude_lev);
        // Raw aptitudes are written first; the else branch below overwrites them when either value
        // gives a bonus.
        ZZValue[0].text = Convert.ToString(PetManager.CurrentActionPet.ClientPetData.strength_aptitude);
        ZZValue[1].text = Convert.ToString(PetManager.CurrentActionPet.ClientPetData.intelligence_aptitude);
        ZZValue[2].text = Convert.ToString(PetManager.CurrentActionPet.ClientPetData.dexterity_aptitude);
        ZZValue[3].text = Convert.ToString(PetManager.CurrentActionPet.ClientPetData.constitution_aptitude);
        // The bonus percentages are hidden only when cultivation and comprehend are both zero.
        if (PetManager.CurrentActionPet.ClientPetData.cultivation == 0 && PetManager.CurrentActionPet.ClientPetData.comprehend == 0)
        {
            foreach (var item in ZZChangeValue)
            {
                item.gameObject.SetActive(false);
            }
        }
        else
        {
            //修为值和悟性值加成
            ZZValue[0].text = Convert.ToString((int)(PetManager.GetCurrentZZValue(0)));
            ZZValue[1].text = Convert.ToString((int)(PetManager.GetCurrentZZValue(1)));
            ZZValue[2].text = Convert.ToString((int)(PetManager.GetCurrentZZValue(2)));
            ZZValue[3].text = Convert.ToString((int)(PetManager.GetCurrentZZValue(3)));
            // GetZZValueChanged yields a fraction, so 0.0525 is shown as "(+5.25%)"; indexes 0 to
            // 3 follow the same stat order as the ZZValue lines above.
            ZZChangeValue[0].text = "(+" + (PetManager.GetZZValueChanged(0) * 100).ToString("0.00") + "%)";
            ZZChangeValue[1].text = "(+" + (PetManager.GetZZValueChanged(1) * 100).ToString("0.00") + "%)";
            ZZChangeValue[2].text = "(+" + (PetManager.GetZZValueChanged(2) * 100).ToString("0.00") + "%)";
            ZZChangeValue[3].text = "(+" + (PetManager.GetZZValueChanged(3) * 100).ToString("0.00") + "%)";
            ZZChangeValue[0].gameObject.SetActive(true);
            ZZChangeValue[1].gameObject.SetActive(true);
            ZZChangeValue[2].gameObject.SetActive(true);
            ZZChangeValue[3].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// States are checked in a fixed order: not yet unlocked, then at the cap, then too few items,
    /// then ready to upgrade; passing false or having no pet only hides the block.
    /// </summary>
    public void SetCultivationCostInfo(bool active)
    {
        if (PetManager.CurrentActionPet == null || active == false)
        {
            _CultivationCostInfo.gameObject.SetActive(false);
            return;
        }
        _CultivationCostInfo.gameObject.SetActive(true);
        _CultivationCurrentValue.text = GameGlobal.GetLang("当前修为") + "  " + PetManager.CurrentActionPet.ClientPetData.cultivation;
        _CultivationCostItems.SetSmithyCount(_needXiuWeiItemNum, OnUpdateCultivationItemCount);
        _CultivationCostItems.ShowName(false);
        int[] temp;
        // temp holds the unlock requirement, with the required stage at index 0 and the required
        // level at index 1.
        if (PetManager.IsFunOpen(PetManager.PetFunc.XiuWei, out temp) == false)
        {
            _CultivationBtn.gameObject.SetActive(false);
            _CultivationUnOpenTag.gameObject.SetActive(true);
            // The stage requirement takes precedence; if neither requirement exceeds the pet's
            // values, the tag keeps its previous text.
            if (temp[0] > PetManager.CurrentActionPet.ClientPetData.stage)
            {
                _CultivationUnOpenTag.text = string.Format(GameGlobal.GetLang("宠物达到{0}阶后开启"), temp[0].ToString());
            }
            else if (temp[1] > PetManager.CurrentActionPet.ClientPetData.Level)
            {
                _CultivationUnOpenTag.text = string.Format(GameGlobal.GetLang("宠物达到{0}级后开启"), temp[1].ToString());
            }
        }
        else if (IsMaxCul())
        {
            _CultivationBtn.gameObject.SetActive(false);
            _CultivationUnOpenTag.gameObject.SetActive(true);
            _CultivationUnOpenTag.text = GameGlobal.GetLang("宠物修为已达上限");
        }
        else if (GameGlobal.GetTotalGoodsCountByID(PetManager.GetXiuWeiItemId()) < _needXiuWeiItemNum)
        {
            _CultivationBtn.gameObject.SetActive(true);
            _CultivationUnOpenTag.gameObject.SetActive(false);
            _CultivationBtnText.text = GameGlobal.GetLang("获取途径");
        }
        else
        {
            _CultivationBtn.gameObject.SetActive(true);
            _CultivationUnOpenTag.gameObject.SetActive(false);
            _CultivationBtnText.text = GameGlobal.GetLang("提升修为");
        }
    }
    /// <summary>
    /// Mirrors SetCultivationCostInfo for the comprehend item, with the same order of checks and
    /// PetFunc.WuXing as the unlock key.
    /// </summary>
    public void SetComprehendCostInfo(bool active)
    {
        if (PetManager.CurrentActionPet == null || active == false)
        {
            _ComprehendCostInfo.gameObject.SetActive(false);
            return;
        }
        _ComprehendCostInfo.gameObject.SetActive(true);
        _ComprehendCurrentValue.text = GameGlobal.GetLang("当前悟性") + "  " + PetManager.CurrentActionPet.ClientPetData.comprehend;
        _ComprehendCostItems.SetSmithyCount(_needWuXingItemNum, OnUpdateComprehendItemCount);
        _ComprehendCostItems.ShowName(false);
        int[] temp;
        if (PetManager.IsFunOpen(PetManager.PetFunc.WuXing, out temp) == false)
        {
            _ComprehendBtn.gameObject.SetActive(false);
            _ComprehendUnOpenTag.gameObject.SetActive(true);
            if (temp[0] > PetManager.CurrentActionPet.ClientPetData.stage)
            {
                _ComprehendUnOpenTag.text = string.Format(GameGlobal.GetLang("宠物达到{0}阶后开启"), temp[0].ToString());
            }
            else if (temp[1] > PetManager.CurrentActionPet.ClientPetData.Level)
            {
                _ComprehendUnOpenTag.text = string.Format(GameGlobal.GetLang("宠物达到{0}级后开启"), temp[1].ToString());
            }
        }
        else if (IsMaxComp())
        {
            _ComprehendBtn.gameObject.SetActive(false);
            _ComprehendUnOpenTag.gameObject.SetActive(true);
            _ComprehendUnOpenTag.text = GameGlobal.GetLang("宠物悟性已达上限");
        }
        else if (GameGlobal.GetTotalGoodsCountByID(PetManager.GetWuXingItemId()) < _needWuXingItemNum)
        {
            _ComprehendBtn.gameObject.SetActive(true);
            _ComprehendUnOpenTag.gameObject.SetActive(false);
            _ComprehendBtnText.text = GameGlobal.GetLang("获取途径");
        }
        else
        {
            _ComprehendBtn.gameObject.SetActive(true);
            _ComprehendUnOpenTag.gameObject.SetActive(false);
            _ComprehendBtnText.text = GameGlobal.GetLang("提升悟性");
        }
    }
    private void OnClickCultivation()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int itemId = PetManager.GetXiuWeiItemId();
        // An empty stock opens the guide view for the item id instead of sending a request.
        if (GameGlobal.GetTotalGoodsCountByID(itemId) < 1)
        {
            UISystem.Push(new GonglueGuideUIViewContent(itemId));
        }
        else if (GameGlobal.Data.PlayGame)
        {
            // The role value is stored scaled by 10000: innerBeauty 50000 gives 5.0, so a pet at
            // cultivation 5 would reach 6 > 5 and is refused with a hint.
            if (PetManager.CurrentActionPet.ClientPetData.cultivation + 1 > GameGlobal.Data.roleData.innerBeauty/10000f)
            {
                HintMsgView.Hint(GameGlobal.GetLang("修为提升失败，宠物修为不可高于角色修为"));
                return;
            }
            // The waiting indicator is shown before sending; the result arrives later through
            // EVE_PetAddCultivation, which redraws the panel.
            HintMsgView.ShowNetWaiting();
            // The request body is only the pet's DbID as a string, sent with the cultivation
            // command.
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, PetManager.CurrentActionPet.ClientPetData.DbID.ToString(), (int)TCPServerCmds.CMD_SPR_PET_FOSTER_CULTIVATION));
        }
    }

    private void OnClickComprehend()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        int itemId = PetManager.GetWuXingItemId();
        if (GameGlobal.GetTotalGoodsCountByID(itemId) < 1)
        {
            UISystem.Push(new GonglueGuideUIViewContent(itemId));
        }
        else if (GameGlobal.Data.PlayGame)
        {
            // Unlike cultivation, comprehend has no role-value cap checked here before sending.
            HintMsgView.ShowNetWaiting();
            GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, PetManager.CurrentActionPet.ClientPetData.DbID.ToString(), (int)TCPServerCmds.CMD_SPR_PET_FOSTER_COMPREHEN));
        }
    }
    #endregion



    #region
    /// <summary>
    /// Loads the current pet's model and hooks drag rotation; with no current pet it returns after
    /// resolving petTrans and loads nothing.
    /// </summary>
    public void createCurrentPet3DModle()
    {
        petTrans = transform.Find("ui/currentpetinfo/DZ");

        if (PetManager.CurrentActionPet == null)
        {
            return;
        }
        // The model is delivered through the callback, so cuPetObj stays null until the load
        // finishes.
        GlobalMethod.CreatPet3dModel(PetManager.CurrentActionPet.ClientPetData.ModelID, petTrans, 100, new Vector3(0, 2f, -170),
            (GameObject go) =>
            {
                cuPetObj = go;
            }
            );
        // The drag area is a sibling of the model parent, found through petTrans.parent.
        _dragArea = petTrans.parent.Find("DragArea").GetComponent<UiItemControl>();
        _dragArea.ItemDragBegin += DragModelBegin;
        _dragArea.ItemDrag += DragModel;
    }

    private GameObject cuPetObj;
    private UiItemControl _dragArea;
    private Vector3 _dragStartPos = Vector3.zero;
    /// <summary>
    /// Rotation uses the pointer movement since the previous event, not since the press.
    /// </summary>
    private void DragModel(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        Vector2 diff;
        diff = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);

        // The start position is updated before the null check, so dragging before the model loads
        // does not build up a jump.
        _dragStartPos = eventdata.position;
        if (cuPetObj == null) return;

        // The factor works out to minus one degree per pixel around Y, so a 30-pixel drag to the
        // right turns the model by -30 degrees; multiplying on the left applies the turn in the
        // parent's space.
        cuPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * diff.x * 2, 0) * cuPetObj.transform.localRotation;
    }
    /// <summary>
    /// Resetting here makes the first drag delta start from the press point rather than from the
    /// end of the last drag.
    /// </summary>
    private void DragModelBegin(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }


    /// <summary>
    /// The per-point factor is the second element of the PetCultivaEffect array; with a factor of 3
    /// and cultivation 4 the result is 12, and zero cultivation gives 0.
    /// </summary>
    private void GetPerByCultivation()
    {
        if (PetManager.CurrentActionPet.ClientPetData.cultivation == 0)
        {
            _valueChangedByCultivation = 0f;
            return;
        }
        _valueChangedByCultivation = GameGlobal.GetSystemParamIntArrayByName("PetCultivaEffect")[1] * PetManager.CurrentActionPet.ClientPetData.cultivation;
    }


    /// <summary>
    /// Redraws the aptitude values, whose bonuses depend on comprehend, then the comprehend cost
    /// block with it forced visible.
    /// </summary>
    private void AddComprehenCallBack()
    {
        SetCurrentImproveIntelligentPetInfo();
        SetComprehendCostInfo(true);
    }
    private void AddCultivationCallBack()
    {
        SetCurrentImproveIntelligentPetInfo();
        SetCultivationCostInfo(true);
    }

    /// <summary>
    /// Reaching the maximum exactly counts as capped, because the test is &gt;=.
    /// </summary>
    private bool IsMaxCul()
    {
        if (PetManager.CurrentActionPet.ClientPetData.cultivation >= PetManager.GetMaxCultivation())
        {
            return true;
        }
        return false;
    }
    private bool IsMaxComp()
    {
        if (PetManager.CurrentActionPet.ClientPetData.comprehend >= PetManager.GetMaxComprehend())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 修改材料道具数量
    /// </summary>
    /// <param name="num"></param>
    private void OnUpdateCultivationItemCount(int num)
    {
        if (!_CultivationCostInfo.gameObject.activeInHierarchy)
        {
            return;
        }
        // Both branches leave the button enabled and its image shown; only the label differs
        // between the guide and upgrade actions.
        if (GameGlobal.GetTotalGoodsCountByID(PetManager.GetXiuWeiItemId()) < _needXiuWeiItemNum)
        {
            _CultivationBtn.interactable = true;
            _CultivationBtn.GetComponent<Image>().enabled = true;
            _CultivationBtnText.text = GameGlobal.GetLang("获取途径");
        }
        else
        {
            _CultivationBtn.interactable = true;
            _CultivationBtn.GetComponent<Image>().enabled = true;
            _CultivationBtnText.text = GameGlobal.GetLang("提升修为");
        }
    }
    /// <summary>
    /// Same as OnUpdateCultivationItemCount, but for the comprehend item and its button.
    /// </summary>
    private void OnUpdateComprehendItemCount(int num)
    {
        if (!_ComprehendCostInfo.gameObject.activeInHierarchy)
        {
            return;
        }
        if (GameGlobal.GetTotalGoodsCountByID(PetManager.GetWuXingItemId()) < _needWuXingItemNum)
        {
            _ComprehendBtn.interactable = true;
            _ComprehendBtn.GetComponent<Image>().enabled = true;
            _ComprehendBtnText.text = GameGlobal.GetLang("获取途径");
        }
        else
        {
            _ComprehendBtn.interactable = true;
            _ComprehendBtn.GetComponent<Image>().enabled = true;
            _ComprehendBtnText.text = GameGlobal.GetLang("提升悟性");
        }
    }
    #endregion
}

/*
 * Shows a 3D preview of the current player's role wearing the fashion item of a goods ID, with an
 * optional full-suit view. On entry, the goods row decides the mode. A complete suit can only be
 * shown whole; a single piece may also belong to a suit, and it and its suit pieces are gathered
 * into m_Clothes. ShowRoleModel rebuilds the model under the role point from a clothes list and
 * keeps it in m_OldRole once loading finishes. The suit toggle, its helper button, the rotate
 * buttons, dragging and the default-view button all act on that kept model.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FashionDressPreview : BaseView
{
    private Button btnClose;

    private Transform m_RolePoint;
    /// <summary>
    /// Only the y component is read, as degrees per rotation step before RotateRole multiplies it
    /// by its ratio.
    /// </summary>
    private static Vector2 s_RotateDelta = new Vector2(1, 1);//普通转动

    private Button btnLeft;
    private Button btnRight;
    private Button btnDefaultView;
    private Button btnShowSuit;

    private UIEventListener m_BtnLeftListener;
    private UIEventListener m_BtnRightListener;

    private Toggle togShowSuit;

    private Transform[] allChild;

    /// <summary>
    /// Clothes for the full-suit view: either the goods' complete suit, or its own piece followed
    /// by the pieces of its suit.
    /// </summary>
    private List<ClothesNode> m_Clothes = new List<ClothesNode>();
    private Transform loadingMask;

    /// <summary>
    /// Pointer position of the previous drag event; each drag step measures its delta from here.
    /// </summary>
    private Vector2 m_PreviewFashionDressDragStartPos;
    private UiItemControl m_PreviewFashionDressModleDragger;

    /// <summary>
    /// Model delivered by the latest ShowRoleModel load; every rotation and the default view act on
    /// it.
    /// </summary>
    private GameObject m_OldRole;

    private int m_GoodsID;
    /// <summary>
    /// True when the goods lists a complete suit, so only the full-suit view is allowed.
    /// </summary>
    private bool m_IsOnlySuit;
    /// <summary>
    /// True when a single piece belongs to a suit, so the toggle may switch the model to m_Clothes.
    /// </summary>
    private bool m_IsHasSuit;

    private List<int> m_SuitID;

    /// <summary>
    /// Looks up child controls by fixed paths, so these paths must match the prefab's hierarchy or
    /// GetComponent is called on a null Find result and throws.
    /// </summary>
    private void Awake()
    {
        btnClose = transform.Find("Btn_Close").GetComponent<Button>();
        m_RolePoint = transform.Find("Content/RolePoint");
        btnLeft = transform.Find("FixedObjectRoot/Btn_Left").GetComponent<Button>();
        btnRight = transform.Find("FixedObjectRoot/Btn_Right").GetComponent<Button>();
        btnDefaultView = transform.Find("FixedObjectRoot/ButtonDefaultView").GetComponent<Button>();
        togShowSuit = transform.Find("FixedObjectRoot/ToggleShowSuit").GetComponent<Toggle>();
        btnShowSuit = transform.Find("FixedObjectRoot/ButtonShowSuit").GetComponent<Button>();
        m_PreviewFashionDressModleDragger = transform.Find("FixedObjectRoot/DragArea").GetComponent<UiItemControl>();

        m_BtnLeftListener = UIEventListener.Get(btnLeft.gameObject);
        m_BtnRightListener = UIEventListener.Get(btnRight.gameObject);

        InitAllChildTransForm();

        Text txtPreview = transform.Find("FixedObjectRoot/BGRoot/TextTittle").GetComponent<Text>();
        txtPreview.text = GameGlobal.GetLang("预览");

        Text txtDefault = transform.Find("FixedObjectRoot/ButtonDefaultView/Text").GetComponent<Text>();
        txtDefault.text = GameGlobal.GetLang("默认视角");

        Text txtShowSuit = transform.Find("FixedObjectRoot/ToggleShowSuit/Text").GetComponent<Text>();
        txtShowSuit.text = GameGlobal.GetLang("套装预览"); ;

        LanguagesManager.Instance.SetTextsInChildren(transform);
        loadingMask = transform.Find("LoadingMask");

    }

    /// <summary>
    /// Tints the backdrop to 66% opacity and registers ClickBackImage on its EventTrigger, reusing
    /// an existing trigger component or adding one.
    /// </summary>
    private void InitBgClick()
    {
        GameObject obj = transform.Find("tspbak").gameObject;
        transform.Find("tspbak").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.66f);
        if (null != obj)
        {
            EventTrigger trigger = obj.GetComponent<EventTrigger>();
            if (null == trigger)
            {
                trigger = obj.gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.callback.AddListener(ClickBackImage);
            trigger.triggers.Add(entry);
        }
    }

    private void ClickBackImage(BaseEventData data)
    {
        CloseView();
    }

    /// <summary>
    /// Returns true with the listed pieces when every DressSuits entry of the goods is a positive
    /// clothes ID. The first entry of zero or less ends the scan and returns false with only the
    /// clothes row found by goods ID; for example, DressSuits {0} yields just the goods' own piece.
    /// An unknown clothes ID returns false with a null list.
    /// </summary>
    private bool GetClothesListByGoodsID(int goodsID, out List<ClothesNode> clothesNodes)
    {
        bool res = true;
        clothesNodes = null;
        GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
        if (goodNode == null)
        {
            NKDebugTool.LogError("策划数据配错了" + "goods ID:" + goodsID);
            return res;
        }

        List<ClothesNode> clothesNodesList = new List<ClothesNode>();
        foreach (int t in goodNode.DressSuits)
        {
            if (t <= 0)
            {
                res = false;
                // Drops pieces collected before the non-positive entry, so the list holds only the
                // goods' own piece.
                clothesNodesList.Clear();
                var clothesList = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(goodsID);
                if (clothesList != null)
                {
                    clothesNodesList.Add(clothesList);
                }
                else
                {
                    NKDebugTool.LogError("策划数据赔错了 clothes id:" + goodsID);

                }
                clothesNodes = clothesNodesList;
                return false;
            }

            var ClothesInfo = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByID(t);
            if (ClothesInfo == null)
            {
                NKDebugTool.LogError("策划数据赔错了 clothes id:" + t);
                clothesNodes = null;
                return false;
            }
            clothesNodesList.Add(ClothesInfo);
        }
        clothesNodes = clothesNodesList;
        return res;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    /// <summary>
    /// Runs before the view appears: resolves the clothes, sets the suit flags and the toggle,
    /// builds the first model and resets its rotation.
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // Cast to int, so the context must carry an int here.
        m_GoodsID = (int)UItype.Data;
        togShowSuit.isOn = false;
        loadingMask.gameObject.SetActive(false);
        // 优先查找是否是完整套装
        bool isSuit = GetClothesListByGoodsID(m_GoodsID, out m_Clothes);
        if (isSuit)
        {
            m_IsOnlySuit = true;
            m_IsHasSuit = false;
            togShowSuit.isOn = true;
        }
        else
        {
            m_IsOnlySuit = false;
            // An unknown suit piece, or a goods with no own clothes row, ends here before any
            // model is built.
            if (m_Clothes == null || m_Clothes.Count <= 0)
                return;

            // Suit IDs are looked up from the first entry, which in this branch is the goods' own
            // piece.
            m_SuitID = DataTableManager.Get<ConfigClothes>().GetSuitByID(m_Clothes[0].ID);
            m_IsHasSuit = false;
            if (CheckIsSuit(m_SuitID))
            {
                m_IsHasSuit = true;
            }

            if (m_SuitID != null && m_SuitID.Count > 0)
            {
                foreach (var suitID in m_SuitID)
                {
                    ClothesNode suit = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByID(suitID);
                    if (suit != null)
                    {
                        m_Clothes.Add(suit);
                    }
                    else
                    {
                        LogSystem.Error("在Clothes表中找不到此ID：" + suitID);
                    }
                }
            }
        }
    
        if (m_IsOnlySuit)
        {
            ShowRoleModel(m_Clothes);
        }
        else
        {
            // A single piece first shows only itself; the suit pieces added to m_Clothes appear
            // once the toggle is turned on.
            List<ClothesNode> clothesList = new List<ClothesNode>();
            var clothes = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(m_GoodsID);
            if (clothes != null)
            {
                clothesList.Add(clothes);
            }
            else
            {
                NKDebugTool.LogError("clothes 表中没有goodsID：" + m_GoodsID);
            }
            ShowRoleModel(clothesList);
        }

        OnClickBtnDefaultView();
    }

    private void InitAllChildTransForm()
    {
        allChild = GetComponentsInChildren<Transform>();
    }

    /// <summary>
    /// Destroys whatever sits under the role point and the previous model, then shows the loading
    /// mask until the callback hands over the new model. The model uses the logged-in role's
    /// occupation, sex, name, goods and wing data plus the given clothes.
    /// </summary>
    private void ShowRoleModel(List<ClothesNode> clothesList = null)
    {
        UIUtility.DestroyAllChild(m_RolePoint.transform);
        if (null != m_OldRole)
        {
            UnityEngine.Object.Destroy(m_OldRole);
        }
        loadingMask.gameObject.SetActive(true);
        RoleData data = GameGlobal.Data.CurrentSession.roleData;
        GlobalMethod.CreatePlayer3dModel(data.Occupation, data.RoleSex, data.RoleName, m_RolePoint,
            data.GoodsDataList, data.MyWingData, clothesList, 180, (GameObject go) =>
            {
                m_OldRole = go;
                loadingMask.gameObject.SetActive(false);
            }, -1, NDKRoleSpore.AniControllerName.Skill);
    }
    
    /// <summary>
    /// Wires all handlers. Each rotate button gets the same handler for click and for
    /// OnLongPressing, so holding a button repeats 10-degree steps.
    /// </summary>
    public override void StartEx()
    {
        InitBgClick();

        btnClose.onClick.AddListener(CloseView);
        m_PreviewFashionDressModleDragger.ItemDragBegin = DragFashionDressModelBegin;
        m_PreviewFashionDressModleDragger.ItemDrag += DragFashionDressModel;
        btnDefaultView.onClick.AddListener(OnClickBtnDefaultView);
        togShowSuit.onValueChanged.AddListener(OnClickTogglShowSuit);
        btnShowSuit.onClick.AddListener(OnClickShowSuitCallBack);

        if (null != m_BtnRightListener)
        {
            m_BtnRightListener.m_EnableLongPress = true;
            m_BtnRightListener.OnClick += OnclickRightRotateRole;
            m_BtnRightListener.OnLongPressBegin += OnClickDirOnLongPressBegin;
            m_BtnRightListener.OnLongPressing += OnclickRightRotateRole;
        }

        if (null != m_BtnLeftListener)
        {
            m_BtnLeftListener.m_EnableLongPress = true;
            m_BtnLeftListener.OnClick += OnclickLeftRotateRole;
            m_BtnLeftListener.OnLongPressBegin += OnClickDirOnLongPressBegin;
            m_BtnLeftListener.OnLongPressing += OnclickLeftRotateRole;
        }
    }

    /// <summary>
    /// Routes the button through the toggle. Setting isOn raises onValueChanged when the value
    /// changes, which rebuilds the model in OnClickTogglShowSuit. A complete suit is forced on and
    /// a piece without a suit is forced off, each with a hint.
    /// </summary>
    private void OnClickShowSuitCallBack()
    {
        if (m_IsOnlySuit)
        {
            HintMsgView.Hint(GameGlobal.GetLang("套装只能进行全套预览"));
            togShowSuit.isOn = true;
        }
        else
        {
            if (!m_IsHasSuit)
            {
                HintMsgView.Hint(GameGlobal.GetLang("该时装没有套装"));
                togShowSuit.isOn = false;
            }
            else
            {
                togShowSuit.isOn = !togShowSuit.isOn;
            }
        }
    }

    /// <summary>
    /// Turning on shows m_Clothes only when a suit is available. Turning off always rebuilds with
    /// just the goods' own piece, even for a complete suit.
    /// </summary>
    private void OnClickTogglShowSuit(bool isOn)
    {
        GlobalMethod.PlayUISound("ui_10");
        if (isOn)
        {
            if (m_IsOnlySuit)
            {
                ShowRoleModel(m_Clothes);
            }
            else
            {
                if (m_IsHasSuit)
                {
                    ShowRoleModel(m_Clothes);
                }
            }
        }
        else
        {
            List<ClothesNode> clothesList = new List<ClothesNode>();
            var clothes = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(m_GoodsID);
            if (clothes != null)
            {
                clothesList.Add(clothes);
            }
            else
            {
                NKDebugTool.LogError("clothes 表中没有goodsID：" + m_GoodsID);
            }
            ShowRoleModel(clothesList);
        }
    }

    /// <summary>
    /// True only for a non-null, non-empty suit ID list.
    /// </summary>
    private bool CheckIsSuit(List<int> suitIDs)
    {
        bool res = false;
        if (suitIDs != null && suitIDs.Count > 0)
        {
            res = true;
        }
        return res;
    }

    private void OnClickBtnDefaultView()
    {
        GlobalMethod.PlayUISound("ui_5");
        if (null != m_OldRole)
        {
            // Sets the yaw to 180 degrees absolutely, discarding any rotation from buttons or
            // dragging.
            m_OldRole.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
    }

    /// <summary>
    /// Clears the shared drag anchor; button rotation never reads it, and a new drag sets it again
    /// in DragFashionDressModelBegin.
    /// </summary>
    private void OnClickDirOnLongPressBegin(GameObject go)
    {
        m_PreviewFashionDressDragStartPos = Vector2.zero;
    }

    private void OnclickRightRotateRole(GameObject go)
    {
        GlobalMethod.PlayUISound("ui_5");
        RotateRole(true, 10);
    }

    private void OnclickLeftRotateRole(GameObject go)
    {
        GlobalMethod.PlayUISound("ui_5");
        RotateRole(false, 10);
    }

    /// <summary>
    /// Prepends a yaw of s_RotateDelta.y times plus or minus ratio. The right button passes true,
    /// giving 1 × 10 = +10 degrees; the left button gives -10.
    /// </summary>
    private void RotateRole(bool isLeft, float ratio = 1)
    {
        float dir = isLeft ? 1 : -1;
        dir *= ratio;
        m_OldRole.transform.localRotation = Quaternion.Euler(0, s_RotateDelta.y * dir, 0) * m_OldRole.transform.localRotation;
    }

    /// <summary>
    /// Yaw change is -0.5 × 2 × horizontal delta, which is minus the pixel delta: dragging 30
    /// pixels right turns the model by -30 degrees. Vertical movement is ignored. The anchor moves
    /// to the current position on each event, so deltas don't accumulate.
    /// </summary>
    private void DragFashionDressModel(PointerEventData eventdata)
    {
        Vector2 deltaDrag = new Vector2(eventdata.position.x - m_PreviewFashionDressDragStartPos.x, eventdata.position.y - m_PreviewFashionDressDragStartPos.y);
        m_PreviewFashionDressDragStartPos = eventdata.position;
        float rotSpeedx = -0.5f;
        float rotationx = rotSpeedx * deltaDrag.x * 2f;
        m_OldRole.transform.localRotation = Quaternion.Euler(0.0f, rotationx, 0.0f) * m_OldRole.transform.localRotation;
    }

    private void DragFashionDressModelBegin(PointerEventData eventdata)
    {
        m_PreviewFashionDressDragStartPos = eventdata.position;
    }

    /// <summary>
    /// Pops this view from the UI stack by its UIType.
    /// </summary>
    private void CloseView()
    {
        GlobalMethod.PlayUISound("ui_8");
        UISystem.Pop(UIType.FashionDressPreview);
    }

    /// <summary>
    /// These lifecycle overrides only forward to the base view.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
}

/*
 * Shows another player's mount. It reads the role from the entering context, looks up the house
 * data for that role's mount, fills the name and three percentage labels, and builds the role's 3D
 * model under zuoqipos with the mount attached. Awake binds child UI nodes by path, StartEx hooks
 * the close button and the drag area, and OnEnter starts the refresh. The drag begin and drag move
 * handlers share _dragStartPos, and each move turns the model about its vertical axis.
 */
using System;
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class OtherRoleHouseView : BaseView
{
    private Text txt_Name;
    private Text txt_Prop1;
    private Text txt_Prop2;
    private Text txt_Prop3;
    private Transform zuoqipos;
    private Button btn_Close;
    private NPCDialogAnimCtl roleAnimCtl;

    private UiItemControl _dragArea;

    void Awake()
    {
        this.btn_Close = transform.Find("subObj/BtnClose").GetComponent<Button>();
        this.txt_Name = transform.Find("miaoshubg/BG/name").GetComponent<Text>();
        this.txt_Prop1 = transform.Find("miaoshubg/Image/yidongzengjia").GetComponent<Text>();
        this.txt_Prop2 = transform.Find("miaoshubg/Image (1)/shoujidiaoma").GetComponent<Text>();
        this.txt_Prop3 = transform.Find("miaoshubg/Image (2)/shoujidiaomaren").GetComponent<Text>();
        this._dragArea = transform.Find("DragArea").GetComponent<UiItemControl>();
        this.zuoqipos = this.transform.Find("zuoqipos");
    }

    /// <summary>
    /// Per-open state: OnEnter sets RoleData and RefreshHouseInfo sets the other two. ShowRoleModel
    /// reads all three, so they must be set before the model is built.
    /// </summary>
    RoleDataSelect RoleData;
    HouseData currentHouse;
    MountData currentMount;
    public override void StartEx()
    {
        base.StartEx();
        this._dragArea.ItemDragBegin += DragModelBegin;
        this._dragArea.ItemDrag += DragModel;
        btn_Close.onClick.AddListener(delegate
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.OtherRoleHouseView, true);
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The context must be an OtherRoleHouseContent. For any other type the as cast gives null
        // and reading RoleData throws.
        RoleData = (context as OtherRoleHouseContent).RoleData;
        RefreshHouseInfo();
    }
    /// <summary>
    /// 更新马信息
    /// </summary>
    void RefreshHouseInfo()
    {
        // With no role or no mount nothing is refreshed: the labels keep their old text and no
        // model is built.
        if (RoleData == null || RoleData.MountData == null)
            return;
        currentMount = RoleData.MountData;
        // currentHouse is looked up by mount id and drives both the labels and the mount model id
        // used in ShowRoleModel.
        currentHouse = GlobalMethod.GetHouseDataByID(currentMount.MountID);
        RefMiaoshu(currentHouse);
        ShowRoleModel();
    }

    private Vector2 _dragStartPos;
    public GameObject oldRole;
    /// <summary>
    /// 拖拽处理
    /// </summary>
    /// <param name="eventdata"></param>
    private void DragModel(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        // The turn angle is -0.5 * dx * 2, which is minus the horizontal move in degrees, so a 20
        // px drag right turns the model by -20 degrees; vertical movement is ignored. Multiplying
        // on the left applies the turn about the parent's up axis.
        Vector2 dir = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        if (oldRole != null)
            oldRole.transform.localRotation =
                Quaternion.Euler(0, (-0.5f * dir.x * 2), 0) * oldRole.transform.localRotation;
    }

    //拖动开始处理
    private void DragModelBegin(UnityEngine.EventSystems.PointerEventData eventdata)
    {
        // Resets the reference point so the first move is measured from where the drag began.
        _dragStartPos = eventdata.position;
    }


    void ShowRoleModel()
    {
        // Old children are destroyed and oldRole is cleared first, so drags made before the new
        // model arrives do nothing.
        UIUtility.DestroyAllChild(this.zuoqipos);
        this.oldRole = null;
        RoleDataSelect role = RoleData;
        // The mount model id is the text after the first '_' and before the next '.', so "x_12.y"
        // gives 12. A name with no '_' or with non-numeric text there throws.
        GlobalMethod.CreatePlayer3dModel(role.Occupation, role.RoleSex, role.RoleName,
            this.zuoqipos.transform, role.GoodsDataList, role.MyWingData,null,1f, (go) =>
            {
                this.oldRole = go;
                this.oldRole.transform.localRotation = Quaternion.identity;
                this.oldRole.transform.localScale = Vector3.zero;
                GlobalMethod.LeaderShangMa(role.RoleID, this.currentHouse, true, this.oldRole, true);
            },
            int.Parse(currentHouse.MountModel.Split('_')[1].Split('.')[0]), NDKRoleSpore.AniControllerName.Skill
            );
    }
    /// <summary>
    /// 介绍信息
    /// </summary>
    /// <param name="hd"></param>
    public void RefMiaoshu(HouseData hd)
    {
        string quality = string.Empty;

        // Qualities 0 and 1 each have their own colour code and 2 to 4 share one; any other value
        // leaves the code empty inside the colour tag.
        switch (hd.Quality)
        {
            case 0:
                quality = "f2ddbd";
                break;
            case 1:
                quality = "1df26d";
                break;
            case 2:
                quality = "34c3ff";
                break;
            case 3:
                quality = "34c3ff";
                break;
            case 4:
                quality = "34c3ff";
                break;
        }

        this.txt_Name.text = string.Format("<color=#{0}>{1}</color>", quality, GameGlobal.GetLang(hd.Name));
        // Each property label is a localized prefix, then the raw house value, then a percent
        // sign.
        txt_Prop1.text = GameGlobal.GetLang("怪物受击落马概率:") + hd.MUnsaddleRate + "%";
        txt_Prop2.text = GameGlobal.GetLang("玩家受击落马概率:") + hd.PUnsaddleRate + "%";
        txt_Prop3.text = GameGlobal.GetLang("移动速度增加:") + hd.Speed + "%";
    }
}

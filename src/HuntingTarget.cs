/*
 * Lets the player pick a target from their friend list, then uses the goods item passed in through
 * the context on that target. Pressing the target button subscribes to the friend-list callback
 * and requests the list from the server. The reply is filtered into myEnemyList, and one clickable
 * name row is built per entry. Clicking a row stores that entry's role ID in TargetID. OK then
 * calls Goods.Instance.ToUseGoods with the item and TargetID and closes the view; it refuses while
 * no target is chosen.
 */
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Client.Goods;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

public class HuntingTargetViewContext : BaseContext
{
    /// <summary>
    /// The constructor always replaces this default instance with the GoodsData it is given.
    /// </summary>
    public GoodsData goodsData = new GoodsData();

    public HuntingTargetViewContext(GoodsData gd) : base(UIType.HuntingTargetView)
    {
        this.goodsData = gd;
    }
}

class HuntingTargetView : BaseView
{
    /// <summary>
    /// Filtered entries; each row's index, captured when the row is built, points into this list,
    /// so the list must not change while rows are shown.
    /// </summary>
    private List<TeldeRia.Common.Data.FriendData> myEnemyList = new List<TeldeRia.Common.Data.FriendData>();

    private Button TargetListBtn;
    private Button CancelBtn;
    private Button OKBtn;

    private GameObject ListBg;
    private GameObject TargetItem;
    private Button Mask;
    private Transform Content;

    private Text TargetName;
    /// <summary>
    /// Zero means no target is chosen, and setHuntingTarget refuses to use the item in that state.
    /// </summary>
    private int TargetID = 0;

    /// <summary>
    /// Rows with OnlineState 0 use this colour (about 0.44, 0.61, 0.73); all other rows use white.
    /// </summary>
    private Color lightBlue = new Color(113f / 255f, 155f / 255f, 186f / 255f);
    private Color white = new Color(255f / 255f, 255f / 255f, 255f / 255f);

    private GoodsData goodData;

    void Awake()
    {
        initObj();
    }

    private void initObj()
    {
        TargetListBtn = transform.Find("Bg/TargetListBtn").GetComponent<Button>();
        TargetListBtn.onClick.AddListener(QueryEnemyList);

        TargetName = transform.Find("Bg/TargetListBtn/TargetName").GetComponent<Text>();

        CancelBtn = transform.Find("Bg/CancelBtn").GetComponent<Button>();
        CancelBtn.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.HuntingTargetView, true);
        });

        OKBtn = transform.Find("Bg/OKBtn").GetComponent<Button>();
        OKBtn.onClick.AddListener(setHuntingTarget);

        ListBg = transform.Find("Bg/ListBg").gameObject;
        Mask = transform.Find("Bg/ListBg/Mask").GetComponent<Button>();
        Mask.onClick.AddListener(CloseTargetList);
        TargetItem = transform.Find("Bg/ListBg/TargetItem").gameObject;
        Content = transform.Find("Bg/ListBg/Scroll View/Viewport/Content").transform;
    }

    public override void OnEnter(BaseContext context)
    {
        // Expects a HuntingTargetViewContext; any other context type leaves con null, and reading
        // goodsData then throws.
        HuntingTargetViewContext con = context as HuntingTargetViewContext;
        base.OnEnter(context);
        goodData = con.goodsData;
        TargetName.text = TeldeRia.Common.Data.GameGlobal.GetLang("点击选择仇敌目标");
        // Clears any selection from an earlier opening, so OK fails until a row is clicked again.
        TargetID = 0;
    }



    private void QueryEnemyList()
    {
        // Subscribes before sending the request so the reply is caught; getEnemyList unsubscribes
        // itself, so each press handles exactly one reply.
        PlayerInfo.friendListCallBack += getEnemyList;
        GameNetworkManager.S_GetFriends();
    }

    void getEnemyList(List<TeldeRia.Common.Data.FriendData> friendList)
    {
        PlayerInfo.friendListCallBack -= getEnemyList;
        myEnemyList.Clear();
        for (int i = 0; i < PlayerInfo._myFriendList.Count; i++)
        {
            // Keeps only entries with FriendType 2 and LieHunSign 0; if none remain, a hint is
            // shown and the list stays closed.
            if (friendList[i].FriendType == 2 && friendList[i].LieHunSign == 0)
            {
                myEnemyList.Add(friendList[i]);
            }
        }

        if (myEnemyList != null && myEnemyList.Count != 0)
        {
            OpenTargetList();
        }
        else
        {
            HintMsgView.Hint("当前没有可选择的猎魂目标！");
        }
    }

    private void CreateNameItem(int index)
    {
        // TargetItem is a hidden template; each clone goes under Content and is switched on.
        GameObject obj = Instantiate(TargetItem);
        obj.transform.SetParent(Content, false);
        obj.SetActive(true);
        Text text = obj.transform.Find("TargetName").GetComponent<Text>();
        text.text = myEnemyList[index].OtherRoleName;
        if (myEnemyList[index].OnlineState == 0)
        {
            text.color = lightBlue;
        }
        else
        {
            text.color = white;
        }
        Button btn = obj.GetComponent<Button>();
        // The lambda captures this call's own index parameter, so each row reports its own
        // position in myEnemyList.
        btn.onClick.AddListener(delegate ()
        {
            ItemClickListener(index);
        });
    }

    private void ItemClickListener(int i)
    {
        TargetName.text = myEnemyList[i].OtherRoleName;
        TargetID = myEnemyList[i].OtherRoleID;
        CloseTargetList();
    }

    private void setHuntingTarget()
    {
        if(TargetID == 0)
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("请选择猎魂目标！"));
        }
        else
        {
            Goods.Instance.ToUseGoods(goodData, TargetID);
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(UIType.HuntingTargetView, true);
        }
    }

    private void OpenTargetList()
    {
        // Old rows are destroyed first, so opening the list again does not duplicate names.
        Content.DestroyChildren();
        for (int i = 0; i < myEnemyList.Count; i++)
        {
            CreateNameItem(i);
        }
        ListBg.SetActive(true);
    }

    private void CloseTargetList()
    {
        ListBg.SetActive(false);
    }
}

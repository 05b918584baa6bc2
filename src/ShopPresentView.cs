/*
 * Shows the gift panel for one mall item. Init stores the item node and quantity, reads the
 * monthly gift allowance from global data, builds rows from FriendDataList and prints the
 * allowance in the title. FriendDataList must be filled before Init, because rows are built only
 * from it. A row click calls SendGift, which checks the current allowance against price times
 * quantity before sending the gift request.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIFramework.Core;

public class ShopPresentView : UIFramework.BaseView
{    
    private Text smallTitle;
    private Button CloseBtn;
    private Transform listBox;
    private NodeMall node;
    private int count;
    /// <summary>
    /// This is the allowance captured at Init for the title; SendGift reads the current global
    /// value instead.
    /// </summary>
    private int surplusNum;
    public List<FriendData> FriendDataList;

    void Awake()
    {
        #region 上
        CloseBtn = transform.Find("Btn_Close").GetComponent<Button>();
        #endregion
        #region 中
        smallTitle = transform.Find("smallTitle").GetComponent<Text>();
        listBox = transform.Find("Panel/Scroll View/Viewport/Content");
        #endregion
        CloseBtn.onClick.AddListener(BtnCloseCallBack);
    }

    #region 按钮回调
    void BtnCloseCallBack()
    {
        UISystem.Pop();
    }

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_node"></param>
    /// <param name="_count"></param>
    public void Init(NodeMall _node,int _count)
    {
        node = _node;
        count = _count;
        surplusNum = TeldeRia.Common.Data.GameGlobal.Data.mallSurplusNum;
        SetCell();
        RefreshSurplusNum();
    }

    private void SetCell()
    {
        List<FriendData> datas = FriendDataList;
        // A missing or empty list returns before clearing, so rows from an earlier Init stay on
        // screen.
        if (datas==null || datas.Count <= 0)
        {
            return;
        }
        UIUtility.DestroyAllChild(listBox);
        foreach (FriendData data in datas)
        {
            // Only friends that are online, are mutual friends and have friend type 0 get a row.
            if (data.OnlineState == 0)
            {
                continue;
            }
            if (data.MutualFriend != 1)
            {
                continue;
            }
            if (data.FriendType!=0)
            {
                continue;
            }

            GameObject item = UIManager.Instance.LoadUiGameObject("View/ShopPresentItem");
            item.transform.SetParent(listBox);
            item.transform.localPosition = Vector3.one;
            item.transform.localPosition = Vector3.one;
            ShopPresentItem ShopPresentItemCell = item.transform.GetComponent<ShopPresentItem>();
            // Each row gets this view so its button can reach SendGift.
            ShopPresentItemCell.shopPresentView = gameObject.GetComponent<ShopPresentView>();
            ShopPresentItemCell.SetShopPresentItem(data);
        }
    }

    /// <summary> 赠送礼包 </summary>
    public void SendGift(int roleID)
    {
        int surplusNum = GameGlobal.Data.mallSurplusNum;
        if (surplusNum==0)
        {
            string text = GameGlobal.GetLang("本月赠送额度已经用完");
            HintMsgView.Hint(text);
            return;
        }
        int price = 0;
        // Uses the sale price when it is positive, otherwise the original price; with Price 0,
        // OrigPrice 60 and count 2, the allowance must be at least 120.
        if (node.Price>0)
        {
            price = node.Price;
        }
        else
        {
            price = node.OrigPrice;
        }
        if (surplusNum < (price * count))
        {
            string text = string.Format("{0}: {1}", GameGlobal.GetLang("剩余额度不足，当前额度"), surplusNum);
            HintMsgView.Hint(text);
            return;
        }
        if (node!=null && count>0)
        {
            GameNetworkManager.Request_ShopPresentGift(roleID,node.ID,count);
        }
    }

    /// <summary> 刷新剩余赠送额度 </summary>
    public void RefreshSurplusNum()
    {
        smallTitle.text = string.Format("{0}: {1}", GameGlobal.GetLang("本月剩余赠送额度"), surplusNum);
    }
}

/*
 * Handles clicks on a reward cell according to the mode stored by SetClickData. Mode 0 checks for
 * at least one free bag slot and sends a sign-in claim. Mode 1 records the day offset in
 * WelfareView.signInDayCount and opens a welfare tip, and mode 2 opens a tip with the ShouChong
 * sender. Any other mode does nothing.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.EventSystems;

public class WelfareIconClick : MonoBehaviour, IPointerClickHandler
{
    GoodsData SetWelfTipData;
    int isCurDay;
    int count;

    /// <summary>
    /// 设置物品点击的详细信息
    /// </summary>
    public void SetClickData(GoodsData goodData, int isbool, int signDayCount = 0)
    {
        SetWelfTipData = goodData;
        isCurDay = isbool;
        count = signDayCount;
    }

    /// <summary>
    /// 设置物品点击的详细信息
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // A cell clicked before SetClickData has run has no goods data, so the click only logs an
        // error.
        if (SetWelfTipData == null)
        {
            NKDebugTool.LogError("错误的商品数据！！！");
            return;
        }
        switch (isCurDay)
        {
            case 0:
                int remainPack = GlobalMethod.GetBackRemainPack();
                // A full bag blocks the claim with a hint, before any sound or request.
                if (remainPack < 1)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
                    return;
                }
                GameNetworkManager.SpriteGetSingnInEachAward(GameGlobal.Data.CurrentSession.RoleID);
                GlobalMethod.PlayUISound("ui_7", "ui");
                break;

            case 1:
                GlobalMethod.PlayUISound("ui_6", "ui");
                WelfareView.signInDayCount = count;
                UISystem.Push(new TipsContext(new TipsData(SetWelfTipData, TipsSender.ShowWelfare)));
                break;

            case 2:
                GlobalMethod.PlayUISound("ui_6", "ui");
                UISystem.Push(new TipsContext(new TipsData(SetWelfTipData, TipsSender.ShouChong)));
                break;
        }
    }
    public void SetPackItemGoodsData()
    {
    }

}

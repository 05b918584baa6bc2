/*
 * Connects the trade page's buy button to a purchase request for the good selected in the owning
 * DiamondTradeUI. On click, BuyRequest finds the entry at the current good button's DataIndex in
 * DT.DMDataList, then either sends SpriteDianmondBuyGoods with that entry's goods id and price or
 * shows a localized hint.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TradeBuyPage : MonoBehaviour
{
    /// <summary>
    /// Hidden from the inspector, so it is assigned in code; it must be set before the first click.
    /// </summary>
    [HideInInspector]
    public DiamondTradeUI DT;
    private Button UpBtn;
    private Button DownBtn;
    private Button BuyBtn;
    private Text OwnNumLabel;
    private void Awake()
    {
        this.BuyBtn = this.transform.Find("Bottom/BuyBtn").GetComponent<Button>();
        this.BuyBtn.onClick.AddListener(delegate
        {
            // BuyRequest never reads its GameObject parameter, so null is passed.
            this.BuyRequest(null);
        });
        this.transform.Find("Bottom/BuyBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("购买");
    }
    private void OnEnable()
    {
    }
    private void Start()
    {
    }
    private void OnDestroy()
    {
    }
    private void BuyRequest(GameObject go)
    {
        if (this.DT.DMDataList[this.DT.CurGoodButton.DataIndex] != null)
        {
            // Type 3 goods are allowed when either surplus or buyNum is positive, so surplus 0
            // with buyNum 2 still sends the request.
            if (this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].goodsType == 3)
            {
                if (this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].surplus > 0 || this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].buyNum > 0)
                {
                    GameNetworkManager.SpriteDianmondBuyGoods(this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].goodsID, this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].price);
                    return;
                }
                HintMsgView.Hint(GameGlobal.GetLang("当前物品缺货，无法购买"));
                return;
            }
            else
            {
                // Here -1 passes like a positive count: buyNum -1 with surplus 5 sends the
                // request, while buyNum 0 shows the daily-limit hint.
                if (this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].buyNum > 0 || this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].buyNum == -1)
                {
                    if (this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].surplus == -1 || this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].surplus > 0)
                    {
                        GameNetworkManager.SpriteDianmondBuyGoods(this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].goodsID, this.DT.DMDataList[this.DT.CurGoodButton.DataIndex].price);
                        return;
                    }
                    HintMsgView.Hint(GameGlobal.GetLang("当前物品缺货，无法购买"));
                    return;
                }
                else
                {
                    HintMsgView.Hint(GameGlobal.GetLang("达到今日购买上限，无法购买"));
                }
            }
        }
    }
}

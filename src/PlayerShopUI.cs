/*
 * Client side of the player's own gold shop. Requests go out through GameNetworkManager behind a
 * network wait indicator, and replies return through the MonoEventManager subscriptions made in
 * Awake. The handlers cache shop info, operating gold, listed goods, other players' listings and
 * the bill log in public fields, then notify views through the delegate fields. Refresh chooses
 * between the open-shop page and the shop page from the shop's Close state, and result codes
 * become language keys shown with HintMsgView. Every OnEnable and every sale reply asks for shop
 * info again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using UIFramework.Core;
using System.Xml.Linq;
using UnityEngine.UI;


public class PlayerShopUI : MonoBehaviour{

	/// <summary>
	/// ShopGoldData replies call the ShengHe delegate, which Start sets. Bill replies, other-player
	/// listing replies and UpdateYunYinCash call their delegates without a null check, so those
	/// delegates must be assigned before such replies arrive.
	/// </summary>
	public delegate void IS_NeedRefresh_YunYinCash(bool temp);
	public IS_NeedRefresh_YunYinCash Del_NeedRefresh_YunYinCash;
	public delegate void IS_NeedRefresh_ShengHeCash(bool temp);
	public IS_NeedRefresh_ShengHeCash Del_NeedRefresh_ShengHeCash;
	public delegate void Refresh_OtherPlayerSelling_Datas(bool temp);
	public Refresh_OtherPlayerSelling_Datas Del_Refresh_OtherPlayerSelling;
	public delegate void Refresh_SellingGoods_Datas(bool temp);
	public delegate void Refresh_Bill_Datas(bool temp);
	public Refresh_Bill_Datas DEL_Refresh_Bill_Datas;
	
	private GameObject OpenShopPage;
	private GameObject ShopPage;
	[HideInInspector]public OpenShopUI OpenShopUi;
	[HideInInspector]public ShopSonPage ShopUi;
	[HideInInspector]public GoldMarketData ShopServerData;
	
	private GameObject PlayerGoldTradeUIObj;
	[HideInInspector]public PlayerGoldTradeUI PlayerGoldTrade;
	
	[HideInInspector]public string Shangjia = string.Empty;
	[HideInInspector]public string ShangJia = string.Empty;
	[HideInInspector]public string ShangjiaMsg = string.Empty;
	[HideInInspector]public string NewShopName = string.Empty;
	/// <summary>
	/// Operating gold, written by ShengHeCashReceive and UpdateYunYinCash.
	/// </summary>
	[HideInInspector]public long YunYinCash;
	[HideInInspector]public List<CheckGoldData> CheckGold = new List<CheckGoldData>();
	[HideInInspector]public List<MarketGoodsData> ShangjiaDataList = new List<MarketGoodsData>();
	[HideInInspector]public List<MarketGoodsData> OtherPlayerSellingDataList = new List<MarketGoodsData>();
	[HideInInspector]public List<BaiTanLogItemData> BillDataList = new List<BaiTanLogItemData>();
	/// <summary>
	/// Read in Awake from the "getout" entry of GoldShopParam, passing -1 as the default, and left
	/// at 0 if that XML is missing.
	/// </summary>
	[HideInInspector]public int GetMoneyTimes = 0;
	/// <summary>
	/// These three values are pending relist details stored by setReShangjiaDate and consumed at
	/// the end of the next PlayShopReceive.
	/// </summary>
	private long _shangjiaID = -1;
	private int _shangjiaNum = -1;
	private int _GoodsID = -1;
	[HideInInspector]public long RecommendedPrice = 0;//参考价，系统提供的
	/// <summary>
	/// When this is -1, a successful gold transfer shows no success hint.
	/// </summary>
	public int takeCash =1;
	private bool isReShangjia = false;

	/// <summary>
	/// This flag is static, so every instance shares it. It decides whether a -100 shop info reply
	/// goes on to hints and the pending relist, and OnEnable clears it.
	/// </summary>
	public static bool isOnClickOpenButton = false;
	/// <summary>
	/// These are type codes for PlayShopRequest; only REQUEST_SHOP_INFO is sent from this class.
	/// </summary>
	[HideInInspector]public const int REQUEST_SHOP_INFO = 0;
	[HideInInspector]public const int REQUEST_CHANGE_SHOP_NAME = 1;
	[HideInInspector]public const int REQUEST_MORE_SHOP_BANNER = 2;

	void Awake () {
		// The goods-data event and the FaBao goods event share one handler.
		MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GoldMarketQueryShopInfo,    PlayShopReceive);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GoldMarketGoodsData, OtherPlayerSellingDataRecieve);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GetMarketGoodsFaBao, OtherPlayerSellingDataRecieve);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GoldMarketAllShelves, SaleGoodDataReceive);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GetShopGoldData, ShengHeCashReceive);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GetBaiTanLog, BillReceive);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_GetGoldMarkeToperate, PlayerTakeGoldNumReceive);

		OpenShopPage = transform.Find("OpenShop").gameObject;
		OpenShopUi = OpenShopPage.GetComponent<OpenShopUI>();
		ShopPage = transform.Find("Shop").gameObject;
		ShopUi = ShopPage.GetComponent<ShopSonPage>();
		
		PlayerGoldTradeUIObj = transform.parent.gameObject;
		PlayerGoldTrade = PlayerGoldTradeUIObj.GetComponent<PlayerGoldTradeUI>();
		XElement xml = GameGlobal.GetGameResXml("GoldShopParam");
		if (xml == null)
			return;
		XElement Param = GameGlobal.GetXElement(xml, "Param", "Name", "getout");
		GetMoneyTimes = GameGlobal.GetXElementAttributeInt(Param, "Value", -1, false);
	}
		

	void Start()
	{
		// ShopUi is already set in Awake, which runs before Start.
		Del_NeedRefresh_ShengHeCash = ShopUi.RefreshCash;
	}

	void OnEnable()
	{
		isOnClickOpenButton = false;
		Request();
	}
	
	public void Request()
	{
		PlayShopRequest(REQUEST_SHOP_INFO, string.Empty);		
	} 

	public void Refresh()
	{
		// Only CLEAR_CLOSE shows the shop page; a null ShopServerData or any other Close value
		// shows the open-shop page.
		if(ShopServerData != null && ShopServerData.Close == (int)GoldMarketData.OPEN_STATE.CLEAR_CLOSE)
		{
			SetPageActive(false, true);
		}
		else
		{
			SetPageActive(true, false);
		}
	}
	
	public void UpdateYunYinCash(long cashNum) 
	{
		YunYinCash = cashNum;
		// The cache and ShopServerData are kept equal, so ShopServerData must already be loaded.
		ShopServerData.OperateGold = cashNum;
		Del_NeedRefresh_YunYinCash(true);
	}
	
	public void SetPageActive(bool OpenShop, bool Shop)
	{		
		OpenShopPage.SetActive(OpenShop);
		ShopPage.SetActive(Shop);
	}
	
	public void PlayShopRequest(int type, string newName)
	{	
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.PlayerGoldShopInfoRequest(type, newName);
	}	
	
	public void PlayShopReceive(LogicEventType eventType, params object[] t)
	{	
		NetworkEventArgs args =  (NetworkEventArgs)t[0];
		ClientGoldMarket Result = args.protoObj as ClientGoldMarket;
		if (Result != null) {
			// ShopServerData is replaced only for a ClientGoldMarket reply, and CheckGold keeps
			// its previous list when the reply carries none.
			ShopServerData = Result.GoldMarket;
			if(Result.GoldMarket != null && Result.GoldMarket.CheckGold != null)
			{
				CheckGold = Result.GoldMarket.CheckGold;
			}
		}
		Refresh();
		if (null != Del_NeedRefresh_YunYinCash)
		{
			Del_NeedRefresh_YunYinCash(true);
		}
		
		string key = string.Empty;
		// Result 1 refreshes the money shown in JiaoYiSuo. The codes -100, -6 and 0 set no hint
		// key.
		switch (Result.ret)
		{
			case -100:
				break;
			case -7:
				key = string.Format("店铺名重复");
				break;
			case -6:
				break;
			case -5:
				key = string.Format("金币不足");
				break;
			case -4:
				key = string.Format("扣除金币失败");
				break;
			case -3:
				key = string.Format("含有非法字符");
				break;
			case -2:
				key = string.Format("店铺名过长");
				break;
			case -1:
				key = string.Format("金币不足");
                break;
			case -0:
				break;
			case 1:
				PlayerGoldTrade.JiaoYiSuo.RefreshMoney();
				break;
				
			default:
				
				break;
		}
		// A -100 reply returns early unless the open button set the flag, skipping the hint and
		// the pending relist. When the flag is set it is cleared and the method continues.
		if(Result.ret==-100)
		{
			if(isOnClickOpenButton==false)return;
			isOnClickOpenButton=false;
		}
		if (!String.IsNullOrEmpty(key))
		{
			HintMsgView.Hint(GameGlobal.GetLang(key));
        }		
		// The stored relist is replayed once, after fresh shop info has arrived, and then it is
		// cleared.
		if(isReShangjia)
		{
			ShopSonPage ShopUi = ShopPage.GetComponent<ShopSonPage>();
			ShopUi.CheckShangJia(_shangjiaID,_shangjiaNum,_GoodsID,false);
			isReShangjia= false;
		}
	}
	
	public void setReShangjiaDate(long m_shangjiaID , int m_shangjiaNum , int m_GoodsID) 
	{
		isReShangjia = true;
		_shangjiaID = m_shangjiaID;
		_GoodsID = m_GoodsID;
		_shangjiaNum = m_shangjiaNum;
	}
	
	public void ShengHeCashRequest() 
	{
		
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.SpritePlayerShopGoldData();
	}
	
	public void ShengHeCashReceive(LogicEventType eventType, params object[] t)
	{	
		NetworkEventArgs args =  (NetworkEventArgs)t[0];
		ShopGoldData Result = args.protoObj as ShopGoldData;
		// Both cached values are overwritten unconditionally from the reply.
		YunYinCash = Result.OperateGold;
		CheckGold = Result.CheckGold;
		Del_NeedRefresh_ShengHeCash(true);
	}
	
	public void BillRequest(string day) 
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.SpriteGetBaiTanLogCmd(day);
	}
	
	public void BillReceive(LogicEventType eventType, params object[] t)
	{	
		NetworkEventArgs args =  (NetworkEventArgs)t[0];
		List<BaiTanLogItemData> BillResult = args.protoObj as List<BaiTanLogItemData>;
		// If the reply is not a list, BillDataList stays as the emptied previous list.
		BillDataList.Clear();
		if(BillResult != null && BillResult.Count >= 0) 
		{
			BillDataList = BillResult;
		}
		DEL_Refresh_Bill_Datas(true);
	}
	
	public void SaleGoodDataRequest(int type, long GoodsDBID, int GoodsNum, long GoodsGold, bool isInBook = false) 
	{
		// For a Close request, the success text is prepared before sending.
		if(type == (int)ShopSaleGoodsData.TypeMode.Close)
		{
			ShangjiaMsg = GameGlobal.GetLang("全部下架成功");
		}
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.SpritePlayerSellGoodData(type, GoodsDBID, GoodsNum, GoodsGold, isInBook);
	}
	
	public void SaleGoodDataReceive(LogicEventType eventType, params object[] t)
	{		
		NetworkEventArgs args =  (NetworkEventArgs)t[0];
		// activeSelf checks only this object's own flag, unlike the hierarchy check in the listing
		// handler.
		if(gameObject.activeSelf)
		{
			ShopSaleGoodsData Result = args.protoObj as ShopSaleGoodsData;
			string key = string.Empty;
			switch ((ShopSaleGoodsData.ClientBack)Result.sign)
	        {
	            case ShopSaleGoodsData.ClientBack.CLEAR_ITEM_ERROR:
	                key = "物品不可出售";
	                break;
	            case ShopSaleGoodsData.ClientBack.CLEAR_NULL_DATA_ERROR:
	                key = "货架上没有物品出售";
	                break;
	            case ShopSaleGoodsData.ClientBack.FREE_GRID_ERROR:
					key = "格子数不足无法上架";
					break;
				case ShopSaleGoodsData.ClientBack.PLAN_ERROR:
					 key = "上架出错";
					 break;
				case ShopSaleGoodsData.ClientBack.GOODS_NUM_ERROR:
					 key = "上架的数量有误";
					 break;
				case ShopSaleGoodsData.ClientBack.SPLIT_ERROR:
					 key = "拆分物品失败";
					 break;
				case ShopSaleGoodsData.ClientBack.SHELVES_ERROR:
					 key = "数据库上架失败";
					 break;
				case ShopSaleGoodsData.ClientBack.KNAPSAC_FULL_ERROR:
					 key = "背包空间不足，请清理背包";
					 break;
				case ShopSaleGoodsData.ClientBack.GOLD_MIN:
					 key = "出售的价格不合法";
					 break;
				case ShopSaleGoodsData.ClientBack.ROLE_LEVEL:
					 key = "玩家未到开店等级";
					 break;
				case ShopSaleGoodsData.ClientBack.TYPE_ERROR:
					 key = "未找到的type类型";
					 break;
				// Besides the hint, this code switches the shop page to its CASH state.
				case ShopSaleGoodsData.ClientBack.OPERATEGOLD_ERROR:
					 key = "运营资金不足";
					 ShopSonPage ShopUiLife = ShopPage.GetComponent<ShopSonPage>();
					 ShopUiLife.pSate = ShopSonPage.PageState.CASH;
					 ShopUiLife.SetPageActive2(ShopSonPage.PageState.CASH,100000);
					 break;
				case ShopSaleGoodsData.ClientBack.CLOSE_ERROR://视为全部下架失败，
				     key = "下架失败";
				     break;
            	case ShopSaleGoodsData.ClientBack.KNAPSAC_FULL_ERROR2:
	                key = "物品不可出售";
	                break;
				case ShopSaleGoodsData.ClientBack.SHOP_CLOSE:
					 key = "关闭了交易市场";
					 break;
				case ShopSaleGoodsData.ClientBack.NOT_ENOUGH_POINT:
					 key = "词条数不足不能出售";
					 break;
				default:
					
					break;
			}
			ShopSonPage ShopUi = ShopPage.GetComponent<ShopSonPage>();
			// The whole reply goes to the listing panel whatever the sign.
			if(ShopUi != null)
				ShopUi.ShangJiaPanelUI.SaleGoodDataReceive(args);
			
				if(!string.IsNullOrEmpty(key))
				{
					HintMsgView.Hint(GameGlobal.GetLang(key));
	            }

			// The cached list is replaced by the reply's list, and one GoodsDataChanged event is
			// published per goods ID.
			ShangjiaDataList.Clear();
			ShangjiaDataList = Result.GoodsData;
			foreach(MarketGoodsData user in ShangjiaDataList)
			{
				LogicEvnetSystem.Publish("GoodsDataChanged","GoodsData",user.GoodsData.GoodsID);
			}

			int currentshujiaGoodsNum=Result.GoodsData.Count;
			int singrid = 0;
			int operateGrid = ShopServerData.Grid;
			{
				XElement xml = GameGlobal.GetGameResXml("GoldShopParam");
				if (xml == null)
					return;
				XElement Param = GameGlobal.GetXElement(xml, "Param", "Name", "GoldMarketLatticeNum");
				singrid = GameGlobal.GetXElementAttributeInt(Param, "Value", -1, false);
			}


			// For example, 5 listed goods, GoldMarketLatticeNum 20 and Grid 4 give "5/24". If the
			// XML is missing the method returns before this, skipping the cash refresh and the
			// re-request.
			ShangJia = string.Format("{0}/{1}", currentshujiaGoodsNum, (singrid+operateGrid));
			
			if (null != Del_NeedRefresh_YunYinCash)
			{
				Del_NeedRefresh_YunYinCash(true);
			}
			Request();
		}
	}

	#region TakeGoldNum and sendGoldNum
	public void PlayerTakeGoldNumRequest(int type, long num) 
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		GameNetworkManager.PlayerGoldNumGetOrPutInto(type, num);
	}
	
	public void PlayerTakeGoldNumReceive(LogicEventType eventType, params object[] t)
	{	
		NetworkEventArgs args =  (NetworkEventArgs)t[0];
		// fields[0] is the result code and fields[1] is the new operating gold, applied through
		// UpdateYunYinCash whatever the code.
		int type = int.Parse(args.fields[0]);
		long sign = long.Parse(args.fields[1]);
		string key = string.Empty;
		switch (type)
		{
			case 1:
				PlayerGoldTrade.JiaoYiSuo.RefreshMoney();
				if(takeCash!= -1) //判断是否打印“操作成功”
				key = "操作成功";
				break;
			case -1:
				key = "未找到的type类型";
				break;
			case -2:
				key = "当前资金不足，无法投入到店铺运营资金中";
				break;
			case -3:
				key = "金币扣除失败";
				break;
			case -4:
				key = "添加运营资金失败";
				break;
			case -5:
				key = "运营资金不足";
				break;
			case -6:
				key = "运营资金扣除失败";
				break;
			case -7:
				key = "添加金币失败";
				break;
			case -8:
				key = "未到开店等级";
				break;
			
			case -9:
				key = "您还需1440分钟后才能提取运营资金";
				break;
			default:
				break;
		}
		if(!string.IsNullOrEmpty(key))
		{
			HintMsgView.Hint(GameGlobal.GetLang(key));
        }
		UpdateYunYinCash(sign);
	}
	#endregion
	
	public void OtherPlayerSellingDataRequest(int goodsId, int color, int type, int iszhenpin) 
	{
		HintMsgView.ShowNetWaiting(30f, 1f);
		
		// The last three request arguments are sent as the fixed values 0, 1 and 0.
		int m_sx = 0;
		int m_zlz = 1;
		int qhLv = 0;
		GameNetworkManager.OtherPlayerSellingDatasRequest(goodsId, color, type, iszhenpin,m_sx,m_zlz, qhLv);
	}
	
	public void OtherPlayerSellingDataRecieve(LogicEventType eventType, params object[] t)
	{	
		// Replies that arrive while this object is inactive in the hierarchy are ignored.
		if(gameObject.activeInHierarchy)
		{
			NetworkEventArgs args =  (NetworkEventArgs)t[0];
			List<MarketGoodsData> Result =  args.protoObj as List<MarketGoodsData>;
			OtherPlayerSellingDataList.Clear();
	        if (Result != null)
	        {
	            // The first entry with a negative RoleID carries the reference price and is
	            // removed. For example, [A, M(-1), B] sets RecommendedPrice from M and keeps [A,
	            // B]. Without such an entry the list stays empty.
	            int idex = -1;
	            for (int i = 0; i < Result.Count; i++)
	            {
	                if (Result[i].RoleID < 0)
	                {
	                    idex = i; break;
	                }
	            }
	            if (idex >= 0)
	            {
					RecommendedPrice = Result[idex].referencePrice;
	                Result.RemoveAt(idex);
	                OtherPlayerSellingDataList = Result;
	        	}
	        }
			// The refresh callback fires even when the list ends up empty.
			Del_Refresh_OtherPlayerSelling(true);
        }
	}
}

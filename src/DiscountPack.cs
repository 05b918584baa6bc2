/*
 * Shows discount packs in a horizontal list, each with a title, price, optional discount tag,
 * purchase-limit text, buy button and a grid of reward icons. Start subscribes
 * ShowWelfarePackgeData to the welfare pack event, which casts the first argument to the list
 * response and passes it to StartShow. StartShow stores the pack and purchase lists in static
 * fields, clears the list and builds one item per pack through setPackgeList. setPackgeList writes
 * the item's goods containers into fields that SetGoodsData then fills, so the two must run
 * together for each item. BuyPack looks up a pack's recharge id in the stored pack list, so it
 * depends on StartShow having run first.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;


public class DiscountPack : MonoBehaviour {
	/// <summary>
	/// Set in Awake; when several instances wake, the last one to do so is kept.
	/// </summary>
	public static DiscountPack instance;

	private Image img_right;
	private Image img_left;
	private ScrollRect ScrollRect;
	private Transform scrollview;


	private Transform content;
	private Transform content1;

	private GameObject obj_DiscountPack;
	private GameObject objCell;
	private System.Collections.Generic.List<DiscountPack.RechargeTransform> panelItemList = new System.Collections.Generic.List<DiscountPack.RechargeTransform>();

	/// <summary>
	/// Static fields, so they are shared by every instance and replaced on each StartShow.
	/// </summary>
	private static System.Collections.Generic.List<TeldeRia.Common.Data.WelfarePackgeData> packgeList;
	private static System.Collections.Generic.List<TeldeRia.Common.Data.WelfarePackgeBuyData> packgeBuyList;
	struct RechargeTransform
	{
		public int id;
		public Transform itemTransform;
		public void  SetId(int value){
			id = value;
		}
	}
	private void Awake()
	{
		instance = this;
		img_right = transform.Find("ImgRight").GetComponent<Image>();
		img_left = transform.Find("ImgLeft").GetComponent<Image>();
		ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
		scrollview = transform.Find("Scroll View/Viewport/Content");

		obj_DiscountPack = transform.Find("PackgeItem").gameObject;
        LanguagesManager.Instance.SetTextsInChildren(this.transform);

        LanguagesManager.Instance.OnLoadSprite(transform.Find("Bg/ImgTop").GetComponent<Image>(), "dailyActivities", "NFuli_zklb_banner");

    }
	public void Start()
	{
		MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_WelfarePackData, ShowWelfarePackgeData);    
	}

	public void ShowWelfarePackgeData(LogicEventType e, params object[] t)
	{
		// An argument of another type throws InvalidCastException here.
		WelfarePackgeDataListResData pkdata = (WelfarePackgeDataListResData)t[0];
		StartShow(pkdata);
	}
	public void StartShow(WelfarePackgeDataListResData PackgeDataList)
	{
		if (PackgeDataList == null || PackgeDataList.welfarePackgeList == null)
			return;

		packgeList = PackgeDataList.welfarePackgeList;
		packgeBuyList = PackgeDataList.playerBuyList;

        // Arrows only show when there are more than three packs; the handler reads packgeList when
        // it fires, so it sees the latest list.
        ScrollRect.onValueChanged.AddListener(delegate (Vector2 vec) {
            img_left.gameObject.SetActive(vec.x > 0 && packgeList.Count > 3);
            img_right.gameObject.SetActive(vec.x < 1 && packgeList.Count > 3);
            });
        

		ScrollRect.horizontalNormalizedPosition = 0;
        img_left.gameObject.SetActive(false);
        // Previous items are destroyed before rebuilding, and the template is kept hidden.
        UIUtility.DestroyAllChild(scrollview);
		obj_DiscountPack.gameObject.SetActive(false);
		
		foreach (TeldeRia.Common.Data.WelfarePackgeData package in packgeList)
		{
            GameObject obj = UIUtility.AddCell(obj_DiscountPack, scrollview);
            setPackgeList(obj.transform, package);
		}
	}
	public void setPackgeList(Transform item, WelfarePackgeData package)
	{
		Text title = item.Find("title").GetComponent<Text>();
		Text Text = item.Find("Text").GetComponent<Text>();
		Text price = item.Find("priceImg/price").GetComponent<Text>();
		Text btn_Text = item.Find("btn_buy/Text").GetComponent<Text>();
		Text tag_Num = item.Find("tag/number").GetComponent<Text>();
		Image tag = item.Find("tag").GetComponent<Image>();
		Button buyBtn = item.Find("btn_buy").GetComponent<Button>();
		content = item.Find("GoodslList/Content");
		content1 = item.Find("GoodslList/Content1");
		objCell = item.Find("GoodslList/GoodIconItem").gameObject;

		title.text = GameGlobal.GetLang(package.Title);
		price.text = package.CurrencySymbol + package.PriceDescribe;
		btn_Text.text = GameGlobal.GetLang("购买");
		// Stays true while the pack can still be bought; it selects the button sprite and the
		// click action.
		bool isSetGray = true;
        int tagNum = package.DiscountLable;
		int rechargeID = package.RechargeID;
		// RewardStr is '|'-separated, with one entry per reward icon.
		string[] goodsInfo = package.RewardStr.Split('|');
		int buyNum = 0;
        // A DiscountLable above 0 shows the tag with that number; 0 or less hides it.
        if (tagNum > 0)
        {
            tag.gameObject.SetActive(true);
            tag_Num.text = tagNum.ToString();
        }
        else
        {
            tag.gameObject.SetActive(false);
        }

		if (packgeBuyList != null && packgeBuyList.Count > 0)
		{
			// The first purchase record with a matching id decides the count; with no record
			// buyNum stays 0.
			foreach (WelfarePackgeBuyData data in packgeBuyList)
			{
				if (package.id == data.id)
				{
					buyNum = data.buyNum;
                    if (buyNum >= package.Number)
                    {
                        btn_Text.text = GameGlobal.GetLang("已购买");
                        isSetGray = false;
                    }
					break;
				}
			}
		}
		SetImageGray(package, buyBtn, isSetGray);
		// Shows bought/limit, e.g. 1 of 3 becomes "1/3" in the given color, appended to the period
		// text.
		string lastNum = string.Format("<color=#e68181>{0}/{1}</color>", buyNum, package.Number);
		Text.gameObject.SetActive(true);
		// None hides the limit text; a type value not listed keeps the text visible with the
		// prefab's content.
		switch (package.Type)
		{
			case (int)PackgeType.None:
			{
				Text.gameObject.SetActive(false);
				break;
			}
			case (int)PackgeType.Day:
			{
				Text.text = GameGlobal.GetLang("每天限购") + lastNum;
				break;
			}
			case (int)PackgeType.Week:
			{
				
				Text.text = GameGlobal.GetLang("每周限购") + lastNum;
				break;
			}
			case (int)PackgeType.Month:
			{
				Text.text = GameGlobal.GetLang("每月限购") + lastNum;
				break;
			}
		}

		SetGoodsData(goodsInfo);
	}
    private void SetGoodsData(string[] goodsInfo)
    {
        UIUtility.DestroyAllChild(content);
        UIUtility.DestroyAllChild(content1);
        objCell.gameObject.SetActive(false);

        // Up to three goods fit on one row; with more, the second row is shown.
        if(goodsInfo.Length <= 3)
        {
            content.GetComponent<GridLayoutGroup>().padding.top = 0;
            (content1).gameObject.SetActive(false);
        }
        else
        {
            (content).GetComponent<GridLayoutGroup>().padding.top = -65;
            content1.gameObject.SetActive(true);
        }

        // The top row takes the rounded-up half: 5 goods give 2.5, so 3 on top and 2 below; 7 give
        // 4 and 3.
        float halfCount = goodsInfo.Length / 2.0f;
        int topRowCount =  (int)System.Math.Ceiling(halfCount);
		for (int i = 0; i < goodsInfo.Length; i++)
		{
            GameObject item = null;
            switch (goodsInfo.Length)
            {
                case 1://1个道具不会拆行
                case 2://2个道具不会拆行
                case 3://3个道具不会拆行
                    item = UIUtility.AddCell(objCell, content);
                    break;               
                // With four goods, the top row gets one and the second row gets three.
                case 4:
                    {
                        if(i==0)
                            item = UIUtility.AddCell(objCell, content);
                        else
                            item = UIUtility.AddCell(objCell, content1);
                        break;
                    }
                default://数量大于4道具才开始拆行
                    if (i < topRowCount)
                        item = UIUtility.AddCell(objCell, content);
                    else
                        item = UIUtility.AddCell(objCell, content1);
                    break;
            }
			Transform icon = item.transform;
            GoodIconItem goodsItem = item.GetComponent<GoodIconItem>();
			// Each raw entry from RewardStr is passed to the icon as is.
			goodsItem.SetGoodIconItem(goodsInfo[i]);
		}
	}

	private void SetImageGray(WelfarePackgeData package, Button buyBtn, bool isSetGray = false)
	{
		Image btnImg = buyBtn.transform.GetComponent<Image>();
		// A purchasable pack sends a buy request with its id; otherwise a click only shows the
		// limit-reached hint.
		if (isSetGray)
		{
			MeltaZoLoadAysnMgr.Instance.OnLoadSprite(btnImg, "dailyActivities", "NFuli_ljcz_btn2");
			buyBtn.onClick.AddListener(()=> {
                Singleton<GameNetworkManager>.Instance.SprBuyWelfarePackgeData(package.id);
				});
		}
		else
		{
			MeltaZoLoadAysnMgr.Instance.OnLoadSprite(btnImg, "dailyActivities", "NFuli_ljcz_btn1");
			buyBtn.onClick.AddListener(() => {
                HintMsgView.Hint(GameGlobal.GetLang("已达到限购数量，无法购买")); 
				});
		}
	}
	public void BuyPack(int packID)
	{
		// Stays -1 when packID is not in packgeList.
		int rechargeID = -1;
		foreach (TeldeRia.Common.Data.WelfarePackgeData data in packgeList)
		{
			if (packID == data.id)
			{
				rechargeID = data.RechargeID;
				break;
			}
		}
        GameNetworkManager.GetProcessRealityData(12);
        GlobalMethod.PlayUISound("ui_3", "ui");
        if (GameGlobal.Data.roleData != null)
        {
            GameNetworkManager.IntoRecharge(GameGlobal.Data.roleData.RoleID);
        }

        // Payment starts only when a recharge entry is found for the id.
        FundRecharge info = DataTableManager.Get<ConfigRechargeAndrid>().GetRechargeById(rechargeID);
        if (null != info)
        {
            SDKManager.Pay(info.ID);
        }
	} 
}

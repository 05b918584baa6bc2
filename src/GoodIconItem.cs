/*
 * Shows one goods slot from an "id,count" string, taking its quality frame and icon from the goods
 * config and its count and Yilingqu flag from the caller. Awake caches the child components every
 * other member uses, so it must run first; a click opens tips for the last stored id.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using TeldeRia.Common;

public class GoodIconItem : NKMonoBehaviour
{
	Image goodIcon;
	Image yilingqu;
	Image img_quality;
	Text numText;
	Button goodBtn;
	int num;
	int goodid;
	public int Num
	{
		get { return num; }
		set { num = value; 
			numText.text = num.ToString ();
		}
	}
	public bool isLingqu
	{
		set { yilingqu.gameObject.SetActive (value); }
	}
	void Awake()
	{
		img_quality = transform.Find ("quality").GetComponent<Image>();
		goodIcon = transform.Find ("goodsIcon").GetComponent<Image>(); 
		yilingqu = transform.Find ("Yilingqu").GetComponent<Image>(); 
		numText = transform.Find ("Number").GetComponent<Text>();
		goodBtn = this.GetComponent<Button>();
		goodBtn.onClick.AddListener (goodBtnCallBack);
		LanguagesManager.Instance.SetTextsInChildren (transform);
		LanguagesManager.Instance.OnLoadSprite (yilingqu, "pack", "N_lingqu", false);
	}

	private void goodBtnCallBack(){
		GlobalMethod.PlayUISound ("ui_6","ui");
		GoodsData data = GlobalMethod.GetDummyGoodsDataMu (goodid, 0, 0, 0, 0, 0, 1, 0);
		UISystem.Push(new TipsContext(new TipsData(data, TipsSender.ShouChong)));
	}
	public void SetGoodIconItem (string goodStr, bool lingqu = false)
	{
		// For example, "1001,5" gives goodid 1001 and later Num 5; a non-numeric field makes
		// int.Parse throw.
		goodid = int.Parse (goodStr.Split (',') [0]);
		GoodNode goodnode = DataTableManager.Get<ConfigGoods> ().GetGoodsXmlNodeByID (goodid);
		// An unknown id keeps the count and flag from the previous call, though goodid already
		// holds the new id.
		if (goodnode == null) {
			return;
		}
		GlobalMethod.GetQualityLine(goodnode.QualityID, img_quality);
		spriteLoaderExt.LoadSprite (this.goodIcon, "goods", goodnode.IconCode.ToString ());
		Num = int.Parse (goodStr.Split (',') [1]);
		isLingqu = lingqu;
	}
}

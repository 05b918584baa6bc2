/*
 * Drives one gem row in the inlay list. Awake caches the child widgets. The GoodInfo setter
 * redraws the icon, title and count only once Awake has run; Start draws any value that was
 * assigned before that. The row's Toggle calls GemClick, which opens or closes the row. Opening
 * makes the row the view's static SelectItem, flips the arrow background and shows the gem's
 * base-value text, which is worked out against m_equip, so m_equip must be set before the row
 * opens.
 */
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine.UI;

public class InlayGemItem : MonoBehaviour
{


	private RectTransform bgDown;
	private Image img_Icon;
	private Text txt_Title;
	private Text txt_Count;
	private Text txt_GemText;

	private ButtonView btnView;//按钮信息

	private Toggle btn_click;

	private GameObject gemText;
	public Transform selectBg;
	public GoodsData m_equip;
	private GoodsData goodInfo;

	/// <summary>
	/// bgDown is null until Awake runs, so an earlier assignment only stores the value and leaves
	/// drawing to Start.
	/// </summary>
	public GoodsData GoodInfo
	{
		get
		{
			return this.goodInfo;
		}
		set
		{
			goodInfo = value;
			if (bgDown != null)
			{
				SetSelfInfo();
			}
		}
	}

	void Awake()
	{
		bgDown = base.transform.Find("Gem/BgDown") as RectTransform;
		img_Icon = base.transform.Find("Gem/IconBg/Icon").GetComponent<Image>();
		txt_Title = base.transform.Find("Gem/Title").GetComponent<Text>();
		txt_Count = base.transform.Find("Gem/Count").GetComponent<Text>();
		txt_GemText = base.transform.Find("GemText/Bg/Text").GetComponent<Text>();
		gemText = base.transform.Find("GemText").gameObject;
		selectBg = base.transform.Find("Gem/SelectBg");
		btn_click = transform.GetComponent<Toggle>();
		btnView = transform.GetComponent<ButtonView>();
	}

	void Start()
	{
		if (GoodInfo != null)
		{
			SetSelfInfo();
		}
	}

	void SetSelfInfo()
	{
		GoodNode goodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodInfo.GoodsID);
		img_Icon.LoadSprite("goods", goodsNode.IconCode, true, null, false);
		// Any positive Binding appends a coloured suffix to the localized title.
		if (goodInfo.Binding > 0)
		{
			txt_Title.text = GameGlobal.GetLang(goodsNode.Title) + GameGlobal.GetLang("<color=#f77676>(绑)</color>");
		}
		else
		{
			txt_Title.text = GameGlobal.GetLang(goodsNode.Title);
		}
		txt_Count.text = goodInfo.GCount.ToString();
	}

	/// <summary>
	/// b is the toggle's new value. On true the row opens if the toggle is on. On false it closes
	/// only if the toggle has really turned off.
	/// </summary>
	public void GemClick(bool b)
	{
		GlobalMethod.PlayUISound("ui_4", "ui");
		if (b)
		{
			if (btn_click.isOn)
			{
				OpenItem();
			}
			else if (!btn_click.isOn)
			{
				CloseItem();
			}
		}
		else
		{
			if (!btn_click.isOn)
			{
				CloseItem();
			}
		}
	}

	/// <summary>
	/// Called through the view's click event for every bound row, so all rows except the clicked
	/// one close.
	/// </summary>
	public void UpdateState(InlayGemItem item)
	{
		if (item != this)
		{
			CloseItem();
		}
	}

	void OpenItem()
	{
		InlayGemView.SelectItem = this;
		// A y scale of -1 mirrors the background vertically while open, and CloseItem sets it back
		// to 1.
		bgDown.localScale = new Vector3(1, -1, 1);
		gemText.gameObject.SetActive(true);
		// OnClick fires only from state 0 here and only from state 2 in CloseItem, so repeated
		// opens or closes do not toggle the button twice. The gem text is filled only on this
		// transition.
		if (btnView.State == 0)
		{
			btnView.OnClick();
			txt_GemText.text = 
				GlobalMethod.GetGemBaseValue(m_equip.GoodsID, goodInfo.GoodsID,true);
		}
	}

	void CloseItem()
	{
		bgDown.localScale = new Vector3(1, 1, 1);
		gemText.gameObject.SetActive(false);
		if (btnView.State == 2)
		{
			btnView.OnClick();
		}
	}
}

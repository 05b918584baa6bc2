using TeldeRia.Common;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared goods icon. A subclass must set rootName before Awake. With the default "GoodBaseShow",
/// no parts are bound, every setter is a no-op, and SetUpGoodsNode throws on the outline image.
/// </summary>
public class GoodsItem : MonoBehaviour
{
	private Image imgIcon;
	private Image imgQuality;
	private Image imgQualityOutLine;
	private Button btnSelect;
	private Text txtDes;
	private Text txtNum;
	protected string rootName = "GoodBaseShow";
	private GoodNode m_GoodsNode;

	/// <summary>
	/// 物品ID
	/// </summary>
	/// <value>The goods I.</value>
	private int m_GoodsID = -1;
	public int GoodsID {
		get { return m_GoodsID; }
		set {
			m_GoodsID = value;
			GoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(m_GoodsID);
		}
	}
	/// <summary>
	/// A null node makes SetUpGoodsNode throw. Set GoodsID only to an ID that exists in the goods
	/// table.
	/// </summary>
	public GoodNode GoodsNode{
		get{ return m_GoodsNode;}
		set {
			m_GoodsNode = value;
			SetUpGoodsNode (m_GoodsNode);
		}
	}
	/// <summary>
	/// 依据道具表的数据，设置对应的物品图标，背景
	/// </summary>
	/// <param name="node">Node.</param>
	public void SetUpGoodsNode(GoodNode node){
		SetIcon (node.IconCode, "goods");
		int quality = node.QualityID;
		// A negative quality is clamped to 0, which hides the outline. A quality beyond the name
		// arrays throws.
		if (quality < 0) {
			quality = 0;
		}
		imgQualityOutLine.gameObject.SetActive (quality > 0);
		SetQuality (GlobalMethod.QualityBgNames [quality]);
		SetQualityOutLine (GlobalMethod.QualityOutLineNames [quality]);
	}

	/// <summary>
	/// 图标
	/// </summary>
	/// <value>The image icon.</value>
	public Image ImgIcon {
		get{ return imgIcon;}
	}
	/// <summary>
	/// 品质
	/// </summary>
	/// <value>The image quality.</value>
	public Image ImgQuality{
		get{ return imgQuality;}
	}
	/// <summary>
	/// 品质的轮廓
	/// </summary>
	/// <value>The image out line.</value>
	public Image ImgOutLine {
		get{ return imgQualityOutLine;}
	}
	/// <summary>
	/// 按钮
	/// </summary>
	/// <value>The button select.</value>
	public Button BtnSelect{
		get{ return btnSelect;}
	}
	/// <summary>
	/// 描述
	/// </summary>
	/// <value>The text no.</value>
	public Text TxtDes {
		get{ return txtDes;}
	}
	/// <summary>
	/// 数量
	/// </summary>
	/// <value>The text number.</value>
	public Text TxtNum{
		get{return txtNum;}
	}
	/// <summary>
	/// 描述信息属性
	/// </summary>
	/// <value>The desc.</value>
	public string Desc{
		set {
			txtDes.text = value;
		}
	}

	public void SetIcon (string spriteName, string atlasName = "goods")
	{
		if (null == imgIcon) {
			return;
		}
		MeltaZoLoadAysnMgr.Instance.OnLoadSprite (imgIcon, atlasName, spriteName);
	}
	/// <summary>
	/// 设置图标对应的品质背景图
	/// </summary>
	/// <param name="spriteName">Sprite name.</param>
	/// <param name="atlasName">Atlas name.</param>
	public void SetQuality (string spriteName, string atlasName = "pack"){
		if (null == imgQuality) {
			return;
		}
		MeltaZoLoadAysnMgr.Instance.OnLoadSprite (imgQuality, atlasName, spriteName);
	}
	/// <summary>
	/// 设置图标对应的品质背景的轮廓
	/// </summary>
	/// <param name="spriteName">Sprite name.</param>
	/// <param name="atlasName">Atlas name.</param>
	public void SetQualityOutLine (string spriteName, string atlasName = "pack"){
		if (null == imgQualityOutLine) {
			return;
		}
		MeltaZoLoadAysnMgr.Instance.OnLoadSprite (imgQualityOutLine, atlasName, spriteName);
	}
	// Awake is called when the script instance is being loaded.
	protected void Awake ()
	{
		LanguagesManager.Instance.SetTextsInChildren (transform);
		// The base root name skips the lookups. Every other root must contain all six children, or
		// Find returns null and the GetComponent call throws.
		if ("GoodBaseShow" == rootName) {
			return;
		}
		Transform subTransform = transform.Find (rootName);
		imgIcon = subTransform.Find ("ImageIcon").GetComponent<Image> ();
		imgQuality = subTransform.Find ("ImageQuality").GetComponent<Image> ();
		imgQualityOutLine = subTransform.Find ("ImageQualityOutLine").GetComponent<Image> ();
		btnSelect = subTransform.Find ("Button").GetComponent<Button> ();
		txtDes = subTransform.Find ("TextDes").GetComponent<Text> ();
		txtNum = subTransform.Find ("TextNum").GetComponent<Text> ();
	}
}

/*
 * Shows one wearable part in a show-or-hide list. ClothConfigurationData sets the caption, and
 * GoodsData or GoodsID loads the clothes config node and sets the icon. The select button sends
 * the toggle's choice for that part to the server.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InClothesSelectCell : MonoBehaviour
{
	private Toggle togDress;

	private Button btnSelect;

	private BaseItemCell m_CellLogic;

	private ClothesConfigurationNode m_ClothConfigurationData;

	private bool m_IsOpen;

	private int m_GoodsID;

	private ClothesNode m_ClothesNode;

	private GoodsData m_GoodsData;

	private bool m_CanOperate = true;

	public ClothesConfigurationNode ClothConfigurationData
	{
		get
		{
			return this.m_ClothConfigurationData;
		}
		set
		{
			this.m_ClothConfigurationData = value;
			this.SetUpSimpleInfo();
		}
	}

	public bool IsOpen
	{
		get
		{
			return this.m_IsOpen;
		}
		set
		{
			this.togDress.isOn = value;
			this.m_IsOpen = true;
			this.btnSelect.interactable = true;
		}
	}

	public GoodsData GoodsData
	{
		get
		{
			return this.m_GoodsData;
		}
		set
		{
			this.m_GoodsData = value;
			if (value != null)
			{
				this.GoodsID = this.m_GoodsData.GoodsID;
			}
		}
	}

	public int GoodsID
	{
		get
		{
			return this.m_GoodsID;
		}
		set
		{
			this.m_GoodsID = value;
			this.m_ClothesNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(this.m_GoodsID);
			this.SetUpClothesNode();
		}
	}

	/// <summary>
	/// m_CellLogic is bound to the whole cell here, so names and icons set through the properties
	/// need Awake to have run.
	/// </summary>
	private void Awake()
	{
		this.m_CellLogic = new BaseItemCell();
		this.togDress = base.transform.Find("Content/ToggleShow").GetComponent<Toggle>();
		this.btnSelect = base.transform.Find("Content/ButtonSelect").GetComponent<Button>();
		this.m_CellLogic.Init(base.transform);
		this.btnSelect.onClick.AddListener(new UnityAction(this.OnClickBtnSelectBtnCallBack));
		this.m_CanOperate = true;
		LanguagesManager.Instance.SetTextsInChildren(base.transform);
	}

	private void SetUpSimpleInfo()
	{
		this.m_CellLogic.SetName(this.m_ClothConfigurationData.Desc, true);
	}

	/// <summary>
	/// Expects GoodsID to map to a clothes node, because the icon comes from that node's GoodData.
	/// </summary>
	private void SetUpClothesNode()
	{
		this.m_CellLogic.SetIcon("goods", this.m_ClothesNode.GoodData.IconCode);
	}

	public void SetUpIconNull()
	{
		this.m_CellLogic.SetIcon("spinepack", "Nbs");
	}

	private void StopOperateMoment(float time = 1.5f)
	{
		if (this.m_CanOperate)
		{
			this.m_CanOperate = false;
			base.CancelInvoke("StopOperate");
			base.Invoke("StopOperate", time);
		}
	}

	private void StopOperate()
	{
		this.m_CanOperate = true;
	}

	private void OnClickBtnSelectBtnCallBack()
	{
		GlobalMethod.PlayUISound("ui_10", "ui");
		if (WorldSystem.Instance.PlayerSelf == null)
		{
			HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
			return;
		}
		bool m_IsCompleted = WorldSystem.Instance.PlayerSelf.m_IsCompleted;
		if (!m_IsCompleted)
		{
			HintMsgView.Hint(GameGlobal.GetLang("操作过于频繁，请稍后再试！"));
			return;
		}
		// The part id is the configuration node's Value parsed as an integer. The toggle being on
		// sends isHide 0, and off sends 1.
		int partId = int.Parse(this.m_ClothConfigurationData.Value);
		int isHide;
		if (this.togDress.isOn)
		{
			isHide = 0;
		}
		else
		{
			isHide = 1;
		}
		GameNetworkManager.OperateOpenPart(partId, isHide);
		// The button stays disabled for one second. Any pending re-enable is cancelled first, so
		// repeated clicks never queue more than one.
		this.btnSelect.interactable = false;
		base.CancelInvoke("setbtnSelect");
		base.Invoke("setbtnSelect", 1f);
	}

	private void setbtnSelect()
	{
		this.btnSelect.interactable = true;
	}
}

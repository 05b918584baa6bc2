/*
 * Popup listing every stone the player holds, for inlaying into one hole of an equipment item.
 * OnEnter takes the hole, equipment and position from the InlayGemData on the context and passes
 * them to SetInfo. SetInfo sorts the stones, clones the GemItem template until there are enough
 * pooled rows, and binds them through AddItem and SetSingleInfo. Each row's toggle first runs the
 * row's own GemClick and then raises clickInlayGem, which closes every other row. The inlay button
 * sends the request for the equipment, the selected gem and the hole, then pops the view. A press
 * outside the view also pops it.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIFramework;

public class InlayGemView : BaseView
{
	//装备
	private GoodsData m_equip;
	/// <summary>
	/// -1 marks that no hole is set; ResetState restores it.
	/// </summary>
	private int m_HoleId = -1;
	private List<Toggle> toggles = new List<Toggle>();

	public delegate void ClickEvent(InlayGemItem item);
	/// <summary>
	/// Cleared on each SetInfo, then one UpdateState handler is added per bound row.
	/// </summary>
	private event ClickEvent clickInlayGem;//点击镶嵌宝石事件
	/// <summary>
	/// Static, so the selection and its highlight persist across openings and are shared by all
	/// instances.
	/// </summary>
	private static InlayGemItem selectItem;
	private static InlayGemItem lastselectItem;
	/// <summary>
	/// Hides the previous row's highlight and shows the new one. The value is dereferenced, so it
	/// must not be null.
	/// </summary>
	public static InlayGemItem SelectItem
	{
		get
		{
			return InlayGemView.selectItem;
		}
		set
		{
			selectItem = value;
			if ((lastselectItem != null) && (lastselectItem.selectBg != null))
			{
				lastselectItem.selectBg.gameObject.SetActive(false);
			}
			if (selectItem.selectBg != null)
			{
				selectItem.selectBg.gameObject.SetActive(true);
			}
			lastselectItem = selectItem;
		}
	}

	GameObject obj_InlayGem;
	ScrollRect scrollRect;
	Button btn_Inlagy;
	Transform[] allChild;
	Transform inlayGem;

	void Awake()
	{
		inlayGem = transform.Find("InlayGem");
		obj_InlayGem = inlayGem.Find("GemItem").gameObject;
		scrollRect = inlayGem.Find("ScrolView").GetComponent<ScrollRect>();
		btn_Inlagy = inlayGem.Find("Btn_Discharge").GetComponent<Button>();
		btn_Inlagy.onClick.AddListener(ClickInlay);
	}

	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		// The context's data must be an InlayGemData, or this cast throws.
		InlayGemData data = (InlayGemData)context.ViewType.Data;
		SetInfo(data.holeId, data.goodsData, data.pos);
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
	}

	void Update()
	{
		// A press over UI whose topmost object under the pointer lies outside this view's children closes the view;
		// presses over its own children are ignored.
		if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject() || Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
		{
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			eventData.position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, results);
			// Only the topmost hit is checked. With no hit, go is null, matches no child, and the
			// view closes.
			GameObject go = results.Count > 0 ? results[0].gameObject : null;
			allChild = GetComponentsInChildren<Transform>();
			for (int i = 0; i < allChild.Length; i++)
			{
				if (allChild[i].gameObject == go)
				{
					return;
				}
			}
			ResetState();
		}
	}

	//设置信息
	void SetInfo(int hole, GoodsData equip, Vector3 pos)
	{
		List<GoodsData> m_Goods = GlobalMethod.GetAllStoneGoods();
		toggles.Clear();
		// Sorting happens before binding, so the row order follows the gem attribute table ID.
		OrderByGemList(m_Goods);

		gameObject.SetActive(true);
		m_equip = equip;
		m_HoleId = hole;
		clickInlayGem = null;
		// Equipment and hole are already stored at this point, so a null list still leaves them
		// set.
		if (m_Goods == null) return;
		// For example, 5 stones and 3 existing rows clone 2 more. Rows are never destroyed, and
		// AddItem hides any extras.
		if (m_Goods.Count > scrollRect.content.childCount)
		{
			int createNum = m_Goods.Count - scrollRect.content.childCount;
			for (int i = 0; i < createNum; i++)
			{
				GameObject obj = GameObject.Instantiate(obj_InlayGem);
				obj.transform.SetParent(scrollRect.content);
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
			}
		}
		AddItem(m_Goods);
	}
	//添加
	void AddItem(List<GoodsData> goods)
	{
		for (int i = 0; i < scrollRect.content.childCount; i++)
		{
			Transform child = scrollRect.content.GetChild(i);
			if (goods.Count > i)
			{
				InlayGemItem item = child.TryGetComponent<InlayGemItem>(true);
				child.gameObject.SetActive(true);
				SetSingleInfo(goods[i], item, scrollRect.content,i);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}
	//设置单个信息
	void SetSingleInfo(GoodsData good, InlayGemItem item, Transform parent,int index)
	{
		item.m_equip = m_equip;
		item.GoodInfo = good;
		clickInlayGem += item.UpdateState;
		//添加ToggleGroup 变成单选
		Toggle toggle = item.GetComponent<Toggle>();
		// The parent's ToggleGroup keeps at most one row on.
		if (toggle.group == null)         toggle.group = parent.GetComponent<ToggleGroup>();
		// Pooled rows are rebound on every opening, so old listeners are removed to stop them
		// stacking.
		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener((bool b) =>
		{
			item.GemClick(b);
			clickInlayGem(item);
		});
		// The first row is auto-selected. If its toggle is already on, setting isOn to true would
		// not raise onValueChanged, so both handlers are called directly.
		if (index == 0)
		{
			if (toggle.isOn)
			{
				item.GemClick(true);
				clickInlayGem(item);
			}
			else
				toggle.isOn = true;
		}
		toggles.Add(toggle);
	}
	void ResetState()
	{
		m_equip = null;
		m_HoleId = -1;
		// Clears the equipment and hole, then pops this view's UI type.
		UISystem.Pop(UIType.InlayGemView,true);
	}


	/// <summary>
	/// 排序
	/// </summary>
	private void OrderByGemList(List<GoodsData> goods)
	{
		if (goods == null || goods.Count == 0)
			return;

		GoodsData temp;
		for (int i = 0; i < goods.Count; i++)
		{
			for (int j = 0; j < goods.Count - 1; j++)
			{
				int a = DataTableManager.Get<ConfigGemattribute>().GoodIdGemattribute[goods[j].GoodsID].ID;
				int b = DataTableManager.Get<ConfigGemattribute>().GoodIdGemattribute[goods[j + 1].GoodsID].ID;
				if (a > b)
				{
					temp = goods[j];
					goods[j] = goods[j + 1];
					goods[j + 1] = temp;
				}
			}
		}
	}

	//点击镶嵌
	void ClickInlay()
	{
		GlobalMethod.PlayUISound("ui_5", "ui");
		if (SelectItem == null || SelectItem.GoodInfo == null || m_equip == null) return;
		// The equipment may hold only one stone of a given kind, so a duplicate shows a hint and
		// is not sent.
		if (GlobalMethod.JuageSameAsStone(m_equip, SelectItem.GoodInfo.GoodsID))
		{
			HintMsgView.Hint(GameGlobal.GetLang("装备上只能镶嵌一颗同种宝石"));
			return;
		}

		// The view closes right after the request is sent; it does not wait for a reply.
		GameNetworkManager.Sprite_InlayBurToEquip(m_equip.Id, SelectItem.GoodInfo.Id, m_HoleId);
		ResetState();
	}
}

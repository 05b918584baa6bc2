/*
 * Makes an item icon clickable so that a click opens an item tips panel. Awake reuses the object's
 * Button or adds one, then hooks ClickIocn, and OnDestroy unhooks it. GoodsID selects the item.
 */
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;




using UnityEngine;

/// <summary>
/// 物品可点击脚本
/// </summary>
public class ClickGoodsIocn : MonoBehaviour {

    private Button btn_click = null;
    public int GoodsID = 0;

    void Awake()
    {
        btn_click = transform.GetComponent<Button>();
        if (btn_click == null)
        {
            btn_click  = transform.gameObject.AddComponent<Button>();
        }
        btn_click.onClick.AddListener(ClickIocn);
    }

    void OnDestroy()
    {
        btn_click.onClick.RemoveListener(ClickIocn);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 点击图标显示Tips
    /// </summary>
    public void ClickIocn()
    {
        // Zero or negative IDs mean no item is set, so the click does nothing and plays no sound.
        if (GoodsID<=0)
        {
            return;
        }
        GlobalMethod.PlayUISound("ui_6", "ui");
        GoodsData goodsData = GameGlobal.GetDummyGoodsData(GoodsID);

        if (goodsData == null)
            return ;

        // The tips use the CommonNoBtn sender. A null lookup above stops before any UI is pushed.
        TipsData data = new TipsData(goodsData, TipsSender.CommonNoBtn);
        UISystem.Push(new TipsContext (data));
    }
}

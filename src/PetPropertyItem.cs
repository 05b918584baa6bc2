/*
 * Displays one goods entry, with its icon, localized name and description and the total count from
 * GetTotalGoodsCountByID, and shows overlays when that count is zero.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class PetPropertyItem : MonoBehaviour {

    private Image ItemIcon;

    private Text ItemName;

    private Text ItemDes;

    private Text ItemNum;

    public RolePetItemData ItmeData;

    /// <summary>
    /// Callers must pass a node, because its ID is read on the next line.
    /// </summary>
    public void SetCurrentItemInfo(GoodNode goodNode = null) {
        ItmeData = new RolePetItemData();
        int totalnum = TeldeRia.Common.Data.GameGlobal.GetTotalGoodsCountByID(goodNode.ID);
        ItmeData.Itemid = goodNode.ID;
        ItmeData.ItemName = TeldeRia.Common.Data.GameGlobal.GetLang(goodNode.Title);
        ItmeData.ItemNum = totalnum;
        ItmeData.ItemDes = TeldeRia.Common.Data.GameGlobal.GetLang(goodNode.Description);
        ItemIcon = transform.Find("icon").GetComponent<Image>();
        ItemIcon.AsynLoadSprite("goods", goodNode.IconCode);
        ItemName = transform.Find("name").GetComponent<Text>();
        ItemName.text = TeldeRia.Common.Data.GameGlobal.GetLang(ItmeData.ItemName);
        ItemDes = transform.Find("describe").GetComponent<Text>();
        ItemDes.text = ItmeData.ItemDes;
        ItemNum = transform.Find("num").GetComponent<Text>();
        // ItmeData and the ItemNum widget are only set up in this method, so UpdateCurrentItemNum
        // must not be called before it.
        UpdateCurrentItemNum(ItmeData.ItemNum);
    }

    /// <summary>
    /// A count of zero shows the mask and "Text" overlays; a count above zero hides them again.
    /// </summary>
    public void UpdateCurrentItemNum(int num) {
        // A negative count takes the else branch, which hides the overlays and shows the negative
        // number.
        ItmeData.ItemNum = num;
        ItemNum.text = ItmeData.ItemNum.ToString();
        if (ItmeData.ItemNum == 0) {
            transform.Find("mask").gameObject.SetActive(true);
            transform.Find("Text").gameObject.SetActive(true);
            ItmeData.ItemNum = 0;
            ItemNum.text = ItmeData.ItemNum.ToString();
        } else {
            transform.Find("mask").gameObject.SetActive(false);
            transform.Find("Text").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Localizes the child texts once, when the item is created.
    /// </summary>
    private void Awake() {
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
}

/*
 * Reward slot for the recharge views. It wraps a PackItem that shows one goods entry. It also has
 * a marker image switched by IsShow and a special effect child that the owning view turns on or
 * off.
 */
using UnityEngine;

/// <summary>
/// 首充界面Item
/// </summary>
public class ShouChongFirstItem : NKMonoBehaviour
{
    [HideInInspector]
    public Transform specialEffect;
    [HideInInspector]
    public ShouChongFirstView shouChongFirstView;
    private PackItem packItem;
    private Transform img_xiangou;

    bool isshow;

    public ShouChongFirstItem()
    {

    }
    public void Awake()
    {
        specialEffect = this.transform.Find("shouchong");
        packItem = this.transform.Find("GoodList/PackItem").GetComponent<PackItem>();
        img_xiangou = this.transform.Find("GoodList/Yilingqu");
        LanguagesManager.Instance.OnLoadSprite(img_xiangou.GetComponent<UnityEngine.UI.Image>(), "pack", "N_lingqu", false);
    }

    public bool IsShow
    {
        get
        {
            return isshow;
        }

        set
        {
            isshow = value;
            // Looks the marker up again in case the setter runs before Awake has cached it.
            if (img_xiangou == null)
            {
                img_xiangou = this.transform.Find("GoodList/Yilingqu");
            }
            img_xiangou.gameObject.SetActive(value);
        }
    }

    public void SetItemInfo(TeldeRia.Common.Data.GoodsData goodsData)
    {
        packItem.GoodInfo = goodsData;
        packItem.tipsSender = TipsSender.ShouChong;
        // Each call appends another handler that plays a sound and shows the item's tips.
        packItem.ClickItem += delegate (PackItem e)
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            packItem.ShowTips();
        };

        // A Button is added to packItem's object on every call.
        packItem.gameObject.AddComponent<UnityEngine.UI.Button>();
        packItem.CloseClickEvent(false);
    }
}

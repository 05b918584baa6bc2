/*
 * Clones one hidden row template under the scroll content for each diamond top-up of the current
 * platform, with each clone's button bound to that top-up's id. Awake must run before
 * SetRechargeItemInfos or SetVipInfo, since both use the nodes it finds. Each call to
 * SetRechargeItemInfos rebuilds the whole list.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The recharge tab of the shop: one button per diamond top-up of this platform, which tells the
/// server a recharge starts and opens the payment, and the player's VIP level.
/// </summary>
public class RechargePanel : MonoBehaviour
{
    /// <summary>FundRecharge.Type of the plain diamond top-ups.</summary>
    private const int DiamondRecharge = 1;

    private Transform content;
    private GameObject itemTemplate;
    private Text txtVip;

    void Awake()
    {
        content = transform.Find("Scroll View/Viewport/Content");
        itemTemplate = transform.Find("Scroll View/Viewport/Content/RechargeItem").gameObject;
        // The template stays a hidden pattern under the content; only its active clones are shown.
        itemTemplate.SetActive(false);
        txtVip = transform.Find("Vip/txt_vip").GetComponent<Text>();
    }

    public void SetRechargeItemInfos()
    {
        // This walks backwards so destroying children leaves the lower indices valid, and it skips
        // the template so later rebuilds can still clone it.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            if (content.GetChild(i).gameObject != itemTemplate)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
        foreach (FundRecharge recharge in DataTableManager.Get<ConfigRechargeAndrid>().GetRechargeListByChannelAndType(SDKManager.Platform, DiamondRecharge))
        {
            GameObject item = Instantiate(itemTemplate, content);
            item.SetActive(true);
            item.transform.Find("txt_name").GetComponent<Text>().text = GameGlobal.GetLang(recharge.Productname);
            item.transform.Find("btn_buy/Text").GetComponent<Text>().text = recharge.BtnName;
            // The id is copied per row so each click handler pays for its own row.
            int id = recharge.ID;
            item.transform.Find("btn_buy").GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_3", "ui");
                GameNetworkManager.IntoRecharge(GameGlobal.Data.roleData.RoleID);
                SDKManager.Pay(id);
            });
        }
    }

    public void SetVipInfo(int currentVIPLevel, int maxLevel)
    {
        // For example, 3 and 10 give "VIP3/10".
        txtVip.text = string.Format("VIP{0}/{1}", currentVIPLevel, maxLevel);
    }
}

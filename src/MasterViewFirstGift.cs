/*
 * Shows a first-apprentice reward panel with two icon grids, both filled from
 * ConfigMasterApprenticeShop for one index. Awake sets the localized labels, caches both grid
 * transforms and makes the confirm and close buttons close the view. OnEnter then reads the index
 * and calls Response_FirstAcceptDisciplePush, which depends on the grids Awake cached.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

public class MasterViewFirstGift : UIFramework.BaseView
{
    private Transform parent1;
    private Transform parent2;

    private void Awake()
    {
        base.transform.Find("Text").GetComponent<Text>().text  = GameGlobal.GetLang("首次收徒大礼包");
        base.transform.Find("GoodsList1/Text").GetComponent<Text>().text  = GameGlobal.GetLang("恭喜您首次成为师傅, 以下奖励已发送您的邮箱:");
        base.transform.Find("GoodsList2/Text").GetComponent<Text>().text  = GameGlobal.GetLang("当您的第一个徒弟出师后, 您将还会获得以下超级大礼") + ":";
        parent1 = base.transform.Find("GoodsList1/Grid").transform;
        parent2 = base.transform.Find("GoodsList2/Grid").transform;

        base.transform.Find("Button/Text").GetComponent<Text>().text  = GameGlobal.GetLang("好的, 谢谢");
        base.transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate() {
            UISystem.CloseView( UIFramework.UIType.MasterViewFirstGift);
        });

        base.transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UISystem.CloseView(UIFramework.UIType.MasterViewFirstGift);
        });
    }

    public override void OnEnter( UIFramework.BaseContext context)
    {
        base.OnEnter(context);

        // Unboxes UItype.Data as int, so a null or non-int value throws here before any grid is
        // filled.
        int index = (int)this.UItype.Data;
        Response_FirstAcceptDisciplePush(index);
    }
    
    public void Response_FirstAcceptDisciplePush(int index)
    {
        // The config value is a '|'-separated list and each entry is passed whole to AddGoodsIcon,
        // so "a,b|c,d" yields two icons; an empty string still yields one entry and one call.
        string itemstr = (string)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(index, MasterApprenticeType.FirstApprenticeAward);
        string[] Itemlist = itemstr.Split('|');
        // Clearing first keeps icons from an earlier call from piling up when the view is shown
        // again.
        UIUtility.DestroyAllChild(parent1);
        foreach(string s in Itemlist)
        {
            string[] subItem = s.Split(',');
            UIUtility.AddGoodsIcon(parent1, TipsSender.SysGifts, null, s  );
        }

        itemstr = (string)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(index, MasterApprenticeType.FirstApprenticeshipAward);
        Itemlist = itemstr.Split('|');
        UIUtility.DestroyAllChild(parent2);
        foreach (string s in Itemlist)
        {
            string[] subItem = s.Split(',');
            UIUtility.AddGoodsIcon(parent2, TipsSender.SysGifts, null, s);
        }
    }
}

/*
 * A smithy panel that shows the chosen equipment's forge level as "+N", its total bonus percent
 * with a min–max range, and star sprites. Choosing an item on the filigree page stores it and
 * fills the slot. The button opens SmithyStrNolContext for that item, and a "GetStrengthenResult"
 * event redraws from the stored item so the new values appear.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;

// 终极强化界面
public class SmithyView_StrengthenZBQH : MonoBehaviour
{
    // 控件
    private PackItem packItem;                      // 右侧放入装备的容器 

    private Button btn_strengthen;                  // 点击后进行终极强化
    private Text txt_level;                         // 强化水平显示
    private Image img_star;                         // 星星显示强化水平
    private Text txt_baseup;                        // 显示随机到的终极强化范围

    private Spine.Unity.SkeletonGraphic skeleGraphic;
    void Awake()
    {
        packItem = PackItem.CreateSmithyIcon(this.transform.Find("packItem"), PackItemType.SmithyCostL);
        btn_strengthen = this.transform.Find("btn_strengthen").GetComponent<Button>();
        txt_level = this.transform.Find("txt_level").GetComponent<Text>();
        img_star = this.transform.Find("img_star").GetComponent<Image>();
        txt_baseup = this.transform.Find("txt_baseup").GetComponent<Text>();
        skeleGraphic = this.transform.Find("spine_zbqh").GetComponent<Spine.Unity.SkeletonGraphic>();
    }



    void Start()
    {
        this.btn_strengthen.onClick.AddListener(this.btnStrengthenCallback);

        MonoEventManager.Subscribe<int, int, SmithyItem>(this.gameObject, "AddRightIcon", "Smithy", this.SmithyItemChosed);
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, this.ClearRightIcon);

        // After any strengthen result the view re-reads currentItem, which works only once an item
        // has been chosen.
        MonoEventManager.Subscribe<NetworkEventArgs, bool>(this.gameObject, "GetStrengthenResult", "Smithy", this.GetStrengthenResult);
    }

    
    private void GetStrengthenResult(NetworkEventArgs e, bool isqianghua)
    {
        this.UpdateContent();
    }

    private void btnStrengthenCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (this.packItem.GoodInfo == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有选中装备"));
            return;
        }

        // Opens the strengthen view for the slot's item; this panel only shows and refreshes
        // values.
        UISystem.Push(new SmithyStrNolContext(this.packItem.GoodInfo), false);
    }

    private void ClearRightIcon(LogicEventType e, params object[] t)
    {
        // Empties only the slot; currentItem stays set, so a later strengthen result fills the
        // slot again from it.
        if (this.packItem.GoodInfo == null) return;
        this.packItem.GoodInfo = null;
        this.packItem.IsClickToGetItem = false;
    }

    private SmithyItem currentItem;

    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        // Acts only on the filigree page, while the same event on the strengthen-location page
        // goes to SmithyView_StrengthenZBFM.
        if (paget1 != (int)MainUIPageType.PageType.PT_Smithy || paget2 != (int)MainUIPageType.PageSmithy.PS_filigree)
        {
            return;
        }

        SpineExt.Play(skeleGraphic, true);

        this.currentItem = smitem;

        LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", smitem);

        this.UpdateContent();
    }



    private void UpdateContent()
    {
        // Reads ItemGoodsData from the stored item each time, so the refreshed data behind it is
        // shown.
        this.packItem.GoodInfo = this.currentItem.ItemGoodsData;

        this.UpdateStrengthInfo();
    }

    private void UpdateStrengthInfo()
    {
        GameGlobal.EquipForgeInfo forgeInfo = GameGlobal.CalEquipForgeInfo(this.packItem.GoodInfo);

        this.txt_level.text = "+" + forgeInfo.ForgeLevel.ToString();
        // The total is cast to int, so 12.7 shows as "12%(10%~15%)" when the range is 10 to 15.
        this.txt_baseup.text = string.Format("{0}%({1}%~{2}%)", (int)forgeInfo.ForgeTotal, forgeInfo.MinTotal, forgeInfo.MaxTotal);


        GlobalMethod.SetForgeStarSprite(this.img_star, forgeInfo.Starlevel1, forgeInfo.Starlevel2);
    }
}

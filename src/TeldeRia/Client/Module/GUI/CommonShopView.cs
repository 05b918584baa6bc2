/*
 * Binds the child objects of a shop window by fixed hierarchy paths and exposes them as read-only
 * properties for other code to fill and wire. Awake resolves every path, hides the item template,
 * its limited-purchase marker, the go-to-shop button and the optional black backdrop, and then
 * applies translations to the child texts. Every path except blackBG must exist, because calling
 * GetComponent on a child that Find did not return throws.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using UIFramework;

namespace TeldeRia.Client.Module.GUI
{
    public class CommonShopView : MonoBehaviour
    {


        public UnityEngine.UI.Button btn_closeShop
        {
            get;
            private set;
        }

        public UnityEngine.UI.Button btn_buyShopItem {
            get;
            private set;
        }

        /// <summary>
        /// Content object inside the left scroll rect's mask; the item list is built under it.
        /// </summary>
        public Transform _itemGrid
        {
            get;
            private set;
        }
        /// <summary>
        /// Template for list entries; setComponent hides it, and Instantiate copies its active
        /// state, so clones start hidden.
        /// </summary>
        public GameObject _shopItem
        {
            get;
            private set;
        }

        public Text _rightShopGoodsName
        {
            get;
            private set;
        }

        public Text _rightShopGoodsDes
        {
            get;
            private set;
        }

        public Text _rightShopGoodsNum
        {
            get;
            private set;
        }

        public Text _rightShopGoodsPrice
        {
            get;
            private set;
        }

        public Text _rightShopGoodsLv //货币的价格弄成Vip等级
        {
            get;
            private set;
        }

        public UnityEngine.UI.Button btn_reduceForShop {
            get;
            private set;
        }
        public UnityEngine.UI.Button btn_plusForShop {
            get;
            private set;
        }

        public Text _numToBuy
        {
            get;
            private set;
        }

        public Text _totalPrice
        {
            get;
            private set;
        }

        public Text _ownJifen 
        {
            get;
            private set;
        }

        /// <summary>
        /// Tab template at GuildShopTabItem; unlike _shopItem, setComponent leaves its active state
        /// as it is.
        /// </summary>
        public GameObject _ShopTabItem
        {
            get;
            private set;
        }

        public Button btn_BuyAmountVal { get; private set; }
        public Text _numText { get; private set; }
        /// <summary>
        /// 大图片
        /// </summary>
        public UnityEngine.UI.Image rightGoodIcon { get; private set; }


        /// <summary>
        /// 标题
        /// </summary>
        public Text txt_title { get; private set; }
        /// <summary>
        /// Currency icons next to the total price and next to the owned amount.
        /// </summary>
        public Image priceicon { get; private set; }
        public Image ownpriceicon { get; private set; }

        public Text buy_text { get; private set; }

        /// <summary>
        /// 键盘容器
        /// </summary>
        public Transform m_KeyboardParent { get; private set; }



        /// <summary>
        /// 前往活动商店按钮
        /// </summary>
        public Button gotoShop
        {
            get;
            private set;
        }
        

        /// <summary>
        /// 公会商店无钱幕投
        /// </summary>
        public GameObject guildShopBg
        {
            get;
            private set;
        }

        /// <summary>
        /// 限购item
        /// </summary>
        public GameObject xiangouBg
        {
            get;
            private set;
        }

        public GameObject saleoutBg
        {
            get;
            private set;
        }

        /// <summary>
        /// Found on the left scroll rect; GetComponent returns null when that object has no
        /// ScrollRectDragArrowHelper.
        /// </summary>
        public ScrollRectDragArrowHelper dragHelper
        {
            get;
            private set;
        }
        void Awake()
        {
            setComponent();
            LanguagesManager.Instance.SetTextsInChildren(this.transform);
        }

        /// <summary>
        /// Being public it can be run again; each run looks everything up afresh and hides the
        /// template, the marker, the go-to-shop button and the backdrop again.
        /// </summary>
        public void setComponent()
        {
            btn_closeShop = this.transform.Find("btn_close").GetComponent<UnityEngine.UI.Button>();

            btn_buyShopItem = this.transform.Find("RightPanel/Btn_Buy").GetComponent<UnityEngine.UI.Button>();
            _itemGrid = this.transform.Find("LeftPanel/LeftPartScrollRect/Mask/BodyContent");
            _shopItem = this.transform.Find("ShopItem").gameObject;
			// The limited-purchase marker is a child of the template, so it is looked up under
			// _shopItem and hidden before the template is.
			xiangouBg = _shopItem.transform.Find("xiangoubg").gameObject;
            xiangouBg.SetActive(false);
            _shopItem.SetActive(false);

            _rightShopGoodsName = this.transform.Find("RightPanel/UpperContent/Title_text").GetComponent<Text>();

            _rightShopGoodsDes = this.transform.Find("RightPanel/UpperContent/ScrollView/Viewport/Content/Prop_Desc").GetComponent<Text>();

            _rightShopGoodsNum = this.transform.Find("RightPanel/UpperContent/Xiangou_text").GetComponent<Text>();
            _rightShopGoodsPrice = this.transform.Find("RightPanel/UpperContent/OrignalObj/orignalPrice").GetComponent<Text>();
            _rightShopGoodsLv = this.transform.Find("RightPanel/UpperContent/LV").GetComponent<Text>();

            btn_reduceForShop = this.transform.Find("RightPanel/DownContent/NumObj/But_Sub").GetComponent<Button>();
            btn_plusForShop = this.transform.Find("RightPanel/DownContent/NumObj/Btn_Add").GetComponent<Button>();
            _numToBuy = this.transform.Find("RightPanel/DownContent/NumObj/Btn_BuyAmountVal/Text").GetComponent<Text>();
            _totalPrice = this.transform.Find("RightPanel/DownContent/PriceObj/AllPrice_Text").GetComponent<Text>();

            _ownJifen = this.transform.Find("RightPanel/DownContent/OwnObj/Own_Text").GetComponent<Text>();

            _ShopTabItem = this.transform.Find("GuildShopTabItem").gameObject;
            btn_BuyAmountVal = this.transform.Find("RightPanel/DownContent/NumObj/Btn_BuyAmountVal").GetComponent<Button>();
            // Same path as _numToBuy, so both properties refer to one Text component.
            _numText = this.transform.Find("RightPanel/DownContent/NumObj/Btn_BuyAmountVal/Text").GetComponent<Text>();

            rightGoodIcon = this.transform.Find("RightPanel/UpperContent/GoodIcon").GetComponent<Image>();
            m_KeyboardParent = this.transform.Find("point_1");


            // The go-to-shop button sits beside the owned amount and starts hidden.
            gotoShop = this.transform.Find("RightPanel/DownContent/OwnObj/Btn_Add").GetComponent<Button>();
            gotoShop.gameObject.SetActive(false);
            txt_title = this.transform.Find("bg/txt_title").GetComponent<Text>();
            priceicon = this.transform.Find("RightPanel/DownContent/PriceObj/jinbi").GetComponent<Image>();
            ownpriceicon = this.transform.Find("RightPanel/DownContent/OwnObj/jinbi").GetComponent<Image>();
            buy_text = this.transform.Find("RightPanel/Btn_Buy/Text").GetComponent<Text>();
           

            // blackBG is optional: when it is missing, guildShopBg stays null, or keeps its
            // earlier value if setComponent runs again, so users must check it.
            if (this.transform.Find("blackBG") != null)//全包围小窗口 用来遮蔽
            {
                guildShopBg = this.transform.Find("blackBG").gameObject;
                guildShopBg.SetActive(false);
            }
            // The list's drag arrows come from the scroll rect itself, not from its mask or
            // content.
            dragHelper = transform.Find("LeftPanel/LeftPartScrollRect").GetComponent<ScrollRectDragArrowHelper>();

        }
    }
}

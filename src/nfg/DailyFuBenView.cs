/*
 * Drives a daily dungeon screen. Awake looks up the child widgets once, wires the button and
 * toggle listeners, and keeps the title animation, the small-dungeon detail panel and the
 * description page sorted above the view's own Canvas. Entering the view switches on the common
 * toggle, whose listener records the mode and starts refreshView. That coroutine builds one
 * FubenItem per configured entry on first use, or relabels the existing ones, then scrolls to the
 * best index, plays the entry animation and restores the content's scale. Item clicks, the notice
 * page and the small-dungeon panel switch FubenScrollHelper's sorting overrides off and back on.
 */
namespace nfg
{
    using TeldeRia;

    using UnityEngine.UI;
    using TeldeRia.Common.EvnetSystem;
    using TeldeRia.Common.Data;
    using TeldeRia.Client.Scene;
    using DG.Tweening;
    using Spine;
    using AnimationState = Spine.AnimationState;
    using Spine.Unity;
    using UnityEngine;

    using System.Collections;
    using System.Collections.Generic;
    using System;
    using TeldeRia.Client;
    using UIFramework;
    using UIFramework.Core;
    using TeldeRia.Network.Core;
    using TeldeRia.Common.Manager;
    public class DailyFuBenView : UIFramework.BaseView
    {
        //<所有的副本信息
        //所有的绑定于UI的物体，都在这里找到
        Button Close;

        Button LvListBtn;
        Button NoticeBtn;

        Button ClosePage;

        Button ShuiJing;

        Text SurplusAttackText;
        Transform tgls;
        Toggle tog_common;
        Toggle tog_hero;

        ScrollRect itemScroll;
        ScrollRectPlus scrolRectPlus;
        DropDownC LvDropdown;
        FubenScrollHelper scrolRectScale;

        GameObject itemContent;
        GameObject itemPanel;

        GameObject fuBenItem;
        GameObject smallItem;

        Canvas decPage;
        Text txtReviewPlotDesct;

        public static TCPNetworkManager tcpClient;

        GameObject coinPoint;

        List<FubenItem> fubenItemList = new List<FubenItem>();

        FubenItem curFubenItem;

        private int CurFubenId = 0;
        private int com_num = 0;
        private int CurDragDirection = -1;
        private float Smoonth = 7f;
        private float Com_Scrobar_Move_Seclect = 0f;


        private float target_value = -1;
        private float sigleLength = 256;
        private float maxLength = -3975;

        private UnityEngine.UI.Button CurButton;

        private bool IsOnClick;
        private bool IsDrag;
        private bool IsCommonPage;
        private bool IsHeroPage;
        private int CurDragIndex = 0;

        private bool isCommon = true;


        /// <summary>
        /// Base offset for the entry animation. With levelLength 300, visible children get offsets
        /// -600, -300, 0, 300 and 600 for i = 0 to 4.
        /// </summary>
        [HideInInspector]
        public int startPoint = -600;

        [HideInInspector]
        public int levelLength = 300;


        Button goods02;
        Image imgGoods02;

        #region 小副本弹出

        // 返回按钮
        Button _btnCloseSmallFuben;

        //小副本详情
        SmallFubenItem _copyer;

        //顶部的标题
        SkeletonGraphic _spineTitle;

        //顶部标题的Canvas
        Canvas _spintTitleCanvas;

        //精确修改层级的Canvas
        Canvas _smallFubenItem;


        #endregion


        public TCPNetworkManager TcpClient()
        {
            return tcpClient;
        }

        void Awake()
        {
            getComponent();
            // Sorting is applied only once the open is done, because it is derived from the view
            // Canvas's final sortingOrder. For example, a view at 10 puts the title and the
            // small-dungeon panel at 12, and the scroll helper sorts its items from 10.
            this.notifyOpenDone += () =>
            {
                int defaultSortOderNum = transform.GetComponent<Canvas>().sortingOrder;
                //顶部的特效的层级和副本界面的层级保持一致
                _spintTitleCanvas.overrideSorting = true;
                _spintTitleCanvas.sortingOrder = defaultSortOderNum + 2;

                //精准修改层级 小副本详情的层级
                _smallFubenItem.sortingOrder = defaultSortOderNum + 2;

                //丢进排序面板列表里面 排序 以此确保每个副本的层级
                scrolRectScale.SetDefaultSortingOrder(defaultSortOderNum);
            };
            // Must be fetched before initComponentListen, because that method reads
            // scrolRectScale.EnableOverrideSorting to build HideCallBack and would throw if this
            // field were still null.
            scrolRectScale = itemScroll.GetComponent<FubenScrollHelper>();
            initComponentListen();
            initialText();
            MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_UIMaxLayer_Change, UIMaxLayer_Change);
        }

        /// <summary>
        /// Repeats the open-time sorting whenever the maximum UI layer changes, so the title, the
        /// detail panel and the description page stay above the view's new order.
        /// </summary>
        private void UIMaxLayer_Change(LogicEventType e, object[] t)
        {
            // The Unity object test on scrolRectScale skips the work until Awake has assigned it,
            // or after it has been destroyed.
            if (e == LogicEventType.EVE_UIMaxLayer_Change && scrolRectScale)
            {
                int defaultSortOderNum = transform.GetComponent<Canvas>().sortingOrder;
                //顶部的特效的层级和副本界面的层级保持一致
                _spintTitleCanvas.overrideSorting = true;
                _spintTitleCanvas.sortingOrder = defaultSortOderNum + 2;

                //精准修改层级 小副本详情的层级
                _smallFubenItem.sortingOrder = defaultSortOderNum + 2;

                //丢进排序面板列表里面 排序 以此确保每个副本的层级
                scrolRectScale.SetDefaultSortingOrder(defaultSortOderNum);

                //副本的说明animaiton
                if (decPage.gameObject.activeInHierarchy)
                {
                    // The description page goes two above the title. View 10 gives title 12 and
                    // page 14. It is only re-sorted while shown; openOrCloseDecPage sets it when
                    // it opens.
                    decPage.sortingOrder = _spintTitleCanvas.sortingOrder + 2;
                }
            }
        }

        void getComponent()
        {
            // Loads a template item once and parks it under DataObjRoot; getNewItem clones this
            // template for every entry.
            fuBenItem = UIManager.Instance.LoadUiGameObject("View/FubenItem", null, false);
            fuBenItem.transform.SetParent(WorldSystem.Instance.DataObjRoot.transform);
            ShuiJing = transform.Find("DecPage/Goods02/Button").GetComponent<Button>();
            imgGoods02 = transform.Find("DecPage/Goods02").GetComponent<Image>();
            Close = transform.Find("BtnContiner/Close").GetComponent<Button>();
            tgls = transform.Find("BtnContiner/group_toggle");
            tog_common = transform.Find("BtnContiner/group_toggle/toggle_common").GetComponent<Toggle>();
            tog_hero = transform.Find("BtnContiner/group_toggle/toggle_hero").GetComponent<Toggle>();
            NoticeBtn = transform.Find("BtnContiner/Notice").GetComponent<Button>();
            txtReviewPlotDesct = transform.Find("DecPage/Text").GetComponent<Text>();
            ClosePage = transform.Find("DecPage/Button").GetComponent<Button>();

            coinPoint = transform.Find("BtnContiner/CoinPoint").gameObject;

            SurplusAttackText = transform.Find("BtnContiner/ResidueNum").GetComponent<Text>();

            itemScroll =
                transform.Find("ItemContinerCommon/Scroll View").GetComponent<ScrollRect>();
            scrolRectPlus = itemScroll.GetComponent<ScrollRectPlus>();

            itemContent = transform.Find("ItemContinerCommon/Scroll View/Viewport/Content").gameObject;

            decPage = transform.Find("DecPage").GetComponent<Canvas>();

            itemPanel = transform.Find("ItemContinerCommon").gameObject;

            _spineTitle = transform.Find("SpineTtle").GetComponent<SkeletonGraphic>();
            _spintTitleCanvas = transform.Find("SpineTtle").GetComponent<Canvas>();

            //-------------
            _btnCloseSmallFuben = transform.Find("CloseSmallfubenItem").GetComponent<Button>();
            _copyer = transform.Find("SmallFubenItem").GetComponent<SmallFubenItem>();
            _smallFubenItem = transform.Find("SmallFubenItem").GetComponent<Canvas>();

            //设置点击外侧的背景 以此中断当前的整体滚动
            _copyer.objBg = _btnCloseSmallFuben.gameObject;
        }

        void initialText()
        {
            Transform t = transform.Find("BtnContiner").transform;
            t.Find("Common").GetComponent<Text>().text = GameGlobal.GetLang("普通");
            t.Find("Hero").GetComponent<Text>().text = GameGlobal.GetLang("英雄");
            transform.Find("DecPage/Text02 (1)").GetComponent<Text>().text = GameGlobal.GetLang("荒古禁地次数说明");

            transform.Find("DecPage/Text02").GetComponent<Text>().text =
                GameGlobal.GetLang("可额外增加一次荒古禁地次数");
        }

        public override void PreExit()
        {
            base.PreExit();

            //clear 清除副本SPine
            SpineExt.ResetSpine(_spineTitle);
        }

        void initComponentListen()
        {
            Close.onClick.AddListener(() =>
            {
                UISystem.Pop(UIFramework.UIType.DailyFuBenView, true);
            });
            EventTriggerListener.Get(Close.gameObject).onDown = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
            };
            
            // Events for the toggle turning off are ignored, so a switch between the two modes
            // starts only one refresh.
            tog_common.onValueChanged.AddListener((isOn) => {
                if (!isOn)
                {
                    return;
                }
                GlobalMethod.PlayUISound("ui_4", "ui");
                setPanelActive(1);
            });

            tog_hero.onValueChanged.AddListener((isOn) => {
                if (!isOn)
                {
                    return;
                }
                GlobalMethod.PlayUISound("ui_4", "ui");
                setPanelActive(2);
            });

            // Closing the description page re-enables the per-item sorting overrides that
            // NoticeBtn turned off before opening it; the two handlers must stay paired.
            ClosePage.onClick.AddListener(() =>
            {
                scrolRectScale.EnableOverrideSorting();
                openOrCloseDecPage(false);
            });
            EventTriggerListener.Get(ClosePage.gameObject).onDown = (GameObject o) =>
            {
                GlobalMethod.PlayUISound("ui_8", "ui");
            };
            NoticeBtn.onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                scrolRectScale.DisableOverrideSorting();
                openOrCloseDecPage(true);
            });


            ShuiJing.onClick.AddListener(delegate ()
            {
                GlobalMethod.PlayUISound("ui_6", "ui");
                // Builds a goods record with fixed fields for item 2032 purely to open its tips
                // window; the same id supplies the icon in openOrCloseDecPage.
                GoodsData goodsDataTips = GameGlobal.GetDummyGoodsDataMu(2032, 0, 0, 0, 0, 0, 0, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00", 0);

                UISystem.Push(new TipsContext(new TipsData(goodsDataTips, TipsSender.TradeBank)));
            });
            
            _btnCloseSmallFuben.onClick.AddListener(OnCloseSmallFuben);
            // When the detail panel hides, the item sorting overrides that the item click turned
            // off are restored.
            _copyer.HideCallBack = scrolRectScale.EnableOverrideSorting;
        }



        public override void OnEnter(UIFramework.BaseContext context)
        {
            base.OnEnter(context);

            //打开面板 触发普通副本的toggle
            tog_common.isOn = true;

            //隐藏
            _copyer.hide();
            _btnCloseSmallFuben.gameObject.SetActive(false);
            decPage.gameObject.SetActive(false);
        }

        public override void OnExit(UIFramework.BaseContext context)
        {
            base.OnExit(context);
            tog_hero.isOn = false;
            tog_common.isOn = false;

            // Collapses the content vertically so the items stay invisible until refreshView
            // restores the scale after the next layout and animation pass.
            itemContent.transform.localScale = new Vector3(1f, 0f, 1f);
        }


        #region 关闭小副本 

        /// <summary>
        /// 关闭小副本
        /// </summary>
        private void OnCloseSmallFuben()
        {
            _copyer.hide();
        }

        #endregion


        /// <summary>
        /// Runs as a coroutine: it waits on item creation and on single frames, so positioning and
        /// the viewport query run a frame after the items change, and the content is shown only a
        /// frame after the animation starts.
        /// </summary>
        IEnumerator refreshView()
        {
            refreshText();

            // The item list is built only on the first refresh. Later mode switches reuse the
            // items and just reapply SetFubenInfo with the current isCommon.
            if (fubenItemList.Count == 0)
            {
                yield return addNewItems();
            }
            else
            {
                refreshItems();
            }

            yield return null;

            setBestPos();


            playAnimation();

            yield return null;

            itemContent.transform.localScale = Vector3.one;

        }

        /// <summary>
        /// 一些内容的文本
        /// </summary>
        void refreshText()
        {
            // The count shown after the localized label is the role's common int parameter at
            // index 33.
            int attemptsLeft = GameGlobal.Data.roleData.RoleCommonUseIntPamams[33];
            SurplusAttackText.text = GameGlobal.GetLang("今日剩余挑战次数") + string.Format("：<color=#71D3AA>{0}</color>", attemptsLeft);
        }

        /// <summary>
        /// Creates one item per commonCopy entry and pairs it with the heroCopy entry at the same
        /// index, so heroCopy needs at least as many entries as commonCopy. It yields after each
        /// even index: item 0 comes alone, then two more per frame.
        /// </summary>
        IEnumerator addNewItems()
        {
            for (int i = 0; i < DataTableManager.Get<ConfigFuBen>().commonCopy.Count; i++)
            {
                DailyFuBenData comData = DataTableManager.Get<ConfigFuBen>().commonCopy[i];
                DailyFuBenData heroData = DataTableManager.Get<ConfigFuBen>().heroCopy[i];
                FubenItem item = getNewItem(itemScroll.content);
                item.SetDailyCopyData(comData, heroData);
                fubenItemList.Add(item);

                scrolRectScale.SetItemScale(item.transform);
                item.SetFubenInfo(isCommon);
                Button btn = item.GetComponent<Button>();
                // Copies the loop variable so that each click handler scrolls to its own item
                // rather than sharing i.
                int index = i;
                btn.onClick.AddListener(() =>
                {
                    _btnCloseSmallFuben.gameObject.SetActive(true);

                    // A click sets the drag length to one item width, drops the per-item overrides
                    // so the detail panel's order wins, scrolls to the clicked index and then
                    // fills the panel from the item.
                    scrolRectScale._dragLength = scrolRectScale.m_Width;
                    //统一副本的层级
                    scrolRectScale.DisableOverrideSorting();

                    scrolRectScale.SetTargetPosByIndex(index);
                    _copyer.ShowFubenInfo(item);
                });
                if (i % 2 == 0)
                {
                    yield return null;
                }
            }
        }

        void refreshItems()
        {
            for (int i = 0; i < fubenItemList.Count; i++)
            {
                fubenItemList[i].SetFubenInfo(isCommon);
            }
        }

        /// <summary>
        /// Clones the template under the given parent, resetting the scale to one and z to zero
        /// while keeping x and y.
        /// </summary>
        FubenItem getNewItem(Transform parentRoot)
        {

            GameObject go = GameObject.Instantiate<GameObject>(fuBenItem);
            FubenItem item = go.GetComponent<FubenItem>();
            item.transform.SetParent(parentRoot);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0f);
            return item;
        }


        void addDropDown(int type)
        {
            LvDropdown.ClearOptions();
            List<Dropdown.OptionData> dropList = new List<Dropdown.OptionData>();
            List<DailyDropDownData> list = null;
            if (DataTableManager.Get<ConfigFuBen>().Filter_Dic.TryGetValue(type, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Type == type)
                    {
                        Dropdown.OptionData opdata = new Dropdown.OptionData();
                        opdata.text = list[i].LvStr;
                        dropList.Add(opdata);
                    }
                }
                LvDropdown.AddOptions(dropList);
            }
        }

        /// <summary>
        /// Each banner maps to every fifth item: banner 2 scrolls to item 10.
        /// </summary>
        public void OnClickBanner(int index)
        {
            int toTargetIndex = index * 5;
            scrolRectScale.SetTargetPosByIndex(toTargetIndex);
        }

        private void setBestPos()
        {
            int index = getBestIndex();
            scrolRectScale.SetInitPosByIndex(index);
        }

        /// <summary>
        /// Picks the last item before the first one that has data and is closed. Items without
        /// CopyData are skipped but still move the index. With open flags T, T, F, T the result is
        /// 1. If the first item is closed, -1 is clamped to 0. If every item is open, it returns
        /// the last index. An empty list returns 0.
        /// </summary>
        private int getBestIndex()
        {
            int index = 0;

            List<FubenItem> list = fubenItemList;

            for (int i = 0; i < list.Count; i++)
            {
                index = i;

                FubenItem item = list[i];

                if (item.CopyData == null)
                {
                    continue;
                }

                if (item.IsOpen == false)
                {
                    --index;

                    break;
                }
            }

            return index >= 0 ? index : 0;
        }

        /// <summary>
        /// The sorting order is set on both open and close. Only opening loads the goods icon and
        /// the localized ReviewPlot text, where a literal backslash r backslash n sequence is
        /// replaced with a real line break.
        /// </summary>
        void openOrCloseDecPage(bool temp)
        {
            ((decPage.transform) as RectTransform).gameObject.SetActive(temp);
            decPage.sortingOrder = _spintTitleCanvas.sortingOrder + 2;

            if (temp)
            {
                GoodNode goodnode = DataTableManager.Get<ConfigGoods>()
                                   .GetGoodsXmlNodeByID(2032);

                imgGoods02.LoadSprite("goods", goodnode.IconCode);


                string temp3 = DataTableManager.Get<ConfigSystemParams>()
                     .GetValueByName("ReviewPlot");
                temp3 = GameGlobal.GetLang(temp3).Replace("\\r\\n", "\r\n");
                int attemptsLeft = GameGlobal.Data.roleData.RoleCommonUseIntPamams[33];
                txtReviewPlotDesct.text = temp3;
            }
        }

        /// <summary>
        /// Marks the scroll as dragging while temp is true. On release, it stores the scrollbar
        /// value as target_value when one of the page flags is set, then clears IsDrag.
        /// </summary>
        public void stopUpdate(bool temp)
        {
            IsDrag = true;
            if (!temp)
            {
                if (IsCommonPage)
                {
                    target_value = itemScroll.horizontalScrollbar.value;
                }
                else if (IsHeroPage)
                {
                    target_value = itemScroll.horizontalScrollbar.value;
                }
                IsDrag = false;
            }
        }

        /// <summary>
        /// Returns early on an inactive object because Unity cannot start a coroutine there. Type 1
        /// selects common data and type 2 selects hero data, and both refresh. Other values only
        /// reset the click state.
        /// </summary>
        void setPanelActive(int type)
        {
            if (this.gameObject.activeSelf == false)
            {
                return;
            }
            IsOnClick = false;
            CurButton = null;
            switch (type)
            {
                case 1:
                    isCommon = true;

                    StartCoroutine(refreshView());
                    break;

                case 2:
                    isCommon = false;

                    StartCoroutine(refreshView());
                    break;
                default:
                    break;
            }
        }

        void refreshScale()
        {
            if (scrolRectScale.gameObject.activeSelf)
            {
                scrolRectScale.UpdateScale();
            }
            else if (scrolRectScale.gameObject.activeSelf)
            {
                scrolRectScale.UpdateScale();
            }
        }

        /// <summary>
        /// Returns before any effect when no item is in the viewport, so the toggle scale-in, the
        /// title animation and the sound play only when items are visible.
        /// </summary>
        void playAnimation()
        {

            List<Transform> temp_childs = new List<Transform>();
            if (itemPanel.transform.gameObject.activeSelf)
            {
                scrolRectScale.GetInViewPortChilds(ref temp_childs);
            }
            else
            {
                scrolRectScale.GetInViewPortChilds(ref temp_childs);
            }

            if (temp_childs.Count == 0)
            {
                return;
            }


            tgls.localScale = new Vector3(0f, 1f, 1f);
            tgls.DOScaleX(1, 0.5f);
            // The title plays "animation" once; its Complete handler then switches track 0 to the
            // looping "animation2".
            TrackEntry trackEntry = _spineTitle.AnimationState.SetAnimation(0, "animation", false);

            GlobalMethod.PlayUISound("huodongfuben", "ui");
            trackEntry.Complete += delegate (TrackEntry trackEntry2)
            {
                TrackEntry trackEntry3 = this._spineTitle.AnimationState.SetAnimation(0, "animation2", true);
            }; //动画2就是循环动画
            for (int i = 0; i < temp_childs.Count; i++)
            {
                FubenItem item = temp_childs[i].GetComponent<FubenItem>();
                item.offsetX = startPoint + levelLength * i;
                // Peaks at the third visible child. For i = 0, 1, 2, 3 and 4 the factor is 1, 2,
                // 3, 2 and 1, giving times of 1.2, 1.4, 1.6, 1.4 and 1.2. From i = 6 the factor is
                // negative, so i = 6 gives 0.8.
                float staggerFactor = 3 - Math.Abs(i - 2);
                float time = 0.2f * staggerFactor + 1.0f;
                item.PlayAnim(time);
            }
        }
    }
}

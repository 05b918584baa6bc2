/*
 * Shows a prompt for an item the player needs, with its icon, counts and up to two buttons. Awake
 * finds the child widgets and creates the item icon once. OnEnter unpacks NeedGoodData from the
 * context and hands it to ShowNeedItemMessageBox, which fills the texts and icon, sets up the
 * buttons and rebinds their clicks. Each button reports its number to the caller's callback and
 * pops this view.
 */
using System;
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class NeedGoodView : UIFramework.BaseView
{

    Text txt_Title;
    Text txt_Content;
    private PackItem packItem;
    Button btn1;
    Button btn2;
    private void Awake()
    {
        txt_Title = transform.Find("Box/txt_title").GetComponent<Text>();
        txt_Content = transform.Find("Box/txt_content").GetComponent<Text>();
        packItem = PackItem.CreateSmithyIcon(transform.Find("Box/ItemsRoot"), PackItemType.SmithyCostL);
        btn1 = transform.Find("Box/btn_1").GetComponent<Button>();
        btn2 = transform.Find("Box/btn_2").GetComponent<Button>();
    }
    public override void StartEx()
    {
        base.StartEx();
        packItem.tipsSender = TipsSender.ShouChong;
    }
    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);

        NeedGoodData data = (NeedGoodData)context.ViewType.Data;
        ShowNeedItemMessageBox(data.mgoodData, data.mneedCount, data.mtitle, data.mcontent, data.mbtnNames, data.mcallback, data.mshowGetWindow, data.mcloseTopSide);

    }
    private void ShowNeedItemMessageBox(GoodsData goodData, int needCount, string title, string content, string[] btnNames,Action<int> callback, bool showGetWindow = true, bool closeTopSide = false)
    {
        // While a guide is playing, it returns before touching anything, so the texts, icon and
        // buttons keep what they held from an earlier opening.
        if (GuideManager.IsPlaying()) 
        {
            return;
        }
        //基础
        txt_Title.text = GameGlobal.GetLang(title);
        txt_Content.text = content;
        packItem.GoodInfo = goodData;
        int have = GameGlobal.GetTotalGoodsCountByID(goodData.GoodsID);
        // Holding none makes the icon click-to-get, with CloseTopHintView able to pop this view;
        // otherwise the held count is written on the icon.
        if (have == 0)
        {
            UnityEngine.Events.UnityAction CreateCloseBtn = delegate ()
            {
                UISystem.Pop(UIFramework.UIType.NeedGoodView);
            };
            packItem.CloseTopHintView = CreateCloseBtn;
            packItem.IsClickToGetItem = true;
           
        }
        else
        {
            packItem.GoodCount = have.ToString();
        }
        // cb2 captures this value and compares it with needCount when button 2 is clicked.
        have = GameGlobal.GetTotalGoodsCountByID(goodData.GoodsID);
        packItem.m_NeedNum = needCount;
        packItem.SetSmithyCount(needCount);

        //针对按钮组件数量的处理
        int len = btnNames.Length;
        // One name shows only btn1, centered at x 0; two names label both buttons; any other count
        // shows both with their labels unchanged.
        switch (len)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.localPosition = new Vector3(0, btn1.transform.localPosition.y);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }

        //回调方法
        UnityEngine.Events.UnityAction cb1 = delegate()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            callback(1);
            UISystem.Pop(UIFramework.UIType.NeedGoodView);
        };
        UnityEngine.Events.UnityAction cb2 = delegate()
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            callback(2);
            // For example, holding 3 of 5 needed with showGetWindow set opens the get window
            // before the view closes.
            if (have < needCount)
            {
                if (showGetWindow)
                {
                    packItem.ShowGetWindow();
                }
            }
            UISystem.Pop(UIFramework.UIType.NeedGoodView);
        };

        // The view and its buttons are reused between openings, so old listeners are cleared;
        // otherwise one click would also run every earlier callback.
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(cb1);
        btn2.onClick.AddListener(cb2);


    }
}

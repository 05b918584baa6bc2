/*
 * Builds the flower-gift panel of a player space view and the helpers that view uses.
 * SetSendFlowerShow makes one cell per configured flower, shows how many of each the role owns,
 * and keeps the selected flower in shared fields. SendFlowerOK and shopGoods later read those
 * fields to refresh counts and popularity. ConfigSpaceParam fills the flower list and the space
 * limits from system parameters, so AnalyzeXml has to run before the panel is built. The remaining
 * classes are small UI parts: an emoji item with a long-press preview, an input filter, and
 * Space_ScrollRect, which raises extra drag and value events that ScrollDragMove turns into a
 * scroll arrow and a "get more" button.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TeldeRia.Common.EvnetSystem;
using JalraNia.TeldeRiaEngine;

public delegate void OpenSpaceEvent(TeldeRia.Common.Data.SpaceSafeClientData data, int type);
public class SpaceEvent
{
    /// <summary>
    /// Static and shared by every caller; stays null until a handler is attached.
    /// </summary>
    public static OpenSpaceEvent openEvent;
    public static void Dispatch_Event(SpaceSafeClientData data, int type)
    {
        // With no attached handler a dispatch does nothing.
        if (openEvent != null) openEvent(data, type);
    }
}

public partial class SpaceView : BaseView
{
    /// <summary>
    /// 发送花朵
    /// </summary>
    #region 发送花朵
    void SetSendFlowerShow()
    {
        // Old cells are removed first, so calling this again rebuilds the list instead of adding
        // to it.
        sendflower_Content.DestroyChildren();
        List<GoodsData> packGoodsList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
        // The order of this list is the cell order, and entry 0 is the default flower throughout
        // this method.
        List<FlowerItemData> flowerItemList = ConfigSpaceParam.flowerItemList;
        for (int i = 0; i < flowerItemList.Count; i++)
        {
            GameObject cell_flowerItem = GameObject.Instantiate(sendflower_cellItem.gameObject, sendflower_Content);
            cell_flowerItem.SetActive(true);
            Image icon = cell_flowerItem.transform.Find("icon").GetComponent<Image>();
            Text numTxt = cell_flowerItem.transform.Find("numTxt").GetComponent<Text>();
            Text nameTxt = cell_flowerItem.transform.Find("nameTxt").GetComponent<Text>();
            GameObject select = cell_flowerItem.transform.Find("select").gameObject;
            select.SetActive(false);
            // The first cell's highlight is the default and is replaced only by a later cell that
            // matches the remembered selection and has stock.
            if (i == 0)
            {
                cur_sendflower_select = select;
            }
            GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(flowerItemList[i].goodsId);

            icon.LoadSprite("goods", goodNode.IconCode, true, null, false);

            // Find runs at once, so the loop variable i captured by the lambda still holds this
            // iteration's index.
            GoodsData goodsData = packGoodsList.Find((GoodsData data) =>
            {
                return data.GoodsID == flowerItemList[i].goodsId;
            });

            // The shown count comes from GetTotalGoodsCountByID, not from the GCount of the single
            // entry found; "0" is shown when the bag has no entry.
            numTxt.text = goodsData == null ? "0" : GameGlobal.GetTotalGoodsCountByID(goodsData.GoodsID).ToString();
            // The remembered flower is highlighted again only if the role still owns a non-zero
            // count of it.
            if (goodsData != null && goodNode.ID == m_iNowSelectGoodID && GameGlobal.GetTotalGoodsCountByID(goodsData.GoodsID) != 0)
            {
                cur_sendflower_select = select;
            }
            if (goodsData != null) numTxt.color = new Color(255f, 255f, 255f);

            nameTxt.text = GameGlobal.GetLang(goodNode.Title);
            {
                Button btnCell = cell_flowerItem.GetComponent<Button>();
                // goodNode, select and goodsData are declared inside the loop body, so each cell's
                // handler keeps its own copies.
                btnCell.onClick.AddListener(delegate ()
                {
                    // The bag is searched again at click time, so the panel shows the count at
                    // that moment, not the count from when the list was built.
                    goodsData = packGoodsList.Find((GoodsData data) =>
                    {
                        return data.GoodsID == goodNode.ID;
                    });
                    sendflower_hasnumTxt.text = goodsData == null ? "0" : GameGlobal.GetTotalGoodsCountByID(goodsData.GoodsID).ToString();
                    sendflower_nameTxt.text = GameGlobal.GetLang(goodNode.Title);
                    GlobalMethod.AsynLoadSprite(sendflower_flowerIcon, "goods", goodNode.IconCode);
                    cur_sendflower_goodsData = goodsData;
                    // When the flower is not owned, a placeholder with count 0 and this goods id
                    // is stored, so later code always has a goods id to use.
                    if (cur_sendflower_goodsData == null)
                    {
                        cur_sendflower_goodsData = new GoodsData();
                        cur_sendflower_goodsData.GCount = 0;
                        cur_sendflower_goodsData.GoodsID = goodNode.ID;
                    }
                    // Order matters: the new highlight is turned on, the old one off, then the new
                    // one stored and turned on again. Clicking the already selected cell hides it
                    // at the second step and shows it again at the last, so it stays lit.
                    select.SetActive(true);
                    cur_sendflower_select.SetActive(false);
                    cur_sendflower_select = select;
                    cur_sendflower_select.SetActive(true);
                    m_iNowSelectGoodID = cur_sendflower_goodsData.GoodsID;
                    // The amount to send goes back to 1 on every new selection.
                    sendflower_sendnumTxt.text = "1";
                });
            }
        }
        GoodNode hasdgoodNode = null;
        GoodsData goodsDataEx = null;
        // An id of 0 means nothing was chosen before, so the first configured flower fills the
        // detail panel.
        if (m_iNowSelectGoodID == 0)
        {
            hasdgoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(flowerItemList[0].goodsId);
        }
        else
        {
            hasdgoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(m_iNowSelectGoodID);
        }
        cur_sendflower_goodNode = hasdgoodNode;
        if (m_iNowSelectGoodID == 0)
        {
            goodsDataEx = packGoodsList.Find((GoodsData data) =>
            {
                return data.GoodsID == flowerItemList[0].goodsId;
            });
        }
        else
        {
            goodsDataEx = packGoodsList.Find((GoodsData data) =>
            {
                return data.GoodsID == m_iNowSelectGoodID;
            });
            // If the remembered flower is no longer in the bag, the panel falls back to the first
            // configured flower's node and bag entry.
            if (goodsDataEx == null)
            {
                hasdgoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(flowerItemList[0].goodsId);
                goodsDataEx = packGoodsList.Find((GoodsData data) =>
                {
                    return data.GoodsID == flowerItemList[0].goodsId;
                });
            }
        }
        cur_sendflower_goodsData = goodsDataEx;
        // Same placeholder rule as in the click handler, using the id of the node chosen above.
        if (cur_sendflower_goodsData == null)
        {
            cur_sendflower_goodsData = new GoodsData();
            cur_sendflower_goodsData.GCount = 0;
            cur_sendflower_goodsData.GoodsID = hasdgoodNode.ID;
        }

        sendflower_hasnumTxt.text = goodsDataEx == null ? "0" : GameGlobal.GetTotalGoodsCountByID(goodsDataEx.GoodsID).ToString();
        sendflower_nameTxt.text = GameGlobal.GetLang(hasdgoodNode.Title);
        GlobalMethod.AsynLoadSprite(sendflower_flowerIcon, "goods", hasdgoodNode.IconCode);
        // Shows the highlight chosen during the loop. With an empty flower list the code would
        // already have failed when it read index 0 above.
        cur_sendflower_select.SetActive(true);
    }

    /// <summary>
    /// Static, so it is shared by every SpaceView instance.
    /// </summary>
    public static Dictionary<SelectImgType, string> dic_photo_list = new Dictionary<SelectImgType, string>();
    public enum SelectImgType
    {
        None = 0,
        HeadIcon = 1,
        Image1 = 2,
        Image2 = 3,
        Image3 = 4,
    }

    /// <summary>
    /// Acts only when the acknowledged role is the one whose space is open.
    /// </summary>
    void SendFlowerOK(int roleId, int goodsId, int num)
    {
        if (_spaceSafeClientData.RoleID == roleId)
        {
            // The goods id is expected to be in the configured list; the entry's hot value is
            // needed below.
            FlowerItemData fd = ConfigSpaceParam.flowerItemList.Find((FlowerItemData o) =>
            {
                return o.goodsId == goodsId;
            });
            // Popularity grows by hot times count; for example, hot 5 and 3 flowers add 15.
            _spaceSafeClientData.PopulariTy += fd.hot * num;
            flowerhasTxt.text = _spaceSafeClientData.PopulariTy.ToString();
            // The panel is rebuilt before the hint, so the hint uses the flower name that the
            // rebuild just put into sendflower_nameTxt.
            SetSendFlowerShow();
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("送出{0}朵{1}"), num, sendflower_nameTxt.text));
        }
    }

    //物品刷新
    void shopGoods(LogicEventType e, object[] t)
    {
        //更新背包
        if (sendflower != null && sendflower.activeSelf && cur_sendflower_goodsData != null)
        {
            // Goods-change handler; it updates only while the flower panel is open and a flower is
            // selected.
            List<GoodsData> packGoodsList = GameGlobal.Data.CurrentSession.roleData.GoodsDataList;
            GoodsData goodsData = packGoodsList.Find((GoodsData data) =>
            {
                return data.GoodsID == cur_sendflower_goodsData.GoodsID;
            });
            if (goodsData != null)
            {
                // Copies the bag's current count into the stored selection, so it matches the bag.
                cur_sendflower_goodsData.GCount = goodsData.GCount;
                sendflower_hasnumTxt.text = cur_sendflower_goodsData == null ? "0" : GameGlobal.GetTotalGoodsCountByID(cur_sendflower_goodsData.GoodsID).ToString();
                // The highlight object sits inside its cell, so its parent is the selected cell
                // and holds that cell's count text.
                var neednum = cur_sendflower_select.transform.parent.Find("numTxt").GetComponent<Text>();
                neednum.text = GameGlobal.GetTotalGoodsCountByID(cur_sendflower_goodsData.GoodsID).ToString();
                if (goodsData.GCount != 0)
                {
                    neednum.color = new Color(255f, 255f, 255f);
                }
            }
        }
        NKDebugTool.Log("cc");
    }
    //根据时间，返回时间描述
    string GetTimeToString(long PubTime)
    {

        string timedesc = string.Empty;
        // PubTime is treated as milliseconds: multiplying by 10000 gives 100-nanosecond ticks, so
        // 1000 becomes 10,000,000 ticks, which is one second.
        DateTime dt = new DateTime(PubTime * 10000);
        TimeSpan ts = GameGlobal.GetCorrectDateTime() - dt;
        // The first non-zero unit wins. A span of 2 h 30 min gives the hours text with 2, and a
        // span of a day or more shows the date. Spans under a minute, and times in the future,
        // fall through to the fixed zero-minutes text.
        if (ts.Days > 0)
            timedesc = dt.ToString("yyyy-MM-dd");
        else if (ts.Hours > 0)
            timedesc = string.Format(GameGlobal.GetLang("{0}小时前"), ts.Hours);
        else if (ts.Minutes > 0)
            timedesc = string.Format(GameGlobal.GetLang("{0}分钟前"), ts.Minutes);
        else
            timedesc = GameGlobal.GetLang("0分钟前");
        return timedesc;
    }
    #endregion
    private static float delayTm = 0.5f;

    public enum OpenType : int
    {
        None = 0,
        Space = 1,//空间,
        LeaveMessage = 2,//留言
        Hot = 3,//人气
    }
    public enum LikeTpye
    {
        Detail = 0,//详情点赞
        Element = 1,//元素点赞
        /// <summary>
        /// Shares the value 0 with Detail, so the two cannot be told apart at run time.
        /// </summary>
        likeList = Detail,//点赞列表（详情）
    }
    public enum DownloadType
    {
        RawImage = 0,//原图
        Thumbnail = 1,//缩略图
    }
    enum SpaceMenuType
    {
        //动态
        Mood = 0,
        //日志
        Splace = 1,
        //照片
        ShowImage = 2,
        //转发
        Forward = 3,
    }
    public enum LastMsg
    {
        none = 0,
        detailSpace = 1,
        hotSpace = 2,
        flower = 3,
        history = 4,
        selfSpace = 5,
        otherSpace = 6,
        msgSpace = 7,
    }

    public enum SpaceSet
    {
        OpenPos = 0,//公开定位
        LimitFriend = 1,//仅限好友看动态
        AllowFllowMe = 2,//允许关注你的人看你的动态
        AllowIFocus = 3,//允许你关注的人看你的动态
        Max = 4
    }

    enum serverType
    {
        local = 1,
        all = 2,
    }
    // The server's space replies that this view listens to.
    enum protocol
    {
        /// <summary>
        /// Each member's value is the server command id of the reply it names.
        /// </summary>
        space_add_like_toClient = TCPServerCmds.CMD_SPR_SPACE_FABULOUS,
        space_remove_like_toClient = TCPServerCmds.CMD_SPR_SPACE_REMOVEFABULOUS,
        space_hot_toClient = TCPServerCmds.CMD_SPR_GETSPACE_HOTSPOT,
    }
    private UIUtility.LoadCoinSpineDone onCoinSpineLoadedCallBack;
    private UnityAction onCoinBarCloseCallBack;
    private UnityAction<Vector2> onScrollEndDragCallBack;
    private UnityAction<string> onLikerNameClickCallBack;
    private EventTriggerListener.VoidDelegate onSetCloseDownSoundCallBack;
    /// <summary>
    /// Destroys the GameObjects held in both dictionaries, then empties them. Clear runs after each
    /// loop ends because changing a dictionary while enumerating its keys throws.
    /// </summary>
    void dic_list_clear()
    {
        foreach (var key in dic_list_comment.Keys)
        {
            GameObject obj = null;
            if (dic_list_comment.TryGetValue(key,out obj))
            {
                UIUtility.NKDestroy(obj);
            }
        }
        dic_list_comment.Clear();
        foreach (var key in dic_all_mood.Keys)
        {
            GameObject obj = null;
            if (dic_all_mood.TryGetValue(key, out obj))
            {
                UIUtility.NKDestroy(obj);
            }
        }
        dic_all_mood.Clear();
    }

    /// <summary>
    /// perNum is the page size. When getMore is null only the arrow is managed; otherwise the "get
    /// more" button is shown near the end of the list and calls delgatefun. lastKey selects which
    /// end-of-list flag in isLastMsgDict this list uses.
    /// </summary>
    public void ScrollDragMove(int perNum, Space_ScrollRect scroll, Image arrow, GameObject getMore,UnityAction delgatefun,LastMsg lastKey = LastMsg.none)
    {
        Transform parTran = scroll.content.parent;//sCrollView

        // The shared scrollbar prefab is loaded only when the view has no child named "spce_scrollBar".
        // The next line looks it up by the name given here.
        if (parTran.Find("spce_scrollBar") == null)
        {
            GameObject copy = UIManager.Instance.LoadUiGameObject("View/Space_scrollbar");
            if (copy != null)
            {
                copy.transform.SetParent(parTran);
                copy.transform.name = "spce_scrollBar";
                scroll.verticalScrollbar = copy.GetComponent<Scrollbar>();
            }
        }
        var _scrollbar = parTran.Find("spce_scrollBar").GetComponent<Scrollbar>();
        scroll.OnBeginDragEvent.AddListener((Vector2 o) =>
        {
            if(scroll.content.childCount < 1)
            {
                return;
            }
        });
        // The end-drag handler is created once per view and reused on later calls.
        if (onScrollEndDragCallBack == null)
        {
            onScrollEndDragCallBack = (Vector2 o) =>
            {

            };
        }
        scroll.OnEndDragEvent.AddListener(onScrollEndDragCallBack);


        if (getMore == null)
        {
            scroll.onValueChanged2.AddListener((Vector2 vct) =>
            {
                // With one page or fewer, the arrow is hidden.
                if(scroll.content.childCount <= perNum)
                {
                    arrow.gameObject.SetActive(false);
                    return;
                }
                float value = _scrollbar.value;
                if (arrow.gameObject.activeSelf)
                {
                    // This branch only ever hides the arrow: once the value falls to 0.05 or below
                    // it is turned off, and this handler never shows it again.
                    arrow.gameObject.SetActive((value > 0.05) ? true : false);
                }
            });
        }
        else
        {
            getMore.SetActive(false);
            // Resets this list's end flag to false, adding the key if needed, so the indexer read
            // in the handler below always finds it.
            if (!isLastMsgDict.ContainsKey(lastKey))
            {
                isLastMsgDict.Add(lastKey, false);
            }
            else
            {
                isLastMsgDict[lastKey] = false;
            }
            scroll.onValueChanged2.AddListener((Vector2 vct) =>
            {
                // Total height of all children, used to judge whether content remains below the
                // view.
                var h = 0.0f;
                for (int i = 0; i < scroll.content.childCount;i++)
                {
                    h += scroll.content.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
                }

                float targetY = scroll.content.localPosition.y;
                // The visible height is fixed at 426. With children totalling 600 and content at y
                // −200, 400 is not above 426, so the arrow is hidden.
                float scrollHeight = 426;

                var showArr = h + targetY > scrollHeight;
                arrow.gameObject.SetActive(showArr);


                float value = _scrollbar.value;
                if(value  ==0 )
                {
                    arrow.gameObject.SetActive(false);
                }


                int childcount = scroll.content.childCount;
                int countEach = perNum;
                NKDebugTool.Log(string.Format("scroll.content={0},perNum={1}", scroll.content.childCount, perNum));
                // A child count that is not a multiple of perNum means the last page came back
                // partly filled. Near the end the handler then returns before touching getMore;
                // for example, with perNum 10, 25 children return and 20 go on.
                if (scroll.content.childCount % perNum != 0 && _scrollbar.value <= 0.05f)
                    return;
                // While the flag is false more pages may exist, so the button appears only near
                // the end of the scroll.
                if(!isLastMsgDict[lastKey])
                {
                    NKDebugTool.Log(string.Format("是最后一条{0}", lastKey));
                    getMore.SetActive((value <= 0.05f));
                }
                else
                {
                    getMore.SetActive(false);
                }

                if (scroll.verticalNormalizedPosition < 0.05)
                {
                    arrow.gameObject.SetActive(false);
                }


            });

            Button getmoreBtn = getMore.GetComponent<Button>();
            getmoreBtn.onClick.AddListener(() =>
            {
                // Plays the sound first, then calls the caller's loader.
                GlobalMethod.PlayUISound("ui_5", "ui");
                delgatefun();
            });
        }
    }
}
/// <summary>
/// One entry of the SpaceFlowerType setting.
/// </summary>
public class FlowerItemData
{
    public int type;//类型
    public int goodsId;//ID
    public int hot;//热度
    public int freindValue;//友情值
}

public class ConfigSpaceParam
{
    /// <summary>
    /// Static and filled once by AnalyzeXml; the list keeps the setting's order and the dictionary
    /// is keyed by type.
    /// </summary>
    public static List<FlowerItemData> flowerItemList = new List<FlowerItemData>();
    public static Dictionary<int, FlowerItemData> flowerItemDict = new Dictionary<int, FlowerItemData>();
    public static int SpaceOpenLevel; //空间开放等级
    public static int SpaceViewCount; //空间查看记录数
    public static int SpaceAutographMaxStr; //个性签名最大字符数
    public static int SpaceMoodMaxStr; //心情最大字符数
    public static int SpaceCommentMaxStr; //心情评论最大字符数
    public static int SpaceMessageStr; //留言最大字符数
    public static int SingleMaxGift; //单次赠送礼物最大值
    public static int SpaceGiftVal; //每日获取礼物最大赠送额度
    public static int SpaceMaxGift; //每日获取礼物最大获取额度
    public static int SpaceGetGiftRank; //领取赠送礼物家园 玩家排行
    public static int RoleSpaceDailyGift; //送礼物玩家获得友情值获取上限
    public static int SpaceShowMaxStr; //空间动态字数限制
    public static int SpaceShowMaxCount; //空间动态条数限制
    public static int SpaceFablousRoleShow; //点赞者显示个数
    public ConfigSpaceParam()
    {

    }
    public static void AnalyzeXml()
    {
        // Runs only once: after the dictionary has entries, later calls return at once.
        if (flowerItemDict.Count > 0)
            return;
        string flowerTypeSetting = DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceFlowerType");
        // Entries are separated by '|' and fields by ','. For example, "1,100,5,2|2,101,20,8"
        // gives two flowers, the first with type 1, goods 100, hot 5 and friendship value 2.
        string[] str = flowerTypeSetting.Split(new char[] { '|' });

        for (int i = 0; i < str.Length; i++)
        {
            FlowerItemData flowerItemData = new FlowerItemData();
            string[] entryFields = str[i].Split(new char[] { ',' });

            flowerItemData.type = int.Parse(entryFields[0]);
            flowerItemData.goodsId = int.Parse(entryFields[1]);
            flowerItemData.hot = int.Parse(entryFields[2]);
            flowerItemData.freindValue = int.Parse(entryFields[3]);
            flowerItemList.Add(flowerItemData);
            // A repeated type makes Dictionary.Add throw, after the item was already added to the
            // list.
            flowerItemDict.Add(flowerItemData.type, flowerItemData);
        }

        // Each limit goes through int.Parse; a missing or non-numeric value throws and stops the
        // limits after it.
        SpaceOpenLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceOpenLevel"));
        SpaceViewCount = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceViewCount"));
        SpaceAutographMaxStr = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceAutographMaxStr"));
        SpaceMoodMaxStr = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceMoodMaxStr"));
        SpaceCommentMaxStr = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceCommentMaxStr"));
        SpaceMessageStr = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceMessageStr"));
        SingleMaxGift = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SingleMaxGift"));
        SpaceGiftVal = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceGiftVal"));
        SpaceMaxGift = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceMaxGift"));
        SpaceGetGiftRank = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceGetGiftRank"));
        RoleSpaceDailyGift = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("RoleSpaceDailyGift"));
        SpaceShowMaxStr = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceShowMaxStr"));
        SpaceShowMaxCount = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceShowMaxCount"));
        SpaceFablousRoleShow = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("SpaceFablousRoleShow"));

    }
}

/// <summary>
/// A press starts a 0.5 s timer that shows the animated preview. A release cancels the timer and
/// hides the preview, and a click selects the emoji unless the preview was shown.
/// </summary>
public class SpaceEmojiItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    int emojiId;
    GameObject obj_anim;
    Image img;
    Image img_anim;
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        StartCoroutine(ShowAnim());
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Cancels a pending ShowAnim when released within 0.5 s, so the preview never appears.
        StopAllCoroutines();
        obj_anim.SetActive(false);
    }

    void emojiChosed()
    {
        // A click that ends a long press only clears the flag, so showing the preview does not
        // also select the emoji. This relies on the release handler running before the click.
        if (bAnimShown)
        {
            bAnimShown = false;
            return;
        }

        // Announces the choice on the "chat" channel with this item's id.
        LogicEvnetSystem.Publish("SpaceEmojiChosed", "chat", emojiId);
    }

    bool bAnimShown = false;
    IEnumerator ShowAnim()
    {
        yield return new WaitForSeconds(0.5f);
        obj_anim.SetActive(true);
        bAnimShown = true;
    }


    /// <summary>
    /// Must be called before any pointer event, because obj_anim is assigned here and the release
    /// handler uses it.
    /// </summary>
    public void SetContent(TeldeRiaBaseLogic.ChatSymbol cs)
    {
        EventTriggerListener.Get(gameObject).onClick = (o) => { emojiChosed(); };
        obj_anim = transform.Find("obj_anim").gameObject;
        img = transform.Find("img").GetComponent<Image>();
        img_anim = transform.Find("obj_anim/img_anim").GetComponent<Image>();
        emojiId = cs.Id;
        // Both images start on the sprite named with the suffix "1" before the frame animation is
        // added.
        img.LoadSprite("emoji", cs.ImageName + "1", true, null, true);
        img_anim.LoadSprite("emoji", cs.ImageName + "1", true, null, true);
        FrameAnimation anim = img_anim.gameObject.AddComponent<FrameAnimation>();
        anim.SetAnim("emoji", cs.ImageName,5);
    }
}

public class SpaceView_forbid_emoji : MonoBehaviour
{
    InputField inputTxt;
    void Awake()
    {
        inputTxt = GetComponent<InputField>();
        inputTxt.onValueChanged.AddListener((string str) =>
        {
            // \p{Cs} matches UTF-16 surrogate code units, so any character outside the Basic
            // Multilingual Plane, as most emoji are, is removed. If the assignment raises the
            // event again, the text no longer has surrogates and stays the same.
            string strNew = Regex.Replace(str, @"\p{Cs}", string.Empty);
            inputTxt.text = strNew;
        });
    }
}

public class SpaceViewemoj : MonoBehaviour
{
    void Awake()
    {
        // Sets a fixed local offset when the object wakes.
        gameObject.transform.localPosition = new Vector3(-35f, 37f, 0);
    }
}

public class Space_ScrollRect : ScrollRect
{
    /// <summary>
    /// Raised from Awake for every onValueChanged, so listeners added here, such as those from
    /// ScrollDragMove, run on each scroll.
    /// </summary>
    public UnityEngine.UI.ScrollRect.ScrollRectEvent onValueChanged2 = new UnityEngine.UI.ScrollRect.ScrollRectEvent();
    /// <summary>
    /// In recycling mode, content and up each hold one child that is not a cell: "up" itself and
    /// its "Image". Each count is therefore reduced by one; 5 and 3 children give 4 + 2 = 6.
    /// </summary>
    public int childsCount
    {
        get
        {
            if (!useScrollBetter)
            {
                return content.childCount;
            }
            else
            {
                return content.childCount - 1 + up.childCount - 1;
            }
        }
    }
    /// <summary>
    /// In recycling mode at most the cells at indices 1 to maxNum are active.
    /// </summary>
    private int maxNum = 6;
    public bool useScrollBetter = false;
    public UnityEngine.UI.ScrollRect.ScrollRectEvent OnBeginDragEvent = new UnityEngine.UI.ScrollRect.ScrollRectEvent();
    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (OnBeginDragEvent != null)
        {
            OnBeginDragEvent.Invoke(Vector2.zero);
        }
    }
    public UnityEngine.UI.ScrollRect.ScrollRectEvent OnEndDragEvent = new UnityEngine.UI.ScrollRect.ScrollRectEvent();
    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (OnEndDragEvent != null)
        {
            OnEndDragEvent.Invoke(Vector2.zero);
        }
    }
    protected override void Awake()
    {
        onValueChanged.AddListener((Vector2 vct) =>
        {
            onValueChanged2.Invoke(vct);
            if (!useScrollBetter)
            {
                return;
            }
        });
        // "up" is optional here, but the recycling paths use up and upimgRect, so useScrollBetter
        // needs a child named "up" that holds an "Image".
        var _up = content.Find("up");
        if(_up != null)
        {
            this.up = _up.GetComponent<RectTransform>();
            upimgRect = up.Find("Image").GetComponent<RectTransform>();
        }
    }
    /// <summary>
    /// Moves cells between content and the "up" holder while scrolling. The cell at index 1 is the
    /// first real cell, and sumdelta is the total height already moved out.
    /// </summary>
    private void onScrolling()
    {
        if (contentRect == null)
        {
            contentRect = content.GetComponent<RectTransform>();
        }
        if (content.childCount <= 1)
        {
            return;
        }
        RectTransform rec = content.transform.GetChild(1).GetComponent<RectTransform>();
        float height = rec.sizeDelta.y;

        NKDebugTool.Log(string.Format("第一个cell的size=={0},位置=={1},累计差值={2}", height, contentRect.anchoredPosition3D.y, sumdelta));
        //cell的高度，往下滑动规定的距离，若是为1，则滑动一个cell修改排序
        if (contentRect.anchoredPosition3D.y - height - sumdelta > 10)
        {
            // Example: cell height 100, sumdelta 0, position 115 gives 15 > 10, so the cell is
            // hidden and moved into up. The spacer image then gets up's size plus 100, sumdelta
            // becomes 100, and the cell at index maxNum is shown.
            rec.transform.SetParent(up.transform);
            rec.gameObject.SetActive(false);

            Vector2 size = up.sizeDelta;
            size.y += height;
            upimgRect.sizeDelta = size;

            sumdelta += height;
            if (content.childCount > maxNum)
            {
                GameObject obj = content.transform.GetChild(maxNum).gameObject;
                obj.SetActive(true);
            }
        }
        else if (contentRect.anchoredPosition3D.y - sumdelta < 5)
        {
            // When up holds only its image, no cell is waiting to be restored.
            if(up.childCount <= 1)
            {
                return;
            }
            // The most recently moved cell returns to index 1. Heights are subtracted again, and
            // the cell past maxNum is hidden so the active count stays the same.
            GameObject obj = up.transform.GetChild(up.childCount - 1).gameObject;
            obj.SetActive(true);
            obj.transform.SetParent(content);
            obj.transform.SetSiblingIndex(1);

            RectTransform rec2 = obj.GetComponent<RectTransform>();

            Vector2 size = up.sizeDelta;
            size.y -= rec2.sizeDelta.y;
            upimgRect.sizeDelta = size;

            sumdelta -= rec2.sizeDelta.y;

            if (content.childCount > maxNum + 1)
            {
                GameObject extraCell = content.transform.GetChild(maxNum + 1).gameObject;
                extraCell.SetActive(false);
            }
        }

    }
    bool isFlag = false;
    /// <summary>
    /// Total height of the cells now held in up; it offsets both thresholds in onScrolling.
    /// </summary>
    private float sumdelta = 0;
    /// <summary>
    /// Puts the new cell at index 1, right after the non-cell child. It then shows indices 1 to
    /// maxNum, hides the rest and scrolls to the top.
    /// </summary>
    public void addSorting(GameObject obj)
    {
        if (!useScrollBetter)
        {
            return;
        }
        obj.transform.SetSiblingIndex(1);
        for (int i = 1; i < content.childCount; i++)
        {
            GameObject isoObj = content.transform.GetChild(i).gameObject;
            isoObj.SetActive(i <= maxNum);
        }
        verticalNormalizedPosition = 1;

    }
    /// <summary>
    /// Shows one cell more than sorting does: with maxNum 6, indices 1 to 7.
    /// </summary>
    public void removeSorting()
    {
        if (!useScrollBetter)
        {
            return;
        }
        for (int i = 1; i < content.childCount; i++)
        {
            GameObject obj = content.transform.GetChild(i).gameObject;
            obj.SetActive(i <= maxNum + 1);
        }
    }
    public void sorting()
    {
        if (!useScrollBetter)
        {
            return;
        }
        for (int i = 1; i < content.childCount; i++)
        {
            GameObject obj = content.transform.GetChild(i).gameObject;
            obj.SetActive(i <= maxNum);
        }
    }
    /// <summary>
    /// Jumps to the top before clearing.
    /// </summary>
    public void DestroyChildren()
    {
        verticalNormalizedPosition = 1;
        if (useScrollBetter)
        {
            // up and its image are moved to the viewport first, so destroying the children of
            // content and up removes only cells. They are then put back, and the spacer height is
            // reset to 0.
            up.SetParent(viewport);
            upimgRect.SetParent(viewport);
            destroyAllChilds(up);
            destroyAllChilds(content);
            up.SetParent(content);
            upimgRect.SetParent(up);

            var sizetemp = upimgRect.sizeDelta;
            sizetemp.y = 0;
            upimgRect.sizeDelta = sizetemp;
        }
        else
        {
            // The cells are destroyed, then unparented so the child count is zero at once.
            destroyAllChilds(content);
            content.DetachChildren();
        }
    }
    private void destroyAllChilds(Transform parentTran)
    {
        // The count is read once; Destroy takes effect at the end of the frame, so child indices
        // do not shift during the loop.
        int count = parentTran.childCount;
        for(int i = 0; i < count; ++ i)
        {
            GameObject.Destroy(parentTran.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Looked up on first use in onScrolling.
    /// </summary>
    private RectTransform contentRect;
    /// <summary>
    /// Holder for cells scrolled out above; set in Awake only when a child named "up" exists.
    /// </summary>
    private RectTransform up;
    /// <summary>
    /// Spacer image inside up, resized to stand in for the height of the cells moved there.
    /// </summary>
    private RectTransform upimgRect;
}

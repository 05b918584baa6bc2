/*
 * Shows the player's mailbox: a left list of mails and a right pane with the selected mail's text,
 * currency amounts and attached goods, all driven by four server commands. Enabling the panel
 * requests the mail list. The list reply rebuilds the left list, selects the first mail and
 * requests that mail's content, and the content reply fills the right pane. Claiming attachments
 * or deleting acts on the currently selected mail, and a successful claim or any delete reply
 * requests the whole list again. mailItemDic and CurMailButton tie server replies and buttons to
 * list entries.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using UnityEngine;
using UnityEngine.UI;

public class EmailPanel : MonoBehaviour
{
    /// <summary>
    /// 右上信息列表
    /// </summary>
    GameObject Content_RightItem;
    /// <summary>
    /// 左上信件列表
    /// </summary>
    GameObject Content_LeftItem;
    /// <summary>
    /// 左上邮件列表翻页用到的
    /// </summary>
    ScrollRect Scl_Email;
    /// <summary>
    /// 右边有附件的界面
    /// </summary>
    GameObject RightPage;
    /// <summary>
    /// 右边附件板块
    /// </summary>
    GameObject RightFujianPage;
    /// <summary>
    /// 左边有信件的界面
    /// </summary>
    GameObject LeftPage;
    /// <summary>
    /// 右边没有附件的界面
    /// </summary>
    GameObject RightPage_Empty;
    /// <summary>
    /// 左边没有信件的界面
    /// </summary>
    GameObject LeftPage_Empty;
    /// <summary>
    /// 信件列表单个按钮物体
    /// </summary>
    GameObject MailItemObj;
    /// <summary>
    /// 信件附件栏单个物体
    /// </summary>
    GameObject MailFujianObj;
    Text RightPageTitle;
    Text MailContent;
    Text MailSender;
    Text MailNum;
    Button GetButton;
    Button DeleteButton;
    /// <summary>
    /// Currently selected list entry; set by SetSeclectedButton, cleared by Refresh, and read by
    /// the claim and delete buttons, which need it to be non-null.
    /// </summary>
    MailItem CurMailButton;
    /// <summary>
    /// Set to the same entry as CurMailButton on every selection.
    /// </summary>
    MailItem LastMailButton;
    /// <summary>
    /// Mails from the latest list reply, in server order; index 0 is selected automatically after
    /// each rebuild.
    /// </summary>
    public List<MailData> MailDataFromServer = new List<MailData>();
    /// <summary>
    /// MailItem存储信件ID和MailItem的映射
    /// </summary>
    public Dictionary<int, MailItem> mailItemDic = new Dictionary<int, MailItem>();
    /// <summary>
    /// Selected attachment slot; changed only through SetSeclectedItem and reset to null by
    /// Refresh.
    /// </summary>
    SellItem CurFuJian;
    /// <summary>
    /// Mailbox capacity from the EmailNumMax system parameter, used only as the denominator of the
    /// mail counter.
    /// </summary>
    int NumMax;
    /// <summary>
    /// 信件无奖励可查看时间间隔(天)
    /// </summary>
    int duation_empty;
    /// <summary>
    /// 信件还有附件可查看时间(天)
    /// </summary>
    int duation_have;
    /// <summary>
    /// 过期提示文字
    /// </summary>
    string str_time = string.Empty;

    /// <summary>
    /// Resolves UI references, loads the two templates, reads limits and registers the four reply
    /// handlers once per instance; OnEnable then issues the list request.
    /// </summary>
    void Awake()
    {
        // Templates are loaded once and reparented under the scene object /DataObject, outside the
        // list; Refresh fills the list with Instantiate clones of MailItemObj.
        MailItemObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/MailItem", null, false);
        MailFujianObj = UIFramework.Core.UIManager.Instance.LoadUiGameObject("View/SellItem", null, false);
        Transform parent = GameObject.Find("/DataObject").transform;
        MailItemObj.transform.SetParent(parent);
        MailFujianObj.transform.SetParent(parent);

        RightPage = transform.Find("RightPage").gameObject;
        LeftPage = transform.Find("LeftPage").gameObject;
        RightFujianPage = transform.Find("RightPage/FuJian").gameObject;
        RightFujianPage.transform.Find("Title2").GetComponent<Text>().text = GameGlobal.GetLang("相关附件");
        Content_RightItem = transform.Find("RightPage/FuJian/Scroll View/Viewport/Content").gameObject;
        Content_LeftItem = transform.Find("LeftPage/Scroll View/Viewport/Content").gameObject;
        Scl_Email = transform.Find("LeftPage/Scroll View").GetComponent<ScrollRect>();
        RightPage_Empty = transform.Find("RightPage_Empty").gameObject;
        LeftPage_Empty = transform.Find("LeftPage_Empty").gameObject;
        RightPageTitle = transform.Find("RightPage/Title").GetComponent<Text>();
        MailContent = transform.Find("RightPage/ScrollView/Viewport/Content/content").GetComponent<Text>();
        MailSender = transform.Find("RightPage/sender").GetComponent<Text>();
        MailNum = transform.Find("RightPage/MailNum").GetComponent<Text>();
        GetButton = transform.Find("RightPage/GetButton").GetComponent<Button>();
        GetButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("领取");
        DeleteButton = transform.Find("RightPage/DeleteButton").GetComponent<Button>();
        DeleteButton.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("删除");
        transform.Find("RightPage_Empty/word").GetComponent<Text>().text = GameGlobal.GetLang("选择一封邮件可以领取奖励") + "!";
        transform.Find("LeftPage_Empty/Text").GetComponent<Text>().text = GameGlobal.GetLang("邮箱是空的") + "!";

        // int.Parse throws if a parameter's text is not an integer, which stops Awake before the
        // handlers below are registered. EmailTimeTwo sets the countdown window for mails without
        // attachments, and EmailTimeOne sets it for mails with attachments.
        NumMax = int.Parse(GameGlobal.GetSystemParamByName("EmailNumMax"));
        duation_empty = int.Parse(GameGlobal.GetSystemParamByName("EmailTimeTwo"));
        duation_have = int.Parse(GameGlobal.GetSystemParamByName("EmailTimeOne"));

        // Icons Money1 to Money4 pair with the labels M1 to M4 that SetRightPage fills.
        PlayerInfo.GetCoinIconSprite(transform.Find("RightPage/FuJian/M1icon").GetComponent<Image>(), PlayerInfo.Type.Money1);
        PlayerInfo.GetCoinIconSprite(transform.Find("RightPage/FuJian/M2icon").GetComponent<Image>(), PlayerInfo.Type.Money2);
        PlayerInfo.GetCoinIconSprite(transform.Find("RightPage/FuJian/M3icon").GetComponent<Image>(), PlayerInfo.Type.Money3);
        PlayerInfo.GetCoinIconSprite(transform.Find("RightPage/FuJian/M4icon").GetComponent<Image>(), PlayerInfo.Type.Money4);

        GetButton.onClick.AddListener(() => { OnClickGetButton(); GlobalMethod.PlayUISound("ui_7", "ui"); });
        DeleteButton.onClick.AddListener(() => { OnClickDeleteButton(); GlobalMethod.PlayUISound("ui_7", "ui"); });

        //网络
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_GETUSERMAILLIST, EmailListReceive);//邮件列表 
        // Handlers are bound to this gameObject; each request method shows a waiting indicator,
        // and the matching handler hides it.
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_GETUSERMAILDATA, MailContentReceive);//邮件内容  
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_FETCHMAILGOODS, GetMailContentReceive);//领取附件
        MonoEventManager.AddServerMsgListener(this.gameObject, (int)TCPServerCmds.CMD_SPR_DELETEUSERMAIL, DeleteMailReceive);//删除邮件


        //多语言转换
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    /// <summary>
    /// Runs on every activation, so the list is fetched again each time the panel is shown, and the
    /// display is rebuilt from that reply.
    /// </summary>
    void OnEnable()
    {
        EmailListRequest();
    }
    /// <summary>
    /// 邮件窗口打开初始化，显示信件
    /// </summary>
    /// <param name="Mailitem"></param>
    public void Init(MailItem Mailitem)
    {
        // Selection goes through the same path as a user click, so it also toggles the attachment
        // area and requests the mail's content.
        OnClickMailButton(Mailitem.gameObject, new object[] { Mailitem });
    }
    /// <summary>
    /// 刷新左表
    /// </summary>
    public void Refresh()
    {
        // Clearing the map and the selection first keeps entries from the previous rebuild out of
        // reach of later replies and buttons, and it makes SetSeclectedButton take its null branch
        // for the new first mail.
        mailItemDic.Clear();
        CurMailButton = null;
        CurFuJian = null;
        //清理左边的层次
        Transform[] childs = Content_LeftItem.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the container itself and, by default, only active
        // children; the name check keeps the container. Destroy takes effect at the end of the
        // frame.
        if (childs != null)
        {
            for (int i = childs.Length - 1; i >= 0; i--)
            {
                if (!childs[i].gameObject.name.Equals("Content"))
                {
                    Destroy(childs[i].gameObject);
                }
            }
        }
        //左边信件侧边栏满满信息总量
        int mailCount = MailDataFromServer != null ? MailDataFromServer.Count : 0;
        // For example, 5 mails with NumMax 50 shows 5/50; a null list counts as 0.
        MailNum.text = string.Format("{0}/{1}", mailCount, NumMax);

        //处理邮件显示
        if (MailDataFromServer != null && MailDataFromServer.Count > 0)
        {
            SetMailPageActive(true);
            // The flag is reused across iterations, but ComputeDateNumStr resets it to false
            // before setting it, so each mail gets its own value.
            bool isOverTime = false;
            for (int i = 0; i < MailDataFromServer.Count; i++)
            {
                GameObject obj = GameObject.Instantiate(MailItemObj);
                if (obj != null)
                {
                    MailItem Mailitem = obj.GetComponent<MailItem>();
                    if (Mailitem != null)
                    {
                        //设置信件数据
                        Mailitem.SetMailItem(MailDataFromServer[i]);
                        // Keyed by MailID so content replies can find the entry; for a duplicate
                        // ID, the map keeps only the last entry.
                        mailItemDic[MailDataFromServer[i].MailID] = Mailitem;

                        // Mails without attachments (adjunctFlag 0) use the duation_empty window,
                        // and all others use duation_have, when deciding whether to show a day
                        // countdown.
                        if (MailDataFromServer[i].adjunctFlag == 0)
                        {
                            Mailitem.SetOverTime(ComputeDateNumStr(Mailitem.MData.overtime, duation_empty, ref isOverTime, Mailitem.MData.LangID), isOverTime);
                        }
                        else
                        {
                            Mailitem.SetOverTime(ComputeDateNumStr(Mailitem.MData.overtime, duation_have, ref isOverTime, Mailitem.MData.LangID), isOverTime);
                        }
                        // The array is captured by the listener and matches OnClickMailButton's
                        // parameter, where index 0 is the entry.
                        object[] param = new object[] { Mailitem };
                        //左边的信件按钮，绑定点击事件，
                        Mailitem.GetComponent<Button>().onClick.AddListener(
                            () => { OnClickMailButton(Mailitem.gameObject, param); GlobalMethod.PlayUISound("click_mail", "ui"); }
                        );
                        // Position and scale are reset after reparenting, so the clone starts at
                        // the container origin at unit scale whatever the template's transform.
                        Mailitem.transform.SetParent(Content_LeftItem.transform);
                        Mailitem.transform.localPosition = Vector3.zero;
                        Mailitem.transform.localScale = Vector3.one;
                    }
                }
            }

            //刷新和选中刷新后的第一封邮件
            Init(this.mailItemDic[MailDataFromServer[0].MailID]);
            
            // Value 1 is the top of a ScrollRect's vertical range.
            Scl_Email.verticalNormalizedPosition = 1;

            // Sizes the content area from the entry count so scrolling covers every mail.
            Content_LeftItem.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(MailDataFromServer.Count);
        }
        else
        {
            // With no mails, the empty-state pages replace both panes, and the claim and delete
            // buttons are hidden along with RightPage.
            SetMailPageActive(false);
        }
    }
    /// <summary>
    /// 刷新右面显示，刷新单个邮件内容和附件，调用服务端的请求请使用此方法中
    /// </summary>
    /// <param name="MD"></param>
    public void RefreshRightPage(MailData MD)
    {
        // Text and currency fields are refreshed for every mail; the goods area below is rebuilt
        // only when GoodsList has entries, and otherwise it is left untouched, with its visibility
        // set by SetFuJianActive.
        SetRightPage(MD);
        if (MD.GoodsList != null && MD.GoodsList.Count > 0)
        {
            Transform[] childs = Content_RightItem.GetComponentsInChildren<Transform>();
            if (childs != null)
            {
                for (int i = childs.Length - 1; i >= 0; i--)
                {
                    if (!childs[i].gameObject.name.Equals("Content"))
                    {
                        Destroy(childs[i].gameObject);
                    }
                }
            }
            for (int i = 0; i < MD.GoodsList.Count; i++)
            {
                // Creates one icon per goods entry under the attachment content, showing GCount as
                // its count.
                PackItem packItem = UIUtility.AddGoodsIcon(Content_RightItem.transform, MD.GoodsList[i], TipsSender.BaseDes,
                    false, null, MD.GoodsList[i].GCount);
                packItem._packItemType = PackItemType.None;
            }
            Content_RightItem.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(MD.GoodsList.Count);
        }
    }
    /// <summary>
    /// 左边信件按钮点击事件（邮件按钮列表）
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="s">第一个参数为*MailItem*，被点击的邮件对象</param>
    public void OnClickMailButton(GameObject btn, object[] s)
    {
        // Only s[0] is read; it must be a MailItem, because the as-cast result is used without a
        // null check.
        if (s != null && s[0] != null)
        {
            MailItem temp = s[0] as MailItem;
            // A nonzero adjunctFlag shows the attachment area and the claim button and hides
            // delete.
            SetFuJianActive(temp.MData.adjunctFlag != 0);
            SetSeclectedButton(temp);
            // The right pane is not filled here; it updates when MailContentReceive handles the
            // reply.
            MailContentRequest(temp.MData.MailID);
        }
    }
    /// <summary>
    /// 右边附件被点击的事件
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="s">第一个参数为*SellItem*，被点击的邮件物品栏对象</param>
    public void OnClickFuJianItem(GameObject btn, object[] s)
    {
        if (s != null && s[0] != null)
        {
            SellItem temp = s[0] as SellItem;
            SetSeclectedItem(temp);
            // Marks the slot as selected, then opens an item tips view for its MailGD.
            UISystem.Push(new TipsContext(new TipsData(temp.MailGD, TipsSender.TradeBank)), false);//选中右侧附件物体
        }
    }
    /// <summary>
    /// 领取附件
    /// </summary>
    public void OnClickGetButton()
    {
        // Needs a selected mail; Refresh selects one whenever the list is non-empty, and this
        // button sits on RightPage, which is hidden when the list is empty.
        GetMailContentRequest(CurMailButton.MData.MailID);
    }
    /// <summary>
    /// 删除邮件
    /// </summary>
    public void OnClickDeleteButton()
    {
        // The ID is sent as text; the list is fetched again when the reply arrives.
        DeleteMailRequest(CurMailButton.MData.MailID.ToString());
    }
    /// <summary>
    /// 刷新右侧附件状态
    /// </summary>
    /// <param name="active"></param>
    public void SetFuJianActive(bool active)
    {
        RightFujianPage.gameObject.SetActive(active);
        //右侧有附件时，显示领取按钮领取附件到背包
        GetButton.gameObject.SetActive(active);
        //右侧有附件时，删除按钮不显示，点击领取按钮才能删除
        DeleteButton.gameObject.SetActive(!active);
    }
    /// <summary>
    /// 更改左侧选中的邮件按钮
    /// </summary>
    /// <param name="temp"></param>
    public void SetSeclectedButton(MailItem temp)
    {
        // The first selection after a rebuild has nothing to unmark; otherwise the previous entry
        // is unmarked before the new one is marked. Selecting the same entry twice unmarks it and
        // then marks it again.
        if (null == CurMailButton)
        {
            this.CurMailButton = temp;
            CurMailButton.SetSeclected(true);
            LastMailButton = this.CurMailButton;
        }
        else
        {
            CurMailButton.SetSeclected(false);
            this.CurMailButton = temp;
            LastMailButton = this.CurMailButton;
            CurMailButton.SetSeclected(true);
        }
    }
    /// <summary>
    /// 更改右侧附件面板
    /// </summary>
    /// <param name="temp"></param>
    public void SetSeclectedItem(SellItem temp)
    {
        // Same pattern as SetSeclectedButton: the previous slot is unmarked, then the new one is
        // marked.
        if (null == CurFuJian)
        {
            this.CurFuJian = temp;
            CurFuJian.SetSeclected(true);
        }
        else
        {
            CurFuJian.SetSeclected(false);
            this.CurFuJian = temp;
            CurFuJian.SetSeclected(true);
        }
    }
    /// <summary>
    /// 设置附页内容并绑定数据
    /// </summary>
    /// <param name="temp"></param>
    public void SetRightPage(MailData temp)
    {
        RightPageTitle.text = temp.Subject;
        MailContent.text = temp.Content;
        // The sender line reads label:name, with the send time on the next line; the label is
        // localized with the mail's LangID.
        MailSender.text = string.Format("{0}:{1}\n{2}", GameGlobal.GetLangWithId("发送者", temp.LangID), temp.SenderRName, temp.SendTime);

        // M1 to M4 show Tongqian, Yinliang, BindingDomans and YuanBao, matching the icon order set
        // in Awake.
        transform.Find("RightPage/FuJian/M1").GetComponent<Text>().text = temp.Tongqian.ToString();
        transform.Find("RightPage/FuJian/M2").GetComponent<Text>().text = temp.Yinliang.ToString();
        transform.Find("RightPage/FuJian/M3").GetComponent<Text>().text = temp.BindingDomans.ToString();
        transform.Find("RightPage/FuJian/M4").GetComponent<Text>().text = temp.YuanBao.ToString();
    }
    /// <summary>
    /// 设置信件界面和空信箱界面的显示状态
    /// </summary>
    /// <param name="active"></param>
    public void SetMailPageActive(bool active)
    {
        // The mail panes and the empty-state panes are always shown opposite each other.
        RightPage.SetActive(active);
        LeftPage.SetActive(active);
        RightPage_Empty.SetActive(!active);
        LeftPage_Empty.SetActive(!active);
    }
    /// <summary>
    /// 获得过期提示文字
    /// </summary>
    /// <param name="overtime">过期时间</param>
    /// <param name="duation">持续日期，当作时间跨度为(x)天以内的时间时，显示具体到某个时间的格式</param>
    /// <param name="isOverTime">是否过期</param>
    /// <returns></returns>
    public string ComputeDateNumStr(long overtime, int duation, ref bool isOverTime, int eMailId)
    {
        // Returns the expiry label and sets isOverTime to true whenever a label is produced;
        // eMailId is passed to GetLangWithId as the language ID, and the result is also kept in
        // str_time.
        DateTime CurTime = TimeManager.GetCorrectDateTime();

        // overtime is in milliseconds; multiplying by 10000 converts it to DateTime ticks of 100
        // ns counted from year 1.
        DateTime OverTime = new DateTime(overtime * 10000);
        // A positive span means the mail has not expired; every component of a negative span is
        // zero or negative.
        TimeSpan replytime = OverTime - CurTime;
        isOverTime = false;
        str_time = string.Empty;
        //天
        if (replytime.Days >= 1 && replytime.Days <= duation)
        {
            // Example: 2 days 3 hours left with duation 7 gives the day message with 2. With 10
            // days left and duation 7, no branch matches, so the label stays empty and isOverTime
            // stays false.
            str_time = string.Format(GameGlobal.GetLangWithId("{0}天后过期", eMailId), replytime.Days);
            isOverTime = true;
        }
        //小时
        else if (replytime.Days == 0 && replytime.Days < 1)
        {
            // Less than a day left: 5 h 20 min shows hours and minutes. A span of seconds only, or
            // a negative span, falls through to the expired check below.
            if (replytime.Hours > 0 || replytime.Minutes > 0)
            {
                isOverTime = true;
                str_time = string.Format(GameGlobal.GetLangWithId("{0}小时{1}分钟后过期", eMailId), replytime.Hours, replytime.Minutes);
            }
        }
        // Matches a span of exactly zero and any past time; for example, 1 minute ago gives Days
        // 0, Hours 0 and Minutes -1.
        if (replytime.Days <= 0 && replytime.Hours <= 0 && replytime.Minutes <= 0)
        {
            isOverTime = true;
            str_time = GameGlobal.GetLangWithId("已过期", eMailId);
        }

        return str_time;
    }
    /// <summary>
    /// 请求邮件列表信息
    /// </summary>
    public void EmailListRequest()
    {
        // The indicator stays up until a reply handler calls HideNetWaiting.
        HintMsgView.ShowNetWaiting(30, 1.0f);
        GameNetworkManager.SpriteGetUserMailList(GameGlobal.Data.CurrentSession.RoleID);
    }
    /// <summary>
    /// 接收邮件列表信息
    /// </summary>
    /// <param name="e"></param>
    public void EmailListReceive(NetworkEventArgs e)
    {
        // The list is cleared before the type check, so a payload that is not a List<MailData>
        // leaves it empty, and Refresh then shows the empty mailbox.
        MailDataFromServer.Clear();
        HintMsgView.HideNetWaiting();
        List<MailData> infos = e.protoObj as List<MailData>;
        if(infos != null)
        {
            for(int i = 0;i < infos.Count;i++)
            {
                var info = infos[i];
                MailDataFromServer.Add(info);
            }
        }
        Refresh();
    }
    /// <summary>
    /// 请求邮件内容
    /// </summary>
    /// <param name="mailid"></param>
    public void MailContentRequest(int mailid)
    {
        HintMsgView.ShowNetWaiting(30, 1.0f);
        GameNetworkManager.SpriteGetUserMailData(GameGlobal.Data.CurrentSession.RoleID, mailid);
    }
    /// <summary>
    /// 响应邮件内容
    /// </summary>
    /// <param name="e"></param>
    public void MailContentReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        // A null or wrong-type payload only shows a failure hint and leaves the right pane
        // unchanged.
        MailData mailData = e.protoObj as MailData;
        if (mailData == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("邮件显示失败"));
        }
        else
        {
            //更新已读状态
            mailItemDic[mailData.MailID].SetMailItem(mailData);
            // The list entry is updated with the full data before the pane is filled; the reply's
            // MailID must already be in mailItemDic, because the indexer throws for a missing key.
            RefreshRightPage(mailData);
        }
    }
    /// <summary>
    /// 请求领取邮件
    /// </summary>
    public void GetMailContentRequest(int mailid)
    {
        HintMsgView.ShowNetWaiting(30, 1.0f);
        GameNetworkManager.SpriteFetchMailGoods(GameGlobal.Data.CurrentSession.RoleID, mailid);
    }
    /// <summary>
    /// 响应邮件领取
    /// </summary>
    /// <param name="e"></param>
    public void GetMailContentReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        // Exactly three fields are required (result code, mail ID and goods ID); otherwise the
        // handler returns with the indicator already hidden.
        if (!GameGlobal.AssertException(e.fields.Length == 3,
                string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length,
                    (TCPServerCmds)e.CmdID)))
            return;
        int ret = int.Parse(e.fields[0]);
        int mailid = int.Parse(e.fields[1]);
        int goodsid = int.Parse(e.fields[2]);
        string strTips = string.Empty;
        // Only Succeed fetches the list again, which rebuilds both panes; the other codes just
        // choose the hint text.
        switch (ret)
        {
            case (int)MailReturn.OtherFail:
                strTips = "该邮件奖励已经提取过";
                break;
            case (int)MailReturn.EmptyMail:
                strTips = "该邮件没有奖励物品";
                break;
            case (int)MailReturn.NotEqual:
                strTips = "奖励提取的物品数量与邮件奖励列表数量不一致，提取失败";
                break;
            case (int)MailReturn.TipsMsg:
                strTips = "背包空间不足，请清理背包";
                break;
            case (int)MailReturn.Succeed:
                strTips = "邮件奖励领取成功！";
                EmailListRequest();
                break;
        }
        // The chosen text is passed through GetLang as a language key.
        HintMsgView.Hint(GameGlobal.GetLang(strTips));
    }

    /// <summary>
    /// 请求删除邮件
    /// </summary>
    /// <param name="id"></param>
    public void DeleteMailRequest(string id)
    {
        HintMsgView.ShowNetWaiting(30, 1.0f);
        GameNetworkManager.SpriteDeleteUserMail(GameGlobal.Data.CurrentSession.RoleID, id);
    }
    /// <summary>
    /// 响应邮件删除
    /// </summary>
    /// <param name="e"></param>
    public void DeleteMailReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        // Same three-field check as in the claim reply.
        if (!GameGlobal.AssertException(e.fields.Length == 3,
                string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length,
                    (TCPServerCmds)e.CmdID)))
            return;
        int ret = int.Parse(e.fields[0]);
        string strmailid = e.fields[1];
        int mailid = int.Parse(e.fields[2]);
        // The list is fetched again whatever result code fields[0] holds.
        EmailListRequest();
    }
}

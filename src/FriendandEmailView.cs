/*
 * A tabbed window that switches between the friend, mail and notice pages and runs the mail
 * request and reply exchanges with the server. Awake caches the buttons and panels, localises the
 * tab labels, and wires each tab to set PState and then call SetPageActive. Each Request method
 * shows a waiting hint and sends a command keyed by the current role id. The matching Receive
 * method hides the hint and updates EmailPanel. Fetching goods and deleting a mail both end by
 * asking for the mail list again, so MailDataFromServer is rebuilt from the next list reply.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using UIFramework;
public class FriendandEmailView : BaseView
{
    /// <summary>
    /// Lets Init select the mail page only once per instance.
    /// </summary>
    private bool IsFirst = true;
    [HideInInspector]
    public PageState PState;
    private Button FriendBtn;
    private Button EmailBtn;
    private Button InformBtn;
    private Button Close;
    private GameObject EmailPanelObj;
    private GameObject FriendPanelObj;
    private GameObject InformPanelObj;
    private EmailPanel EmailPanelPage;
    private FriendPanel FriendPanelPage;
    [HideInInspector]
    public List<MailData> MailDataFromServer = new List<MailData>();
    /// <summary>
    /// NONE shows the mail panel without highlighting a tab, and INFORM shows its panel with no
    /// highlight either.
    /// </summary>
    public enum PageState
    { 
        NONE,
        FRIEND,
        EMAIL,
        INFORM,
    }

    void Awake()
    {
        FriendBtn = transform.Find("BTNContiner/FriendBtn").GetComponent<Button>();
        EmailBtn = transform.Find("BTNContiner/EmailBtn").GetComponent<Button>();
        InformBtn = transform.Find("BTNContiner/InformBtn").GetComponent<Button>();
        Close = transform.Find("BTNContiner/CloseBtn").GetComponent<Button>();
        EmailPanelObj = transform.Find("PageContiner/EmailPanel").gameObject;
        FriendPanelObj = transform.Find("PageContiner/FriendPanel").gameObject;
        InformPanelObj = transform.Find("PageContiner/InformPanel").gameObject;
        EmailPanelPage = EmailPanelObj.GetComponent<EmailPanel>();
        FriendPanelPage = FriendPanelObj.GetComponent<FriendPanel>();


        FriendBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("好友");
        EmailBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("邮件");
        InformBtn.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("通知");
        FriendBtn.onClick.AddListener(() =>
        {
            PState = PageState.FRIEND;
            SetPageActive();
            GlobalMethod.PlayUISound("ui_4");
        });
        EmailBtn.onClick.AddListener(() =>
        {
            PState = PageState.EMAIL;
            SetPageActive();
            GlobalMethod.PlayUISound("ui_4");
        });
        InformBtn.onClick.AddListener(() =>
        {
            PState = PageState.INFORM;
            SetPageActive();
            GlobalMethod.PlayUISound("ui_4");
        });
        Close.onClick.AddListener(() =>
        {
            // Close pops this view through UISystem.
            UISystem.Pop(UIType.FriendandEmailView,true);
            GlobalMethod.PlayUISound("ui_8");
        });
        Init();
    }
    void Init()
    { 
        if(IsFirst)
        { 
            PState = PageState.EMAIL;
            SetPageActive();
            IsFirst = false;
        }
           
    }
    public void SetPageActive()
    {
        // Clearing every panel and highlight first means only the panel chosen below stays
        // visible.
        SetAllFlase();
        switch (PState)
        { 
            case PageState.NONE:
                EmailPanelObj.SetActive(true);
                break;
            case PageState.EMAIL:
                EmailPanelObj.SetActive(true);
                EmailBtn.transform.Find("bg").gameObject.SetActive(true);
                break;
            case PageState.FRIEND:
                FriendPanelObj.SetActive(true);
                FriendBtn.transform.Find("bg").gameObject.SetActive(true);
                break;
            case PageState.INFORM:
                InformPanelObj.SetActive(true);
                break;
        }
    }
    public void SetAllFlase()
    { 
        EmailPanelObj.SetActive(false);
        FriendPanelObj.SetActive(false);
        InformPanelObj.SetActive(false);
        FriendBtn.transform.Find("bg").gameObject.SetActive(false);
        EmailBtn.transform.Find("bg").gameObject.SetActive(false);
    }
    /// <summary>
    /// CS_SMAIL_USERMAILLIST—获取邮件列表数据
    /// </summary>
    public void EmailListRequest()
    {
        HintMsgView.ShowNetWaiting();
        GameNetworkManager.SpriteGetUserMailList(GameGlobal.Data.CurrentSession.RoleID);
    }
    /// <summary>
    /// CS_SMAIL_USERMAILLIST—获取邮件列表返回数据
    /// </summary>
    /// <param name="e"></param>
    public void EmailListReceive(NetworkEventArgs e)
    {
        // The list is cleared before the cast, so a reply whose protoObj is not a List<MailData>
        // leaves it empty, and Refresh then shows no mails.
        MailDataFromServer.Clear();

        HintMsgView.HideNetWaiting();

        List<MailData> mailDataList = e.protoObj as List<MailData>;
        if (mailDataList != null)
        {
            for (int i = 0; i < mailDataList.Count; ++i)
            {
                var item = mailDataList[i];
                MailDataFromServer.Add(item);
            }
        }

        EmailPanelPage.Refresh();
    }
    /// <summary>
    /// CS_SMAIL_USERMAILDATA—获取指定邮件内容请求
    /// </summary>
    /// <param name="mailid"></param>
    public void MailContentRequest(int mailid)
    {
        HintMsgView.ShowNetWaiting();
        GameNetworkManager.SpriteGetUserMailData(GameGlobal.Data.CurrentSession.RoleID, mailid);
    }
    /// <summary>
    /// CS_SMAIL_USERMAILDATA—获取指定邮件内容返回数据
    /// </summary>
    /// <param name="e"></param>
    public void MailContentReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        // A missing reply or one of the wrong type shows a failure hint and leaves the right page
        // as it was.
        MailData mailData = e.protoObj as MailData;
        if(mailData == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("邮件显示失败"));
            return;
        }

        EmailPanelPage.RefreshRightPage(mailData);
    }
    /// <summary>
    /// CS_SMAIL_FETCHMAILGOODS—提取邮件物品请求
    /// </summary>
    /// <param name="mailid"></param>
    public void GetMailContentRequest(int mailid)
    {
        HintMsgView.ShowNetWaiting();
        GameNetworkManager.SpriteFetchMailGoods(GameGlobal.Data.CurrentSession.RoleID, mailid);
    }
    /// <summary>
    /// CS_SMAIL_FETCHMAILGOODS—提取邮件物品返回数据
    /// </summary>
    /// <param name="e"></param>
    public void GetMailContentReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        // The reply must carry exactly three fields: role id, mail id and return code. Any other
        // count makes AssertException return false, so the method exits without a hint or a list
        // refresh.
        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID))) return;

        int roleID = int.Parse(e.fields[0]);
        int mailID = int.Parse(e.fields[1]);

        int retCode = int.Parse(e.fields[2]);
        string result = string.Empty;
        // Each known return code maps to a message, for example -125 gives the bag-full text and 1
        // gives success. An unlisted code leaves result empty, and that empty text is still passed
        // to GetLang and Hint.
        switch (retCode)
        {
            case -121:
                result = "该邮件奖励已经提取过";
                break;
            case -120:
                result = "该邮件没有奖励物品";
                break;
            case -150:
                result = "奖励提取的物品数量与邮件奖励列表数量不一致，提取失败";
                break;
            case -125:
                result = "背包空间不足，请清理背包";
                break;
            case 1:
                result = "邮件奖励领取成功";
                break;
        }
        HintMsgView.Hint(GameGlobal.GetLang(result));
        //刷新列表
        EmailListRequest();
    }
    /// <summary>
    /// CS_SMAIL_DELUSERMAIL—删除用户邮件请求
    /// </summary>
    /// <param name="id"></param>
    public void DeleteMailRequest(string id)
    {
        HintMsgView.ShowNetWaiting();
        GameNetworkManager.SpriteDeleteUserMail(GameGlobal.Data.CurrentSession.RoleID, id);
    }
    /// <summary>
    /// CS_SMAIL_DELUSERMAIL—删除用户邮件返回数据
    /// </summary>
    /// <param name="e"></param>
    public void DeleteMailReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID))) return;

        int roleID = int.Parse(e.fields[0]);
        string deleteID = e.fields[1];
        // The fields are role id, deleted mail id and a success flag; the list is requested again
        // whatever the flag says.
        int isSuccess = int.Parse(e.fields[2]);

        //邮件删除之后刷新页面信息
        EmailListRequest();
    }
}

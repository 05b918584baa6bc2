/*
 * Dialog shown when the account has been logged in on another device. It localizes its title,
 * message and button labels. It then either returns to login or, unless
 * GameSceneNode.IsBackToLogin is set, goes through the network ping-timeout handling to reconnect.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
public class HintMsgKickBoxView : BaseView
{
    private Text txt_title;
    private Button btn_cancle;
    private Button btn_sure;
    private Text txt_content;
    private Text txt_cancle;
    private Text txt_sure;

    /// <summary>
    /// Child paths are fixed to the prefab_msgBox hierarchy; btn_1 is cancel and btn_2 is confirm.
    /// </summary>
    void Awake()
    {
        txt_title = transform.Find("prefab_msgBox/txt_title").GetComponent<Text>();
        btn_cancle = transform.Find("prefab_msgBox/btn_1").GetComponent<Button>();
        btn_sure = transform.Find("prefab_msgBox/btn_2").GetComponent<Button>();
        txt_content = transform.Find("prefab_msgBox/txt_content").GetComponent<Text>();
        txt_cancle = transform.Find("prefab_msgBox/btn_1/Text").GetComponent<Text>();
        txt_sure = transform.Find("prefab_msgBox/btn_2/Text").GetComponent<Text>();
    }

    public override void StartEx()
    {
        base.StartEx();
        txt_title.text = GameGlobal.GetLang("断开连接");
        txt_cancle.text = GameGlobal.GetLang("返回登录");
        txt_sure.text = GameGlobal.GetLang("重新连接");
        txt_content.text = GameGlobal.GetLang("连接已断开，您的账号在其他设备上登录");

        btn_cancle.onClick.AddListener(OnClickBtnCancle);
        btn_sure.onClick.AddListener(OnClickBtnSure);

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    private void OnClickBtnCancle()
    {
        // 直接退回登录
        GameSceneNode.Instance.BackToLogin();
        // Both handlers close this dialog themselves after acting.
        UISystem.CloseView(UIType.HintMsgKickBoxView, false);
    }

    private void OnClickBtnSure()
    {
        // 重新连接
        if (!GameSceneNode.IsBackToLogin)
        {
            // Reconnection reuses the ping timeout handling.
            GameNetworkManager.PingTimeOut();
        }
        UISystem.CloseView(UIType.HintMsgKickBoxView, false);
    }
}

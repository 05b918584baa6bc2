/*
 * Shows an incoming engagement request and lets the player agree or refuse it. Awake caches the
 * widgets, fills the fixed texts and wires the three buttons. OnEnter fills in the applicant's
 * name. Both answer buttons read the applicant's role ID from the player's stored request, send it
 * with an answer code, and close the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// 订婚申请回复界面类
/// </summary>
public class EngagedReplyView : BaseView {
  Button closeBtn;  //关闭按钮
  Button sureBtn;   //确定按钮
  Button refuseBtn; //拒绝按钮
  Text nameTxt;     //名称文字
  Text contentTxt;  //内容文字
  void Awake() {
    // Child paths must match the prefab: btn1 is agree and btn2 is refuse, so swapping them in the
    // prefab swaps the answers sent.
    closeBtn = transform.Find("closeBtn").GetComponent<Button>();
    sureBtn = transform.Find("btn1").GetComponent<Button>();
    refuseBtn = transform.Find("btn2").GetComponent<Button>();
    nameTxt = transform.Find("titleTxt").GetComponent<Text>();
    contentTxt = transform.Find("contentTxt").GetComponent<Text>();

    //订婚宣言
    contentTxt.text = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedText");
    //结婚宣言
    transform.Find("titleTxt").GetComponent<Text>().text = GameGlobal.GetLang("结婚宣言");
    //同意
    transform.Find("btn1/Text").GetComponent<Text>().text = GameGlobal.GetLang("同意");
    //拒绝
    transform.Find("btn2/Text").GetComponent<Text>().text = GameGlobal.GetLang("拒绝");

    //各按钮的点击处理逻辑
    closeBtn.onClick.AddListener(() => {
      UISystem.CloseView(UIType.EngagedReplyView);
    });
    //同意按钮
    sureBtn.onClick.AddListener(() => {
      // The applicant ID is read when the button is clicked, not cached, so it follows whatever
      // request roleData holds at that moment.
      int id = GameGlobal.Data.roleData.EngagedApply.OtherRoleID;
      // Code 2 is the agree answer; the refuse button sends 3 on the same request, and EngagedView
      // sends 1 when it applies.
      GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, 2, id);
      UISystem.CloseView(UIType.EngagedReplyView);
    });
    //拒绝按钮
    refuseBtn.onClick.AddListener(() => {
      int id = GameGlobal.Data.roleData.EngagedApply.OtherRoleID;
      GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, 3, id);
      UISystem.CloseView(UIType.EngagedReplyView);
    });
  }
  
  /// <summary>
  /// 界面成功加载回调处理逻辑
  /// </summary>
  /// <param name="context"></param>
  public override void OnEnter(BaseContext context) {
    // The name is set on each entry, not in Awake, because the pending request can differ each
    // time the view opens.
    nameTxt.text = GameGlobal.Data.roleData.EngagedApply.OtherRoleName;
  }
}

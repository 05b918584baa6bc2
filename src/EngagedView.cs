/*
 * Runs the engagement request screen, plus a small static event hub that outside code uses to
 * reach the open screen. On entry the view builds a list of mutual friends sorted by friend value,
 * prefills the dowry with the configured minimum, and subscribes to both hub events. The apply
 * button runs in two passes: the first sends a friend-value query for the typed name, and SerchEvt
 * receives the reply value, sets hasThisFriend and calls the apply check again. The second pass
 * checks level, friend value, the dowry range and money before sending the request. Closes
 * unsubscribes, destroys the row clones and closes the view, so it must pair with OnEnter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// 订婚事件管理类
/// </summary>
public class EngagedEventManager {
  /// <summary>
  /// 订婚界面事件
  /// </summary>
  public static EngagedViewEvent engagedViewEvt;
  /// <summary>
  /// Static, so any code can raise it while the view is subscribed; with no subscriber the dispatch
  /// does nothing.
  /// </summary>
  public static SearchFriendEvent serchFriendEvt;
  /// <summary>
  /// 派发订婚界面消息
  /// </summary>
  /// <param name="canClose">是否允许关闭</param>
  public static void Dispatch_EngagedViewEvent(bool canClose) {
    // The null check makes a dispatch harmless when no screen is open.
    if (engagedViewEvt != null) {
      engagedViewEvt(canClose);
    }
  }
  /// <summary>
  /// friendValue is the searched role's friend value; -1 means no such role (see SerchEvt).
  /// </summary>
  public static void Dispatch_SerchFriendEvent(int friendValue) {
    if (serchFriendEvt != null) {
      serchFriendEvt(friendValue);
    }
  }
}
/// <summary>
/// 订婚界面
/// </summary>
public class EngagedView : BaseView {
  Button cancelBtn;  //取消按钮
  Button engagedBtn; //订婚按钮
  Button friendBtn;  //好友列表按钮
  /// <summary>
  /// Panel that friendBtn toggles and listBtn hides; a name picked from the list also hides it.
  /// </summary>
  GameObject friendList; //订婚好友列表
  InputField engagedNameTxt; //订婚名称文字
  InputField engagedCostTxt; //订婚花费金币文字
  Transform listContent; //列表的容器
  /// <summary>
  /// Template row, cloned once per friend; the clones are tracked in list so Closes can destroy
  /// them.
  /// </summary>
  GameObject initObj;  //初始化对象
  List<GameObject> list = new List<GameObject>();
  Button listBtn;
  Transform keyboard;//键盘容器
  GameObject imgMark; //领取订婚奖励图标
  Text titleTxt;  //首次订婚文字
  /// <summary>
  /// 初始化
  /// </summary>
  void Awake() {
    titleTxt = transform.Find("titleTxt").GetComponent<Text>();
    imgMark = transform.Find("imgMark").gameObject;
    keyboard = transform.Find("keyBoard");
    listBtn = transform.Find("friendList/btn").GetComponent<Button>();
    cancelBtn = transform.Find("btn1").GetComponent<Button>();
    engagedBtn = transform.Find("btn2").GetComponent<Button>();
    friendBtn = transform.Find("friendBtn").GetComponent<Button>();
    friendList = transform.Find("friendList").gameObject;
    listContent = transform.Find("friendList/Scroll View/Viewport/Content");
    initObj = transform.Find("friendList/Scroll View/Viewport/Content/nameTxt").gameObject;
    engagedNameTxt = transform.Find("InputTxt1").GetComponent<InputField>();
    engagedCostTxt = transform.Find("InputTxt2").GetComponent<InputField>();
    // Integer-only content blocks letters, but the text can still be empty, which the range checks
    // treat as 0.
    engagedCostTxt.contentType = UnityEngine.UI.InputField.ContentType.IntegerNumber;
    engagedCostTxt.keyboardType = TouchScreenKeyboardType.Default;
    engagedNameTxt.keyboardType = TouchScreenKeyboardType.Default;
    engagedCostTxt.shouldHideMobileInput = true;
    transform.Find("btn1/Text").GetComponent<Text>().text = GameGlobal.GetLang("取消");
    transform.Find("btn2/Text").GetComponent<Text>().text = GameGlobal.GetLang("订婚");
    transform.Find("imgMark/Text").GetComponent<Text>().text = GameGlobal.GetLang("已领取过首次订婚奖励");
    transform.Find("friendBtn/Text").GetComponent<Text>().text = GameGlobal.GetLang("好友列表");
    transform.Find("friendList/titleTxt").GetComponent<Text>().text = GameGlobal.GetLang("好友列表");
    //首次订婚奖励
    string str = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedRewardGoods");
   
    //以“|”为点进行分割，每项为 goodID,Num,是否绑定
    string[] rewardTemp = str.Split('|');
    // Reward entry j fills child "item"+j, so the prefab needs at least as many item children as
    // the config has entries. For example, "1001,5,1" shows good 1001 with count 5 and the bound
    // background.
    for (int j = 0; j < rewardTemp.Length; j++) {
      Transform item = transform.Find("item" + j);
      item.gameObject.SetActive(true);
      //以“,”为点进行分割
      string[] itemData = rewardTemp[j].Split(',');
      //订婚奖励图标
      Image orderItemImg = item.Find("icon").GetComponent<Image>();
      //绑定状态的背景
      GameObject orderBangdImg = item.Find("bangd").gameObject;
      GameObject orderBangdText = item.Find("bangText").gameObject;
      //领取数量
      Text countTxt = item.Find("count").GetComponent<Text>();
      LanguagesManager.Instance.OnLoadSprite(item.Find("bangd").GetComponent<Image>(), "spineCommon", "N_beibao_bang", false);
      // The break at the end makes this loop run once, so each entry reads only fields 0, 1 and 2.
      for (int i = 0; i < itemData.Length;) {
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(itemData[ 0 ]));
        GlobalMethod.AsynLoadSprite(orderItemImg, "goods", node.IconCode + "", false);
        countTxt.text = itemData[ 1 ];

        // Only the exact text "1" marks an item as bound; any other value hides the bound
        // background.
        orderBangdImg.SetActive(itemData[ 2 ] == ("1"));

        Button showTips = item.transform.GetComponent<Button>();
        // This listener is added once per entry, so one click opens the tip once.
        showTips.onClick.AddListener(() => {
          GoodsData data = GameGlobal.GetDummyGoodsData(
            node.ID);
          UISystem.Push(new TipsContext(new TipsData(data, TipsSender.CommonNoBtn)));
        });
        break;
      }
    }
    EventTriggerListener.Get(cancelBtn.gameObject).onDown = delegate
     {
       GlobalMethod.PlayUISound("ui_8", "ui");
     };
    //取消按钮点击事件
    cancelBtn.onClick.AddListener(() => {
      Closes();
    });
    //订婚按钮点击事件
    engagedBtn.onClick.AddListener(() => {
      engagedBtnClick();
    });
    friendBtn.onClick.AddListener(() => {
      friendList.SetActive(!friendList.activeSelf);
    });
    listBtn.onClick.AddListener(() => {
      friendList.SetActive(false);
    });
    // Checking when editing ends applies both the minimum and the maximum; the live check below
    // only caps the maximum, so the player can still type a partial number.
    engagedCostTxt.onEndEdit.AddListener((s) => {
      engagedCostTxtJudge();
    });
    engagedCostTxt.onValueChanged.AddListener((s) =>
    {
      var maxDowry = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MaxDowryNum");
      int maxNum = int.Parse(maxDowry);
      string tmpStr = engagedCostTxt.text;
      // An empty field counts as 0 here, so clearing the field passes the maximum check without a
      // hint.
      if (tmpStr == string.Empty) {
        tmpStr = "0";
      }
      if (int.Parse(tmpStr) > maxNum)
      {
        HintMsgView.Hint(GameGlobal.GetLang("聘金数量不多于") + maxNum);
        // With a maximum of 9999, typing 12000 shows the hint and resets the text to 9999.
        engagedCostTxt.text = maxNum.ToString();
      }
    });

    EventTriggerListener.Get(engagedCostTxt.gameObject).onClick = OnClickNumInPutBtn;
  }

  /// <summary>
  /// Clamps the dowry text to the configured range, maximum first. The text is read again before
  /// the minimum check because the maximum step may have rewritten it. With min 100 and max 9999:
  /// an empty field becomes 100, 50 becomes 100, and 12000 becomes 9999.
  /// </summary>
  void engagedCostTxtJudge() {
    var maxDowry = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MaxDowryNum");
    int maxNum = int.Parse(maxDowry);
    string tmpStr = engagedCostTxt.text;
    if (tmpStr == string.Empty) {
      tmpStr = "0";
    }
    if (int.Parse(tmpStr) > maxNum) {
      HintMsgView.Hint(GameGlobal.GetLang("聘金数量不多于") + maxNum);
      engagedCostTxt.text = maxNum.ToString();
    }

    var minDowry = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MinDowryNum");
    int minDowryNum = int.Parse(minDowry);
    tmpStr = engagedCostTxt.text;
    if (tmpStr == string.Empty) {
      tmpStr = "0";
    }
    if (int.Parse(tmpStr) < minDowryNum) {
      HintMsgView.Hint(GameGlobal.GetLang("聘金数量不少于") + minDowryNum);
      engagedCostTxt.text = minDowryNum.ToString();
    }

  }
  
  /// <summary>
  /// Opens the numeric keyboard bounded by the same config range. An empty minimum counts as 0. The
  /// chosen value goes through engagedCostTxtJudge again before it stays in the field.
  /// </summary>
  public void OnClickNumInPutBtn(GameObject go) {
    var maxDowry = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MaxDowryNum");
    int maxNum = int.Parse(maxDowry);
    var minDowry = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MinDowryNum");
    if (minDowry == string.Empty) {
      minDowry = "0";
    }
    int minDowryNum = int.Parse(minDowry);
    NumberKeyboardUI idPanel = UIUtility.AddNumberKeyboard(keyboard);
    idPanel.OpenKeyboardUI(minDowryNum, maxNum, (i) => {
      engagedCostTxt.text = i.ToString();
      engagedCostTxtJudge();
    }, engagedCostTxt.textComponent);
  }
  

  /// <summary>
  /// Returns true only when the engagement request is sent. The friend lookup only keeps mutual
  /// friends whose name matches the typed text exactly, and it takes the first match. Until
  /// SerchEvt sets hasThisFriend, the method only sends the friend-value query and stops. Only
  /// after that flag is set do the level, friend value, dowry and money checks run, in that order,
  /// each ending with a hint.
  /// </summary>
  bool engagedBtnClick() {
    FriendData tmpdata = null;
    List<FriendData> tmpData = PlayerInfo.MyFriendList;
    for (int i = 0; i < tmpData.Count; i++) {
      if (tmpData[i].MutualFriend == 0) {
        continue;
      }
      if (tmpData[ i ].OtherRoleName == engagedNameTxt.text){
        tmpdata = tmpData[i];
        break;
      }
    }
    if (engagedNameTxt.text == string.Empty) {
      HintMsgView.Hint(GameGlobal.GetLang("请输入您所需要订婚的对象名称"));
      return false;
    }

    if (hasThisFriend == false) {
      // A name not in the mutual friend list is still queried, with ID 0, and the reply decides
      // whether the flow goes on.
      int id = tmpdata != null ? tmpdata.OtherRoleID : 0;
      GameNetworkManager.S_FriendValue(GameGlobal.Data.RoleID, engagedNameTxt.text, id);
      return false;
    } 
    string tmpStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedMinLevel");
    int needLevel = int.Parse(tmpStr);
    string friendStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedFriendValue");
    int needValue = int.Parse(friendStr);
    // One combined warning covers no matching friend, too low a level and too low a friend value,
    // so the player cannot tell which check failed.
    string warningStr = GameGlobal.GetLang("订婚双方等级必须大于等于") + needLevel + GameGlobal.GetLang("级，双方互为好友，且好友度大于等于") + needValue;
    if ( tmpdata == null)
    {
      HintMsgView.Hint(warningStr);

      return false;
    }
    if (tmpdata.OtherLevel < needLevel){
      
      HintMsgView.Hint(warningStr);

      return false;
    }
    if (tmpdata.FriendValue < needValue){
     
      HintMsgView.Hint(warningStr);

      return false;
    }

    //订婚数量太少
    if (engagedCostTxt.text == string.Empty) {
      HintMsgView.Hint(GameGlobal.GetLang("请输入聘金数量"));
      return false;
    }

    tmpStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MinDowryNum");
    int minDory = int.Parse(tmpStr);
    // The empty case was handled just above, so the field holds an integer here.
    int dowry = int.Parse(engagedCostTxt.text);
    if (dowry < minDory)    {
      
      HintMsgView.Hint(GameGlobal.GetLang("聘金数量不少于") + minDory);

      return false;
    }
    //订婚数量太大
    tmpStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MaxDowryNum");
    int maxDory = int.Parse(tmpStr);
    if (dowry > maxDory)    {
      
      HintMsgView.Hint(GameGlobal.GetLang("聘金数量不多于") + maxDory);

      return false;
    }

    // The dowry is checked against the Money2 balance, which is a long, so a balance above the int
    // range still compares correctly.
    long tmpLong = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
    if (tmpLong < dowry){
      
      HintMsgView.Hint(GameGlobal.GetLang("金币不足，无法申请订婚"));


      return false;
    }
    // Code 1 is an application carrying the dowry; the reply view answers with 2 or 3.
    GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, 1, tmpdata.OtherRoleID, dowry);
    
    return true;
    
  }

  /// <summary>
  /// Rows are sorted by friend value, highest first: values 30, 80 and 50 show as 80, 50, 30. A
  /// click on a row copies its displayed name into the name field and hides the list.
  /// </summary>
  void setFriendList() {
    List<FriendData> tmpData = PlayerInfo.MyFriendList;
    List<FriendData> myFriend = new List<FriendData>();

    for (int i = 0; i < tmpData.Count; i++) {
      if (tmpData[ i ].MutualFriend == 0) {
        continue;
      }
      myFriend.Add(tmpData[i]);
    }
    myFriend.Sort((data1, data2) => {
      return data2.FriendValue.CompareTo(data1.FriendValue);
    });
    for (int i = 0; i < myFriend.Count; ++i) {
      GameObject go = Object.Instantiate(initObj, listContent);
      list.Add( go );
      go.SetActive(true);
      Button btn = go.transform.GetComponent<Button>();
      Engaged_ElementNameObj element = go.transform.GetComponent<Engaged_ElementNameObj>();
      element.setData(myFriend[ i ]);
      btn.onClick.AddListener(() => {
        engagedNameTxt.text = element.nameTxt.text;
        friendList.SetActive(false);
      });
    }

    //滑动框的高度进行匹配
    RectTransform content = listContent.GetComponent<RectTransform>();
    Vector2 size = content.sizeDelta;
    // Assumes 40 units per row plus a margin of 5, so 3 rows give a height of 125. list.Count
    // counts every clone that list still holds.
    size.y = list.Count*40 + 5;
    content.sizeDelta = size;
  }
  /// <summary>
  /// 界面进入回调
  /// </summary>
  /// <param name="context"></param>
  public override void OnEnter(BaseContext context) {
    //添加回调
    imgMark.SetActive( GameGlobal.Data.roleData.EngagedNum > 0 );
    titleTxt.text = GameGlobal.GetLang("首次订婚奖励（订婚成功后可获得下列奖励)");
    setFriendList();
    // These subscriptions are removed only in Closes. Leaving the view any other way keeps the
    // handlers attached, and entering again adds them a second time.
    EngagedEventManager.engagedViewEvt += ViewEvt;
    EngagedEventManager.serchFriendEvt += SerchEvt;
    // Reset so that each visit starts with the search pass of engagedBtnClick.
    hasThisFriend = false;
    //聘金按钮初始化
    string tmpStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("MinDowryNum");
    int minDowryNum = int.Parse(tmpStr);
    engagedCostTxt.text = minDowryNum.ToString();
  }

  /// <summary>
  /// Closes only when the sender passes true; false leaves the view open.
  /// </summary>
  void ViewEvt(bool canClose) {
    if (canClose) {
      Closes();
    }
  }

  /// <summary>
  /// Set only by SerchEvt and reset in OnEnter; it is the gate between the search pass and the
  /// submit pass of engagedBtnClick.
  /// </summary>
  bool hasThisFriend = false; //是否有这个好友
  void SerchEvt(int friendValue) {
    //没有找到该角色
    if (friendValue == -1) {
      HintMsgView.Hint(GameGlobal.GetLang("您所申请的角色查无此人，请重新输入"));

      engagedNameTxt.text = string.Empty;
      hasThisFriend = false;
      return;
    }
    //等级信息不符合
    string tmpStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedMinLevel");
    int needLevel = int.Parse(tmpStr);
    string friendStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedFriendValue");
    int needValue = int.Parse(friendStr);
    string warningStr = GameGlobal.GetLang("订婚双方等级必须大于等于") + needLevel + GameGlobal.GetLang("级，双方互为好友，且好友度大于等于") + needValue;
    // Only the friend value is checked here; the level check happens later in engagedBtnClick.
    if (friendValue < needValue)
    {

      HintMsgView.Hint(warningStr);

      engagedNameTxt.text = string.Empty;
      hasThisFriend = false;
      return;
    }
    hasThisFriend = true;
    // Re-runs the apply checks, now past the search gate, so a valid reply goes straight on to the
    // level, dowry and money checks.
    engagedBtnClick();
  }
  
  /// <summary>
  /// 关闭界面
  /// </summary>
  void Closes() {
    //清除回调
    EngagedEventManager.engagedViewEvt -= ViewEvt;
    EngagedEventManager.serchFriendEvt -= SerchEvt;
    // Clearing both fields means the next OnEnter starts from a blank name and the minimum dowry.
    friendList.SetActive(false);
    engagedNameTxt.text = string.Empty;
    engagedCostTxt.text = string.Empty;
    for (int i = 0; i < list.Count; i++) {
      Destroy(list[i]);
  
    }
    list.Clear();
    UISystem.CloseView(UIType.EngagedView);
  }
}

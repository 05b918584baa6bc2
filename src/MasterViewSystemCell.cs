/*
 * Displays one entry of the master/apprentice list. It shows either the partner's name, sex,
 * level, amity value and online state with chat and dissolve buttons, or a placeholder when Data
 * is null. Setting Data stores it and redraws the cell through Refresh. Awake must run first,
 * because Refresh uses the components it caches.
 */
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class MasterViewSystemCell : MonoBehaviour
{
    private Transform objParent;
    private Transform objNull;
    private Text txtName;
    private Text txtSex;
    private Text txtLevel;
    private Text txtAmityValue;
    private Text txtOnLine;
    private Button btn1;
    private Button btn2;
    private Button btn_newView;
   private MasterAndPrenticInforData data;
    public MasterAndPrenticInforData Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
            Refresh(value);
        }
    }

    public void Awake()
    {
        objParent = transform.Find("Parent");
        objNull = transform.Find("Null");
        txtName = transform.Find("Parent/Text (1)").GetComponent<Text>();
        txtSex = transform.Find("Parent/Text (2)").GetComponent<Text>();
        txtLevel = transform.Find("Parent/Text (3)").GetComponent<Text>();
        txtAmityValue = transform.Find("Parent/Text (4)").GetComponent<Text>();
        txtOnLine = transform.Find("Parent/Text (5)").GetComponent<Text>();
        btn_newView = transform.GetComponent<Button>();
        btn1 = transform.Find("Parent/Button (1)").GetComponent<Button>();
        btn1.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("私聊");
        btn1.onClick.AddListener(() =>
        {
            FriendView.Par par = new FriendView.Par();
            par.tabType = FriendView.FriendTabEnum.FriendTab;
            par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
            // Data is read when the button is clicked, so the chat opens with whichever role is
            // assigned at that moment.
            par.friendRoleID = Data.roleId;
            UISystem.Push(new FriendContext(par));
        });
        btn2 = transform.Find("Parent/Button (2)").GetComponent<Button>();
        btn2.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("解除");
        btn2.onClick.AddListener(() =>
        {
            MasterView.RelieveStudent(Data.roleId, Data.name);
        });
        transform.Find("Null").GetComponent<Text>().text = GameGlobal.GetLang("暂无徒弟");
    }
    /// <summary>
    /// Null data shows the placeholder and clears the whole-cell click handler. Otherwise the cell
    /// click is rebound to request details for this role, and the old listener is removed first so
    /// handlers do not pile up across refreshes.
    /// </summary>
    private void Refresh(MasterAndPrenticInforData roleId)
    {
        if (Data == null)
        {
            btn_newView.onClick.RemoveAllListeners();
            objParent.gameObject.SetActive(false);
            objNull.gameObject.SetActive(true);
        }
        else
        {
            objParent.gameObject.SetActive(true);
            objNull.gameObject.SetActive(false);
            //点击视角逻辑
            btn_newView.onClick.RemoveAllListeners();
            btn_newView.onClick.AddListener(() =>
            {
                GameNetworkManager.Request_OtherRoleInfo(roleId.roleId,11);//查人物详情
            });
            txtName.text = data.name;
            // Sex 0 shows male and any other value female; the online state comes from leaveTime
            // being 0.
            txtSex.text = data.sex == 0 ? GameGlobal.GetLang("男") : GameGlobal.GetLang("女");
            txtLevel.text = data.level.ToString();
            txtAmityValue.text = data.amityValue.ToString();
            MasterView.isOnline(txtOnLine, data.leaveTime == 0);
        }
    }
}

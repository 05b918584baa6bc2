/*
 * Runs the team confirmation panel shown before entering a dungeon. RefreshData builds one cell
 * per current team member, counts the leader as already confirmed, and starts a 30-second bar and
 * countdown. The agree and refuse buttons send AgreeEnterCopy, and server replies on
 * CMD_SPR_STORY_REFUSE_ACCEPT reach Refuse_accept. That handler marks confirmed members and
 * updates the x/y counters, or closes the panel on a refusal or error result. When the countdown
 * ends, the panel closes and non-leaders send a refusal.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UIFramework;

public class TeamJoinFuBenView : BaseView {

    public Text txt_cd_desc, txt_desc;
    public Text txt_Title, txt_secCount;
    public Text txt_ready;
    public Button btn_refuse, btn_agree;
    public Slider slider_cd;
    /// <summary>
    /// Confirmed count. RefreshData resets it to 1 for the leader, and only accepted server replies
    /// raise it.
    /// </summary>
    private int accpt_num = 1;
    /// <summary>
    /// Set from the team size in RefreshData.
    /// </summary>
    private int member_num = 2;
    private Transform role_list;
    private GameObject role_cell;
    private Coroutine cor;
    private Tweener tw;
    /// <summary>
    /// Member cells keyed by RoleID so that SetAgree can find a member's cell.
    /// </summary>
    Dictionary<int, GameObject> obj_dic = new Dictionary<int, GameObject>();

    void Awake()
    {
        role_cell = transform.Find("group_role_list/role_cell").gameObject;
        txt_secCount = transform.Find("group_cd/SecCont").GetComponent<Text>();
        txt_Title = transform.Find("title_desc/Title").GetComponent<Text>();

        btn_refuse.onClick.AddListener(delegate()
        {
            GameNetworkManager.AgreeEnterCopy(false);
        });

        // The local cell and buttons change at once; accpt_num rises only when the server's reply
        // arrives.
        btn_agree.onClick.AddListener(delegate()
        {
            GameNetworkManager.AgreeEnterCopy(true);
            SetAgree(GameGlobal.Data.RoleID);
        });

        MonoEventManager.AddServerMsgListener(gameObject, (int)TCPServerCmds.CMD_SPR_STORY_REFUSE_ACCEPT, Refuse_accept);
    }

    /// <summary>
    /// Fields are read in order as RoleID, accept flag, result code and role name. Fewer than four
    /// fields, or a non-numeric one among the first three, makes this throw.
    /// </summary>
    public void Refuse_accept(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        int RoleID = int.Parse(e.fields[0]);
        int BAccept = int.Parse(e.fields[1]);
        int Result = int.Parse(e.fields[2]);
        string RoleName = e.fields[3];
        // A reply with no name is used only when it concerns the local role, whose name is filled
        // in; any other nameless reply is dropped.
        if(string.IsNullOrEmpty(RoleName))
        {
            if (RoleID == GameGlobal.Data.RoleID)
            {
                RoleName = GameGlobal.Data.RoleName;
            }
            else
                return;
        }
        
        if (Result == 1)
        {
            if (BAccept == 1)//同意进入副本,这个协议类型传的都是1
            {
                // For example, a team of 3 starts at 1/3, and one accepted reply makes it 2/3.
                accpt_num++;
                if (RoleID != GameGlobal.Data.RoleID)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("[{0}]同意进入副本"), RoleName));
                }
                SetAgree(RoleID);
                txt_desc.text = string.Format(GameGlobal.GetLang("已确认{0}/{1}"), accpt_num, member_num);
                txt_secCount.text = string.Format(GameGlobal.GetLang("已确认{0}/{1}"), accpt_num, member_num);
            }
            else
            {
                // A refusal from any member closes this panel.
                if (RoleID != GameGlobal.Data.RoleID)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("[{0}]未同意进入副本"), RoleName));
                }
                if (UISystem.IsUIOpen(UIType.TeamJoinFuBenView))
                {
                    UISystem.Pop(UIType.TeamJoinFuBenView);
                }
            }
        }
        else
        {
            // Codes 2, 3, 4 and 6 show a hint and code 5 shows none. Every result other than 1
            // closes the panel.
            switch (Result)
            {
                case 2:
                    //没有组队
                    HintMsgView.Hint(GameGlobal.GetLang("没有组队数据"));
                    break;
                case 3:
                    //队长，无法操作
                    HintMsgView.Hint(GameGlobal.GetLang("您已经是队长，无法操作"));
                    break;
                case 4:
                    //队伍不在等待进入副本状态
                    HintMsgView.Hint(GameGlobal.GetLang("队伍不在等待进入副本状态"));
                    break;
                case 5:
                    //您还不是队伍成员
                    break;
                case 6:
                    //您正在副本中，无法进入
                    if (RoleID != GameGlobal.Data.RoleID)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("[{0}]当前在副本中，无法进入"), RoleName));
                    }
                    else
                        HintMsgView.Hint(GameGlobal.GetLang("当前在副本中，无法进入"));
                    break;
                default:
                    break;
            }
            if (UISystem.IsUIOpen(UIType.TeamJoinFuBenView))
            {
                UISystem.Pop(UIType.TeamJoinFuBenView);
            }
        }
    }

    /// <summary>
    /// Marks a member's cell as confirmed if the cell exists, and for the local role swaps the
    /// buttons for the ready label. It never changes accpt_num.
    /// </summary>
    public void SetAgree(int role_id)
    {
        string text = string.Format("<color=#1df26d>{0}</color>", GameGlobal.GetLang("已确认"));
        GameObject obj = null;
        if(obj_dic.TryGetValue(role_id, out obj))
        {
            Transform trans = obj.transform.Find("img_role_agree_bg/txt_agree_desc");
            if (null != trans)
            {
                Text agreeText = trans.GetComponent<Text>();
                if (null != agreeText)
                {
                    agreeText.text = text;
                }
            }
        }

        if(GameGlobal.Data.RoleID == role_id)
        {
            btn_agree.gameObject.SetActive(false);
            btn_refuse.gameObject.SetActive(false);
            txt_ready.gameObject.SetActive(true);
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // This cast throws unless the view data is a DailyFuBenData.
        DailyFuBenData fbData = (DailyFuBenData)UItype.Data;
        RefreshData(fbData);
    }

    /// <summary>
    /// Static, so it can be called without a view instance, and it sends only while the panel is
    /// open. The message joins the role ID, 0 and two empty fields with colons (for example
    /// 1001:0:: for role 1001) on the same command Refuse_accept listens to.
    /// </summary>
    public static void CheckSpriteRefuseApplay()
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        if (UISystem.IsUIOpen((UIType.TeamJoinFuBenView)) && GameGlobal.Data != null && GameGlobal.Data.roleData != null)
        {
            string JieShouShuJu = string.Empty;
            JieShouShuJu = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.roleData.RoleID, 0, string.Empty, string.Empty);
            var _buffer = TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, JieShouShuJu, (int)TCPServerCmds.CMD_SPR_STORY_REFUSE_ACCEPT);
            GameNetworkManager.tcpClient.SendData(_buffer);
        }
    }

    public void RefreshData(DailyFuBenData fbData)
    {

        if (fbData.TabID == 1)
        {
            txt_Title.text = GameGlobal.GetLang("普通副本");
        }
        else if (fbData.TabID == 2)
        {
            txt_Title.text = GameGlobal.GetLang("英雄副本");
        }
        else
        {
            //这里特指剧情副本
            txt_Title.text = GameGlobal.GetLang("队伍确认");
        }

        // Clears state from an earlier opening: the count, tween, coroutine and old cells are all
        // reset before the rebuild.
        accpt_num = 1;
        if (tw != null)
        {
            tw.Pause();
            tw.Kill();
        }
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        slider_cd.value = 1;
        // The bar runs from 1 to 0 over 30 s, matching the 30 s deadline in UpdateCD.
        tw = slider_cd.DOValue(0, 30).SetEase(Ease.Linear);
        cor = StartCoroutine(UpdateCD());
        foreach (int key in obj_dic.Keys)
        {
            Destroy(obj_dic[key]);
        }
        obj_dic.Clear();

        // Without team data, the cells stay cleared and the texts keep their old values.
        if (GameGlobal.Data.CurrentTeamData != null)
        {
            List<TeamMemberData> _list = GameGlobal.Data.CurrentTeamData.TeamRoles;
            member_num = _list.Count;

            txt_secCount.text = string.Format(GameGlobal.GetLang("已确认{0}/{1}"), 1, member_num);
            string enterLvStr = GlobalMethod.ChangeStrColor(fbData.FuBenEnterInto, "FFFFFFFF");
            string CopyName = GlobalMethod.ChangeStrColor(GameGlobal.GetLang(fbData.CopyName), "FFFFFFFF");
            txt_desc.text = string.Format(GameGlobal.GetLang("全部玩家确认完毕后可直接进入{0}级{1}副本"), enterLvStr, CopyName);
            for (int i = 0; i < _list.Count; i++)
            {
                TeamMemberData _data = _list[i];
                GameObject obj = UIUtility.AddCell(role_cell,role_cell.transform.parent);

                obj.transform.Find("img_role_name_bg/txt_role_name").GetComponent<Text>().text = _list[i].RoleName;
                GameObject icon = obj.transform.Find("img_role_icon_di/img_role_icon").gameObject;
                GlobalMethod.GetRoleHead(icon, _list[i].Occupation, _data.RoleSex);

                obj.SetActive(true);
                // Dictionary.Add throws if two members share a RoleID.
                obj_dic.Add(_data.RoleID, obj);

                // The leader's cell is marked at once, because accpt_num already counts the
                // leader.
                if (GameGlobal.Data.CurrentTeamData.LeaderRoleID == _data.RoleID)
                {
                    SetAgree(_data.RoleID);
                }
            }
            // The leader never confirms, so only the ready label shows for the leader.
            if (GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.RoleID)
            {
                btn_agree.gameObject.SetActive(false);
                btn_refuse.gameObject.SetActive(false);
                txt_ready.gameObject.SetActive(true);
            }
            else
            {
                btn_agree.gameObject.SetActive(true);
                btn_refuse.gameObject.SetActive(true);
                txt_ready.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Ticks every 0.5 s against a 30 s wall-clock deadline and shows the Seconds part of the time
    /// left. At the end it closes the panel if open, and a non-leader sends a refusal.
    /// </summary>
    private IEnumerator UpdateCD()
    {
        WaitForSeconds waitSec05 = new WaitForSeconds(0.5f);
        var dateTimeRight_ = GameGlobal.GetCorrectDateTime().AddSeconds(30);
        while (dateTimeRight_ > GameGlobal.GetCorrectDateTime())
        {          
            yield return waitSec05;
            var ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
            
            string str = GameGlobal.GetLang("剩余时间:<color=#ed4343>{0:D2}</color>秒");
            txt_cd_desc.text = string.Format(str, ts.Seconds);
        }

        if (UISystem.IsUIOpen(UIType.TeamJoinFuBenView))
        {
            UISystem.Pop(UIType.TeamJoinFuBenView);
        }
        if (!TeamManager.MyIsLeader())
        {
            GameNetworkManager.AgreeEnterCopy(false);
        }
    }
}

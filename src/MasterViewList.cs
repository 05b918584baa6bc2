/*
 * Lists candidate roles in a scrolling grid with one action button per role, in one of two modes
 * chosen by Par.type. OnEnter turns either the server match result or the locally stored master
 * data into MemberData rows, and RefreshCell clones a hidden template cell for each. FindMaster
 * buttons send Request_BaiShi and StudentFire buttons call MasterView.RelieveStudent, both then
 * popping the view. The static Response_BaiShi handles the reply to that request, opening the
 * friend view with a random message on success.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using UnityEngine.UI;

public class MasterViewList : UIFramework.BaseView
{
    /// <summary>
    /// A flat row model so both sources, SimpleRoleData and MasterAndPrenticInforData, feed the
    /// same cell code.
    /// </summary>
    private class MemberData
    {
        public int RoleID;
        public string Name;
        public int Level;
        public int Profession;
        public int RoleSex;
    }

    public enum ViewType
    {
        FindMaster,
        StudentFire,
    }

    /// <summary>
    /// View input: the mode, plus the match result, which only FindMaster reads.
    /// </summary>
    public class Par
    {
        public ViewType type;
        public ReturnMathcInforData returnMathcInforData;
    }

    private GameObject cell;
    private Transform content;
    private Par par;

    private void Awake()
    {
        base.transform.Find("Btn_Close").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UISystem.Pop(UIFramework.UIType.MasterViewList);
        });

        base.transform.Find("Title").GetComponent<Text>().text  = GameGlobal.GetLang("拜师");
        cell = base.transform.Find("Scroll View/Cell").gameObject;
        content = base.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();

        // The template stays hidden and sits outside Content, so DestroyAllChild on Content never
        // removes it.
        cell.SetActive(false);
    }

    public override void OnEnter( UIFramework.BaseContext context)
    {
        // A missing or non-Par value leaves par null and OnEnter returns without touching the
        // list.
        par =  (this.UItype.Data != null) ? (this.UItype.Data as Par) : null;
        if (par == null)
        {
            return;
        }

        System.Collections.Generic.List<MemberData> infos = new System.Collections.Generic.List<MemberData>();
        switch (par.type)
        {
            case ViewType.FindMaster:
                foreach (SimpleRoleData info in par.returnMathcInforData.info)
                {
                    MemberData member = new MemberData();
                    member.RoleID = info.roleId;
                    member.Name = info.name;
                    member.Level = info.level;
                    member.Profession = info.profession;
                    member.RoleSex = info.sex;
                    infos.Add(member);
                }
                break;
            case ViewType.StudentFire:
                if (GameGlobal.Data.masterData != null && GameGlobal.Data.masterData.member != null)
                {
                    foreach (MasterAndPrenticInforData info in GameGlobal.Data.masterData.member)
                    {
                        // Entries with isMater equal to 1 are skipped, so only the other members
                        // are listed for release.
                        if (info.isMater == 1)
                        {
                            continue;
                        }

                        MemberData member = new MemberData();
                        member.RoleID = info.roleId;
                        member.Name = info.name;
                        member.Level = info.level;
                        member.Profession = info.profession;
                        member.RoleSex = info.sex;
                        infos.Add(member);
                    }
                }
                break;
        }

        RefreshCell(infos);
    }

    private void RefreshCell(System.Collections.Generic.List<MemberData> data)
    {
        // An empty list shows the Null label instead of the scroll view, e.g. StudentFire when
        // masterData is missing.
        if (data.Count == 0)
        {
            base.transform.Find("Null").gameObject.SetActive(true);
            base.transform.Find("Scroll View").gameObject.SetActive(false);
            base.transform.Find("Null").GetComponent<Text>().text  = GameGlobal.GetLang("没有合适的对象");
        }
        else
        {
            base.transform.Find("Null").gameObject.SetActive(false);
            base.transform.Find("Scroll View").gameObject.SetActive(true);
            // Previous rows are destroyed before rebuilding, so repeated OnEnter calls do not
            // duplicate them.
            UIUtility.DestroyAllChild(content);
            foreach (MemberData info in data)
            {
                GameObject obj = Object.Instantiate(cell);
                if (null == obj)
                {
                    return;
                }

                obj.SetActive(true);
                obj.transform.SetParent(content);
                // SetParent keeps the world transform by default, so local position and scale are
                // reset afterwards.
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                GlobalMethod.GetRoleHead(obj.transform.Find("IconPoint").gameObject, info.Profession, info.RoleSex);
                obj.transform.Find("Name/Text").GetComponent<Text>().text  = info.Name;
                obj.transform.Find("Level").GetComponent<Text>().text  = "Lv." + info.Level;

                switch (par.type)
                {
                case ViewType.FindMaster:
                    obj.transform.Find("Button/Text").GetComponent<Text>().text  = GameGlobal.GetLang("拜师");
                    // Each foreach iteration gets its own info, so every button acts on its own
                    // row's role.
                    obj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        GameNetworkManager.Request_BaiShi(info.RoleID);
                        UISystem.Pop(UIFramework.UIType.MasterViewList);
                    });
                    break;
                case ViewType.StudentFire:
                    obj.transform.Find("Button/Text").GetComponent<Text>().text  = GameGlobal.GetLang("解除");
                    obj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        MasterView.RelieveStudent(info.RoleID, info.Name);
                        UISystem.Pop(UIFramework.UIType.MasterViewList);
                    });
                    break;
                }
            }
        }
    }
    
    public static void Response_BaiShi(NetworkEventArgs e)
    {
        int resultCode = 0;
        int roleID = 0;
        try
        {
            // fields[1] is the result code and fields[2] the role id; a missing or non-numeric
            // field logs and drops the packet.
            resultCode = int.Parse(e.fields[1]);
            roleID = int.Parse(e.fields[2]);
        }
        catch (System.Exception ex)
        {
            NKDebugTool.LogErrorFormat("数据包解析失败: {0}", ex.Message);
            return;
        }

        string tip = string.Empty;
        switch (resultCode)
        {
        case 1:
        {
            // Unity's integer Random.Range excludes the upper bound, so one of language ids 13 to
            // 17 is picked.
            int id = Random.Range(13, 18);
            string strMsg = DataTableManager.Get<ConfigLanguage>().GetValueByID(id, LanguageType.WrittenWords);

            FriendView.Par par = new FriendView.Par();
            par.tabType = FriendView.FriendTabEnum.FriendTab;
            par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
            par.friendRoleID = roleID;
            par.ignoreReality = true;
            par.msg = strMsg;
            // On success the friend view opens on the role from fields[2] with par.msg set to that
            // text.
            UISystem.Push(new FriendContext(par));
        }
            break;
        case 2:
            tip = "拜师失败";
            break;
        default:
            NKDebugTool.LogError("ERR: " + resultCode);
            break;
        }

        // Only case 2 sets tip, so success and unknown codes show no hint.
        if (tip != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(tip));
        }
    }
}

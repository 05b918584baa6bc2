/*
 * Shows red packets on a world tab and a society tab, building one clickable item per packet under
 * a scroll content node. OnEnter picks the tab from the context and rebuilds the list from the
 * global RedWorld or RedSociety data. After that, toggles, the "redpack" events and server pushes
 * either rebuild the list or add single items. The static cur_type is the shared state: it picks
 * the data list, filters incoming items, and is sent with the send, grab and detail requests.
 * Items are capped by a config count, and once the cap is reached the bottom item is reused.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using JalraNia.TeldeRiaEngine;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;


public class RedPacketView : BaseView
{
    private GameObject btn_red;
    private GameObject red_content;

    /// <summary>
    /// Static, so the chosen tab outlives this view and is read when an item is clicked; OnEnter
    /// overwrites it each time the view opens.
    /// </summary>
    public static RedPacketType cur_type = RedPacketType.World;

    private Toggle toggle_world;
    private Toggle toggle_club;

    /// <summary>
    /// Items in on-screen order from the top: pushed packets are inserted at index 0 and list
    /// rebuilds append, so the last entry is the one recycled when the cap is hit.
    /// </summary>
    List<GameObject> all_obj = new List<GameObject>();//增加子对象
    List<GameObject> ActivityList = new List<GameObject>();//显示列表
    /// <summary>
    /// Pool used by GetObj.
    /// </summary>
    List<GameObject> InActivityList = new List<GameObject>();//不显示列表

    private void Awake()
    {
        // A server push of a single new packet goes to GetNewRedPacketInfo, which puts it at the
        // top of the list.
        MonoEventManager.AddServerMsgListener(gameObject, (int)GS2CPackType.RESPONSE_REDONLINE, GetNewRedPacketInfo);

        transform.Find("bg/btn_close").GetComponent<Button>().onClick.AddListener(delegate 
        {
            UISystem.Pop(UIType.RedPacketView);
        });
        EventTriggerListener.Get(transform.Find("bg/btn_close").gameObject).onDown = delegate
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
        };

        transform.Find("bg/group_bottom/btn_send").GetComponent<Button>().onClick.AddListener(delegate 
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // The send screen is opened for the current tab, passed as its int value.
            UISystem.Push(new SendRedPacketContext((int)cur_type));
        });

        transform.Find("bg/group_bottom/btn_history").GetComponent<Button>().onClick.AddListener(delegate 
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            GameNetworkManager.GetRedPacketHistory();
        });

        transform.Find("bg/group_bottom/btn_rule").GetComponent<Button>().onClick.AddListener(delegate 
        {
            GlobalMethod.PlayUISound("ui_6", "ui");
            UISystem.Push(new RedPacketDescContext());//红包说明
        });

        toggle_world = transform.Find("bg/group_1/toggle_world").GetComponent<Toggle>();
        toggle_world.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
                cur_type = RedPacketType.World;
                RefreshRedPacketList();
            }
        });
        toggle_club = transform.Find("bg/group_1/toggle_club").GetComponent<Toggle>();
        toggle_club.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
            {
                GlobalMethod.PlayUISound("ui_4", "ui");
                // Without a faction the club tab is refused. Turning the world toggle back on
                // fires its handler if it was off, which resets cur_type to World and rebuilds the
                // list before the hint shows.
                if (GameGlobal.Data.roleData.Faction <= 0)
                {
                    toggle_world.isOn = true;
                    HintMsgView.Hint(GameGlobal.GetLang("请先加入公会！"));
                    return;
                }
                cur_type = RedPacketType.Society;
                RefreshRedPacketList();
            }
        });
        btn_red = transform.Find("bg/btn_red").gameObject;
        red_content = transform.Find("bg/ScrollView/Viewport/red_content").gameObject;
        // Other code can drive the view over the "redpack" channel: rebuild the list, add one item
        // with a tab filter, or switch tabs.
        MonoEventManager.Subscribe(gameObject, "RefreshRedPacketList", "redpack", RefreshRedPacketList);
        MonoEventManager.Subscribe<RedPacketBase, bool, int>(gameObject, "InstanceItem", "redpack", InstanceItem);
        MonoEventManager.Subscribe<int>(gameObject, "setType", "redpack", setType);

    }

    void GetNewRedPacketInfo(NetworkEventArgs obj)
    {
        // The packet is added with first = true, so a dbID already listed is ignored; no tab is
        // passed, so the tab filter in InstanceItem is skipped.
        RedPacketOnce data = obj.protoObj as RedPacketOnce;
        InstanceItem(data.red, true);
    }

    /// <summary>
    /// Values other than 1 and 2 change nothing. Setting a toggle on fires its handler when the
    /// value changes, and that handler also rebuilds the list.
    /// </summary>
    void setType(int rpt)
    {
        if (rpt == 2)//军团
        {
            cur_type = RedPacketType.Society;
            toggle_club.isOn = true;
        }
        else if(rpt == 1)//世界
        {
            cur_type = RedPacketType.World;
            toggle_world.isOn = true;

        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // ViewType.Data carries the tab: 1 is world, 2 is society, and anything else falls back to
        // world.
        int type = (int)(context as RedPacketContext).ViewType.Data;
        // Both toggles are cleared first so that the following setType turns one on as a real
        // change, which fires its handler.
        toggle_club.isOn = false;
        toggle_world.isOn = false;

        if (type == 1)//世界
        {
            setType(type);
        }
        else if(type == 2)//军团
        {
            setType(type);
        }
        else
        {
            setType(1);
        }

        // The list is rebuilt here whether or not a toggle handler already did it.
        RefreshRedPacketList();
    }

    public void RefreshRedPacketList()
    {
        // Destroy removes the objects at the end of the frame; clearing all_obj right away keeps
        // InstanceItem from reusing them.
        for (int i = 0; i < all_obj.Count; i++)
        {
            Destroy(all_obj[i]);//清理以前所有的子对象
        }
        all_obj.Clear();

        List<RedPacketBase> list = new List<RedPacketBase>();
        if (cur_type == RedPacketType.World)
        {
            // Keeps the toggle in step with cur_type when the rebuild comes from an event rather
            // than from a toggle.
            toggle_world.isOn = true;
            list = GameGlobal.Data.RedWorld;
        }
        else
        {
            toggle_club.isOn = true;
            list = GameGlobal.Data.RedSociety;
        }
        // Each packet is appended with first = false, so no duplicate check runs and the data list
        // order becomes the screen order.
        for (int i = 0; i < list.Count; i++)
        {
            InstanceItem(list[i]);
        }
    }


    //初始化红包
    void InstanceItem(RedPacketBase data, bool first = false, int mainT = -1)
    {
        //检查红包的类型
        if (mainT != -1)
        {
            // mainT, when given, is the packet's tab as an int, and items for the other tab are
            // dropped; the default of -1 skips this check.
            if ((int)cur_type != mainT) return;
        }
        
        // Pushed packets are matched by object name, which holds the dbID, so the same packet
        // arriving twice is listed once.
        if (first && all_obj.Exists(o => o.name == data.dbID + string.Empty)) return;

        GameObject buttonObject;
        // At the cap, the bottom item is taken out of all_obj and rewritten instead of cloning
        // btn_red, and the world setting is used as the cap for both tabs. Example with a cap of 2
        // and data [A, B, C] on rebuild: A and B are cloned, then C rewrites B's object and is
        // appended, leaving [A, C].
        if (all_obj.Count >= DataTableManager.Get<ConfigRedPacket>().OperationsLook_ShowNumDayWorld)
        {
            buttonObject = all_obj[all_obj.Count - 1];
            all_obj.Remove(buttonObject);
        }
        else
        {
            buttonObject = Instantiate(btn_red);
        }
        
        // SetParent keeps world placement by default, so local scale and position are reset after
        // it.
        buttonObject.transform.SetParent(red_content.transform);
        buttonObject.name = data.dbID + string.Empty;
        buttonObject.transform.localScale = Vector3.one;
        buttonObject.transform.localPosition = Vector3.zero;
        buttonObject.gameObject.SetActive(true);

        // The sprite depends only on sumNum, secondType and state. At or above
        // OperationsResource_Num, state 1 shows hongbao_kai3 for secondType 2 and hongbao_kai1
        // otherwise, and any other state shows hongbao_kai2. Below it, state 1 shows
        // hongbao_dakouling or hongbao_da, and other states show hongbao_kaikouling or
        // hongbao_kai.
        if (data.sumNum >= DataTableManager.Get<ConfigRedPacket>().OperationsResource_Num)
        {
            if (data.state != 1)
            {
                if (data.secondType == 2)
                {
                    if (data.state == 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai3", true, null, false);
                    else
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai2", true, null, false);
                }
                else
                {
                    // The state 1 image for a secondType other than 2 loads through
                    // LanguagesManager rather than spriteLoaderExt.
                    if (data.state != 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai2", true, null, false);
                    else
                        LanguagesManager.Instance.OnLoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai1", false, false);
                }


            }
            else
            {
                if (data.secondType == 2)
                {
                    if (data.state == 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai3", true, null, false);
                    else
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai2", true, null, false);
                }
                else
                {
                    if (data.state != 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai2", true, null, false);
                    else
                        LanguagesManager.Instance.OnLoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai1", false, false);
                }
            }
        }
        else
        {
            if (data.state == 1)
            {
                if (data.secondType == 2)
                {
                    if(data.state == 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_dakouling", true, null, false);
                    else
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kaikouling", true, null, false);
                }
                else
                {
                    if (data.state != 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai", true, null, false);
                    else
                        LanguagesManager.Instance.OnLoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_da", false, false);
                }
            }
            else
            {
                if (data.secondType == 2)
                {
                    if (data.state == 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_dakouling", true, null, false);
                    else
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kaikouling", true, null, false);
                }
                else
                {
                    if (data.state != 1)
                        spriteLoaderExt.LoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_kai", true, null, false);
                    else
                        LanguagesManager.Instance.OnLoadSprite(buttonObject.GetComponent<Image>(), "redpacket", "hongbao_da", false, false);
                }
            }
            
        }        

        // State 1 hides both labels. States 2, 3 and 5 set the status text, and any other state
        // leaves the text of lab_have as it was.
        var dropDown_Have = buttonObject.transform.Find("lab_have").GetComponent<Text>();
        dropDown_Have.gameObject.SetActive(data.state != 1);

        var dropDown_Info = buttonObject.transform.Find("lab_record").GetComponent<Text>();
        dropDown_Info.gameObject.SetActive(data.state != 1);
        if (data.state == 2)
        {
            dropDown_Have.text = GameGlobal.GetLang("已抢");
        }
        else if (data.state == 3)
        {
            dropDown_Have.text = GameGlobal.GetLang("已抢光");
        }
        else if (data.state == 5)
        {
            dropDown_Have.text = GameGlobal.GetLang("已过期");
        }

        buttonObject.transform.Find("lab_desc").GetComponent<Text>().text = data.content.Contains("</color>") ? data.content.Substring(data.content.IndexOf("</color>") + 8) : data.content;
        buttonObject.transform.Find("lab_desc").GetComponent<Text>().text = GameGlobal.GetLang(data.content);
        buttonObject.transform.Find("lab_value").GetComponent<Text>().text = string.Format("{0}", data.sumNum);
        var group_senders = buttonObject.transform.Find("lab_sender");
        group_senders.GetComponent<Text>().text = data.roleName;
        // A recycled item still holds the previous packet's click handler; removing it keeps one
        // click from acting on two packets.
        buttonObject.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonObject.GetComponent<Button>().onClick.AddListener(delegate 
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            // States 1 and 4 send a grab request. Any other state opens details by storing the
            // dbID in RedPacketDetail.Red_id and requesting an update for the current tab.
            // cur_type is read at click time, not when the item was built.
            if (data.state == 1 || data.state == 4)
            {
                // For secondType 2 the packet content is first posted to chat, on channel 3 from
                // the society tab and channel 2 from the world tab, before the grab request.
                if (data.secondType == 2)
                {
                    int redPacketType = (cur_type == RedPacketType.Society ? 3 : 2);
                    GameNetworkManager.SendChat(
                        redPacketType,
                        GameGlobal.FormatRoleName(GameGlobal.Data.roleData),
                        string.Empty,
                        data.content, TeldeRiaBaseLogic.ChatType.TextOrSymbol);
                }

                GameNetworkManager.RobRedPacket(data.dbID, (int)cur_type);
            }
            else
            {
                RedPacketDetail.Red_id = data.dbID;
                GameNetworkManager.UpdataRedPacket((int)cur_type);
            }
        });

        //判断插入
        if (first)
        {
            bool have_red = false;
            // A new packet goes to the top. A packet already listed has returned above, before an
            // item was taken or made, so the server sending the same packet again lists it once.
            buttonObject.transform.SetAsFirstSibling();
            for (int i = 0; i < all_obj.Count; i++)
            {
                if (all_obj[i].name == buttonObject.name)
                {
                    have_red = true;
                }
            }

            if (have_red)
            {
                buttonObject.SetActive(false);
            }
            else
            {
                // Inserting at 0 matches SetAsFirstSibling, so all_obj keeps screen order and its
                // last entry stays the bottom item.
                all_obj.Insert(0, buttonObject);
            }
        }
        else
        {
            all_obj.Add(buttonObject);
        }
    }

    //获取实例化红包
    private GameObject GetObj()
    {
        // Returns the first pooled object without removing it, so calls return the same object
        // while the pool is non-empty; otherwise a new clone is made and added to the pool.
        if (InActivityList.Count > 0)
        {
            return InActivityList[0];
        }
        else {
            GameObject obj = Instantiate(btn_red);
            InActivityList.Add(obj);
            return obj;
        }
    }

    /// <summary>
    /// The lazy match ends each {...} tag at its first closing brace, so "{a}x{b}" gives two tags;
    /// Singleline lets a tag span newlines.
    /// </summary>
    private static readonly Regex m_inputTagRegex = new Regex("{(.+?)}", RegexOptions.Singleline);
    //检查红包的颜色类型
    public static string GetInlieText(string content)
    {
        var result = string.Empty;
        var indexOffset = 0;

        // {-} becomes a closing tag before the scan so the regex does not read it as a colour tag.
        // Example: "{FF0000}Hi{-}!" becomes "{FF0000}Hi</color>!". The one match, at 0 with length
        // 8, adds <color="#FF0000"> and moves the offset to 8, and the tail then gives
        // <color="#FF0000">Hi</color>!.
        content = content.Replace("{-}", "</color>");
        foreach (Match m in m_inputTagRegex.Matches(content))
        {
            // Text between the previous tag and this one is copied unchanged.
            result += content.Substring(indexOffset, m.Index - indexOffset);
            result += "<color=\"#" + m.Groups[1].Value + "\">";
            indexOffset = m.Index + m.Length;
        }
        // Adds the text after the last tag; with no tags this is the whole content.
        result += content.Substring(indexOffset, content.Length - indexOffset);
        return result;
    }

    //显示红包的颜色区分
    public static string GetNumberColor(int i)
    {
        // Negative values return null rather than a colour.
        if (i <0)
        {
            return null;
        }

        string color = string.Empty;
        // Bands follow the digit count: up to 4 digits, then 5, 6, 7 and 8 digits, and 9 or more
        // fall to the last colour. Example: 250000 has 6 digits and returns D443F3. Colours are
        // hex without a leading #.
        if (i >= 0 && i <= 9999)
        {
            color = "9A8D73";
        }
        else if (i >= 10000 && i <= 99999)
        {
            color = "F6D434";
        }
        else if (i >= 100000 && i <= 999999)
        {
            color = "D443F3";
        }
        else if (i >= 1000000 && i <= 9999999)
        {
            color = "40B1F9";
        }
        else if (i >= 10000000 && i <= 99999999)
        {
            color = "EC5151";
        }
        else
        {
            color = "50EA8D";
        }

        return color;
    }
}

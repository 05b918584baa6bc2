/*
 * Shows the lines of the current map as a scrollable list of buttons, and picking one closes the
 * view and asks ChangeMapMgr to switch to that line. OnEnter takes the list from a
 * ServerBranchLineContent, and RefreshData rebuilds the cells from it.
 */
using LitJson;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia.Common.Data;


public class ServerBranchLineView : BaseView
{
    private Button btn_close;
    private Text txt_title;
    private Transform trans_parent;
    private GameObject prefab;

    public List<ClientLineData> clientLineData;
    /// <summary>
    /// Child paths must match the prefab hierarchy; prefab is a template cell that is cloned and
    /// activated once per line.
    /// </summary>
    private void Awake()
    {
        this.btn_close = this.transform.Find("Bg/TopPanel/Btn_Close").GetComponent<Button>();
        this.txt_title = this.transform.Find("Bg/TopPanel/Title").GetComponent<Text>();
        this.trans_parent = this.transform.Find("Bg/MiddlePanel/Scroll View/Viewport/Content");
        this.prefab = this.transform.Find("Bg/MiddlePanel/Scroll View/ServerBranchLineCell").gameObject;
    }

    public override void StartEx() 
    {
        base.StartEx();
        btn_close.onClick.AddListener(delegate
        {
            UISystem.Pop(UIType.ServerBranchLineView, true);
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter (context);
        // The context must be a ServerBranchLineContent; with a null list no cells are built.
        clientLineData = (context as ServerBranchLineContent).clientLineData;
        if (clientLineData != null)
        {
            RefreshData();
        }
    }


    public void RefreshData()
    {
        txt_title.text = GameGlobal.GetLang(MainUI_RadarMap.shared.CurMapName);

        // An empty or null list leaves any earlier cells in place, since clearing happens only
        // inside this check.
        if (clientLineData != null && clientLineData.Count > 0)
        {
            UIUtility.DestroyAllChild(trans_parent);
            for (int i = 0; i < clientLineData.Count; ++i)
            {
                Button cell = UIUtility.AddCell<Button>(prefab, trans_parent);
                cell.gameObject.SetActive(true);
                // LineId is displayed one-based, so LineId 0 is shown as 1, while ChangeOtherLine
                // below receives the raw value.
                cell.transform.Find("Zone").GetComponent<Text>().text = StringUtils.substitute ( GameGlobal.GetLang ("分线{0}"), clientLineData[i].LineId + 1 );
                cell.transform.Find("Num").GetComponent<Text>().text = StringUtils.substitute(GameGlobal.GetLang ("{0}人"), clientLineData[i].RoleNum);
                spriteLoaderExt.LoadSprite(cell.transform.Find("Image").GetComponent<Image>(), "serverlist", SetServerState(clientLineData[i].State), true, null, false);


                //成员变量接受callback中使用时可能会出错
                int lineID = clientLineData[i].LineId;
                cell.onClick.RemoveAllListeners();
                cell.onClick.AddListener(delegate ()
                {
                    UISystem.Pop(UIType.ServerBranchLineView, true);
                    ChangeMapMgr.Share.ChangeOtherLine(lineID);
                });
            }
        }
    }
    /// <summary>
    /// Maps a state code to a sprite name in the serverlist set: 0, 1 and 2 give the three names,
    /// and any other value gives an empty string.
    /// </summary>
    public static string SetServerState(int ser)
    {
        string status = string.Empty;
        switch (ser)
        {
            case 0:
                status = "Fluent";
                break;
            case 1:
                status = "Busy";
                break;
            case 2:
                status = "BigFull";
                break;
        }
        return status;
    }
}

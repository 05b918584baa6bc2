/*
 * Fetches server information over HTTP through WWW coroutines: the full server list, one server's
 * maintenance status and a stop announcement. Each public Get method stops any running copy of its
 * coroutine by name and starts a new one, so only one request of each kind is active at a time.
 * Parsed results land in static fields shared with the rest of the game, and success is signalled
 * through LogicEvnetSystem events or a message box. GetServerListAddress sets currentLang, which
 * the stop-announcement request reuses, so it uses the language of the last server-list fetch, or
 * zh before any.
 */
using LitJson;
using TeldeRia.Common.Data;
using System.Collections;
using UnityEngine;
using TeldeRia.Common.EvnetSystem;

public class ServerListDataManager : MonoBehaviour
{
	/// <summary>
	/// Each request URL is rebuilt at the start of its coroutine and overwrites the previous one.
	/// </summary>
	private static string m_TargetServerListUrl = string.Empty;

    private static string m_GetStopServerAnnounceUrl = string.Empty;

    private static string m_GetSingleServerDataUrl = string.Empty;

    /// <summary>
    /// Set in Awake to the last instance that woke; GetStopAnnounce clears isClicking through it
    /// rather than through this.
    /// </summary>
    public static ServerListDataManager Instance;

    /// <summary>
    /// Null until the first successful server-list fetch; OpenServerlistView tests it to choose
    /// between showing the list and fetching again.
    /// </summary>
    [HideInInspector]
    public static ServerListData serverListData;

    public static StopAnnounceInfo stopServerData;

    public static SingleServerItem singleServerData;

    public static serverItem currentServerItem;

    /// <summary>
    /// Defaults to zh and changes only when GetServerListAddress runs.
    /// </summary>
    private string currentLang = "zh";

    public bool isClicking;

    /// <summary>
    /// Each handle is disposed and nulled when its coroutine ends; a request stopped midway leaves
    /// its handle behind, which the next run disposes first.
    /// </summary>
    private WWW www_SingleServerlist;

    private WWW www_GetStopServerAnnounce;

    private WWW www_ServerList;

    void Awake()
    {
        Instance = this;
    }

    public void GetSingleServerlistData()
    {
        // Stopping by name before starting cancels any request still waiting, so only the latest
        // one reports.
        StopCoroutine("SingleServerlist");
        StartCoroutine("SingleServerlist");
    }

    IEnumerator SingleServerlist()
    {
        // The uid comes straight from GameGlobal.RootParams; unlike ReadFile, this coroutine does
        // not wait for it.
        m_GetSingleServerDataUrl = string.Format("https://server-list.example/servers/get_status?game_id={0}&server_id={1}&user_id={2}", NKBaseSDK.GetGameID(), GameNetworkManager.ServerId, GameGlobal.RootParams["uid"]);

        if (www_SingleServerlist != null)
        {
            www_SingleServerlist.Dispose();
            www_SingleServerlist = null;
        }

        www_SingleServerlist = new WWW(m_GetSingleServerDataUrl);

        yield return www_SingleServerlist;

        if (www_SingleServerlist.error != null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，请检查网络连接"));
        }
        else if (www_SingleServerlist.isDone)
        {
            singleServerData = JsonUtility.FromJson<SingleServerItem>(www_SingleServerlist.text);
            // Only error_code 0 publishes EVE_UpdateMaintainServer with the status field; any
            // other code is dropped without a hint.
            if(singleServerData != null && 0 == singleServerData.error_code)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_UpdateMaintainServer, singleServerData.status);
            }
        }
        else if (!www_SingleServerlist.isDone)
        {
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，请检查网络连接"));
        }

        www_SingleServerlist.Dispose();
        www_SingleServerlist = null;

    }


    public void GetServerlistStopAnnounce()
    {
        StopCoroutine("GetStopAnnounce");
        StartCoroutine("GetStopAnnounce");
    }

    IEnumerator GetStopAnnounce()
    {
        // The waiting overlay shown here is hidden in each result branch below.
        HintMsgView.ShowNetWaiting(30, 1);
        m_GetStopServerAnnounceUrl = string.Format("https://server-list.example/servers/get_stop_announce?game_id={0}&server_id={1}&lang={2}", NKBaseSDK.GetGameID(), GameNetworkManager.ServerId, currentLang);

        if (www_GetStopServerAnnounce != null)
        {
            www_GetStopServerAnnounce.Dispose();
            www_GetStopServerAnnounce = null;
        }

        www_GetStopServerAnnounce = new WWW(m_GetStopServerAnnounceUrl);

        yield return www_GetStopServerAnnounce;

        // isClicking is cleared as soon as a response or error arrives, before any branch runs.
        Instance.isClicking = false;
        if (www_GetStopServerAnnounce.error != null)
        {
            HintMsgView.HideNetWaiting();
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，请检查网络连接"));
        }
        else if (www_GetStopServerAnnounce.isDone)
        {
            HintMsgView.HideNetWaiting();
            stopServerData = JsonUtility.FromJson<StopAnnounceInfo>(www_GetStopServerAnnounce.text);
            
            // The box appears only when both title and body are non-empty; both pass through
            // GetLang, and the single confirm button's callback does nothing.
            if (stopServerData != null && 0 == stopServerData.error_code && !string.IsNullOrEmpty(stopServerData.title) && !string.IsNullOrEmpty(stopServerData.stop_announce))
            {
                string[] buts = new string[] { GameGlobal.GetLang("确认") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang(stopServerData.title), GameGlobal.GetLang(stopServerData.stop_announce), buts, (int i) =>
                {
                });
            }
        }
        else if (!www_GetStopServerAnnounce.isDone)
        {
            HintMsgView.HideNetWaiting();
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，请检查网络连接"));
        }

        www_GetStopServerAnnounce.Dispose();
        www_GetStopServerAnnounce = null;
    }

    public void GetServerListData()
    {

        StopCoroutine("ReadFile");
        StartCoroutine("ReadFile");
    }


    /// <summary>
    /// Builds the server-list URL from the ServerList text asset plus channel, uid and language
    /// parameters, and as side effects sets currentLang and may set GameNetworkManager.GameId.
    /// </summary>
    string GetServerListAddress()
    {
        string verSign = string.Format("v={0}", MainGame.VerSign);
        string targetUrl = string.Empty;

        TextAsset latestServerlistUrlFile = Resources.Load<TextAsset>("ServerList");
        string channelUrlParam = "&channel_id=" + NKBaseSDK.getPlatformID();
        string uidParam = string.Format("&uid={0}", GameGlobal.RootParams["uid"]);

        //语言参数   zh , zh_tw  , th
        string langParam = string.Format("&lang={0}", "zh");
        switch (GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                langParam = string.Format("&lang={0}", "zh");
                currentLang = "zh";
                break;
            case "ChineseTraditional":
                langParam = string.Format("&lang={0}", "zh_tw");
                currentLang = "zh_tw";
                break;
            case "Thai":
                langParam = string.Format("&lang={0}", "th");
                currentLang = "th";
                break;
            case "English":
                langParam = string.Format("&lang={0}", "en");
                currentLang = "en";
                break;
            case "Korean":
                langParam = string.Format("&lang={0}", "ko");
                currentLang = "ko";
                break;
            default:
                langParam = string.Format("&lang={0}", "zh");
                currentLang = "zh";
                break;
        }

        // The appended parameters each start with &, so the asset text is expected to end in a
        // query string already.
        if (!string.IsNullOrEmpty(latestServerlistUrlFile.text))
        {
            targetUrl = latestServerlistUrlFile.text + channelUrlParam + uidParam + langParam;
            // The first query parameter's value becomes the game id: for text ending in
            // ?gid=7&x=1, urlArr[1] is gid=7&x=1, gidArr[0] is gid=7 and gid[1] is 7. Without a ?
            // or an = the id is left unchanged.
            string[] urlArr = latestServerlistUrlFile.text.Split('?');
            if (urlArr.Length >= 2)
            {
                string[] gidArr = urlArr[1].Split('&');
                if (gidArr.Length >= 1)
                {
                    string[] gid = gidArr[0].Split('=');
                    if (gid.Length >= 2)
                    {
                      GameNetworkManager.GameId = gid[1];
                    }
                }
            }
        }
        else
        {
            // An empty asset falls back to a fixed test address carrying the uid and version sign
            // instead of channel and language.
            targetUrl = "http://server-list-test.example:8090/lists?gid=GAME_ID_PLACEHOLDER&" + uidParam + "&" + verSign;
        }

        return targetUrl;
    }

    IEnumerator ReadFile()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        // Polls every 0.1 seconds until RootParams holds a uid other than -1, so
        // GetServerListAddress reads a uid that is present.
        while (!GameGlobal.RootParams.ContainsKey("uid") || GameGlobal.RootParams["uid"] == "-1")
        {
            yield return wfs;
        }



        HintMsgView.ShowNetWaiting(30, 1);

        m_TargetServerListUrl = GetServerListAddress();


        if (www_ServerList != null)
        {
            www_ServerList.Dispose();

            www_ServerList = null;
        }

        www_ServerList = new WWW(m_TargetServerListUrl);
		{
			// Reports a GetServerListData hit point through NKBaseSDK as the request starts; a
			// matching GetServerListDataSuccess one follows a successful parse.
			System.Collections.Generic.List<NKBaseSDK.MessageContent> content = new System.Collections.Generic.List<NKBaseSDK.MessageContent>();
			
			NKBaseSDK.MessageContent content1 = new NKBaseSDK.MessageContent("GetServerListData", "GetServerListData");
			
			content.Add(content1);
			
			NKBaseSDK.HitPoint("GetServerListData", content);
		}
        yield return www_ServerList;

        if (www_ServerList.error != null)
        {
            HintMsgView.HideNetWaiting();
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，请检查网络连接"));
        }
        else if (www_ServerList.isDone)
        {
            HintMsgView.HideNetWaiting();
            // The parsed list replaces the shared data before the events fire, so handlers of the
            // two events below can read the new list.
            serverListData = JsonUtility.FromJson<ServerListData>(www_ServerList.text);


			//初始化服务器列表配置
			LogicEvnetSystem.Publish(LogicEventType.Eve_SetDefaultServer);
			LogicEvnetSystem.Publish("UpdataServerList", "ServerListView");
			{
				System.Collections.Generic.List<NKBaseSDK.MessageContent> content = new System.Collections.Generic.List<NKBaseSDK.MessageContent>();
				
				NKBaseSDK.MessageContent content1 = new NKBaseSDK.MessageContent("GetServerListDataSuccess", "GetServerListDataSuccess");
				
				content.Add(content1);
				
				NKBaseSDK.HitPoint("GetServerListDataSuccess", content);
			}
        }
        else if (!www_ServerList.isDone)
        {
            HintMsgView.HideNetWaiting();
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，请检查网络连接"));
        }

        www_ServerList.Dispose();

        www_ServerList = null;
    }

    /// <summary>
    /// Without loaded data it starts a fetch and shows a hint instead of pushing the view.
    /// </summary>
    public void OpenServerlistView()
    {
        if(serverListData != null)
        {
            UISystem.Push(new ServerListContent());
        }
        else
        {
            GetServerListData();
            HintMsgView.Hint(GameGlobal.GetLang("网络信号过差，正在重新获取服务器数据"));
        }
    }
}

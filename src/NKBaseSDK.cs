/*
 * Gives the game one static set of SDK calls, and most methods pass their arguments unchanged to
 * NKBaseSDKForAndroid, which mostly invokes Java methods on the current Android activity. login
 * stores the chosen line in severID and severName before it forwards. getPlatformID returns a
 * fixed value when MainGame.IsUseSDK is false. HitPoint builds a tracking record from game,
 * server, device, user and time data, serializes it with JsonUtility and passes the JSON to
 * uploadData. StartHitPoint is the simpler front end: it wraps one key/content pair, adds a role
 * summary when a role exists, and calls HitPoint.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;

public class NKBaseSDK
{
    /// <summary>
    /// Set only by login, from lineID and lineName; switchAccount and selectLine leave them
    /// unchanged.
    /// </summary>
    public static string severID;
    public static string severName;
    private static int channelType = 2;

    /// <summary>
    /// HitPoint serializes this record through JsonUtility, so only these public fields become JSON
    /// keys; aid, sid and sName stay null when there is no current server item.
    /// </summary>
    [Serializable]
    public class HitPointClass
    {
        public string gameId;
        public string aid;
        public string sid;
        public string sName;
        public string channelId;
        public string type;
        public string deviceId;
        public string uuid;
        public string time;
        /// <summary>
        /// Starts as an empty list, but HitPoint replaces it with the caller's list, which may be
        /// null.
        /// </summary>
        public List<MessageContent> message = new List<MessageContent>();
    }

    /// <summary>
    /// One key/content entry of the message array; HitPoint adds a versiontime entry, and
    /// StartHitPoint adds the caller's entry and an optional roleInfo entry.
    /// </summary>
    [Serializable]
    public class MessageContent
    {
        public string key;
        public string content;

        public MessageContent(string key, string content)
        {
            this.key = key;
            this.content = content;
        }
    }

    /// <summary>
    /// Stores the line in severID and severName first, then forwards to the Android login.
    /// </summary>
    public static void login(string lineID, string lineName)
    {
        severID = lineID;
        severName = lineName;
        NKBaseSDKForAndroid.login(lineID, lineName);
    }

    public static void SetLanguageType(string msg)
    {
        NKBaseSDKForAndroid.SetLanguageType(msg);
    }

    public static void switchAccount(string lineID, string lineName)
    {
        NKBaseSDKForAndroid.switchAccount(lineID, lineName);
    }

    public static void pay(int amount, int exchangeRatio, string moneyName, string extra,string productId, string productName)
    {
        NKBaseSDKForAndroid.pay(amount, exchangeRatio, moneyName, extra, productId, productName);
    }

    public static void selectLine(string lineID, string lineName)
    {
        NKBaseSDKForAndroid.selectLine(lineID, lineName);
    }

    public static void logout()
    {
    }

    public static void userCenter()
    {
        NKBaseSDKForAndroid.userCenter();
    }

    public static void quit()
    {
        NKBaseSDKForAndroid.quitGame();
    }

    /// <summary>
    /// Returns 6000 without calling native code when MainGame.IsUseSDK is false; otherwise it asks
    /// the Android layer, which returns 0 when no activity is set. HitPoint and ShowCustomerService
    /// turn this value into the channel id.
    /// </summary>
    public static int getPlatformID()
    {
        if (!MainGame.IsUseSDK)
        {
            return 6000;
        }
        return NKBaseSDKForAndroid.getPlatformID();
    }

    public static string GetGameID()
    {
        return "BRIVEVEL-HAXY-1000";
    }

    public static string GetGameName()
    {
        return "黑暗信仰";
    }

    public static string getDeviceID()
    {
        return NKBaseSDKForAndroid.getDeviceID();
    }

    /// <summary>
    /// The Android method behind this one returns "0" when no activity is set; the one behind
    /// getDeviceID has no such fallback.
    /// </summary>
    public static string getDeviceId()
    {
        return NKBaseSDKForAndroid.getDeviceId();
    }

    public static void uploadData(string jsonData)
    {
        NKBaseSDKForAndroid.uploadData(jsonData);
    }

    public static void QRScanFun()
    {
        NKBaseSDKForAndroid.QRScanFun();
    }

    public static void CreateRole(string roleID, string roleName, string roleLevel, string lineID, string lineName,string guildName,long roleCT)
    {
        NKBaseSDKForAndroid.CreateRole(roleID,roleName,roleLevel,lineID,lineName, guildName,roleCT);
    }

    public static void RoleLoggedIn(string roleID, string roleName, string roleLevel, string lineID, string lineName, string guildName,long roleCT)
    {
        NKBaseSDKForAndroid.RoleLoggedIn(roleID, roleName, roleLevel, lineID, lineName, guildName,roleCT);
    }

    public static void RoleLevelup(string roleID, string roleName, string roleLevel, string lineID, string lineName, string guildName,long roleCT)
    {
        NKBaseSDKForAndroid.RoleLevelup(roleID, roleName, roleLevel, lineID, lineName,guildName, roleCT);
    }

    public static void Isemulator()
    {
        NKBaseSDKForAndroid.Isemulator();
    }

    public static void scanQRCodeLogin()
    {
        NKBaseSDKForAndroid.QRScanFun();
    }

    public static void SubmitCustomInfo(string action, string jsonData)
    {
        NKBaseSDKForAndroid.SubmitCustomInfo(action, jsonData);
    }

    public static void HideSplash()
    {
        NKBaseSDKForAndroid.HideSplash();
    }

    public static void ShowProgressBar()
    {
        NKBaseSDKForAndroid.ShowProgressBar();
    }


    public static void hideProgressBar()
    {
        NKBaseSDKForAndroid.hideProgressBar();
    }

    public static void TestSDK()
    {
    }

    /// <summary>
    /// Builds and uploads one tracking record. channelId is the platform id as text, so with the
    /// SDK off it is "6000". uuid falls back to "-1" when RootParams has no "uid" key, and time is
    /// the value of TimeManager._GetCorrectLocalTimeTick as a decimal string.
    /// </summary>
    public static void HitPoint(string type, List<MessageContent> message)
    {
        string gameVersion = "20190729";
        string channelId;
        int platformID = NKBaseSDK.getPlatformID();
        channelId = platformID.ToString();
        string deviceId = NKBaseSDK.getDeviceId().ToString();
        string uuid = "-1";
        if (TeldeRia.Common.Data.GameGlobal.RootParams.ContainsKey("uid"))
        {
            uuid = TeldeRia.Common.Data.GameGlobal.RootParams["uid"];
        }
        string time;
        long CorrectLocalTimeTick = TimeManager._GetCorrectLocalTimeTick();
        time = CorrectLocalTimeTick.ToString();
        HitPointClass _hitPointClass = new HitPointClass();
        _hitPointClass.gameId = GetGameID();
        if (ServerListDataManager.currentServerItem != null)
        {
            _hitPointClass.aid = ServerListDataManager.currentServerItem.aid.ToString();
            _hitPointClass.sid = ServerListDataManager.currentServerItem.sid.ToString();
            _hitPointClass.sName = ServerListDataManager.currentServerItem.name;
        }
        _hitPointClass.channelId = channelId;
        _hitPointClass.type = type;
        _hitPointClass.deviceId = deviceId;
        _hitPointClass.uuid = uuid;
        _hitPointClass.time = time;
        // The versiontime entry is added to the caller's own list, so that list grows by one on
        // each call; when message is null nothing is added and the record's message field becomes
        // null.
        MessageContent _messageContent = new MessageContent("versiontime", gameVersion);
        if(message!=null)
        message.Add(_messageContent);

        _hitPointClass.message = message ;
        // JsonUtility writes the public fields of the Serializable class, and it writes the
        // message list as an array of objects with key and content.
        string json = UnityEngine.JsonUtility.ToJson(_hitPointClass);
        uploadData(json);
        // PlayerPrefs.Save writes any pending preference changes to disk after the upload call.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 设置服务器网络参数
    /// </summary>
    public static void SetSdkNetworkParams(string json)
    {
        NKBaseSDKForAndroid.SetSdkNetworkParams(json);
    }

    /// <summary>
    /// 前往应用市场好评
    /// </summary>
    public static void GoToFiveStars()
    {
        NKBaseSDKForAndroid.GoToFiveStars();
    }

    /// <summary>
    /// Maps GameGlobal.currentLanguage to a two-letter code. Any language not listed keeps the
    /// language argument, so with the default a "Japanese" setting still sends "CN", while "Thai"
    /// sends "TH".
    /// </summary>
    public static void ShowCustomerService(string zoneId, string roleId, string roleName, bool isMain, string language = "CN")
    {
        switch (TeldeRia.Common.Data.GameGlobal.currentLanguage)
        {
            case "ChineseSimplified":
                language = "CN";
                break;
            case "ChineseTraditional":
                language = "TW";
                break;
            case "Thai":
                language = "TH";
                break;
            case "English":
                language = "EN";
                break;
            case "Korean":
                language = "KR";
                break;
        }
        NKBaseSDKForAndroid.ShowCustomerService(zoneId, roleId, roleName, isMain, language);
    }

    public static void LeBianSubPackage(bool isSubPackage)
    {
        NKBaseSDKForAndroid.LeBianSubPackage(isSubPackage);
    }

    public static void CopyTextToClipboard(string text)
    {
        NKBaseSDKForAndroid.CopyTextToClipboard(text);
    }

    /// <summary>
    /// Wraps one skey/content pair in a new list and adds role data when a role exists, then calls
    /// HitPoint, which adds versiontime; the uploaded message therefore holds two or three entries.
    /// </summary>
    public static void StartHitPoint(string stype, string skey, string content)
    {
        List<MessageContent> contentList = new List<MessageContent>();
        MessageContent _messageContent = new MessageContent(skey, content);
        contentList.Add(_messageContent);


        if (TeldeRia.Common.Data.GameGlobal.IsRoleExist())
        {
            string roleinfokey = "roleInfo";
            // The fields are joined with "##", for example
            // RoleID=7##RoleName=X##Level=30##Occupation=2##RoleSex=1##MapCode=100.
            string roleinfocontent = "RoleID=" + TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
            roleinfocontent += "##RoleName=" + TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleName;
            roleinfocontent += "##Level=" + TeldeRia.Common.Data.GameGlobal.Data.roleData.Level;
            roleinfocontent += "##Occupation=" + TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation;
            roleinfocontent += "##RoleSex=" + TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleSex;
            roleinfocontent += "##MapCode=" + TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode;

            MessageContent roleinfo = new MessageContent(roleinfokey, roleinfocontent);
            contentList.Add(roleinfo);
        }

        HitPoint(stype, contentList);

    }
}

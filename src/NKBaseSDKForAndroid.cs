/*
 * Connects the game to the Android side: each method with a body invokes a named Java method on
 * SDKManager.currentActivity, whose Call runs a Java method by name and whose Call<T> returns a
 * typed result. Methods without a null check need currentActivity to be set before they run.
 * getDeviceId and getPlatformID return "0" and 0 when it is null. The splash and progress-bar
 * methods run SDKManager.Init first and log any exception instead of throwing it.
 */
using System;
using UnityEngine;


public class NKBaseSDKForAndroid
{
    public static void initWithGameID(string gameId, string gameName,bool isLandscape = true)
    {
        SDKManager.currentActivity.Call("InitWithGameData", gameId, gameName);
    }

    public static void login(string lineID, string lineName)
    {
        SDKManager.currentActivity.Call("SDKLogin", lineID, lineName);
    }

    public static void SetLanguageType(string msg)
    {
        SDKManager.currentActivity.Call("setLanguageType", msg);
    }

    public static void selectLine(string lineID, string lineName)
    {
        SDKManager.currentActivity.Call("SDKSelectLine", lineID, lineName);
    }

    public static void pay(int amount, int exchangeRatio, string moneyName, string extra, string productId, string productName)
    {
        SDKManager.currentActivity.Call("SDKPay", amount, exchangeRatio, moneyName, extra, productId, productName);
    }

    public static void userCenter()
    {
    }

    public static void switchAccount(string lineId, string lineName)
    {
        SDKManager.currentActivity.Call("SDKSwitchAccount",lineId, lineName);
    }

    /// <summary>
    /// Asks the Java side whether the SDK has its own quit panel; if it does, SDKQuit hands exit to
    /// the SDK, and otherwise Unity's Application.Quit ends the app directly.
    /// </summary>
    public static void quitGame()
    {
        if (hasQuitPanel())
        {
           quit();
        }
        else
        {
            Application.Quit();
        }
    }

    public static void QRScanFun()
    {
        SDKManager.currentActivity.Call("QRScanFun");
    }

    private static void quit()
    {
        SDKManager.currentActivity.Call("SDKQuit");
    }

    private static bool hasQuitPanel()
    {
        return SDKManager.currentActivity.Call<bool>("SDKHasQuitPanel");
    }

    /// <summary>
    /// Returns "0" instead of calling Java when no activity is set, so HitPoint still gets a device
    /// id.
    /// </summary>
    public static string getDeviceId()
    {
        if (SDKManager.currentActivity != null)
        {
            return SDKManager.currentActivity.Call<string>("getDeviceId");
        }
        else
        {
            return "0";
        }
    }

    public static void uploadData(string josnData)
    {
        SDKManager.currentActivity.Call("uploadData", josnData);
    }

    /// <summary>
    /// Returns 0 when no activity is set; NKBaseSDK.getPlatformID reaches this method only when
    /// MainGame.IsUseSDK is true.
    /// </summary>
    public static int getPlatformID()
    {
        if (SDKManager.currentActivity != null)
        {
            return SDKManager.currentActivity.Call<int>("SDKGetPlatformID");
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Calls the same Java getDeviceId method as getDeviceId but has no null fallback, so
    /// currentActivity must be set.
    /// </summary>
    public static string getDeviceID()
    {
        return SDKManager.currentActivity.Call<string> ("getDeviceId");
    }

    public static string getVersion()
    {
        return string.Empty;
    }

    public static bool hasUserCenter()
    {
        return false;
    }

    /// <summary>
    /// roleCT is a long, so it reaches Java as a 64-bit value; the argument order has to match the
    /// Java method's parameters.
    /// </summary>
    public static void CreateRole(string roleID, string roleName, string roleLevel, string lineID, string lineName, string guildName,long roleCT)
    {
        SDKManager.currentActivity.Call("CreateRole", roleID,roleName,roleLevel,lineID,lineName,guildName,roleCT);
    }

    public static void RoleLoggedIn(string roleID, string roleName, string roleLevel, string lineID, string lineName, string guildName,long roleCT)
    {
        SDKManager.currentActivity.Call("RoleLoggedIn", roleID,roleName,roleLevel,lineID,lineName,guildName,roleCT);
    }

    public static void RoleLevelup(string roleID, string roleName, string roleLevel, string lineID, string lineName, string guildName,long roleCT)
    {
        SDKManager.currentActivity.Call("RoleLevelup", roleID,roleName,roleLevel,lineID,lineName, guildName,roleCT);
    }

    public static void SubmitCustomInfo(string action, string jsonData)
    {
        SDKManager.currentActivity.Call("SubmitCustomInfo", action, jsonData);
    }

    /// <summary>
    /// SDKManager.Init runs before the Java call, and a failure in either step is logged through
    /// NKDebugTool and not rethrown, so the caller keeps running.
    /// </summary>
    public static void HideSplash()
    {
        try
        {
            SDKManager.Init();
            SDKManager.currentActivity.Call("hideSplash");
        }
        catch (Exception e)
        {
            NKDebugTool.LogError("HideSplash:" + e);

        }
    }

    public static void ShowProgressBar()
    {
        try
        {
            SDKManager.Init();
            SDKManager.currentActivity.Call("ShowProgressBar");
        }
        catch (Exception e)
        {
            NKDebugTool.LogError("ShowProgressBar:" + e);
        }
    }

    /// <summary>
    /// The Java method invoked is hideProgressBar2, which is a different name from this method.
    /// </summary>
    public static void hideProgressBar()
    {
        try
        {
            SDKManager.Init();
            SDKManager.currentActivity.Call("hideProgressBar2");
        }
        catch (Exception e)
        {
            NKDebugTool.LogError("hideProgressBar:" + e);
        }
    }

    public static void Isemulator()
    {
    }

    public static void enterGame()
    {
    }

    public static void LeBianSubPackage(bool is_subPackage)
	{
        SDKManager.currentActivity.Call("SDKLeBianSubPackage", is_subPackage);
	}

    /// <summary>
    /// 设置服务器网络参数
    /// </summary>
    public static void SetSdkNetworkParams(string json)
    {
        SDKManager.currentActivity.Call("setSdkNetworkParams", json);
    }

    /// <summary>
    /// 前往应用市场好评
    /// </summary>
    public static void GoToFiveStars()
    {
        SDKManager.currentActivity.Call("sdkFiveStars");
    }

    public static void CopyTextToClipboard(string text)
    {
        SDKManager.currentActivity.Call("CopyTextToClipboard", text);
    }

    /// <summary>
    /// Sends twelve arguments: the caller's zoneId, role data and language, then values gathered
    /// here. serverId and zone_id both come from GameNetworkManager.ServerId, apart from the zoneId
    /// argument. uid and token are read from RootParams without the ContainsKey check HitPoint
    /// uses, so both keys are expected to be present.
    /// </summary>
    public static void ShowCustomerService(string zoneId, string roleId, string roleName, bool isMain, string language)
    {
        var channelID = NKBaseSDK.getPlatformID().ToString();
        var gameID = NKBaseSDK.GetGameID();
        var serverId = GameNetworkManager.ServerId.ToString();
        var serverName = GameNetworkManager.ServerName;
        var uid = TeldeRia.Common.Data.GameGlobal.RootParams["uid"];
        var token = TeldeRia.Common.Data.GameGlobal.RootParams["token"];
        var zone_id = GameNetworkManager.ServerId.ToString();
        SDKManager.currentActivity.Call("showCustomerService", zoneId, roleId, roleName, isMain, language, channelID, gameID, serverId, serverName, uid, token, zone_id);
    }
}

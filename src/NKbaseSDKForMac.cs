/*
 * Static entry points that forward each call to the matching NKKitMacUnity method, some of them
 * first logging a marker through Debug.LogError or NKDebugTool.Log. No state is kept here; onPay
 * adds the current role's name and ID, read from GameGlobal at call time.
 */
using UnityEngine;
using TeldeRia.Client.GameObjects;

public class NKbaseSDKForMac
{

    public static void initWithGameID(string gameID, string gameName, bool isLandscape = true)
	{
        Debug.LogError(" NKbaseSDKForMac   initWithGameID");
        NKKitMacUnity.InitGame(gameID, gameName);
    }

    public static int getPlatformID()
    {
       return NKKitMacUnity.GetPlatformId();

	}
    public static void logout()
    {
        NKKitMacUnity.Logout();

       
	}
	public static void login()
	{
        Debug.LogError("login");
        NKKitMacUnity.Login();
	}

	public static void selectLine(string lineId, string lineName)
	{
        Debug.LogError("NKLoginSDKScript-selectLine");
        NKKitMacUnity.SelectLine(lineId, lineName);
    }
    /// <summary>
    /// 切换账号
    /// </summary>
	public static void switchAccount()
	{
        NKDebugTool.Log("NKLoginSDKScript-switchAccount");
        NKKitMacUnity.SwitchAccount();

    }

    /// <summary>
    ///  sdk充值接口
    /// </summary>
	public static void onPay(string productName, string productId, int amout, int exchange,string extra)
    {
        Debug.LogError("NKLoginSDKScript-onPay");
        // Role name and ID come from GameGlobal.Data.roleData at the moment of the call, so role
        // data must already be loaded before paying; the ID is passed as a string.
        NKKitMacUnity.NkPay( productName, productId,  amout,  exchange, extra, TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleName, TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID.ToString());
    }

    public static void setUpLanguage(string msg)
    {
        NKKitMacUnity.SetUpLanguage(msg);
    }

}

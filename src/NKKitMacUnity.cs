/*
 * Binds the game to a native macOS library through P/Invoke, and each public wrapper logs a line
 * and calls one c_ export. InitGame must run first, because it gives the native side five
 * callbacks for init, login, logout, payment and QR display. Native code later calls these static
 * callback methods, which either log or forward to SDKManager.Instance and HintMsgView. The
 * delegate instances are kept in static fields so they stay reachable while native code can still
 * call them.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class NKKitMacUnity
{
    /// <summary>
    /// Signatures that native code uses to call back; each result callback receives an error code
    /// and a JSON string.
    /// </summary>
    public delegate void LoginMacDelegate(int errorCode, string json);
    public delegate void LoginMacInitDelegate(int errorCode, string json);
    public delegate void LogoutMacDelegate(int errorCode, string json);
    public delegate void OnPayMacDelegate(int errorCode, string json);
    public delegate void OnShowQrCodeDelegate();

    /// <summary>
    /// Each EntryPoint name must match a symbol exported by the NKKitMacUnity library, and string
    /// arguments follow the default P/Invoke marshaling rules.
    /// </summary>
    [DllImport("NKKitMacUnity", EntryPoint = "c_initGame")]
    private static extern void c_initGame(string gameId, string gameName, LoginMacInitDelegate callback1, LoginMacDelegate callback2,
        LogoutMacDelegate callback3, OnPayMacDelegate callback4, OnShowQrCodeDelegate callback5);
    [DllImport("NKKitMacUnity", EntryPoint = "c_login")]
    private static extern void c_login();
    [DllImport("NKKitMacUnity", EntryPoint = "c_logout")]
    private static extern void c_logout();
    [DllImport("NKKitMacUnity", EntryPoint = "c_selectLine")]
    private static extern void c_selectLine(string lineId, string lineName);
    [DllImport("NKKitMacUnity", EntryPoint = "c_switchAccount")]
    private static extern void c_switchAccount();
    [DllImport("NKKitMacUnity", EntryPoint = "c_nkPay")]
    private static extern void c_nkPay(string productName, string productId, int amount, int exchange, string extra,string roleName,string roleId);
    [DllImport("NKKitMacUnity", EntryPoint = "c_getPlatformID")]
    private static extern Int32 c_getPlatformID();
    [DllImport("NKKitMacUnity", EntryPoint = "c_getDeviceID")]
    private static extern string c_getDeviceID();
    [DllImport("NKKitMacUnity", EntryPoint = "c_getSDKVersion")]
    private static extern string c_getSDKVersion();
    [DllImport("NKKitMacUnity", EntryPoint = "c_sendLog")]
    private static extern void c_sendLog(string jsonStr);
    [DllImport("NKKitMacUnity", EntryPoint = "c_setUpLanguage")]
    private static extern void c_setUpLanguage(string languageType);

    /// <summary>
    /// Created once and reused; a delegate created for a single call and kept nowhere could be
    /// garbage-collected while the native library still holds its function pointer.
    /// </summary>
    static LoginMacInitDelegate _loginMacInitDelegate;
    static LoginMacDelegate _loginMacDelegate;
    static LogoutMacDelegate _logoutMacDelegate;
    static OnPayMacDelegate _onPayMacDelegate;
    static OnShowQrCodeDelegate _onShowQrCodeDelegate;
    /// <summary>
    /// Each delegate field is filled only on first use, so repeated calls pass the same instances;
    /// the QR delegate is passed straight from its field.
    /// </summary>
    public static void InitGame(string gameId, string gameName)
    {
        Debug.LogError("NKKitMacUnity-InitGame " + "gameId : " + gameId + " and game name : " + gameName);
        string mGameId = gameId;
        string mgameName = gameName;
        if (_loginMacInitDelegate == null) _loginMacInitDelegate = new LoginMacInitDelegate(LoginInitCallback);
        LoginMacInitDelegate callback1 = _loginMacInitDelegate;
        if (_loginMacDelegate == null) _loginMacDelegate = new LoginMacDelegate(LoginCallback);
        LoginMacDelegate callback2 = _loginMacDelegate;
        if (_logoutMacDelegate == null) _logoutMacDelegate = new LogoutMacDelegate(LogoutCallback);
        LogoutMacDelegate callback3 = _logoutMacDelegate;
        if (_onPayMacDelegate == null) _onPayMacDelegate = new OnPayMacDelegate(OnPayCallback);
        OnPayMacDelegate callback4 = _onPayMacDelegate;
        if (_onShowQrCodeDelegate == null) _onShowQrCodeDelegate = new OnShowQrCodeDelegate(OnShowQrCodeCallback);
        c_initGame(mGameId, mgameName, callback1, callback2, callback3, callback4, _onShowQrCodeDelegate);
    }
    public static void Login()
    {
        Debug.Log("NKKitMacUnity-Login");
        c_login();
    }
    public static void Logout()
    {
        Debug.Log("NKKitMacUnity-Logout");
        c_logout();
    }
    public static void SwitchAccount()
    {
        Debug.Log("NKKitMacUnity-SwitchAccount");
        c_switchAccount();
    }
    public static void SelectLine(string lineId, string lineName)
    {
        Debug.Log("NKKitMacUnity-SelectLine");
        c_selectLine(lineId, lineName);
    }
    /// <summary>
    /// The argument order differs from the Android pay path: product name and id come first, then
    /// amount, exchange, extra and role data.
    /// </summary>
    public static void NkPay(string productName, string productId, int amount, int exchange, string extra,string roleName,string roleId)
    {
        Debug.LogError("NKKitMacUnity-NkPay" + "exchange=" + exchange + "extra=" +"roleName="+ roleName+ "roleId" + roleId);
        c_nkPay(productName, productId, amount, exchange, extra,roleName,roleId);
    }
    /// <summary>
    /// c_getPlatformID returns a native 32-bit integer, which maps directly to int.
    /// </summary>
    public static int GetPlatformId()
    {
        Debug.Log("NKKitMacUnity-GetPlatformId");
        return c_getPlatformID();
    }
    public static string GetDeviceId()
    {
        Debug.Log("NKKitMacUnity-GetDeviceId");
        return c_getDeviceID();
    }
    public static string GetSDKVersion()
    {
        Debug.Log("NKKitMacUnity-GetSDKVersion");
        return c_getSDKVersion();
    }
    
    public static void SetUpLanguage(string languageType)
    {
        Debug.Log("NKKitMacUnity-SetUpLanguage" + languageType);
        c_setUpLanguage(languageType);
    }

    public static void SendLog(string jsonStr)
    {
        Debug.Log("NKKitMacUnity-SelectLine");
        c_sendLog(jsonStr);
    }

    #region CallBack

    /// <summary>
    /// MonoPInvokeCallback lets native code call these static methods under AOT compilation such as
    /// IL2CPP.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(LoginMacInitDelegate))]
    static void LoginInitCallback(int errorCode, string json)
    {
        Debug.Log("LoginInitCallback-success");
        Debug.Log(json);
    }
    /// <summary>
    /// Passes only the JSON payload to SDKManager.Instance.LoginCallback; errorCode is not passed
    /// on.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(LoginMacDelegate))]
    static void LoginCallback(int errorCode, string json)
    {
        Debug.LogError("LoginCallback-success");
        SDKManager.Instance.LoginCallback(json);
    }
    [AOT.MonoPInvokeCallback(typeof(LogoutMacDelegate))]
    static void LogoutCallback(int errorCode, string json)
    {
        Debug.Log("LogoutCallback-success");
        Debug.Log(json);
    }
    /// <summary>
    /// Calls HintMsgView.HideNetWaiting before it logs the payment result.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(OnPayMacDelegate))]
    static void OnPayCallback(int errorCode, string json)
    {
        HintMsgView.HideNetWaiting();
        Debug.Log("OnPayCallback-success");
        Debug.Log(json);
    }
    /// <summary>
    /// Receives no data and forwards to SDKManager.Instance.OnShowQrCodeCallback.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(OnShowQrCodeDelegate))]
    static void OnShowQrCodeCallback()
    {
        SDKManager.Instance.OnShowQrCodeCallback();
    }
    #endregion

}

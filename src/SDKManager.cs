// Stand-in for the platform SDK (sign-in, payment, device info): no one is signed in and nothing is paid; calls are logged.
using System;
using System.IO;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// The game's front to the platform SDK (sign-in, payment, sharing, photos). On this desktop
/// build no SDK is present: nobody is signed in and nothing is paid, so the requests only log.
/// </summary>
public class SDKManager
{
    public static readonly SDKManager Instance = new SDKManager();

    // The recharge channel of the running platform (0: the desktop build).
    public static int Platform = 0;

    private static AndroidJavaObject activity;
    private static Action loginDone;

    // The Android activity the SDK calls go to.
    public static AndroidJavaObject currentActivity
    {
        get
        {
            if (activity == null)
            {
                activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            return activity;
        }
    }

    public static void Init()
    {
        NKDebugTool.Log("SDK: no platform SDK in this build");
    }

    // The SDK's sign-in; onDone runs when LoginCallback reports a signed-in account.
    public static void Login(Action onDone)
    {
        loginDone = onDone;
        NKDebugTool.Log("SDK: sign-in is not available, not signed in");
    }

    public static void ReLogin(Action onDone)
    {
        Login(onDone);
    }

    // The SDK's answer to a sign-in: {"uid": ..., "token": ...}.
    public void LoginCallback(string json)
    {
        LitJson.JsonData node = LitJson.JsonMapper.ToObject(json);
        GameGlobal.RootParams["uid"] = node["uid"].ToString();
        GameGlobal.RootParams["token"] = node["token"].ToString();
        GameGlobal.loginVerifyState = 2;
        if (loginDone != null)
        {
            Action done = loginDone;
            loginDone = null;
            done();
        }
    }

    // A sign-in by QR code would show the code here; there is none without the SDK.
    public void OnShowQrCodeCallback()
    {
        NKDebugTool.Log("SDK: no QR code sign-in");
    }

    // Payment is not available: the item is not bought.
    public static void Pay(int rechargeId)
    {
        NKDebugTool.Log("SDK: payment is not available, recharge " + rechargeId + " not paid");
    }

    public static void SelectLine(string lineId, string lineName)
    {
        NKDebugTool.Log("SDK: line " + lineId + " " + lineName);
    }

    public static void SetLanguageType(string language)
    {
        NKDebugTool.Log("SDK: language " + language);
    }

    public static void SendTaskAndCarbon(TaskAndCarbonType type)
    {
        NKDebugTool.Log("SDK: task and carbon " + type);
    }

    public static void QuitGame()
    {
        Application.Quit();
    }

    public static void GotoUpdate()
    {
        NKDebugTool.Log("SDK: no store to update from");
    }

    public static void GoToFiveStars()
    {
        NKDebugTool.Log("SDK: no store to rate in");
    }

    // A desktop player may record: the permissions are granted.
    public static bool IsAudioPermission()
    {
        return true;
    }

    public static bool CheckAndroidPermission(string permission)
    {
        return true;
    }

    public static void AskAndroidPermission(string permission)
    {
    }

    public static void ShareSomething(string platform, string imagePath, string title, string text, string url)
    {
        NKDebugTool.Log("SDK: no " + platform + " sharing");
    }

    public static void ShowCustomerService(string type, string roleId, string roleName, bool hasNewMsg)
    {
        NKDebugTool.Log("SDK: no customer service");
    }

    // Photos are kept by the SDK's cloud storage, which is not present.
    public static void PutObject(string key)
    {
        NKDebugTool.Log("SDK: photo " + key + " not stored");
    }

    public static void GetObject(string key, bool raw = false)
    {
        NKDebugTool.Log("SDK: photo " + key + " not available");
    }

    public static void OpenPick()
    {
        NKDebugTool.Log("SDK: no photo picker");
    }

    public static void OpenCamera()
    {
        NKDebugTool.Log("SDK: no camera");
    }

    // A file of the expansion package: here the packaged StreamingAssets copy; null when missing.
    public byte[] GetBytesFromOBB(string path)
    {
        string file = Path.Combine(Application.streamingAssetsPath, path);
        return File.Exists(file) ? File.ReadAllBytes(file) : null;
    }
}

/*
 * Wraps Android runtime permission checks and requests, both handed to SDKManager.
 * CheckPermissionAndAsk raises a request only when the check fails and still returns false then,
 * so callers must check again later to learn the outcome.
 */
using UnityEngine;


public class AndroidPermissionMgr
{
    public const string RECORD = "android.permission.RECORD_AUDIO";
    public const string GPS = "android.permission.ACCESS_FINE_LOCATION";
	public const string WRITE = "android.permission.WRITE_EXTERNAL_STORAGE";
	public const string READ = "android.permission.READ_EXTERNAL_STORAGE";


    public static bool CheckPermissionGranted(string permissoin)
    {
        return SDKManager.CheckAndroidPermission(permissoin);
    }

    public static bool CheckPermissionAndAsk(string permissoin)
    {
        bool result = CheckPermissionGranted(permissoin);

        if (!result)
        {
            AskPermission(permissoin);

            return false;
        }

        return true;
    }

    public static void AskPermission(string permission)
    {
        SDKManager.AskAndroidPermission(permission);

    }
}

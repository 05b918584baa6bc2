/*
 * Reads asset bundle bytes out of the OBB through SDKManager and either hands them to the asset
 * bundle loader or returns them to the caller. Init subscribes LoadAB to the EVE_OBB_LOADER logic
 * event, so a load can be requested by event with the bundle path as payload.
 */
using System;
using UnityEngine;
using TeldeRia.Common.EvnetSystem;

public class OBBLoad
{
    private static OBBLoad _instance;

    private OBBLoad()
    {
    }

    public static OBBLoad Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new OBBLoad();
            }
            return OBBLoad._instance;
        }
    }

    public void LoadAB(string abPath)
    {
        // Null and empty results both count as failure: logged, and nothing reaches the loader.
        byte[] bytes = SDKManager.Instance.GetBytesFromOBB(abPath);
        if (bytes == null || bytes.Length < 1)
        {
            Debug.LogError("+++GetBytesFromOBB++null++" + abPath);
            return;
        }

        TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.OBBLoad(abPath, bytes);
    }

    public byte[] LoadABUI(string abPath)
    {
        byte[] bytes = new byte[0];
        bytes = SDKManager.Instance.GetBytesFromOBB(abPath);
        if (bytes == null || bytes.Length < 1)
        {
            Debug.LogError("+++GetBytesFromOBB++null++" + abPath);
        }
        // Returns whatever SDKManager gave, so callers must handle null or empty arrays
        // themselves.
        return bytes;
    }


    public void Init()
    {
        LogicEvnetSystem.Subscribe<string>(LogicEventName.EVE_OBB_LOADER, "OBBLOADER", LoadAB);
    }
}

/*
 * Lazily created singleton whose only action logs the completed main task ID.
 */
using UnityEngine;


public class WorldBossMiniMgr
{
    static WorldBossMiniMgr instance = null;

    public static WorldBossMiniMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WorldBossMiniMgr();
            }
            return instance;
        }
    }

    public void ClickWBTask()
    {
        // Reads the ID from global role data.
        Debug.Log("taskId"+TeldeRia.Common.Data.GameGlobal.Data.roleData.CompletedMainTaskID);      
    }
}

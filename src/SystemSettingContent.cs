/*
 * Context for the system setting view; rightIndex holds the starting index, which stays 0 unless
 * the second constructor sets it.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using UIFramework;

public class SystemSettingContent : BaseContext
{
    public int rightIndex = 0;
    public SystemSettingContent()
        : base(UIType.SystemSettingView)
    {
        
    }

    public SystemSettingContent(int startIndex)
        : base(UIType.SystemSettingView)
    {
        this.rightIndex = startIndex;
    }
}

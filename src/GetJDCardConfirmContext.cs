/*
 * Carries the JDCardData and an optional int callback used to open the GetJDCardConfirmView
 * screen.
 */
using TeldeRia.Common.Data;
using System;
using UIFramework;

public class GetJDCardConfirmContext : BaseContext
{
    public Action<int> Callback;
    public JDCardData jdCardData;

    public GetJDCardConfirmContext(JDCardData data, Action<int> callback = null) : base(UIType.GetJDCardConfirmView)
    {
        Callback = callback;
        jdCardData = data;
    }
}

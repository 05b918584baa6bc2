/*
 * Context that opens EngagedReplyView through UISystem, carrying no extra data.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

public class EngagedReplyViewContext : BaseContext
{
    public EngagedReplyViewContext()
        : base(UIType.EngagedReplyView)
    {
    }
}

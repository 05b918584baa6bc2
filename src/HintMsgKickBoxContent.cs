/*
 * Context that makes the UI framework open the HintMsgKickBoxView dialog.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using UnityEngine.UI;
using UIFramework;

public class HintMsgKickBoxContent : BaseContext
{
    public HintMsgKickBoxContent()
        : base(UIType.HintMsgKickBoxView)
    {
        
    }
}

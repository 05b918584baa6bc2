/*
 * Context object that identifies the HintMsg view to the UI framework.
 */
using UnityEngine;

using UIFramework;

public class HintMsgContext : BaseContext
{
    public HintMsgContext()
        : base(UIType.HintMsg) { }

}

/*
 * Event arguments that carry a BaseContext and a bSingle flag, both public fields left at their
 * defaults by the empty constructor.
 */
using System;
using UIFramework;

public class PushPopupEventArgs : System.EventArgs
{
    public BaseContext baseContext;
    public bool bSingle;
    public PushPopupEventArgs()
    {

    }
}

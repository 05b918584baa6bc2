using System;

// The event data of the NotifyLianluEffect callbacks declared in TeldeRia.Common (no fields are read).
public class NotifyLianluEffectEventArgs : EventArgs
{
}

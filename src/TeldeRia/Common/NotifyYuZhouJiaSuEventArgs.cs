using System;

// The event data of the NotifyYuZhouJiaSu callbacks declared in TeldeRia.Common (no fields are read).
public class NotifyYuZhouJiaSuEventArgs : EventArgs
{
}

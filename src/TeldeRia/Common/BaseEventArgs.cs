using System;

// The event data of the Base callbacks declared in TeldeRia.Common (no fields are read).
public class BaseEventArgs : EventArgs
{
}

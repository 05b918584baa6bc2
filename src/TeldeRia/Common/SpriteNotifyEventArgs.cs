using System;

// The event data of the SpriteNotify callbacks declared in TeldeRia.Common (no fields are read).
public class SpriteNotifyEventArgs : EventArgs
{
}

using System;

// The event data of the SpriteChangeAction callbacks declared in TeldeRia.Common (no fields are read).
public class SpriteChangeActionEventArgs : EventArgs
{
}

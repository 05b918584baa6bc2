using System;

// The event data of the ClickGetThing callbacks declared in TeldeRia.Common (no fields are read).
public class ClickGetThingEventArgs : EventArgs
{
}

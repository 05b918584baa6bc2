using System;

// The event data of the StateNotify callbacks declared in TeldeRia.Common (no fields are read).
public class StateNotifyEventArgs : EventArgs
{
}

using System;

// The event data of the NextStep callbacks declared in TeldeRia.Common (no fields are read).
public class NextStepEventArgs : EventArgs
{
}

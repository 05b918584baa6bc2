using System;

// The event data of the Download callbacks declared in TeldeRia.Common (no fields are read).
public class DownloadEventArgs : EventArgs
{
}

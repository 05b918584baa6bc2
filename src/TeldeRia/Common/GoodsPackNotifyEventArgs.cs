using System;

// The event data of the GoodsPackNotify callbacks declared in TeldeRia.Common (no fields are read).
public class GoodsPackNotifyEventArgs : EventArgs
{
}

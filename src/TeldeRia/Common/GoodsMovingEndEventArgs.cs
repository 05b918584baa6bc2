using System;

// The event data of the GoodsMovingEnd callbacks declared in TeldeRia.Common (no fields are read).
public class GoodsMovingEndEventArgs : EventArgs
{
}

using System;

// A chosen entry of a list: its id, the kind of id (DPMsg.GuideMsgType or a view's own code) and its index.
public class DPSelectedItemEventArgs : EventArgs
{
    public int ID;
    public int IDType;
    public int Index;
}

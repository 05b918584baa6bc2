using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// One chapter of the main tasks: the main tasks up to EndTaskID belong to it; TaskCount counts them while the tasks are read.
/// </summary>
[Serializable]
public class TaskChapterNode
{
    public int ID;
    public int EndTaskID;
    public int TaskCount;

    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        EndTaskID = GameGlobal.GetXElementAttributeInt(xml, "EndTaskID");
    }
}

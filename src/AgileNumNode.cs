using System;

/// <summary>
/// How many random attributes an item of one kind (1 base, 2 extra), quality and refine level may get:
/// RandValue lists "count,weight" tiers separated by '|', the highest tier last.
/// </summary>
[Serializable]
public class AgileNumNode
{
    public int Type;
    public int QualityID;
    public int RefineLv;
    public string RandValue;
}

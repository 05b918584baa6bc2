using System;

/// <summary>
/// One activity tab: its ID, the names shown for it in the two tab rows, and whether it is shown (TypeListKey1 1).
/// </summary>
[Serializable]
public class ActivityNode
{
    public int ID;
    public string TypeList1;
    public string TypeList2;
    public int TypeListKey1;
}

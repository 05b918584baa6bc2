/// <summary>
///此处放热更涉及到的配置表读取
/// </summary>




[System.Serializable]
public class LaBaData
{
    /// <summary>
    /// A plain serializable record with no logic of its own; each array holds as many values as its
    /// row supplies.
    /// </summary>
    public int ID;
    public int Zone;
    public int BuffID;
    public int[] time;
    public int timeType;
    public int[] Multiple;
    public int[] Num;
    public int LaPaType;
    public int MultipleType;
}

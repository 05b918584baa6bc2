// Caches of strings split from system parameters, filled by their first reader.
public class NKGlobalStringMgr
{
    public static readonly NKGlobalStringMgr Instance = new NKGlobalStringMgr();

    public string[] m_zhuijiaAttacks;
    public string[] m_zhuijiaHPs;
}

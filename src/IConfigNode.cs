/*
 * Base for config rows: an integer ID plus XML loading through CopyFrom.
 */
using System.Xml.Linq;

/// <summary>
/// 配置节点基类
/// </summary>
public abstract class IConfigNode
{
    public int ID;

    public abstract void CopyFrom(XElement xml);
}

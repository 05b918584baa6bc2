/*
 * Context that opens RelationshipView, holding the relationship data passed in.
 */
using UIFramework;
using TeldeRia.Common.Data;

public class RelationshipContext : BaseContext
{
    public RelationshipRetData relationData;

    public RelationshipContext(RelationshipRetData data) : base(UIType.RelationshipView)
    {
        relationData = data;
    }
}

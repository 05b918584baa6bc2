/*
 * Opens the position-change view with the chosen member's role data as its payload.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class ChangePositionContext : BaseContext
{
	public ChangePositionContext(RoleData memberData)
		: base(UIType.ChangePositionView)
	{
        ViewType.Data = memberData;
	}
}

/*
 * Pairs a UI context that opens the TreasureBossView type with a view whose enter handling only
 * calls BaseView.
 */
using UIFramework;
using UIFramework.Core;

public class TreasureBossContext : BaseContext
{
	public TreasureBossContext() : base(UIType.TreasureBossView)
	{

	}
}

public class TreasureBossView : BaseView
{
    public TreasureBossView()
    {

    }

    void Awake()
    {

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }
}

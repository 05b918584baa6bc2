/*
 * Builds the context for opening the pack view, storing an ExContext in the view data that pairs a
 * pack state with an optional originating context.
 */
using UIFramework;
using UnityEngine;

/// <summary>
/// 扩展上下文,方便View之间传递参数
/// </summary>
public struct ExContext
{
    public PackState state;
    public BaseContext context;

    public ExContext(BaseContext newContext, PackState newState)
    {
        state = newState;
        context = newContext;
    }
}

public class PackContext : BaseContext
{
    public PackContext(PackState state = PackState.Pack) : base(UIType.PackView)
    {
        // The originating context is null here, so views reading this data must allow for a
        // missing context.
        ViewType.Data = new ExContext(null, state);
    }

    public PackContext(BaseContext context, PackState state = PackState.Pack) : base(UIType.PackView)
    {
        ViewType.Data = new ExContext(context, state);
    }
}

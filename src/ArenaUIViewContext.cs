/*
 * Defines the contexts that open the arena view, with an ArenaCallInfo holding the target page and
 * id as view data, and the auto-drug settings view.
 */
using UIFramework;
using UnityEngine;

public class ArenaCallInfo
{
    public ArenaPageEnum ToPage;
    public int ID;
    public ArenaCallInfo(ArenaPageEnum page = ArenaPageEnum.None, int id = -1)
    {
        this.ToPage = page;
        this.ID = id;
    }
}

public class ArenaContext : BaseContext
{
    public ArenaContext(ArenaCallInfo info) : base(UIType.ArenaView) { ViewType.Data = info; }
}
public class AutoUserDrugsUIViewContext : BaseContext
{
    public AutoUserDrugsUIViewContext() : base(UIType.AutoUserDrugsUIView) { }
}

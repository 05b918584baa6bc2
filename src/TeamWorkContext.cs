/*
 * Binds this context to the TeamWorkUIView type through the BaseContext constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using UIFramework;

public class TeamWorkContext : BaseContext
{
    public TeamWorkContext() : base(UIFramework.UIType.TeamWorkUIView) { }
}

/*
 * Opens the LabaView screen and keeps the trigger in a public field rather than in the view data.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using Spine;
using Spine.Unity;

public class LabaContext : BaseContext
{
    public LaPaTrigger m_Trigger;
	public LabaContext( LaPaTrigger trigger) : base(UIType.LabaView)
	{
        m_Trigger = trigger;
	}
}

/*
 * Opens FreightTaskUIView and stores the caller's open type in ViewType.Data for the view to read.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using TeldeRia.Common.EvnetSystem;
using UnityEngine.EventSystems;

public class FreightTaskUIContent : BaseContext
{
    public FreightTaskUIContent(object openType) : base(UIType.FreightTaskUIView)
    {
        this.ViewType.Data = openType;
    }
}

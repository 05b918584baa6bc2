/*
 * Contexts that open the skill upgrade view; the list form stores the skill levels in the view
 * type's Data, where SkillUpgradeView.OnEnter reads them back.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using TeldeRia.Network.EventSystem;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;

public class SkillUpgradeContext : BaseContext
{
    public SkillUpgradeContext() : base(UIType.SkillUpgradeView)
    {
    }

    public SkillUpgradeContext(List<SkillModel> list) : base(UIType.SkillUpgradeView)
    {
        base.ViewType.Data = list;
    }
}

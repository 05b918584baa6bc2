using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;

using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using TeldeRia.Network.EventSystem;

/// <summary>
/// Opening data for SkillView: how it opens plus goods and item ids.
/// </summary>
public class SkillViewUIData
{
    public SkillView.OpenType openType;
    public int goodsid;
    public int onlyID;
}

public class SkillContext : BaseContext
{
    public SkillContext() : base(UIType.SkillView)
    {
        // With no data the skill view opens on MainSkill.
        base.ViewType.Data = SkillView.OpenType.MainSkill;
    }

    public SkillContext(SkillViewUIData data) : base(UIType.SkillView)
    {
        base.ViewType.Data = data;
    }
}

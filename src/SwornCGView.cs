/*
 * Shows a story screen whose role description and background image appear only when a description
 * is given. Data arrives either with the context, when the view opens, or later through the
 * "SwornCG" UI event. Both paths go through StateChange.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using TeldeRia.Common;

public class SwornCGContext : UIFramework.BaseContext
{
    public SwornCGContext()
        : base(UIFramework.UIType.SwornCGView)
    {
    }

    public SwornCGContext(SwornStoryData data)
    : base(UIFramework.UIType.SwornCGView)
    {
        // The data travels on the context and is read back in OnPreEnter; the parameterless
        // constructor leaves it unset, which hides the description.
        ViewType.Data = data;
    }
}

public class SwornStoryData
{
    public string title;
    public string roleName;
    public string roleDes;

    /// <summary>
    /// Every text starts as an empty string rather than null.
    /// </summary>
    public SwornStoryData()
    {
        title = "";
        roleName = "";
        roleDes = "";
    }
}

public class SwornCGView : UIFramework.BaseView
{
    private Transform titleTag;
    private Text title;
    private Text roleName;
    private Text roleDes;
    private Image bgImage;

    private SwornStoryData currentData;

    void Awake()
    {
        this.titleTag = base.transform.Find("TitleTag");
        this.title = titleTag.Find("Text").GetComponent<Text>();
        this.roleName = base.transform.Find("Name").GetComponent<Text>();
        this.roleDes = base.transform.Find("Desc").GetComponent<Text>();
        this.bgImage = base.transform.Find("Image").GetComponent<Image>();
    }
    
    public override void StartEx()
    {
        base.StartEx();

        // The subscription is tied to this view's GameObject, so later "SwornCG" events update the
        // open screen through StateChange.
        MonoEventManager.Subscribe<SwornStoryData>(this.gameObject, "SwornCG", LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<SwornStoryData>(this.StateChange));
    }

    public override void OnPreEnter( UIFramework.BaseContext context)
    {
        base.OnPreEnter(context);
        currentData = context.ViewType.Data as SwornStoryData;
        this.StateChange(currentData);
    }

    void StateChange(SwornStoryData data)
    {
        // A null data object or an empty roleDes hides both the description and the background
        // image; otherwise the text is set and both are shown.
        if (data == null || string.IsNullOrEmpty(data.roleDes))
        {
            this.roleDes.gameObject.SetActive(false);

            this.bgImage.gameObject.SetActive(false);
        }
        else
        {

            this.roleDes.text = data.roleDes;

            this.roleDes.gameObject.SetActive(true);
            this.bgImage.gameObject.SetActive(true);
        }
    }
}

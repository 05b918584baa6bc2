/*
 * Context for ShouChongFirstView that stores openType in ViewType.Data and a backToCountDown flag
 * for the view.
 */
using UnityEngine;
using UIFramework;

/// <summary>
/// 界面上下文
/// </summary>
public class ShouChongFirstContent : BaseContext
{
    public bool backToCountDown = false;
    public ShouChongFirstContent(object openType, bool backToCountDown = false)
        : base(UIType.ShouChongFirstView)
    {
        this.ViewType.Data = openType;
        this.backToCountDown = backToCountDown;
    }
}

/*
 * Context for ShouChongDailyView; backToCountDown makes closing the view queue a countdown popup.
 */
using UnityEngine;
using UIFramework;

public class ShouChongDailyContent : BaseContext
{
    public bool backToCountDown = false;

    public ShouChongDailyContent(bool backToCountDown = false)
        : base(UIType.ShouChongDailyView)
    {
        this.backToCountDown = backToCountDown;
    }
}

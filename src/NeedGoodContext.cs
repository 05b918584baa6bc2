/*
 * Carries the settings of a needed-goods prompt in NeedGoodData and opens it through a UI context
 * bound to NeedGoodView, whose OnEnter casts Data back to this struct.
 */
using System;
using UnityEngine.Events;

public struct NeedGoodData
{
    public TeldeRia.Common.Data.GoodsData mgoodData;
    public int mneedCount;
    public string mtitle;
    public string mcontent;
    public string[] mbtnNames;
    /// <summary>
    /// Receives 1 or 2 from NeedGoodView, for the button pressed.
    /// </summary>
    public Action<int> mcallback;
    public bool mshowGetWindow;
    public bool mcloseTopSide;

    public NeedGoodData(TeldeRia.Common.Data.GoodsData goodData, int needCount, string title, string content, string[] btnNames, Action<int> callback, bool showGetWindow, bool closeTopSide)
    {
        mgoodData = goodData;
        mneedCount = needCount;
        mtitle = title;
        mcontent = content;
        mbtnNames = btnNames;
        mcallback = callback;
        mshowGetWindow = showGetWindow;
        mcloseTopSide = closeTopSide;
    }
}

public class NeedGoodContext : UIFramework.BaseContext
{
    public NeedGoodContext(NeedGoodData data) : base(UIFramework.UIType.NeedGoodView)
    {
        this.ViewType.Data = data;

    }
}

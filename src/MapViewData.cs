/*
 * Holds the open parameters for the map view and wraps them in a UI context, so the view receives
 * them as its data when pushed.
 */
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Common.Data;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using ICSharpCode.SharpZipLib.Zip;

public class MapViewData
{
    public int MapCode;
    public MapView.OpenType openType;

    public bool isShowWaBao;
    public ShanHetuClientData Data;
    /// <summary>
    /// Defaults to the local map with code 0, isShowWaBao off and an empty Data instance.
    /// </summary>
    public MapViewData()
    {
        this.MapCode = 0;
        this.openType = MapView.OpenType.LocalMap;
        isShowWaBao = false;
        Data = new ShanHetuClientData();
    }
}
public class MapContext : UIFramework.BaseContext
{

    public MapContext(MapViewData openData)
        : base(UIFramework.UIType.MapView)
    {
        this.ViewType.Data = openData;
    }
}

/*
 * Holds the data for the treasure map screen: a dig type that both constructors set to Normal, an
 * optional goods item and a dig position starting null. TreasureMapContext opens TreasureMapView
 * and attaches that data to its view type.
 */
using UnityEngine;
using TeldeRia.Common.Data;

public class TreasureMapViewData
{
    public WabaoType m_type;
    public GoodsData m_gooddata;
    public ConfigShanHeTu.WaBaoPosition wabaoitem;

    public TreasureMapViewData()
    {
        m_type = WabaoType.Normal;
        m_gooddata = null;
        wabaoitem = null;
    }

    public TreasureMapViewData( GoodsData goodsData)
    {
        m_type = WabaoType.Normal;
        m_gooddata = goodsData;
        wabaoitem = null;
    }

}

public class TreasureMapContext : UIFramework.BaseContext
{
    public TreasureMapContext(TreasureMapViewData data) : base(UIFramework.UIType.TreasureMapView)
    {
        this.ViewType.Data = data;
    }
}

/*
 * Carries a hole index, the goods and a Vector3 position for the inlay view.
 */
using TeldeRia.Common.Data;

//一键镶嵌界面data
public struct InlayGemData
{
    //孔索引
    public int holeId;
    public GoodsData goodsData;
    public UnityEngine.Vector3 pos;

    public InlayGemData(int h, GoodsData g, UnityEngine.Vector3 v)
    {
        holeId = h;
        goodsData = g;
        pos = v;
    }
}

/*
 * Carries the equipment list and occupation code into the OtherRoleTaoZhuangBuffView when that
 * view is opened.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class OtherRoleTaoZhuangBuffContent : BaseContext
{
    public List<GoodsData> goodsDatas;

    public int Occupation;

    public OtherRoleTaoZhuangBuffContent(List<GoodsData> goodsData, int occupation) : base(UIType.OtherRoleTaoZhuangBuffView)
    {
        this.goodsDatas = goodsData;
        this.Occupation = occupation;
    }
}

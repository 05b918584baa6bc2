/*
 * Carries the opening arguments for the smithy screen: goodsD and goodsE name goods to preselect,
 * smithyT picks the tab to open, and subT is a sub-page index that the view reads on entry. Every
 * constructor sets the screen type to UIType.Smithy, and constructors given goods default to the
 * strengthen tab.
 */
using UnityEngine;
using UIFramework;

using TeldeRia.Common.Data;

// smithyType (the smithy tabs) is in GameGlobalEnums.cs.

public class SmithyContext : BaseContext
{
    public GoodsData goodsD;
    public GoodsData goodsE;

    public smithyType smithyT;

    public int subT; // 子类型

    public SmithyContext() :
        base(UIType.Smithy)
    {
    }

    public SmithyContext(GoodsData gd)
        : base(UIType.Smithy)
    {
        goodsD = gd;
        smithyT = smithyType.strengthen;
        subT = 1;
    }

    public SmithyContext(smithyType st, int subType = 0)
        : base(UIType.Smithy)
    {
        smithyT = st;
        subT = subType;
    }

    public SmithyContext(GoodsData gd, smithyType st, int subType = 0)
    : base(UIType.Smithy)
    {
        goodsD = gd;
        smithyT = st;
        subT = subType;
    }

    public SmithyContext(GoodsData gd1, GoodsData gd2)
    : base(UIType.Smithy)
    {
        goodsD = gd1;
        goodsE = gd2;
        smithyT = smithyType.strengthen;
        subT = 3;
    }
}

using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Manager;
using UnityEngine;
using Xunit;

[Collection("StandInPlayer")]
public class GoodsLevelAndGemListsTests
{
    // A goods row's unlock level is the first of its NeedLevel levels; a row without one needs no level.
    [Fact]
    public void TheUnlockLevelIsTheFirstNeededLevel()
    {
        GoodNode two = new GoodNode(), none = new GoodNode();
        two.CopyFrom(XElement.Parse("<Item ID=\"7\" NeedLevel=\"3,80\" />"));
        none.CopyFrom(XElement.Parse("<Item ID=\"8\" />"));
        Assert.Equal(3, two.UnLockLevel);
        Assert.Equal(0, none.UnLockLevel);
    }

    // With no goods there is no gem combination to list for it.
    [Fact]
    public void NoGoodsListsNoGemCombinations()
    {
        StandInPlayer.Setup(null, null);
        List<GemCombinationNode> have, not;
        DataTableManager.Get<ConfigGemCombination>().GetListByGoodsData(null, out have, out not);
        Assert.Empty(have);
        Assert.Empty(not);
    }
}

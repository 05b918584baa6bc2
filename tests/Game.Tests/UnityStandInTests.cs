using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnityStandInTests
{
    // A bubble stays opaque until its last second, fades over it, and is gone once lifeTime seconds of frames have run.
    [Fact]
    public void BubbleTextFadesOverItsLastSecondThenDestroysItself()
    {
        StandInPlayer.Reset();
        var go = new GameObject("bubble");
        var text = go.AddComponent<Text>();
        go.AddComponent<BubbleText>().lifeTime = 2f;

        StandInPlayer.Frames(30);   // 1 s at 30 frames a second
        Assert.Equal(1f, text.color.a);
        StandInPlayer.Frames(15);   // about half a second left
        Assert.InRange(text.color.a, 0.45f, 0.6f);
        Assert.True(go != null);
        StandInPlayer.Frames(20);
        Assert.True(go == null);
    }

    // A prefab that isn't in data/ loads blank; the item's Awake finds the labels it looks up there, and its setters write to them.
    [Fact]
    public void ItemAwakeFindsItsLabelsInAPlaceholderPrefab()
    {
        StandInPlayer.Reset();
        var prefab = Resources.Load<GameObject>("View/TujianAttributeItem");
        var item = Object.Instantiate(prefab).GetComponent<TujianAttributeItem>();

        item.Name = "attack";
        item.Lv = "12";
        Assert.Equal("attack", item.transform.Find("AttributeName").GetComponent<Text>().text);
        Assert.Equal("12", item.transform.Find("Attributelv").GetComponent<Text>().text);
    }

    // A script on a placeholder prefab gets blank parts for its plain fields, but a field hidden from the inspector stays empty
    // for the script to fill itself (a market panel's PlayerGoldUI is no new gold market of its own).
    [Fact]
    public void PlaceholderWiresPlainFieldsButNotHiddenOnes()
    {
        StandInPlayer.Reset();
        var row = Object.Instantiate(Resources.Load<GameObject>("View/Engaged_ElementNameObj"));
        var panel = row.GetComponent<PlayerTradeItemListPanel>();
        row.GetComponent<Engaged_ElementNameObj>().setData(new TeldeRia.Common.Data.FriendData { OtherRoleName = "Bob" });

        Assert.Null(panel.PlayerGoldUI);
        Assert.Equal("Bob", row.transform.Find("nameTxt").GetComponent<Text>().text);
    }
}

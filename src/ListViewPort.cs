/*
 * Relays viewport resizes to the ListView below so item bounds are recomputed; ListViewItem is the
 * contract a prefab's script meets to measure and bind one item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ListViewPort : UIBehaviour
{
    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        GetComponentInChildren<ListView>().RefreshItemsLayout();
    }
}

public abstract class ListViewItem : UIBehaviour
{
    public abstract float GetPreferredHeight(object itemSource, float fixedWidth);
    public abstract float GetPreferredWidth(object itemSource, float fixedHeight);

    public abstract void BindingData(object itemSource);
}

using UnityEngine;

/// <summary>
/// The market's goods list panel, loaded by PlayerGoldTradeUI: shown by Refresh while it has a
/// page state, emptied by DestroyAll when the buy page rebuilds its goods.
/// </summary>
public class PlayerTradeItemListPanel : MonoBehaviour
{
    public enum PageState
    {
        NONE,
        MED
    }

    [HideInInspector] public PageState PState;
    [HideInInspector] public PlayerGoldTradeUI PlayerGoldUI;

    private Transform content;

    void Awake()
    {
        content = transform.Find("Scroll View/Viewport/Content");
    }

    public void Refresh()
    {
        gameObject.SetActive(PState != PageState.NONE);
    }

    public void DestroyAll()
    {
        content.DestroyAllChild();
    }
}

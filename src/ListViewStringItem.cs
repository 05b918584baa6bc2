/*
 * Item script that shows a string item and measures its text for ListView layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListViewStringItem : ListViewItem
{
    Text mTextComponent;

    public Text TextComponent
    {
        get
        {
            // Found lazily because ListView may call the measuring methods on the prefab itself,
            // where Awake has not run.
            if (mTextComponent == null)
                mTextComponent = GetComponentInChildren<Text>();
            return mTextComponent;
        }
    }

    public override void BindingData(object itemSource)
    {
        // A non-string item yields null here.
        TextComponent.text = itemSource as string;
    }

    public override float GetPreferredHeight(object itemSource, float fixedWidth)
    {
        string text = itemSource as string;
        // Height 0 leaves the vertical size open so only the width constrains wrapping; the
        // generator works in pixels, and dividing by pixelsPerUnit gives UI units, e.g. 64 px at 2
        // pixels per unit gives 32.
        TextGenerationSettings settings = TextComponent.GetGenerationSettings(new UnityEngine.Vector2(fixedWidth, 0.0F));
        float preferredHeight = TextComponent.cachedTextGeneratorForLayout.GetPreferredHeight(text, settings);
        return preferredHeight / TextComponent.pixelsPerUnit;
    }

    public override float GetPreferredWidth(object itemSource, float fixedHeight)
    {
        string text = itemSource as string;
        TextGenerationSettings settings = TextComponent.GetGenerationSettings(new UnityEngine.Vector2(0, fixedHeight));
        float preferredWidth = TextComponent.cachedTextGeneratorForLayout.GetPreferredWidth(text, settings);
        return preferredWidth / TextComponent.pixelsPerUnit;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
}

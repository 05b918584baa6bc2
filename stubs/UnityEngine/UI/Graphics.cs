// Stand-in for the Unity engine: UI graphics (Text, Image, RawImage, ...); they hold their state, nothing is drawn.
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        /// <summary>
        /// With nothing to show, Unity's Graphic, Image and RawImage give the material's texture or
        /// a plain white texture, not null as here.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool resizeTextForBestFit { get; set; }
        public float pixelsPerUnit { get { return 1f; } }  // no canvas scaling
        public TextGenerator cachedTextGeneratorForLayout { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { font = font, fontSize = fontSize, lineSpacing = lineSpacing, generationExtents = extents };
        }
        public virtual float preferredWidth { get { return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)); } }
        public virtual float preferredHeight
        {
            get { var rt = rectTransform; return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(rt != null ? rt.rect.width : 0f, 0f))); }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Type type { get; set; }
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public bool fillClockwise { get; set; } = true;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { var s = overrideSprite != null ? overrideSprite : sprite; return s != null ? s.texture : null; } }
        public override void SetNativeSize()
        {
            var s = overrideSprite != null ? overrideSprite : sprite;
            // Unity also sets anchorMax to anchorMin and scales the sprite size by its pixels per
            // unit against the canvas's reference pixels per unit; here the sprite rect is used as
            // is and the anchors are kept.
            if (s != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture { get { return texture; } }
        /// <summary>
        /// Unity also pins the anchors together and multiplies the size by the uvRect's width and
        /// height.
        /// </summary>
        public override void SetNativeSize() { if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Outline : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Font : Object { }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public float lineSpacing;
        public Vector2 generationExtents;
    }

    // Lays text out in a plain grid: a wide (non-ASCII) character takes fontSize, others half; rich-text tags take no room.
    public class TextGenerator
    {
        static readonly Regex Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        static Vector2 Measure(string text, TextGenerationSettings s)
        {
            float maxWidth = s.generationExtents.x, width = 0f, line = 0f;
            int lines = 1;
            foreach (char c in Tags.Replace(text ?? "", ""))
            {
                if (c == '\n') { lines++; line = 0f; continue; }
                float w = c < 128 ? s.fontSize * 0.5f : s.fontSize;
                if (maxWidth > 0f && line + w > maxWidth && line > 0f) { lines++; line = 0f; }
                line += w;
                width = Math.Max(width, line);
            }
            return new Vector2(width, lines * s.fontSize * s.lineSpacing);
        }
        public float GetPreferredWidth(string str, TextGenerationSettings settings) { return Measure(str, settings).x; }
        public float GetPreferredHeight(string str, TextGenerationSettings settings) { return Measure(str, settings).y; }
    }
}

using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Text with links written as &lt;a href=value&gt;label&lt;/a&gt;. A click on a label raises
/// onHrefClick with its value, a click elsewhere raises onNormalClick with the text. The shown
/// text is the text without tags, laid out from the top left line by line. SetLinkColor keeps the
/// colour a renderer draws the labels in.
/// </summary>
public class LinkImageText : Text, IPointerClickHandler
{
    public class HrefClickEvent : UnityEvent<string>
    {
    }

    private static readonly Regex HrefRegex = new Regex(@"<a href=([^>\n\s]+)>(.*?)</a>", RegexOptions.Singleline);
    private static readonly Regex TagRegex = new Regex(@"<[^>]*>");

    public HrefClickEvent onHrefClick = new HrefClickEvent();
    public HrefClickEvent onNormalClick = new HrefClickEvent();
    private string linkColor;

    public void SetLinkColor(string color)
    {
        linkColor = color;
    }

    public void ClearClickEventsList()
    {
        onHrefClick.RemoveAllListeners();
        onNormalClick.RemoveAllListeners();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, null, out local);
        string href = HrefAt(local);
        if (href != null)
        {
            onHrefClick.Invoke(href);
        }
        else
        {
            onNormalClick.Invoke(text);
        }
    }

    /// <summary>The href of the label under a local point, or null.</summary>
    private string HrefAt(Vector2 local)
    {
        // Visible characters and, for each link, its href and the range of its label in them.
        var shown = new System.Text.StringBuilder();
        var links = new List<(string href, int start, int end)>();
        int last = 0;
        foreach (Match m in HrefRegex.Matches(text))
        {
            shown.Append(TagRegex.Replace(text.Substring(last, m.Index - last), ""));
            int start = shown.Length;
            shown.Append(TagRegex.Replace(m.Groups[2].Value, ""));
            links.Add((m.Groups[1].Value, start, shown.Length));
            last = m.Index + m.Length;
        }
        Rect r = rectTransform.rect;
        string[] lines = shown.ToString().Split('\n');
        int line = Mathf.FloorToInt((r.yMax - local.y) / (fontSize * lineSpacing));
        if (links.Count == 0 || line < 0 || line >= lines.Length)
        {
            return null;
        }
        int index = 0;
        for (int i = 0; i < line; i++)
        {
            index += lines[i].Length + 1;
        }
        TextGenerationSettings settings = GetGenerationSettings(Vector2.zero);
        for (int c = 1; c <= lines[line].Length; c++)
        {
            if (cachedTextGeneratorForLayout.GetPreferredWidth(lines[line].Substring(0, c), settings) > local.x - r.xMin)
            {
                int at = index + c - 1;
                return links.Find(l => at >= l.start && at < l.end).href;
            }
        }
        return null;
    }
}

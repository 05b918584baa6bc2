// Stand-in for the Unity engine: the immediate-mode GUI; nothing is drawn and nothing is clicked, so controls hand back what they were given.
namespace UnityEngine
{
    public static class GUI
    {
        public static string TextField(Rect position, string text) { return text; }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";  // the clipboard, kept in memory
    }

    public sealed class GUISkin : ScriptableObject { }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
    }
}

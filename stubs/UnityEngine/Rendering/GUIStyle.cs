// Stand-in for Unity's UnityEngine.GUIStyle, FontStyle and TextAnchor, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>The text settings of an OnGUI style, with Unity's defaults.</summary>
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; } = FontStyle.Normal;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public enum FontStyle
    {
        Normal,
        Bold,
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleLeft = 3,
    }
}

// Stand-in for Unity's UI (written for this project): Text, Image and RawImage as data, and the
// UnityEngine enums TextAnchor and FontStyle. Nothing is drawn.

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;

        /// <summary>The string shown; null reads back as empty, as in Unity.</summary>
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }

        /// <summary>Width the text needs on one line. No font metrics here: each character is taken as half the font size wide.</summary>
        public virtual float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        /// <summary>How much of a filled image shows, kept between 0 and 1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}

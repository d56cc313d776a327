// Stand-in for Unity's UI (written for this project): Canvas, CanvasGroup and CanvasScaler, the
// layout components and the Shadow/Outline effects, as data. Nothing is drawn and no layout is
// computed; the CanvasScaler sets its canvas's scaleFactor from the screen size as Unity's "scale
// with screen size" mode does.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;

        /// <summary>Canvas units to screen pixels.</summary>
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] float m_MatchWidthOrHeight = 0f;

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        protected virtual void Update() { Handle(); }

        /// <summary>Unity's ScaleWithScreenSize: the canvas scale that fits the reference resolution to the screen.</summary>
        void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f) return;
            if (Screen.width <= 0 || Screen.height <= 0) return;
            float w = Screen.width / m_ReferenceResolution.x;
            float h = Screen.height / m_ReferenceResolution.y;
            float scale;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand: scale = Math.Min(w, h); break;
                case ScreenMatchMode.Shrink: scale = Math.Max(w, h); break;
                default:
                    // Interpolated in log space, so that matching halfway between 2x and 0.5x gives 1x.
                    float logW = (float)Math.Log(w, 2), logH = (float)Math.Log(h, 2);
                    scale = (float)Math.Pow(2, logW + (logH - logW) * Mathf.Clamp01(m_MatchWidthOrHeight));
                    break;
            }
            canvas.scaleFactor = scale;
        }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_MinWidth = -1f;
        [SerializeField] float m_MinHeight = -1f;
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;

        // -1 means not set, as in Unity.
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] float m_Spacing = 0f;

        /// <summary>Space between the laid-out children.</summary>
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    /// <summary>A drop shadow on a graphic (kept as data, not drawn).</summary>
    public class Shadow : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
    }

    public class Outline : Shadow { }
}

// Stand-in for Unity's UI (written for this project): Graphic and MaskableGraphic as data (color,
// material, rect), and VertexHelper as the mesh lists that OnPopulateMesh fills. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;

        protected static Texture2D s_WhiteTexture = new Texture2D(4, 4) { name = "UnityWhite" };

        Color m_Color = Color.white;
        Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        /// <summary>The graphic's RectTransform (a UI object's Transform becomes one, as in Unity).</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }

        /// <summary>The material set on the graphic, else the default UI material (as in Unity, never null).</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
            }
            set { m_Material = value; }
        }

        public virtual Texture mainTexture { get { return s_WhiteTexture; } }

        /// <summary>The RectTransform's rect (no canvas pixel snapping without rendering).</summary>
        public Rect GetPixelAdjustedRect()
        {
            var rt = transform as RectTransform;
            return rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>Fills the mesh: by default one quad over the rect in the graphic's color.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin, 0f), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax, 0f), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax, 0f), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin, 0f), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    /// <summary>The vertices (position, color, uv) and triangles a graphic builds.</summary>
    public class VertexHelper
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        readonly List<Color32> m_Colors = new List<Color32>();
        readonly List<Vector2> m_Uv0s = new List<Vector2>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Positions.Clear();
            m_Colors.Clear();
            m_Uv0s.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0s.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }
    }
}

namespace UnityEngine.Sprites
{
    /// <summary>Sprite geometry as the UI reads it; the stand-in's sprites have no packing or padding.</summary>
    public static class DataUtility
    {
        /// <summary>The sprite's rect in its texture's UV space, as (xMin, yMin, xMax, yMax).</summary>
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            Texture2D t = sprite.texture;
            if (t == null || t.width <= 0 || t.height <= 0) return new Vector4(0f, 0f, 1f, 1f);
            Rect r = sprite.rect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }

        /// <summary>Transparent margins trimmed from the sprite (left, bottom, right, top): none here.</summary>
        public static Vector4 GetPadding(Sprite sprite) { return Vector4.zero; }
    }
}

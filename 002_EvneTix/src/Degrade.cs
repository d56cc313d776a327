/*
 * Draws a gradient as two columns of vertices, one at each edge. Each column runs from colorBottom
 * through every middle point's color at its fractional y, up to colorTop. With vertical false the
 * axes are swapped, so the gradient runs horizontally. An optional sprite supplies the texture and
 * UVs, and its padding shrinks the drawn rectangle.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class Degrade : MaskableGraphic
{

    [Serializable]
    public struct pointDeg
    {
        public float y;
        public Color c;
    }

    public Sprite s;

    public Color colorTop = Color.white;
    public Color colorBottom = Color.white;

    public pointDeg[] pointsMiddle;
    public bool vertical = true;

    Vector4 uv;


    Vector2 V2(float x, float y)
    {
        if (vertical) return new Vector2(x, y);
        else return new Vector2(y, x);
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
        Vector4 v = GetDrawingDimensions();
        Vector4 uv = (s != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(s) : Vector4.zero;
        // Vertices go in column by column: column 0 takes indices 0 to n+1 and column 1 takes n+2
        // to 2n+3, where n is pointsMiddle.Length.
        for (int i = 0; i <= 1; i++)
        {
            toFill.AddVert(appuv(v, V2(i, 0)), colorBottom, appuv(uv, V2(i, 0)));
            foreach (pointDeg p in pointsMiddle)
            {
                toFill.AddVert(appuv(v, V2(i, p.y)), p.c, appuv(uv, V2(i, p.y)));
            }
            toFill.AddVert(appuv(v, V2(i, 1)), colorTop, appuv(uv, V2(i, 1)));
        }

        // Each band between neighbouring stops gets two triangles joining both columns. For n=1,
        // i=0 gives (0,1,3) and (1,3,4), and i=1 gives (1,2,4) and (2,4,5).
        for (int i = 0; i <= pointsMiddle.Length; i++)
        {
            toFill.AddTriangle(i, i + 1, i + 2 + pointsMiddle.Length);
            toFill.AddTriangle(i + 1, i + 2 + pointsMiddle.Length, i + 3 + pointsMiddle.Length);
        }
    }
    /// <summary>
    /// Maps a 0..1 point into a rectangle given as (xMin, yMin, xMax, yMax). It is used for both
    /// positions and UVs, and with no sprite every UV comes out (0,0).
    /// </summary>
    Vector2 appuv(Vector4 spriteUV, Vector2 ptUV)
    {
        return new Vector2((1f - ptUV.x) * spriteUV.x + ptUV.x * spriteUV.z,
                           (1f - ptUV.y) * spriteUV.y + ptUV.y * spriteUV.w);
    }

    public override Texture mainTexture
    {
        get
        {
            if (s == null)
            {
                if (material != null && material.mainTexture != null)
                {
                    return material.mainTexture;
                }
                return s_WhiteTexture;
            }
            return s.texture;
        }
    }

    /// <summary>
    /// Sprite padding becomes a fraction of the sprite size, which is then scaled into the
    /// pixel-adjusted rect. For example, a 100 px sprite with 10 px left padding in a rect at x=0
    /// of width 200 gives xMin 20. Without a sprite the full rect is used.
    /// </summary>
    Vector4 GetDrawingDimensions()
    {
        var padding = s == null ? Vector4.zero : UnityEngine.Sprites.DataUtility.GetPadding(s);
        var size = s == null ? Vector2.zero : new Vector2(s.rect.width, s.rect.height);

        var r = GetPixelAdjustedRect();
        int spriteW = Mathf.RoundToInt(size.x);
        int spriteH = Mathf.RoundToInt(size.y);

        var v = (spriteW == 0 || spriteH == 0) ? new Vector4(0f, 0f, 1f, 1f) : new Vector4(
                padding.x / spriteW,
                padding.y / spriteH,
                (spriteW - padding.z) / spriteW,
                (spriteH - padding.w) / spriteH);

        v = new Vector4(r.x + r.width * v.x, r.y + r.height * v.y, r.x + r.width * v.z, r.y + r.height * v.w);

        return v;
    }
}

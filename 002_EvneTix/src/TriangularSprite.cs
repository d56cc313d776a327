/*
 * Draws one triangle as a UI graphic, textured from a sprite if one is set. Points and UVs are
 * fractions from 0 to 1. Points map into the sprite's drawn area inside the rect, and UVs map into
 * the sprite's outer UV box on its texture. Each vertex has its own colour. With no sprite, points
 * span the whole rect and the material's texture or white is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriangularSprite : MaskableGraphic {

	public Sprite s;
	public Vector2 pt1 = Vector2.zero, pt2 = new Vector2(1,0), pt3 = new Vector2(1,1);
	public Vector2 uv1 = Vector2.zero, uv2 = new Vector2(1,0), uv3 = new Vector2(1,1);
	public Color32 color1 = UnityEngine.Color.white, color2 = UnityEngine.Color.white, color3 = UnityEngine.Color.white;
	protected override void OnPopulateMesh (VertexHelper toFill){
		Debug.Log("OnPopulateMesh...");
		toFill.Clear();
		var v = GetDrawingDimensions();
		// With no sprite, every vertex gets UV (0,0).
		var uv = (s != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(s) : Vector4.zero;
		toFill.AddVert(appuv(v, pt1), color1, appuv(uv, uv1));
		toFill.AddVert(appuv(v, pt2), color2, appuv(uv, uv2));
		toFill.AddVert(appuv(v, pt3), color3, appuv(uv, uv3));
		toFill.AddTriangle(0, 1, 2);
	}
	
	/// <summary>
	/// Linear blend inside a box given as min x, min y, max x, max y. Example: box
	/// (0.2,0.4,0.6,0.8) and point (0.5,1) give (0.4,0.8).
	/// </summary>
	Vector2 appuv(Vector4 spriteUV, Vector2 ptUV){
		return new Vector2((1 - ptUV.x) * spriteUV.x + ptUV.x * spriteUV.z,
			(1 - ptUV.y) * spriteUV.y + ptUV.y * spriteUV.w);
	}

	public override Texture mainTexture {
		get {
			return s == null ? this.material != null && this.material.mainTexture != null ? this.material.mainTexture : s_WhiteTexture : s.texture;
		}
	}
	
	Vector4 GetDrawingDimensions ()
	{
		var padding = s == null ? Vector4.zero : UnityEngine.Sprites.DataUtility.GetPadding(s);
		var size = s == null ? Vector2.zero : new Vector2(s.rect.width, s.rect.height);
		
		Rect r = GetPixelAdjustedRect();
		int spriteW = Mathf.RoundToInt(size.x);
		int spriteH = Mathf.RoundToInt(size.y);
		
		// With no sprite the whole rect is drawn.
		var v = s == null ? new Vector4(0, 0, 1, 1) : new Vector4(
			padding.x / spriteW,
			padding.y / spriteH,
			(spriteW - padding.z) / spriteW,
			(spriteH - padding.w) / spriteH
			);
		
		v = new Vector4(
			r.x + r.width * v.x,
			r.y + r.height * v.y,
			r.x + r.width * v.z,
			r.y + r.height * v.w
			);
		return v;
	}
}

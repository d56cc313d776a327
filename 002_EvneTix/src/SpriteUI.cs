using UnityEngine;

/// <summary>
/// A flat sprite of the UI, held as data: its tint and its size in UI units.
/// </summary>
public class SpriteUI : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 size = new Vector2(100f, 100f);
}

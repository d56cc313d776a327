using UnityEngine;

/// <summary>
/// Scrolls the TextureUI on this object by scroll texture-widths per second, from the start until
/// stopped.
/// </summary>
public class TextureScrollerUI : MonoBehaviour
{
	public Vector2 scroll;

	private TextureUI _texture;
	private bool _running = true;

	private void Awake()
	{
		_texture = GetComponent<TextureUI>();
	}

	private void Update()
	{
		if (!_running) return;

		// The texture repeats, so only the fractional part of the offset is kept.
		Vector2 offset = _texture.offset + scroll * Time.deltaTime;
		_texture.offset = new Vector2(offset.x % 1f, offset.y % 1f);
	}

	public void start()
	{
		_running = true;
	}

	public void stop()
	{
		_running = false;
	}
}

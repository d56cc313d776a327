using UnityEngine;

/// <summary>
/// A textured quad of the UI drawn through its renderer's material: color, texture, tiling and
/// offset live on the material. The texture repeats every texture-size × tileScale units across
/// the quad's size; a tileScale of 0 stretches it once.
/// </summary>
public class TextureUI : MonoBehaviour
{
	[SerializeField] private float _tileScale = 1f;
	[SerializeField] private Vector2 _size = new Vector2(100f, 100f);

	private Renderer _renderer;

	/// <summary>
	/// Found or made on first use, since faders read it from their own Awake.
	/// </summary>
	public Renderer renderer
	{
		get
		{
			if (_renderer == null)
			{
				_renderer = GetComponent<Renderer>();
				if (_renderer == null) _renderer = gameObject.AddComponent<MeshRenderer>();
				if (_renderer.material.shader == null) _renderer.material.shader = Shader.Find("Unlit/Transparent Colored");
			}
			return _renderer;
		}
	}

	public Shader shader
	{
		get { return renderer.material.shader; }
		set { renderer.material.shader = value; }
	}

	public Texture texture
	{
		get { return renderer.material.mainTexture; }
		set { renderer.material.mainTexture = value; refreshTiling(); }
	}

	public Color color
	{
		get { return renderer.material.color; }
		set { renderer.material.color = value; }
	}

	public float alpha
	{
		get { return renderer.material.color.a; }
		set { Color c = renderer.material.color; c.a = value; renderer.material.color = c; }
	}

	public float tileScale
	{
		get { return _tileScale; }
		set { _tileScale = value; refreshTiling(); }
	}

	public Vector2 tiling
	{
		get { return renderer.material.mainTextureScale; }
	}

	public Vector2 offset
	{
		get { return renderer.material.mainTextureOffset; }
		set { renderer.material.mainTextureOffset = value; }
	}

	public Vector2 size
	{
		get { return _size; }
		set { _size = value; refreshTiling(); }
	}

	public float width
	{
		get { return _size.x; }
		set { size = new Vector2(value, _size.y); }
	}

	private void Awake()
	{
		refreshTiling();
	}

	private void refreshTiling()
	{
		Texture tex = renderer.material.mainTexture;

		if (tex == null || _tileScale <= 0f)
		{
			renderer.material.mainTextureScale = Vector2.one;
			return;
		}

		// A 100-unit quad over a 50-pixel texture at tileScale 1 repeats it twice.
		renderer.material.mainTextureScale = new Vector2(_size.x / (tex.width * _tileScale), _size.y / (tex.height * _tileScale));
	}
}

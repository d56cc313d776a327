using UnityEngine;

/// <summary>
/// The orthographic camera that shows the UI. Its size is read in world units (one unit a UI
/// pixel); onChange tells the stages when the screen size has changed.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraUI : MonoBehaviour
{
	public delegate void onChangeDelegate();
	public onChangeDelegate onChange;

	private Camera _camera;
	private int _screenWidth;
	private int _screenHeight;
	private Vector2 _size;

	private static CameraUI _instance;
	public static CameraUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<CameraUI>();
				// Stages may ask from their Awake before this camera's own Awake has run.
				if (_instance != null) _instance.init();
			}
			return _instance;
		}
	}

	public static Camera camera
	{
		get { return Instance._camera; }
	}

	/// <summary>The visible width and height in world units.</summary>
	public static Vector2 size
	{
		get { return Instance._size; }
	}

	public static int width
	{
		get { return Mathf.RoundToInt(size.x); }
	}

	/// <summary>Half the width: x runs from -mWidth to +mWidth.</summary>
	public static float mWidth
	{
		get { return size.x / 2f; }
	}

	public static float ratio
	{
		get { return size.x / size.y; }
	}

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		init();
	}

	private void Update()
	{
		if (Screen.width == _screenWidth && Screen.height == _screenHeight)
			return;

		refreshSize();

		if (onChange != null)
			onChange();
	}

	private void init()
	{
		if (_camera == null)
		{
			_camera = GetComponent<Camera>();
			refreshSize();
		}
	}

	private void refreshSize()
	{
		_screenWidth = Screen.width;
		_screenHeight = Screen.height;

		float height = _camera.orthographicSize * 2f;
		_size = new Vector2(height * _camera.aspect, height);
	}
}

/*
 * Holds the single menu backdrop: a tinted background texture and a scrolling foreground texture
 * whose look comes from an inspector array indexed by screen type. Stages call setBackground with
 * their type, then show, hide, start or stop it through the static Instance.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	#region Enums
	public enum BGTypes
	{
		Quit = 0,
		Home,
		Settings,
		None = -1
	}
	#endregion
	
	#region Attributes
	[Header("Textures de Fond/Avant plan :")]
	public TextureUI background;
	public TextureUI foreground;
	
	[Header("Données des Backgrounds :")]
	public BackgroundData[] datas;
	
	private TextureScrollerUI _scroller;
	private static Background _instance;
	#endregion
	
	#region Properties
	/// <summary>
	/// If this is read before Awake has stored the instance, it falls back to searching the scene.
	/// </summary>
	public static Background Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Background>();
			}
			return _instance;
		}
	}
	#endregion
	
	#region Methods
	#region Unity
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		_scroller = GetComponentInChildren<TextureScrollerUI>();
	}
	#endregion
	#region Mine
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive(value);
		}
	}
	public void show()
	{
		gameObject.SetActive(true);
	}
	public void hide()
	{
		gameObject.SetActive(false);
	}
	
	public void start()
	{
		_scroller.start();
	}
	public void stop()
	{
		_scroller.stop();
	}
	public void setBackground(BGTypes type)
	{
		if (type == BGTypes.None) // n'affiche pas de fond
		{
			visible = false;
			return;
		}
		
		// The enum value is used directly as the array index, so datas must hold Quit, Home and
		// Settings at 0, 1 and 2; Settings, for example, reads datas[2].
		int index = (int)type;
		visible = true;
		background.color = datas[index].color1;
		foreground.texture = datas[index].texture;
		foreground.color = datas[index].color2;
		foreground.tileScale = datas[index].scale;
		foreground.GetComponent<TextureScrollerUI>().scroll = datas[index].scroll;
	}
	public void setColors(Color bgColor, Color scrollColor)
	{
	}
	#endregion
	#endregion
}

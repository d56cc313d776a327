/*
 * Keeps the single title bar. Its visibility is its object's active state, its color lives on the
 * back bar only, and hideOnAwake decides whether it starts hidden.
 */
using UnityEngine;

public class TitleBar : MonoBehaviour
{
	#region Attributes
	public bool hideOnAwake;
	
	public SpriteUI frontBar;
	public SpriteUI backBar;
	
	private static TitleBar _instance;
	#endregion
	
	#region Properties
	public static TitleBar Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<TitleBar>();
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
		gameObject.SetActive(!hideOnAwake);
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
	#endregion
	/// <summary>
	/// Reads and writes backBar only; frontBar keeps its own color.
	/// </summary>
	public Color color
	{
		get
		{
			return backBar.color;
		}
		set
		{
			backBar.color = value;
		}
	}
	#endregion
}

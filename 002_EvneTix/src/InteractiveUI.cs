using UnityEngine;

/// <summary>
/// Base for UI elements the player drops things on: the collider's box is their hit area, and
/// _activated tells whether they take a drop now.
/// </summary>
public class InteractiveUI : MonoBehaviour
{
	protected BoxCollider2D _collider;
	protected bool _activated = false;

	protected virtual void Awake()
	{
		_collider = GetComponent<BoxCollider2D>();
	}

	public bool activated
	{
		get { return _activated; }
	}

	public virtual bool visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public virtual void hide()
	{
		visible = false;
	}
}

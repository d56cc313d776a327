/*
 * Full-width bar of two images whose tween on the same object starts half a screen width along x.
 */
using UnityEngine;

public class HorizontalBar : MonoBehaviour 
{
	public Image2D frontBar;
	public Image2D backBar;
	
	private TweenPositionUI _position;

	void Awake()
	{
		_position = GetComponent<TweenPositionUI>();
		initAnim();
	}
	
	public Color backgroundColor
	{
		// backgroundColor maps to frontBar, and bordersColor maps to backBar.
		get { return frontBar.color; }
		set { frontBar.color = value; }
	}
	
	public Color bordersColor
	{
		get { return backBar.color; }
		set { backBar.color = value; }
	}
	
	void initAnim()
	{
		frontBar.width = CameraUI.width;
		backBar.width  = CameraUI.width;
		
		_position.from.x = CameraUI.width / 2.0f;
	}
}

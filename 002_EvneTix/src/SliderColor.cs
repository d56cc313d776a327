/*
 * Each frame, colors an Image by blending through a color list at the position set by the Slider
 * on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColor : MonoBehaviour {

	public Image sprite;  // background sprite
	public Color[] colors = {Color.red, Color.yellow, Color.green};

	private Slider mBar;
	private RectTransform mFillRect;

	void Start()
	{
		mBar = GetComponent<Slider>();
		mFillRect = mBar.fillRect;
		Update();
	}

	void Update()
	{
		if (sprite == null || colors.Length == 0) return;

		float val = mBar.value;
		// Scales the value into color steps: with three colors, 0.75 becomes 1.5, giving index 1
		// and a half-way blend of yellow and green.
		val *= colors.Length - 1;

		int index = Mathf.FloorToInt(val);
		Color c = colors[0];


		if (index >= 0)
		{
			if (index + 1 < colors.Length)
			{
				float lerp = val - index;
				c = Color.Lerp(colors[index], colors[index + 1], lerp);
			}
			else if (index < colors.Length)
			{
				c = colors[index];
			}
			else
			{
				c = colors[colors.Length - 1];
			}
		}

		// Keep the alpha
		c.a = sprite.color.a;
		sprite.color = c;
	}
}

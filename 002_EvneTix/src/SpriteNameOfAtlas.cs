/*
 * Property attribute that attaches an atlas name to a field for a property drawer to read.
 */
using UnityEngine;

public class SpriteNameOfAtlas : PropertyAttribute
{
	public string atlas;

	public SpriteNameOfAtlas(string a)
	{
		atlas = a;
	}
}

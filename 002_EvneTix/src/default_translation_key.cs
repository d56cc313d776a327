using UnityEngine;

/// <summary>
/// The translation key a TranslatedString field starts with. Inspector data only.
/// </summary>
public class default_translation_key : PropertyAttribute
{
	public string key;

	public default_translation_key(string key)
	{
		this.key = key;
	}
}

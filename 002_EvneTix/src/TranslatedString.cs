using System;

/// <summary>
/// A text set in the inspector by its translation key, read in the current language.
/// </summary>
[Serializable]
public class TranslatedString
{
	public string key = string.Empty;

	public TranslatedString()
	{
	}

	public string str
	{
		get { return TextManager.translate[key]; }
	}
}

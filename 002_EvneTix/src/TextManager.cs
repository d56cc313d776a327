using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's texts: the gettext file Resources/Languages/&lt;system language&gt;, or the English one when
/// that language has none. A missing key reads as an empty string.
/// </summary>
public class TextManager
{
	const string folder = "Languages/";

	static TextManager instance;

	public static TextManager translate
	{
		get
		{
			if (instance == null)
				instance = new TextManager();
			return instance;
		}
	}

	TextParser parser;
	SystemLanguage loadedLanguage;
	int _testSystemLanguage;
	List<KeyValuePair<Text, Func<string>>> affected = new List<KeyValuePair<Text, Func<string>>>();

	/// <summary>
	/// The device language, moved along the SystemLanguage list by testSystemLanguage.
	/// </summary>
	public SystemLanguage systemLanguage
	{
		get { return Application.systemLanguage + _testSystemLanguage; }
	}

	/// <summary>
	/// A step from the device language, to see the texts of other languages; 0 is the device language.
	/// Each change sets every text given to Affect again.
	/// </summary>
	public int testSystemLanguage
	{
		get { return _testSystemLanguage; }
		set
		{
			_testSystemLanguage = value;
			affected.RemoveAll(a => a.Key == null);
			foreach (var a in affected)
				a.Key.text = a.Value();
		}
	}

	TextParser texts
	{
		get
		{
			if (parser == null || loadedLanguage != systemLanguage)
			{
				loadedLanguage = systemLanguage;
				TextAsset file = Resources.Load<TextAsset>(folder + loadedLanguage);
				if (file == null)
					file = Resources.Load<TextAsset>(folder + SystemLanguage.English);
				parser = new TextParser(file.text, false);
			}
			return parser;
		}
	}

	public string this[string key]
	{
		get { return texts[key]; }
	}

	public IEnumerable<string> allkeys()
	{
		return texts.table.Keys;
	}

	/// <summary>
	/// Sets the text now, and again whenever the language changes.
	/// </summary>
	public static void Affect(Text text, Func<string> value)
	{
		text.text = value();
		translate.affected.Add(new KeyValuePair<Text, Func<string>>(text, value));
	}
}

/*
 * Parses gettext-style msgid/msgstr text into a key-to-text table and looks entries up with
 * newline escaping. The constructor pairs each msgid with the msgstr that follows it. On lookup,
 * real newlines in keys become the two-character \n sequence used in the file, and results are
 * turned back into real newlines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextParser
{
	Dictionary<string,string> textTable;
	public bool isStringBase=false;
	public TextParser(string content,bool isStringBase)
	{
		this.isStringBase = isStringBase;
		textTable = new Dictionary<string, string>();
		// Split lines keep any trailing carriage return; unquote's Trim removes it.
		string[] lines = content.Split("\n".ToCharArray());

		string curKey = null;
		string curValue = null;
		foreach(string l in lines)
		{
			if(l.StartsWith("msgid")) //isolate key
			{
				if(curKey!=null)
					Debug.Log("ERREUR : "+l);
				curKey = unquote(l.Substring("msgid".Length,l.Length-"msgid".Length));
			}
			else if(l.StartsWith("msgstr"))//isolate value
			{
				if(curValue!=null)
					Debug.Log("ERREUR : "+l);
				curValue = unquote(l.Substring("msgstr".Length,l.Length-"msgstr".Length));
			}
			else if(curKey!=null && curValue!=null){
				if(textTable.ContainsKey(curKey))
				{
					Debug.LogError("Translation error : key dupplication : "+curKey+ " value : "+curValue);
				}
				else
				{
					textTable.Add(curKey,curValue);
				}
				curValue = null;
				curKey = null;
			}
		}
	}


	public Dictionary<string,string> table { get { return textTable; } }




	/// <summary>
	/// Drops the first and last characters after trimming, so ` "Hi"` gives Hi; the trimmed input
	/// needs at least two characters.
	/// </summary>
	public string unquote(string s)
	{
		s = s.Trim();
		return s.Substring(1,s.Length-2);
	}

	public string getKey(string key)
	{
		return key.Replace("\n","\\n");
	}

	public string getResult(string v)
	{
		if(v!=null)
			return v.Replace("\\n","\n");
		return string.Empty;
	}

	/// <summary>
	/// The getter returns an empty string for missing keys. The setter stores the value with real
	/// newlines, while parsed values keep the escaped form until they are read.
	/// </summary>
	public string this[string index]
	{
		get{
			string key = getKey(index);
			if(textTable.ContainsKey(key))
				return getResult(textTable[key]);
			return string.Empty;	
		}
		set{
			textTable[getKey(index)] = getResult(value);
		}
	}

	public bool contains(string key)
	{
		key = key.Replace("\n","\\n");
		if(key != null && textTable != null && textTable.ContainsKey(key))
			return true;
		return false;
	}

	public int Length
	{
		get{
			if(textTable!=null)
				return textTable.Count;
			return 0;
		}
	}

	public IEnumerator<string>	GetEnumerator()
	{
		if(textTable==null) return null;
		return textTable.Keys.GetEnumerator();
	}
}

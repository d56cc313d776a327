/*
 * Encoding writes the value recursively into one StringBuilder: strings and chars become quoted
 * strings, dictionaries become objects, other enumerables become arrays, and everything else uses
 * invariant-culture conversion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON for Hashtable and ArrayList values. Reading goes through Nix.Text.Json.DrarevioJson and gives
/// its tree as Hashtable (objects) and ArrayList (arrays); text that is not JSON reads as null.
/// </summary>
public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		return toLegacy(Nix.Text.Json.DrarevioJson.Deserialize(json));
	}

	/// <summary>
	/// Rebuilds nested dictionaries and lists at every depth, so each inner object or array also
	/// comes out as Hashtable or ArrayList.
	/// </summary>
	static object toLegacy(object value)
	{
		var dict = value as Dictionary<string, object>;
		if (dict != null)
		{
			var table = new Hashtable();
			foreach (var kv in dict)
				table[kv.Key] = toLegacy(kv.Value);
			return table;
		}
		var list = value as List<object>;
		if (list != null)
		{
			var array = new ArrayList();
			foreach (var item in list)
				array.Add(toLegacy(item));
			return array;
		}
		return value;
	}

	public static string jsonEncode(object json)
	{
		var sb = new StringBuilder();
		encode(json, sb);
		return sb.ToString();
	}

	/// <summary>
	/// Order matters: strings must be caught before IEnumerable, or they would become arrays of
	/// chars. IDictionary also comes before IEnumerable. Bools are written as lowercase true/false,
	/// and 1.5 is written as 1.5 whatever the culture.
	/// </summary>
	static void encode(object value, StringBuilder sb)
	{
		if (value == null)
			sb.Append("null");
		else if (value is string || value is char)
			encodeString(value.ToString(), sb);
		else if (value is bool)
			sb.Append((bool)value ? "true" : "false");
		else if (value is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in (IDictionary)value)
			{
				if (!first) sb.Append(',');
				first = false;
				// Keys go through ToString, so an integer key 3 is written as "3".
				encodeString(e.Key.ToString(), sb);
				sb.Append(':');
				encode(e.Value, sb);
			}
			sb.Append('}');
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first) sb.Append(',');
				first = false;
				encode(item, sb);
			}
			sb.Append(']');
		}
		else
			sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
	}

	static void encodeString(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
			case '"': sb.Append("\\\""); break;
			case '\\': sb.Append("\\\\"); break;
			case '\n': sb.Append("\\n"); break;
			case '\r': sb.Append("\\r"); break;
			case '\t': sb.Append("\\t"); break;
			default:
				if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
				break;
			}
		}
		sb.Append('"');
	}
}

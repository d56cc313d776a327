using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public static class Utils
{
	/// <summary>
	/// A tablet has a smallest screen side of at least 600 density-independent pixels, as Android counts it.
	/// </summary>
	public static bool isTablet
	{
		get { return Mathf.Min(Screen.width, Screen.height) / AndroidPlugin.Core.ScreenDensity >= 600f; }
	}

	/// <summary>
	/// The MD5 of the text in hexadecimal: the same text always gives the same file name.
	/// </summary>
	public static string ToHash(string s)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}

	/// <summary>
	/// The type of that full name in any loaded assembly, or null.
	/// </summary>
	public static Type GetTypeByName(string name)
	{
		foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type t = assembly.GetType(name);
			if (t != null)
				return t;
		}
		return null;
	}
}

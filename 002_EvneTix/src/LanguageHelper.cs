/*
 * Reports whether the device's system language is French.
 */
using UnityEngine;

public static class LanguageHelper
{
	public static bool isFrench()
	{
		return Application.systemLanguage == SystemLanguage.French;
	}
}

/*
 * Debug helpers that do nothing: both DebugMe overloads are empty and GetProperties returns an
 * empty string.
 */
using UnityEngine;

namespace Nix
{
	public class Dbg
	{
		public static void DebugMe(object obj, bool declaredLocalyOnly)
		{
		}

		public static void DebugMe(object obj)
		{
		}

		static string GetProperties(object obj, bool declaredLocalyOnly)
		{
			return string.Empty;
		}
	}
}

namespace WorkAround.IO
{
	/// <summary>
	/// File access that does not throw: a file that cannot be read reads as null, a failed write is logged.
	/// </summary>
	public static class File
	{
		public static string ReadAllText(string path)
		{
			try
			{
				return System.IO.File.ReadAllText(path);
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.LogWarning(e.Message);
				return null;
			}
		}

		public static void WriteAllText(string path, string contents)
		{
			try
			{
				System.IO.File.WriteAllText(path, contents);
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.LogWarning(e.Message);
			}
		}
	}
}

namespace Nix.Text
{
	public class Utils
	{
		/// <summary>
		/// At least four digits, zero-padded: 7 gives "0007", so names sort in number order.
		/// </summary>
		public static string int2String0000(int i)
		{
			return i.ToString("0000");
		}
	}
}

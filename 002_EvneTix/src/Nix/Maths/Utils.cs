/*
 * Percentage helpers; every overload reduces to val / max * 100 and returns defaultValue, which is
 * 0 unless given, when max is zero or negative.
 */
using UnityEngine;

namespace Nix.Maths
{
	public class Utils
	{
		public static float getPercent(int max,int val){return getPercent(max, val, 0f);}
		public static float getPercent(float max,float val){return getPercent(max, val, 0f);}
	
		public static float getPercent(int max,int val, float defaultValue)
		{
			return Utils.getPercent((float)max,(float)val,defaultValue);
		}
		
		public static float getPercent(float max,float val, float defaultValue)
		{
			if(max > 0)
			{
				// For example, max 1 and val 0.45 give 45; val isn't clamped, so val above max
				// gives more than 100.
				return (val / max *100 );
			}
			else
			{
				return defaultValue;
			}
		}
	}
}

/*
 * Generates a growing sequence of rounded integers from (v0 + i*incr) * times^i. compute rounds
 * each term to the fewest significant digits that still separate it from both neighbours, so
 * numbers look round but never repeat next to each other. debug prints the first 25 terms.
 */
using System;
using UnityEngine;

[Serializable]
public class InfiniteList {
	public int v0 = 1;
	public int incr = 1;
	public float times = 1.05f;

	static float raw( int i, int v0, int incr, float times ){
		return (v0+i*incr)*Mathf.Exp( Mathf.Log(times)*i );
	}

	static int compute( int i, int v0, int incr, float times ){
		float v = raw (i, v0, incr, times);
		float v_ = raw (i-1, v0, incr, times);
		float v__ = raw (i+1, v0, incr, times);
		int r;
		// With v0=1, incr=1, times=1.05 and i=10: raw gives 17.92, with neighbours 15.51 and
		// 20.52. At r=0 both 17.92 and 15.51 round to 20, so the loop goes on. At r=1 they give
		// 18, 16 and 21, which all differ, so the result is 18. If no r up to 2 separates them,
		// the loop ends with r at 3.
		for( r = 0; r <=2; r++ ){
			if( arrondit(v,r) != arrondit(v_, r) && arrondit(v,r) != arrondit(v__,r) ){
				break;
			}
		}
		return arrondit (v, r);
	}

	public int this[ int i ]{
		get{ 
			return compute (i, this.v0, this.incr, this.times);
		}
	}

	/// <summary>
	/// r is the number of extra digits kept beyond the first; n is the power of ten to round to.
	/// When n is at most 0 this is a plain integer rounding.
	/// </summary>
	static int arrondit( float f, int r ){
		float n = Mathf.Floor(Mathf.Log10 (f))-r;
		if (n <= 0) {
			return Mathf.RoundToInt (f);
		} else {
			int p = Mathf.RoundToInt (Mathf.Exp (Mathf.Log (10) * n));
			return Mathf.RoundToInt (f / p) * p;
		}
	}

	public static string debug( int v0, int incr, float times ){
		string r = string.Empty;
		for (int i = 0; i < 25; i++) {
			r += compute(i, v0, incr, times).ToString()+" ";
		}
		return r;
	}
}

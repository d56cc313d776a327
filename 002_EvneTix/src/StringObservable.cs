/*
 * String observable whose ToString and implicit string conversion both return the current value.
 */
using UnityEngine;

[System.Serializable]
public class StringObservable : TObservable<string> {
	public override string ToString ()
	{
		return v;
	}

	public static implicit operator string( StringObservable v){
		return v.v;
	}
}

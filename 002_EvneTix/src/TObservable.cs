/*
 * Holds a value and notifies subscribers on every assignment to v, even an unchanged one. onChange
 * starts with an empty delegate, so it can fire with no subscribers. IntObservable adds an
 * implicit int conversion.
 */
using UnityEngine;

[System.Serializable]
public class TObservable<T> : IObservable<T> {
	private T val_;

	public event System.Action<T> onChange = delegate {};

	public T Get(){
		return v;
	}

	public void addObserver (System.Action<T> act)
	{
		onChange += act;
	}

	public void removeObserver (System.Action<T> act)
	{
		onChange -= act;
	}

	public T v{ get{ return val_; } set{ val_ = value; onChange (value); } }
}

[System.Serializable]
public class IntObservable : TObservable<int> {
	public static implicit operator int( IntObservable v){
		return v.v;
	}
}

/*
 * Turns a getter function and a subscribe hook into an observable. The constructor hands
 * addOnchange a forwarding callback, so changes at the source reach onChange subscribers, and Get
 * reads through the getter. Without a getter, Get returns default(T), or -1 for
 * GetterObservableInt.
 */
using System;

[Serializable]
public class GetterObservableInt : GetterObservable<int>{
	public GetterObservableInt( ):base(){ }
	public GetterObservableInt( Func<int> get, System.Action<System.Action<int>> addOnchange):base(get, addOnchange){}

	public override int Get ()
	{
		return _get != null ? _get () : -1;
	}
}

[Serializable]
public class GetterObservable<T> : IObservable<T> {

	public GetterObservable( ){
		Init (null);
	}
	public GetterObservable( Func<T> get, System.Action<System.Action<T>> addOnchange ){
		Init (get);
		addOnchange (
			(T v)=>{
				onChange (v);
			}
		);
	}

	public void Init(Func<T> get){
		_get = get;
	}
	protected Func<T> _get;
	public event System.Action<T> onChange = delegate {};

	public void addObserver (System.Action<T> act)
	{
		onChange += act;
	}

	public virtual T Get ()
	{
		return _get == null ? default(T) : _get ();
	}

	public void removeObserver (System.Action<T> act)
	{
		onChange -= act;
	}
}

/*
 * Folds the integers of an observable preference array into a single int and republishes that
 * result whenever the array changes. Get has no cache and recomputes the fold from acc0 on every
 * call. The two subclasses only differ in whether the combining function also receives the element
 * index. Each constructor subscribes to the array's onchange, so a change to any element fires
 * onChange with a freshly computed fold.
 */
using UnityEngine;

public abstract class FoldPPArrayIntBase : IObservable<int>
{
	protected IPlayerPreferenceArrayInt observable;
	protected int length;
	protected int acc0;

	protected abstract int compute (int i, int acc, int observablevalue);

	/// <summary>
	/// Starts with an empty handler so it can be invoked without a null check.
	/// </summary>
	public event System.Action<int> onChange = (int _) => {};

	/// <summary>
	/// Both event arguments are ignored; the whole fold is recomputed instead of patching the
	/// changed element.
	/// </summary>
	protected void Observable_onchange (int arg1, int arg2)
	{
		onChange (Get ());
	}

	public void addObserver (System.Action<int> act)
	{
		onChange += act;
	}

	public int Get ()
	{
		int acc = acc0;
		// Example: acc0 = 0 and a summing function over [2, 5, 1] gives 2, then 7, then 8. When
		// length is 0, acc0 is returned unchanged.
		for (int i = 0; i < length; i++)
			acc = compute (i, acc, observable [i]);
		return acc;
	}

	public void removeObserver (System.Action<int> act)
	{
		onChange -= act;
	}
}

public class FoldPPArrayInt : FoldPPArrayIntBase
{
	private System.Func<int, int, int> f;

	public FoldPPArrayInt (IPlayerPreferenceArrayInt observable, System.Func<int, int, int> f, int length, int acc0)
	{
		this.f = f;
		this.observable = observable;
		this.length = length;
		this.acc0 = acc0;
		observable.onchange += Observable_onchange;
	}

	protected override int compute (int i, int acc, int observablevalue)
	{
		return f (acc, observablevalue);
	}
}

public class FoldPPArrayIntIndiced : FoldPPArrayIntBase
{
	private System.Func<int, int, int, int> f;

	public FoldPPArrayIntIndiced (IPlayerPreferenceArrayInt observable, System.Func<int, int, int, int> f, int length, int acc0)
	{
		this.f = f;
		this.observable = observable;
		this.length = length;
		this.acc0 = acc0;
		observable.onchange += Observable_onchange;
	}

	protected override int compute (int i, int acc, int observablevalue)
	{
		return f (i, acc, observablevalue);
	}
}

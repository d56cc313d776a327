/*
 * Combines two observable ints with one arithmetic operation and republishes the result. It
 * subscribes to both sources once and caches their latest values. On either change it fires
 * onchange with the recomputed value. Get calls Awake itself, and the initi flag stops repeated
 * subscriptions.
 */
using UnityEngine;

public class ObservableOperation : MonoBehaviour, IObservable<int> {

	public ScriptFieldIntObservable a, b;

	public Operation operation;

	public enum Operation{
		Add, Sub, Mul, Div
	}

	bool initi = false;

	int valA, valB;
	void Awake(){
		if (!initi) {
			initi = true;
			a.f.addObserver (changedA);
			b.f.addObserver (changedB);

			valA = a.f.Get ();
			valB = b.f.Get ();
		}
	}

	void changedA( int a ){
		valA = a;
		changed ();
	}

	void changedB( int b ){
		valB = b;
		changed ();
	}

	void changed(){
		this.onchange (Get ());
	}

	public event System.Action<int> onchange = delegate {};

	public IObservable<int> THIS{ get { return this; } }

	public void addObserver( System.Action<int> act ){
		this.onchange += act;
	}
	public void removeObserver( System.Action<int> act ){
		this.onchange -= act;
	}

	public int Get(){
		Awake ();
		switch( operation ){
		case Operation.Add:
			return valA + valB;
		case Operation.Div:
			// Integer division truncates toward zero: 7 / 2 gives 3.
			return valA / valB;
		case Operation.Mul:
			return valA * valB;
		case Operation.Sub:
			return valA - valB;
		}
		throw new UnityException ("Not a statement");
	}
}

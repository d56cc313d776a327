/*
 * Exposes row indice of a 2D preference array as a 1D array. Reads and writes go to that row, and
 * 2D change events are filtered to that row and forwarded with their column and value.
 */
using UnityEngine;

public class ObservableArrayIntOfArray2DInt : IPlayerPreferenceArrayInt
{
	private IPlayerPreferenceArray2DInt pp2d;
	private int indice;

	public ObservableArrayIntOfArray2DInt (IPlayerPreferenceArray2DInt pp2d, int indice)
	{
		this.pp2d = pp2d;
		this.indice = indice;
		pp2d.onchange += (int i1, int i2, int v) => {
			if (i1 == indice && onchange != null)
				onchange (i2, v);
		};
	}

	public event System.Action<int, int> onchange;

	public int this [int index] {
		get {
			return pp2d [indice, index];
		}
		set {
			pp2d [indice, index] = value;
		}
	}

	public void addOnChange (System.Action a)
	{
		onchange += (int _1, int _2) => {
			a ();
		};
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cupcake as a stack of items, at most one a rank: items holds one child per Item.Type, shown
/// when the cupcake has that type, each rank stacked on the ones below by Item.heights.
/// </summary>
public class Cupcake : MonoBehaviour {

	public Item[] items = new Item[Item.TOTAL_ITEMS];

	private List<Item.Type> _types = new List<Item.Type> ();
	private float _height = 0f;

	public List<Item.Type> types {
		get { return _types; }
	}

	public float y {
		get { return transform.localPosition.y; }
		set { transform.localPosition = new Vector3 (transform.localPosition.x, value, transform.localPosition.z); }
	}

	public void clear () {
		_types.Clear ();
		refresh ();
	}

	public void setItems (List<Item.Type> types) {
		_types = new List<Item.Type> (types);
		_types.Sort ();
		refresh ();
	}

	/// <summary>
	/// Adds an item on its rank; refused when the cupcake has one of that rank already.
	/// </summary>
	public bool add (Item.Type type) {
		foreach (Item.Type t in _types)
			if (Item.getRank (t) == Item.getRank (type)) return false;

		_types.Add (type);
		_types.Sort ();
		refresh ();
		return true;
	}

	/// <summary>
	/// Puts the middle of the stack on the parent's origin; x too when horizontal.
	/// </summary>
	public void center (bool horizontal) {
		transform.localPosition = new Vector3 (horizontal ? 0f : transform.localPosition.x, -_height / 2, transform.localPosition.z);
	}

	private void refresh () {
		_height = 0f;
		for (int i = 0; i < items.Length; i++)
			items [i].gameObject.SetActive (_types.Contains ((Item.Type)i));
		foreach (Item.Type type in _types) {
			Item item = items [(int)type];
			int rank = Item.GetRank (type);
			item.transform.localPosition = new Vector3 (0f, _height + (item.alternate ? Item.heights [rank * 2 + 1] : 0), 0f);
			_height += Item.heights [rank * 2];
		}
	}
}

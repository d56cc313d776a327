using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item a constrained order asks for, shown beside the joker: items holds one child per
/// Item.Type.
/// </summary>
public class OrderItems : MonoBehaviour {

	public GameObject[] items = new GameObject[Item.TOTAL_ITEMS];

	private List<Item.Type> _types = new List<Item.Type> ();

	public List<Item.Type> types {
		get { return _types; }
	}

	public void setTypes (List<Item.Type> types) {
		_types = new List<Item.Type> (types);
		gameObject.SetActive (true);
		for (int i = 0; i < items.Length; i++)
			items [i].SetActive (_types.Contains ((Item.Type)i));
	}
}

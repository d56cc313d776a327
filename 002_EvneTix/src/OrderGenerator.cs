using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the orders of the day from the items open today (ItemsManager.enabledItems): no type
/// makes a free order, one a constrained order, two or more (one item a rank) a fixed order.
/// Training asks for one item of each open rank.
/// </summary>
public static class OrderGenerator {

	private static List<Item.Type>[] _ranks;

	public static void init () {
		_ranks = new List<Item.Type>[6];
		for (int r = 0; r < _ranks.Length; r++) _ranks [r] = new List<Item.Type> ();

		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
			if (ItemsManager.enabledItems [i]) _ranks [Item.GetRank ((Item.Type)i)].Add ((Item.Type)i);
	}

	public static List<Item.Type> getOrder () {
		List<Item.Type> types = new List<Item.Type> ();

		if (GameUI.trainingMode) {
			foreach (List<Item.Type> rank in _ranks)
				if (rank.Count > 0) types.Add (rank [0]);
			return types;
		}

		switch (Random.Range (0, 3)) {
		case Order.ORDER_FREE:
			break;
		case Order.ORDER_CONSTRAINED:
			List<Item.Type> open = new List<Item.Type> ();
			foreach (List<Item.Type> rank in _ranks) open.AddRange (rank);
			types.Add (open [Random.Range (0, open.Count)]);
			break;
		default:
			// A base and a cake always, each other rank one time in two.
			for (int r = 0; r < _ranks.Length; r++) {
				if (_ranks [r].Count == 0) continue;
				if (r > (int)Item.Rank.Cakes && Random.Range (0, 2) == 0) continue;
				types.Add (_ranks [r] [Random.Range (0, _ranks [r].Count)]);
			}
			break;
		}
		return types;
	}
}

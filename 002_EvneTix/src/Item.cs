/*
 * Lists the 18 item types in groups of three per rank and maps a type to its rank by integer
 * division.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public const int TOTAL_ITEMS = 18;

	public enum Type {
		None = -1,
		Base01 = 0,
		Base02,
		Base03,
		Cake01,
		Cake02,
		Cake03,
		Frosting01,
		Frosting02,
		Frosting03,
		Cream01,
		Cream02,
		Cream03,
		Flakes01,
		Flakes02,
		Flakes03,
		Topping01,
		Topping02,
		Topping03
	}

	public enum Rank {
		None = -1,
		Bases = 0,
		Cakes,
		Frostings,
		Creams,
		Flakes,
		Toppings
	}

	public static readonly int[] heights = { 15, 0, 44, 0, 18, -25, 24, 0, 0, -28, 0, 0 };

	public Type type;
	public bool alternate;

	public static Rank Ranks;

	public static Rank getRank(Type type) {
		return getRank ((int)type);
	}

	/// <summary>
	/// Example: Frosting02 is 7, and 7 / 3 = 2, which gives Frostings. None gives Rank.None.
	/// </summary>
	public static Rank getRank(int type) {
		if (type == (int)Type.None) return Rank.None;

		return (Rank)(type / 3);
	}

	
	public void setInFront() {
		GetComponentInChildren<SpriteRenderer>().sortingLayerName = "AlwaysInFront";
	}
	
	/// <summary>
	/// Returns the rank as an int, which is -1 for None.
	/// </summary>
	public static int GetRank(Type type) {
		return (int)getRank(type);
	}
}

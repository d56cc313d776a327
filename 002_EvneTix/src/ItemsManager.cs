using UnityEngine;

/// <summary>
/// The 18 items (indexed by Item.Type): the day each one unlocks, its level (kept in
/// PrefManager: -1 locked, 0 to 4), its upgrade and sell prices by rank and level, and the items
/// on the counter of the day being played.
/// </summary>
public class ItemsManager : MonoBehaviour {

	// Day 0: open from the start; any other day: unlocked when that day is reached.
	public static readonly int[] itemUnlockingDay = {
		0, 0, 20,	// Bases
		0, 6, 16,	// Cakes
		0, 12, 22,	// Frostings
		2, 14, 24,	// Creams
		4, 18, 26,	// Flakes
		0, 8, 28 };	// Toppings

	// [rank, level]: coins to go from that level to the next.
	public static readonly int[,] itemBuyPrice = {
		{ 50, 100, 200, 400 },
		{ 75, 150, 300, 600 },
		{ 100, 200, 400, 800 },
		{ 125, 250, 500, 1000 },
		{ 150, 300, 600, 1200 },
		{ 200, 400, 800, 1600 } };

	// [rank, level]: coins a customer pays for the item in a cupcake.
	public static readonly int[,] itemSellPrice = {
		{ 2, 3, 4, 5, 6 },
		{ 3, 4, 5, 7, 9 },
		{ 4, 5, 7, 9, 12 },
		{ 5, 7, 9, 12, 15 },
		{ 6, 8, 11, 14, 18 },
		{ 8, 10, 13, 17, 22 } };

	public static int[] itemsLevel = new int[Item.TOTAL_ITEMS];
	/// <summary>
	/// The items usable in the day being played.
	/// </summary>
	public static bool[] enabledItems = new bool[Item.TOTAL_ITEMS];

	/// <summary>
	/// The counter's items, one per type, that the cupcakes are made from.
	/// </summary>
	public Item[] baseItems = new Item[Item.TOTAL_ITEMS];

	static ItemsManager _instance;
	public static ItemsManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<ItemsManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public static void initItems () {
		for (int i = 0; i < itemsLevel.Length; i++)
			itemsLevel [i] = PrefManager.Instance.getItemLevel (i);
	}

	public static void initItemsForGame () {
		initItems ();
		for (int i = 0; i < itemsLevel.Length; i++)
			enabledItems [i] = itemsLevel [i] >= 0;
	}

	public static void upgradeItem (int item) {
		itemsLevel [item]++;
		PrefManager.Instance.setItemLevel (item, itemsLevel [item]);
	}

	/// <summary>
	/// The next day after day that unlocks an item: 0 when it is the very next day, -1 when no
	/// item is left to unlock.
	/// </summary>
	public static int getNextItemDay (int day) {
		int next = -1;
		foreach (int d in itemUnlockingDay)
			if (d > day && (next == -1 || d < next)) next = d;
		return next == day + 1 ? 0 : next;
	}

	/// <summary>
	/// Whether day unlocks an item still locked.
	/// </summary>
	public static bool hasNewItem (int day) {
		for (int i = 0; i < itemUnlockingDay.Length; i++)
			if (itemUnlockingDay [i] == day && PrefManager.Instance.getItemLevel (i) < 0) return true;
		return false;
	}

	public static Item.Type getNewItem (int day) {
		return (Item.Type)System.Array.IndexOf (itemUnlockingDay, day);
	}

	/// <summary>
	/// Whether the coins pay for the upgrade of an unlocked item.
	/// </summary>
	public static bool isBuyPossible () {
		for (int i = 0; i < itemsLevel.Length; i++) {
			int level = PrefManager.Instance.getItemLevel (i);
			if (level >= 0 && level < 4 && itemBuyPrice [Item.GetRank ((Item.Type)i), level] <= PrefManager.Instance.totalMoney) return true;
		}
		return false;
	}

	/// <summary>
	/// Unlocks the items open from the start and puts on the counter the items enabled today.
	/// </summary>
	public void unlockBaseItems () {
		for (int i = 0; i < itemUnlockingDay.Length; i++) {
			if (itemUnlockingDay [i] == 0 && itemsLevel [i] < 0) {
				itemsLevel [i] = 0;
				PrefManager.Instance.setItemLevel (i, 0);
				enabledItems [i] = true;
			}
		}
		foreach (Item item in baseItems)
			if (item != null) item.gameObject.SetActive (enabledItems [(int)item.type]);
	}

	/// <summary>
	/// Lets the counter's items be taken (or not).
	/// </summary>
	public void setActivated (bool active) {
		foreach (Item item in baseItems)
			if (item != null) item.enabled = active;
	}
}

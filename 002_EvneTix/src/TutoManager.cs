using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Day 0's tutorial: one customer asks for a cupcake of the first items; the arrow points at each
/// item still missing on the crafting cake, then at the order (at the trash after a wrong cupcake,
/// once). When the served customer's order has gone, the day ends (GameUI.onTutoEnd).
/// </summary>
public class TutoManager : MonoBehaviour {

	public static bool showTrash = true;

	public TutoArrow arrow;

	private Order _order;
	private bool _running = false;
	private bool _trash = false;

	static TutoManager _instance;
	public static TutoManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<TutoManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	void Update () {
		if (!_running || GameUI.paused) return;

		Transform target = next ();
		arrow.visible = target != null;
		if (target != null) arrow.position = target.position;
	}

	public void reinit () {
		if (_order != null) _order.onHideFinish -= onOrderGone;
		_order = null;
		_running = false;
		_trash = false;
		showTrash = true;
		arrow.visible = false;
	}

	/// <summary>
	/// Training uses the items open from the start, at level 0 at least, without saving them.
	/// </summary>
	public void initItems () {
		ItemsManager.initItems ();
		for (int i = 0; i < Item.TOTAL_ITEMS; i++) {
			ItemsManager.enabledItems [i] = ItemsManager.itemUnlockingDay [i] == 0;
			if (ItemsManager.enabledItems [i]) ItemsManager.itemsLevel [i] = Mathf.Max (0, ItemsManager.itemsLevel [i]);
		}
		foreach (Item item in ItemsManager.Instance.baseItems)
			if (item != null) item.gameObject.SetActive (ItemsManager.enabledItems [(int)item.type]);
	}

	public void startTuto () {
		_running = true;
		_order = OrderManager.Instance.orders [0];
		_order.onHideFinish += onOrderGone;
		OrderManager.Instance.launchOrder ();
	}

	public void showTutoTrash () {
		showTrash = false;
		_trash = true;
	}

	private Transform next () {
		if (!_order.visible || !_order.activated) return null;

		List<Item.Type> cake = CraftingCake.Instance.cupcake.types;
		if (_trash) {
			if (cake.Count > 0) return DragSystemUI.Instance.trash.transform;
			_trash = false;
		}
		foreach (Item.Type type in _order.types)
			if (!cake.Contains (type)) return ItemsManager.Instance.baseItems [(int)type].transform;
		return _order.transform;
	}

	private void onOrderGone () {
		_order.onHideFinish -= onOrderGone;
		_running = false;
		arrow.visible = false;
		GameUI.Instance.onTutoEnd ();
	}
}

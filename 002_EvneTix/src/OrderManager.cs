using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The order slots of the day. While the day runs, a customer comes to a free slot every
/// orderDelay seconds and shows an order drawn by OrderGenerator; a cupcake dropped on an order
/// is served when it fits the order's kind (free, constrained or fixed).
/// </summary>
public class OrderManager : MonoBehaviour {

	public Order[] orders;
	public float orderDelay = 4f;
	// The tip is this share of the price when the order is served at once, less as time runs.
	public float tipFactor = 0.5f;
	// Served with at least this share of its time left, an order counts as fast.
	public float fastFactor = 0.75f;

	/// <summary>
	/// The smiley of the last order served, 0 (unhappy) to 3 (happy).
	/// </summary>
	public int lastOrderSmiley = 0;

	private bool _launching = false;
	private float _wait = 0f;

	static OrderManager _instance;
	public static OrderManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<OrderManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	void Update () {
		if (!_launching || GameUI.paused) return;

		_wait -= Time.deltaTime;
		if (_wait <= 0) launchOrder ();
	}

	/// <summary>
	/// Takes every order off at once, dropping the animations under way.
	/// </summary>
	public void clear () {
		_launching = false;
		foreach (Order order in orders) {
			order.stop ();
			order.background.onAnimationIdFinish = null;
			order.content.onFinish = null;
			order.content.stop ();
			order.result.anim.onAnimationIdFinish = null;
			order.hide ();
		}
	}

	public void refresh () {
		clear ();
		lastOrderSmiley = 0;
	}

	/// <summary>
	/// Sends a customer with a new order to the first free slot; outside training, the next
	/// customer comes orderDelay seconds later.
	/// </summary>
	public void launchOrder () {
		_launching = !GameUI.trainingMode;
		_wait = orderDelay;

		for (int i = 0; i < orders.Length; i++) {
			if (BuddyManager.Instance.buddies [i].visible) continue;

			orders [i].setOrder (OrderGenerator.getOrder ());
			BuddyManager.Instance.buddies [i].goIn ();
			return;
		}
	}

	public void pauseOrders () {
		for (int i = 0; i < orders.Length; i++)
			if (BuddyManager.Instance.buddies [i].visible) orders [i].pause ();
	}

	public void resumeOrders () {
		for (int i = 0; i < orders.Length; i++)
			if (BuddyManager.Instance.buddies [i].visible) orders [i].resume ();
	}

	/// <summary>
	/// True when no customer stands at any slot.
	/// </summary>
	public bool isAllAvailableOrders () {
		foreach (Buddy buddy in BuddyManager.Instance.buddies)
			if (buddy.visible) return false;
		return true;
	}

	/// <summary>
	/// The day is over: open orders close and the customers leave.
	/// </summary>
	public void goAllOut () {
		_launching = false;

		for (int i = 0; i < orders.Length; i++) {
			Buddy buddy = BuddyManager.Instance.buddies [i];
			if (!buddy.visible) continue;

			Order order = orders [i];
			if (order.visible) {
				// A served or expired order is already on its way out.
				if (!order.result.visible) order.close ();
			} else {
				order.background.onAnimationIdFinish = null;
				order.hide ();
				buddy.goOut ();
			}
		}
	}

	public void outOfTime (int orderId) {
		GameUI.Instance.noCustomerOut = false;
		GainIndicators.Instance.indicators [orderId].showSatisfaction (GameManager.Instance.satisfactionFail);
	}

	/// <summary>
	/// Whether a cupcake made of cake fits the order: any cupcake for a free order, one holding the
	/// asked item for a constrained order, exactly the asked items for a fixed order.
	/// </summary>
	public static bool fits (Order order, List<Item.Type> cake) {
		if (cake.Count == 0) return false;

		switch (order.type) {
		case Order.ORDER_FREE:
			return true;
		case Order.ORDER_CONSTRAINED:
			return order.types.TrueForAll (cake.Contains);
		default:
			return cake.Count == order.types.Count && order.types.TrueForAll (cake.Contains);
		}
	}

	/// <summary>
	/// A cupcake dropped on an order taking drops: served when it fits (money from the items' sell
	/// prices at their levels, a tip from the time left), flashed wrong otherwise.
	/// </summary>
	public bool serve (Order order, List<Item.Type> cake, bool fromCrafting) {
		if (!order.activated) return false;

		if (!fits (order, cake)) {
			GameUI.Instance.onBadOrder (order.orderId, fromCrafting);
			return false;
		}

		int money = 0;
		foreach (Item.Type type in cake)
			money += ItemsManager.itemSellPrice [Item.GetRank (type), Mathf.Max (0, ItemsManager.itemsLevel [(int)type])];

		// Training orders have no timer, so no tip and no satisfaction.
		int tip = 0;
		if (!GameUI.trainingMode) {
			float rest = order.restTimeFactor;
			tip = Mathf.RoundToInt (money * rest * tipFactor);
			lastOrderSmiley = order.smiley.satisfaction;
			if (rest >= fastFactor) GameUI.Instance.fastServedOrder++;
		}

		order.validate ();

		MoneyCounter.Instance.add (money, tip);
		GoalCounter.Instance.addOrder ();

		GainIndicators.Instance.indicators [order.orderId].showGain (money + tip);
		GainIndicators.Instance.indicators [order.orderId].showSatisfaction (lastOrderSmiley);
		SoundManager.Instance.PlaySound (SoundManager.Instance.menuCash);

		GameUI.Instance.onValidateOrder (order.orderId);
		return true;
	}
}

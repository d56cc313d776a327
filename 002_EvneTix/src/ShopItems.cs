/*
 * Loads item data, then copies each item's stored level and buy price into its matching `ShopItem`
 * button.
 */
using UnityEngine;

// DISPATCHES SHOP ITEMS

public class ShopItems : MonoBehaviour {

	public ShopItem[] items;

	public void init() {
		ItemsManager.initItems ();
		foreach(ShopItem shopItem in items) {
			int id = (int)shopItem.item;
			refreshItem(id);
		}
	}

	public void setActivated(bool active) {
		foreach(ShopItem shopItem in items) {
			shopItem.setActivated(active);
		}
	}

	public void refreshItem(int id) {
		int level = ItemsManager.itemsLevel[id];
		items[id].level = level;
		// Looks up `items` by id, so the array order must match `Item.Type` values. The price
		// column clamps level -1 to 0.
		if(level < 4) items[id].price = ItemsManager.itemBuyPrice[(int)Item.getRank(items[id].item),Mathf.Clamp(level,0,int.MaxValue)]; 

	}


}

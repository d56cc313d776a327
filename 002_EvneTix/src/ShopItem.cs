/*
 * Shows one shop entry from its level. Level -1 locks the item and hides its icon, price, bar and
 * sell label. Levels 0 to 4 fill the bar and show the sell price, and level 4 also hides the buy
 * price. The button accepts input only below level 4.
 */
using UnityEngine;
using UnityEngine.UI;

// SHOP ITEM BUTTON

public class ShopItem : MonoBehaviour {
	public Item.Type item;

	public Image itemIcon;
	public Image Shadow;
	public Image levelBar;
	public Text priceLabel;
	public Image priceIcon;
	public Image lockIcon;
	public Button button;
	public Text sellLabel;

	private int _level = 0;
	
	void Awake() {
		
	}

	public int price {
		set {
			priceLabel.text = value.ToString();
		}
	}

	public int level {
		set {
			// With a clamp to -1, level -1 means locked and 4 means maxed.
			_level = Mathf.Clamp(value, -1, 4 );
			lockItem(_level == -1);

			if (_level >= 0)
			{
				sellLabel.text = ItemsManager.itemSellPrice[(int)Item.getRank(item), _level].ToString ();
			}

			// Fill uses the unclamped value, so level 2 gives 0.5. Level 0 gives 0.001 rather than
			// an exact zero.
			levelBar.fillAmount = (value != 0 ? value/4f : 0.001f);
			if(value >= 4) {
				priceIcon.gameObject.SetActive(false);
				priceLabel.gameObject.SetActive(false);
			}
		}
	}

	public void setActivated(bool active) {
		// Since `_level` is never below -1, this allows levels -1 to 3 while active.
		button.interactable = active && _level > -2 && _level < 4;
	}

	private void lockItem(bool b) {
		lockIcon.gameObject.SetActive (b);
		itemIcon.gameObject.SetActive (!b);
		priceLabel.gameObject.SetActive (!b);
		priceIcon.gameObject.SetActive (!b);
		levelBar.gameObject.SetActive (!b);
		sellLabel.gameObject.SetActive (!b);

		if(Shadow != null)
			Shadow.gameObject.SetActive (!b);
	}
}

/*
 * Builds the upgrade shop under a canvas given by the caller. It creates a back button, a credit
 * counter with its float tween, one ShopItem for each Item.Type value, two ads popups and a
 * tutorial arrow that starts inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The upgrade shop, which the Game scene holds: the level selector's Shop loads Game, whose
        /// GameUI shows it; GoodJobUI and BadJobUI lead to it too.
        /// </summary>
        public static ShopUI Shop(Transform canvas)
        {
            GameObject go = Node("Shop", canvas);
            var shop = go.AddComponent<ShopUI>();
            shop.hideOnAwake = true;
            shop.background = Background.BGTypes.Home;
            shop.buttons = new[] { Button("Button Back", go.transform, MenuButton2D.Types.Back) };

            Transform credit = Node("Credit", go.transform).transform;
            Add<Image>("Icon", credit);
            // The credit label starts at "0", and its float tween sits on the Credit node.
            shop.credit = Label("Value", credit, "0");
            shop.tween = Tween<TweenFloat>(credit.gameObject, 0.5f);

            shop.items = Add<ShopItems>("Items", go.transform);
            // Each index is cast to Item.Type, so items are named after the enum values 0 to
            // TOTAL_ITEMS minus 1, in that order.
            shop.items.items = new ShopItem[Item.TOTAL_ITEMS];
            for (int i = 0; i < Item.TOTAL_ITEMS; i++)
            {
                var item = shop.items.items[i] = Add<ShopItem>(((Item.Type)i).ToString(), shop.items.transform);
                item.item = (Item.Type)i;
                item.button = item.gameObject.AddComponent<UnityEngine.UI.Button>();
                // A click calls shop.itemHandler with this item as its argument.
                item.button.onClick.AddPersistentListener(shop.itemHandler, item);
                item.itemIcon = Add<Image>("Icon", item.transform);
                item.levelBar = Add<Image>("Level", item.transform);
                item.priceIcon = Add<Image>("Coin", item.transform);
                item.lockIcon = Add<Image>("Lock", item.transform);
                item.priceLabel = Label("Price", item.transform);
                item.sellLabel = Label("Sell", item.transform);
            }

            // The first popup offers Yes and No; the money popup offers only Ok.
            shop.popup = AdsPopup("Ads Popup", go.transform, MenuButton2D.Types.Yes, MenuButton2D.Types.No);
            shop.moneyPopup = AdsPopup("Money Popup", go.transform, MenuButton2D.Types.Ok);

            var arrow = shop.arrow = Add<TutoArrow>("Arrow", go.transform);
            arrow.tweenAlpha = Tween<TweenAlphaUI>(arrow.gameObject, 0.3f);
            arrow.gameObject.AddComponent<Image>();
            arrow.gameObject.SetActive(false);
            return shop;
        }

        static AdsPopup AdsPopup(string name, Transform parent, params MenuButton2D.Types[] types)
        {
            // Popup leaves the box bare, so this adds a 0.3-second position tween to the box, then
            // a title and a message.
            var popup = Popup<AdsPopup>(name, parent, out Transform box);
            popup.position = Tween<TweenPositionUI>(box.gameObject, 0.3f);
            popup.title = Label("Title", box);
            popup.label = Label("Message", box);
            popup.buttons = System.Array.ConvertAll(types, t =>
            {
                MenuButton2D button = Button("Button " + t, box, t);
                // Button has already set the label text to the type name. This renames the label
                // node to "Text" and sets the same text again.
                button.label.name = "Text";
                button.label.text = t.ToString();
                return button;
            });
            return popup;
        }
    }
}

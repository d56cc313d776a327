/*
 * Builds the Game scene in code and fills the shared managers along the way. Common gives the
 * canvas, DayObjects builds the day under a GameUI root kept off until wired, and the pause,
 * result, new item and end screens come from DayStage, off until their builder turns them on.
 * Since fields are set while objects are off, each Awake, run on activation, finds its references
 * in place. Object names form the paths that tap and drag take, and Picture labels let show print
 * what items, orders and cupcakes hold.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// A day of play and the screens around it. The day: the counter's items
        /// (GameUI/Counter/Base01...) are dragged onto GameUI/Crafting, whose cupcake
        /// (GameUI/Crafting/Cupcake) is dragged onto an order (GameUI/Slot0/Order...), a showcase
        /// slot (GameUI/ShowCase/Cupcake0...) or GameUI/Trash.
        /// </summary>
        static void Game()
        {
            Transform canvas = Common();
            DayObjects(canvas);
            PauseStage(canvas);
            GoodJobStage(canvas);
            BadJobStage(canvas);
            NewItemStage(canvas);
            Shop(canvas);
            // The end screen has a single Home button, so it is built inline rather than by a
            // builder of its own.
            var endGame = DayStage<EndGameUI>("EndGameUI", canvas);
            endGame.buttons = new[] { Button("Button Home", endGame.transform, MenuButton2D.Types.Home) };
            // Activation comes after buttons is set, so the stage's Awake sees its button.
            endGame.gameObject.SetActive(true);
        }

        // ---- building blocks of the Game scene ----

        /// <summary>A scale tween popping the object from nothing to full size.</summary>
        static TweenScaleUI Pop(GameObject go, float duration)
        {
            // Only the start scale changes; the end keeps the tween's default, and a caller may
            // set the start again, as Order's flash does with 1.2.
            var tween = Tween<TweenScaleUI>(go, duration);
            tween.xFrom = tween.yFrom = 0f;
            return tween;
        }

        /// <summary>A controller of animations by id, each a group of tweens.</summary>
        static TweenControllerUI Animations(GameObject go, params TweenUI[] groups)
        {
            var anim = go.AddComponent<TweenControllerUI>();
            anim.automaticController = false;
            // Each tween becomes a one-tween group named by its class, so the id to play is a type
            // name: Order's background gets TweenPositionUI and TweenScaleUI. Two tweens of one
            // class here would share a name.
            anim.animations = System.Array.ConvertAll(groups, t => new TweenGroup { name = t.GetType().Name, tweens = new[] { t } });
            return anim;
        }

        /// <summary>A controller of all the tweens on its object.</summary>
        static TweenControllerUI Animation(GameObject go, float duration)
        {
            Pop(go, duration);
            return go.AddComponent<TweenControllerUI>();
        }

        /// <summary>A stage built while off, so that its Awake sees its references; hidden on awake.</summary>
        static T DayStage<T>(string name, Transform canvas) where T : GameStage
        {
            GameObject go = Node(name, canvas);
            // Unity runs Awake for an added component only once its object is active, so turning
            // the object off first holds the stage's Awake until its builder has wired every field
            // and calls SetActive(true).
            go.SetActive(false);
            var stage = go.AddComponent<T>();
            stage.hideOnAwake = true;
            return stage;
        }

        /// <summary>A cupcake: one item child per type, shown when the cupcake has it.</summary>
        static Cupcake Cupcake(string name, Transform parent)
        {
            var cupcake = Add<Cupcake>(name, parent);
            // The loop fills cupcake.items by index without allocating it, so that array must
            // already hold TOTAL_ITEMS slots; slot i always holds the child of type (Item.Type)i.
            for (int i = 0; i < Item.TOTAL_ITEMS; i++)
            {
                cupcake.items[i] = Add<Item>(((Item.Type)i).ToString(), cupcake.transform);
                cupcake.items[i].type = (Item.Type)i;
                Picture(cupcake.items[i].gameObject);
                // Every item child starts off, so a new cupcake shows none of its items.
                cupcake.items[i].gameObject.SetActive(false);
            }
            return cupcake;
        }

        /// <summary>
        /// The picture of an item or sign, which has no art here: its name as a label, so that `show`
        /// tells what an order asks for and what is on a cupcake.
        /// </summary>
        static GameObject Picture(GameObject go)
        {
            // The label is named Picture and carries the object's own name, so show prints a line
            // such as ".../Joker/Picture: Joker".
            Label("Picture", go.transform, go.name);
            return go;
        }

        static DraggableCupcake Draggable(Cupcake cupcake)
        {
            // The drag component sits on the cupcake's own object; the crafting and showcase
            // cupcakes get one, an order's cupcake does not.
            var draggable = cupcake.gameObject.AddComponent<DraggableCupcake>();
            draggable.cupcake = cupcake;
            return draggable;
        }

        // ---- the day ----

        /// <summary>GameUI with the day message and the day's objects: orders, customers, counter, crafting, showcase, trash, clock and counters.</summary>
        static void DayObjects(Transform canvas)
        {
            GameObject root = Node("GameUI", canvas);
            // The root stays off while its children are built and wired and is turned on at the
            // end of this method, for the same reason DayStage builds stages while off.
            root.SetActive(false);
            var game = root.AddComponent<GameUI>();
            game.buttons = new[] { Button("Button Pause", root.transform, MenuButton2D.Types.Pause) };

            var message = Add<DayMessage>("DayMessage", root.transform);
            // Entry and exit each get their own child holding a 0.5 second pop and its controller.
            message.tweenIn = Animation(Node("In", message.transform), 0.5f);
            message.tweenOut = Animation(Node("Out", message.transform), 0.5f);
            message.dayLabel = Label("Day", message.transform);
            message.startMessage = Node("Start", message.transform);
            message.endMessage = Node("End", message.transform);
            message.gameObject.SetActive(false);
            game.dayMessage = message;

            // The counter: one draggable item per type, on show when open today.
            GameObject counter = Node("Counter", root.transform);
            // baseItems is indexed by Item.Type: TutoManager.next points the arrow at
            // baseItems[(int)type], and initItems shows or hides each entry by enabledItems of its
            // type.
            ItemsManager items = ItemsManager.Instance;
            for (int i = 0; i < Item.TOTAL_ITEMS; i++)
            {
                var item = Add<DraggableItem>(((Item.Type)i).ToString(), counter.transform);
                item.type = (Item.Type)i;
                // Items line up 36 units apart below the crafting cake: i = 0 sits at x -300, i =
                // 5 at x -120, all at y -250.
                item.transform.localPosition = new Vector3(-300 + i * 36, -250, 0);
                items.baseItems[i] = item;
            }

            var crafting = Add<CraftingCake>("Crafting", root.transform);
            crafting.transform.localPosition = new Vector3(0, -120, 0);
            // TutoManager reads this cupcake through CraftingCake.Instance.cupcake.types to find
            // the items still missing.
            crafting.cupcake = Cupcake("Cupcake", crafting.transform);
            Draggable(crafting.cupcake);

            var showCase = Add<ShowCaseManager>("ShowCase", root.transform);
            // Two showcase slots, at x 200 and 280, each with its own draggable cupcake.
            showCase.cupcakes = new Cupcake[2];
            for (int i = 0; i < showCase.cupcakes.Length; i++)
            {
                showCase.cupcakes[i] = Cupcake("Cupcake" + i, showCase.transform);
                showCase.cupcakes[i].transform.localPosition = new Vector3(200 + i * 80, -120, 0);
                Draggable(showCase.cupcakes[i]);
            }

            var drag = root.AddComponent<DragSystemUI>();
            // TutoManager points at this node through DragSystemUI.Instance.trash after a wrong
            // cupcake.
            drag.trash = Node("Trash", root.transform);
            drag.trash.transform.localPosition = new Vector3(-250, -120, 0);

            var timer = Add<GameTimer>("Timer", root.transform);
            // Timer, money and goal each show their value on a child named Label.
            timer.label = Label("Label", timer.transform);
            var money = Add<MoneyCounter>("Money", root.transform);
            money.label = Label("Label", money.transform);
            var goal = Add<GoalCounter>("Goal", root.transform);
            goal.label = Label("Label", goal.transform);

            // The order slots, each with its card, its customer and its gain indicator.
            var orders = root.AddComponent<OrderManager>();
            var buddies = root.AddComponent<BuddyManager>();
            var gains = root.AddComponent<GainIndicators>();
            // The three arrays share one length and index i ties slot i's order, customer and gain
            // indicator together; the loop runs over orders.Length, so all three sizes must change
            // together.
            orders.orders = new Order[3];
            buddies.buddies = new Buddy[3];
            gains.indicators = new GainIndicator[3];
            for (int i = 0; i < orders.orders.Length; i++)
            {
                GameObject slot = Node("Slot" + i, root.transform);
                // Slots sit 200 units apart: x -200, 0 and 200, at y 150.
                slot.transform.localPosition = new Vector3(-200 + i * 200, 150, 0);
                orders.orders[i] = Order(slot.transform, i);

                var buddy = Add<Buddy>("Buddy", slot.transform);
                buddy.order = orders.orders[i];
                // The customer slides in over one second from an offset of (0, 400); only the
                // start position is set here.
                buddy.move = Tween<TweenPositionUI>(buddy.gameObject, 1f);
                buddy.move.from = new Vector2(0, 400);
                buddy.gameObject.SetActive(false);
                buddies.buddies[i] = buddy;

                gains.indicators[i] = Add<GainIndicator>("Gain", slot.transform);
            }

            var tuto = root.AddComponent<TutoManager>();
            tuto.arrow = Add<TutoArrow>("Arrow", root.transform);
            // The arrow fades over 0.3 seconds; TutoArrow.show turns it on and hide turns it off
            // once the fade ends.
            tuto.arrow.tweenAlpha = Tween<TweenAlphaUI>(tuto.arrow.gameObject, 0.3f);
            tuto.arrow.gameObject.SetActive(false);

            // Turning the root on wakes GameUI, the managers and every active child in one pass,
            // with their fields already set; TutoManager's Awake records its instance here.
            root.SetActive(true);
        }

        /// <summary>An order card: its background beside it, its cupcake, asked item, timer, smiley and result mark.</summary>
        static Order Order(Transform slot, int id)
        {
            // The background is a sibling of the card under the slot, so its slide and flash move
            // the background only, not the card or its collider.
            GameObject background = Node("Background", slot);
            var slide = Tween<TweenPositionUI>(background, 0.3f);
            slide.from = new Vector2(0, 300);
            // The flash scales from 1.2 to the default end size, replacing Pop's start of 0.
            var flash = Pop(background, 0.2f);
            flash.xFrom = flash.yFrom = 1.2f;

            GameObject go = Node("Order", slot);
            go.AddComponent<BoxCollider2D>().size = new Vector2(160, 200);
            var order = go.AddComponent<Order>();
            order.orderId = id;
            order.background = Animations(background, slide, flash);

            // Cupcake, joker, question and items are children of Content, so its 0.3 second pop
            // scales them together.
            order.content = Pop(Node("Content", go.transform), 0.3f);
            order.cupcake = Cupcake("Cupcake", order.content.transform);
            order.joker = Picture(Node("Joker", order.content.transform));
            order.question = Picture(Node("Question", order.content.transform));
            order.items = Add<OrderItems>("Items", order.content.transform);
            for (int i = 0; i < Item.TOTAL_ITEMS; i++)
                order.items.items[i] = Picture(Node(((Item.Type)i).ToString(), order.items.transform));

            order.timer = Add<OrderTimer>("Timer", go.transform);
            order.timer.bar = order.timer.gameObject.AddComponent<Image>();
            order.timer.anim = Animation(order.timer.gameObject, 0.2f);

            order.smiley = Add<OrderSmiley>("Smiley", go.transform);
            order.smiley.faces = new GameObject[4];
            for (int i = 0; i < order.smiley.faces.Length; i++) order.smiley.faces[i] = Node("Face" + i, order.smiley.transform);
            order.smiley.anim = Animation(order.smiley.gameObject, 0.2f);

            order.result = Add<OrderResult>("Result", go.transform);
            // The pop added to the result's own object becomes its controller's single group,
            // TweenScaleUI.
            order.result.anim = Animations(order.result.gameObject, Pop(order.result.gameObject, 0.3f));
            order.result.validate = Node("Validate", order.result.transform);
            order.result.unvalidate = Node("Unvalidate", order.result.transform);
            return order;
        }

        // ---- the screens around the day ----

        static void PauseStage(Transform canvas)
        {
            var pause = DayStage<PauseUI>("PauseUI", canvas);
            Transform t = pause.transform;
            pause.buttons = new[]
            {
                Button("Button Continue", t, MenuButton2D.Types.Continue),
                Button("Button Music", t, MenuButton2D.Types.Music),
                Button("Button Sound", t, MenuButton2D.Types.Sound),
                Button("Button Retry", t, MenuButton2D.Types.Retry),
                Button("Button Home", t, MenuButton2D.Types.Home),
            };
            pause.dayLabel = Label("Day", t);
            // The icons are taken by index, so Music must stay second and Sound third in buttons.
            pause.musicIcon = pause.buttons[1].image;
            pause.soundIcon = pause.buttons[2].image;
            // Each pair is given in on, off order.
            pause.musicIcons = Blanks("music_on", "music_off");
            pause.soundIcons = Blanks("sound_on", "sound_off");
            pause.gameObject.SetActive(true);
        }

        static void GoodJobStage(Transform canvas)
        {
            var goodJob = DayStage<GoodJobUI>("GoodJobUI", canvas);
            Transform t = Node("UICanvas", goodJob.transform).transform;
            goodJob.subTitle = Label("Subtitle", t);
            goodJob.coinCounter = Label("Coins", t);
            goodJob.tipsCounter = Label("Tips", t);
            goodJob.moneyCounter = Label("Total", t);
            goodJob.resultIcon = Add<Image>("ResultIcon", t);
            goodJob.resultCounter = Label("Result", t);
            goodJob.goalCounter = Label("Goal", t);
            goodJob.scoreIcon = Add<Image>("ScoreIcon", t);
            goodJob.scoreCounter = Label("Score", t);
            goodJob.nextItem = Label("NextItem", t);
            goodJob.sprites = Blanks("result_money", "result_orders");

            goodJob.stars = Add<GoodJobStars>("Stars", t);
            // The sound delay equals each star's 0.3 second pop.
            goodJob.stars.soundDelay = 0.3f;
            goodJob.stars.stars = new TweenScaleUI[3];
            for (int i = 0; i < 3; i++) goodJob.stars.stars[i] = Pop(Node("Star" + i, goodJob.stars.transform), 0.3f);

            goodJob.waitTween = Tween<TweenFloat>(Node("Wait", t), 1f);
            GameObject counters = Node("Counters", t);
            // Gain, tips, total and difference tweens share the Counters object, one second each;
            // the wait tween sits on its own node.
            goodJob.gainTween = Tween<TweenFloat>(counters, 1f);
            goodJob.tipsTween = Tween<TweenFloat>(counters, 1f);
            goodJob.totalTween = Tween<TweenFloat>(counters, 1f);
            goodJob.diffTween = Tween<TweenFloat>(counters, 1f);

            MenuButton2D continueAds = Button("Button Continue Ads", t, MenuButton2D.Types.ContinueAds);
            // The ads continue button pops on its own object directly under UICanvas, outside the
            // holders, so it takes no part in their slide.
            goodJob.popAdsBtn = Pop(continueAds.gameObject, 0.3f);
            // The buttons slide in on holders that stay on when a button is hidden (no Continue
            // after training), so the slide that ends the screen's entry always runs.
            GameObject[] holders = { Node("Home", t), Node("Shop", t), Node("Continue", t) };
            goodJob.shopBtn = Button("Button Shop", holders[1].transform, MenuButton2D.Types.Shop);
            goodJob.popShopAlert = Pop(Node("Alert", goodJob.shopBtn.transform), 0.3f);
            // buttons runs Home, Continue Ads, Continue, Shop, while buttonsAnim follows the
            // holders: Home, Shop, Continue.
            goodJob.buttons = new[] { Button("Button Home", holders[0].transform, MenuButton2D.Types.Home), continueAds, Button("Button Continue", holders[2].transform, MenuButton2D.Types.Continue), goodJob.shopBtn };
            goodJob.buttonsAnim = holders.Select(h => Tween<TweenPositionUI>(h, 0.3f)).ToArray();

            goodJob.arrow = Add<TutoArrow>("Arrow", t);
            // Same setup as the tutorial arrow: a 0.3 second fade, starting off.
            goodJob.arrow.tweenAlpha = Tween<TweenAlphaUI>(goodJob.arrow.gameObject, 0.3f);
            goodJob.arrow.gameObject.SetActive(false);

            // Kept off rather than hidden on awake: the stage hides on its own awake, so the popup
            // wakes at its first show, which hiding on awake would undo.
            goodJob.ask4Rate = Popup<Ask4RatePopup>("Ask4Rate", t, out Transform box);
            goodJob.ask4Rate.hideAtStart = false;
            goodJob.ask4Rate.gameObject.SetActive(false);
            // The buttons go inside the box that the position tween moves, so they travel with it.
            goodJob.ask4Rate.buttons = new[] { Button("Button Yes", box, MenuButton2D.Types.Yes), Button("Button No", box, MenuButton2D.Types.No), Button("Button NoAsk", box, MenuButton2D.Types.NoAsk) };
            goodJob.ask4Rate.position = Tween<TweenPositionUI>(box.gameObject, 0.3f);
            goodJob.ask4Rate.label = Label("Message", box);
            // The check mark sits on the NoAsk button, third in buttons.
            goodJob.ask4Rate.check = Node("Check", goodJob.ask4Rate.buttons[2].transform);
            // The ads offer has YesAds and NoAds buttons; the failure popup has only Ok.
            goodJob.adsPopup = AdsPopup("AdsPopup", t, MenuButton2D.Types.YesAds, MenuButton2D.Types.NoAds);
            goodJob.adsFailPopup = AdsPopup("AdsFailPopup", t, MenuButton2D.Types.Ok);
            goodJob.gameObject.SetActive(true);
        }

        static void BadJobStage(Transform canvas)
        {
            var badJob = DayStage<BadJobUI>("BadJobUI", canvas);
            Transform t = Node("UICanvas", badJob.transform).transform;
            MenuButton2D retryAds = Button("Button Retry Ads", t, MenuButton2D.Types.RetryAds);
            MenuButton2D shop = Button("Button Shop", t, MenuButton2D.Types.Shop);
            // Order Home, Retry, Retry Ads, Shop; this screen's ads offer uses the plain Yes and
            // No types rather than YesAds and NoAds.
            badJob.buttons = new[] { Button("Button Home", t, MenuButton2D.Types.Home), Button("Button Retry", t, MenuButton2D.Types.Retry), retryAds, shop };
            badJob.popAdsBtn = Pop(retryAds.gameObject, 0.3f);
            badJob.popShopAlert = Pop(Node("Alert", shop.transform), 0.3f);
            badJob.popup = AdsPopup("AdsPopup", t, MenuButton2D.Types.Yes, MenuButton2D.Types.No);
            badJob.failPopup = AdsPopup("AdsFailPopup", t, MenuButton2D.Types.Ok);
            badJob.gameObject.SetActive(true);
        }

        static void NewItemStage(Transform canvas)
        {
            var newItem = DayStage<NewItemUI>("NewItemUI", canvas);
            newItem.buttons = new[] { Button("Button Continue", newItem.transform, MenuButton2D.Types.Continue) };
            newItem.itemSprite = Add<SpriteRenderer>("Item", newItem.transform);
            newItem.itemName = Label("Name", newItem.transform);
            newItem.filePath = "Items/";
            // fileNames[i] is the name of Item.Type i, so entries follow the enum's order, kept
            // beside the folder "Items/".
            newItem.fileNames = Enumerable.Range(0, Item.TOTAL_ITEMS).Select(i => ((Item.Type)i).ToString()).ToArray();
            newItem.gameObject.SetActive(true);
        }
    }
}

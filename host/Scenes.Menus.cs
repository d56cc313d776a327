/*
 * Builds the Menus scene's object tree and links every component to the nodes made for it, with no
 * art. Common supplies the camera, managers, sounds and canvas. Menus then adds, in order, the
 * banner and logo, the home screen, the settings screen, the level selector and the selector's
 * scrolling background. The helpers Tweened, Tween, Animated and Popup each create a node, add
 * components to it and return the one the caller keeps. Order matters where one part takes
 * another: the banner and the logo controller exist before Home receives them, and the selector
 * exists before the background is assigned to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The menus: home, settings, social popup, level selector.</summary>
        static void Menus()
        {
            // Every other object in this scene hangs off the canvas that Common returns.
            Transform canvas = Common();

            // The home's banner and logo wake before the home, which sets them to their start.
            var banner = Tweened<TweenControllerUI>("Banner", canvas, false).gameObject.AddComponent<HorizontalBar>();
            // Tweened gives the banner a stopped TweenPositionUI and a TweenControllerUI. The
            // HorizontalBar sits on that same node, and its two bars are child Image2D nodes.
            banner.frontBar = Add<Image2D>("Front", banner.transform);
            banner.backBar = Add<Image2D>("Back", banner.transform);
            var logo = Add<HomeLogo>("Logo", canvas);
            ((RectTransform)logo.transform).sizeDelta = new Vector2(600, 300);
            // All three logo tweens sit on one GameObject, so only the controller groups below
            // tell them apart: "in" runs the one-second scale alone, and "final" runs the
            // half-second scale and position together.
            var logoIn = Tween<TweenScaleUI>(logo.gameObject, 1f);
            logo.finalScale = Tween<TweenScaleUI>(logo.gameObject, 0.5f);
            logo.finalPosition = Tween<TweenPositionUI>(logo.gameObject, 0.5f);
            var logoAnims = logo.gameObject.AddComponent<TweenControllerUI>();
            logoAnims.automaticController = false;
            logoAnims.animations = new[]
            {
                new TweenGroup { name = "in", tweens = new TweenUI[] { logoIn } },
                new TweenGroup { name = "final", tweens = new TweenUI[] { logo.finalScale, logo.finalPosition } }
            };

            // Home reads the banner's TweenControllerUI back from the banner object, and it keeps
            // the logo's controller rather than the HomeLogo.
            HomeUI home = Home(canvas, banner, logoAnims);
            Settings(canvas);
            // The selector is kept only so the scrolling background built next can be handed to
            // it.
            LevelSelectorTest selector = LevelSelector(canvas);

            // The three gradients are default Gradient objects, with no keys set here.
            var scroll = Node("LevelBackground", canvas).AddComponent<LevelSelectorBG>();
            scroll.textureBack = Add<TextureUI>("Back", scroll.transform);
            scroll.textureFront = Add<TextureUI>("Front", scroll.transform);
            scroll.gradientBack = new Gradient();
            scroll.gradientFront = new Gradient();
            scroll.gradientButton = new Gradient();
            selector.scrollBackground = scroll;
        }

        /// <summary>A node whose tweens (one TweenPositionUI here) are driven by a TweenControllerUI of type T.</summary>
        static T Tweened<T>(string name, Transform parent, bool playOnAwake) where T : Component
        {
            // The tween is added before the T component and its playOnAwake is set from the
            // argument. Only T is returned, so callers reach the tween through GetComponent.
            GameObject go = Node(name, parent);
            Tween<TweenPositionUI>(go, 0.5f).playOnAwake = playOnAwake;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Every tween made here is stopped at start (playOnAwake false) and gets the given
        /// duration. It is returned so the caller can store it in a field.
        /// </summary>
        static T Tween<T>(GameObject go, float duration) where T : TweenUI
        {
            var tween = go.AddComponent<T>();
            tween.playOnAwake = false;
            tween.duration = duration;
            return tween;
        }

        /// <summary>A home button that slides in: its tween, its controller, then the button.</summary>
        static T Animated<T>(string name, Transform parent, MenuButton2D.Types type, bool image2D = false) where T : AnimatedButton2D
        {
            GameObject go = Node(name, parent);
            // The position tween's reference is dropped here. MoreGames recovers it with
            // GetComponent, which works because each animated button holds exactly one
            // TweenPositionUI.
            Tween<TweenPositionUI>(go, 0.5f);
            go.AddComponent<TweenControllerUI>();
            var button = go.AddComponent<T>();
            button.type = type;
            // With image2D the button's image is an Image2D; otherwise it is a plain Image.
            button.image = image2D ? go.AddComponent<Image2D>() : go.AddComponent<Image>();
            button.image.sprite = Blank("button");
            // The cast holds because Label always adds a Text2D. The label's text is the type's
            // enum name.
            button.label = (Text2D)Label("Label", go.transform, type.ToString());
            return button;
        }

        static HomeUI Home(Transform canvas, HorizontalBar banner, TweenControllerUI logo)
        {
            GameObject go = Node("Home", canvas);
            var home = go.AddComponent<HomeUI>();
            home.background = Background.BGTypes.Home;
            home.titleBar = false;
            home.horizontalBar = banner.GetComponent<TweenControllerUI>();
            home.logo = logo;
            var pinup = Add<HomePinup>("Pinup", go.transform);
            // One TweenPositionUI serves two fields at once: it is both the pinup's finalPosition
            // and the home's pinup.
            home.pinup = pinup.finalPosition = Tween<TweenPositionUI>(pinup.gameObject, 0.5f);
            home.halloweenToile = Node("Halloween", go.transform);

            var play = home.playBtn = Animated<PlayButton>("Button Play", go.transform, MenuButton2D.Types.Play);
            play.diamondLeft = Tweened<TweenControllerUI>("Diamond Left", play.transform, false);
            play.diamondRight = Tweened<TweenControllerUI>("Diamond Right", play.transform, false);

            // Hidden until the home brings it in with the play button (on Amazon never); sized from its sprite's borders.
            var moreGames = home.moreGamesBtn = Animated<MoreGamesButton>("Button More Games", go.transform, MenuButton2D.Types.MoreGames, true);
            // This is the TweenPositionUI that Animated added to the button's node.
            moreGames.tweenPosition = moreGames.GetComponent<TweenPositionUI>();

            // The option row: the first five are kept hidden by OptionButtons; settings shows.
            home.options = Add<OptionButtons>("Options", go.transform);
            // The order of this list is load-bearing. Index 4 is Social, which is why socialIcon
            // below takes buttons[4]. Reordering the list would point the social icon at another
            // button.
            var types = new[] { MenuButton2D.Types.Facebook, MenuButton2D.Types.Share, MenuButton2D.Types.Newsletter, MenuButton2D.Types.AppOfTheDay, MenuButton2D.Types.Social, MenuButton2D.Types.Settings };
            home.options.buttons = System.Array.ConvertAll(types, t => (AnimatedButton2D)Animated<AnimatedButton2D>("Button " + t, home.options.transform, t));
            home.socialIcon = home.options.buttons[4].image;
            // The sprites come in the order signedIn, then signedOut.
            home.socialSprites = Blanks("signedIn", "signedOut");

            var popup = home.socialPopup = Popup<SocialPopup>("Social Popup", go.transform, out Transform box);
            // Unlike the other tweens here, this one is added directly rather than through Tween.
            // Its playOnAwake is therefore cleared by hand, and its duration is left at the
            // component's default.
            popup.position = box.gameObject.AddComponent<TweenPositionUI>();
            popup.position.playOnAwake = false;
            popup.btnConnect = Button("Button Connect", box, MenuButton2D.Types.Connect);
            popup.btnAchievements = Button("Button Achievements", box, MenuButton2D.Types.Achievements);
            popup.btnLeaderboard = Button("Button Leaderboard", box, MenuButton2D.Types.Leaderboard);
            // The close button appears only in this array and has no field of its own.
            popup.buttons = new[] { popup.btnConnect, popup.btnAchievements, popup.btnLeaderboard, Button("Button Close", box, MenuButton2D.Types.Close) };
            popup.spriteOn = Blank("on");
            popup.spriteOff = Blank("off");

            // home.buttons holds eight entries: play, more games, then the six option buttons in
            // the order of the types list.
            var buttons = new System.Collections.Generic.List<MenuButton2D> { play, moreGames };
            buttons.AddRange(home.options.buttons);
            home.buttons = buttons.ToArray();
            return home;
        }

        /// <summary>A popup that fades its background in, with its box under it.</summary>
        static T Popup<T>(string name, Transform parent, out Transform box) where T : PopupPanel
        {
            // The popup component, its background Image and its 0.3-second colour tween all share
            // one node. The box is a child named "Popup", handed back through the out parameter.
            GameObject go = Node(name, parent);
            var popup = go.AddComponent<T>();
            popup.hideAtStart = true;
            popup.background = go.AddComponent<Image>();
            popup.tweenColor = Tween<TweenColorUI>(go, 0.3f);
            box = Node("Popup", go.transform).transform;
            return popup;
        }

        static void Settings(Transform canvas)
        {
            // Settings and the level selector return nothing that is kept, apart from the
            // selector, which Menus needs for its background.
            GameObject go = Node("Settings", canvas);
            var settings = go.AddComponent<SettingsUI>();
            settings.hideOnAwake = true;
            settings.background = Background.BGTypes.Settings;
            // The buttons sit under a child node named "Canvas", not directly under the Settings
            // node.
            Transform panel = Node("Canvas", go.transform).transform;
            MenuButton2D music = Button("Button Music", panel, MenuButton2D.Types.Music);
            MenuButton2D sound = Button("Button Sound", panel, MenuButton2D.Types.Sound);
            // Each icon is a child of its button, so it moves with that button.
            settings.musicIcon = Add<Image2D>("Icon", music.transform);
            settings.soundIcon = Add<Image2D>("Icon", sound.transform);
            settings.musicSprites = Blanks("musicOn", "musicOff");
            settings.soundSprites = Blanks("soundOn", "soundOff");
            settings.buttons = new[]
            {
                Button("Button Back", panel, MenuButton2D.Types.Home), music, sound,
                Button("Button Privacy Policy", panel, MenuButton2D.Types.Policy)
            };
        }

        static LevelSelectorTest LevelSelector(Transform canvas)
        {
            GameObject go = Node("LevelSelector", canvas);
            var selector = go.AddComponent<LevelSelectorTest>();
            selector.hideOnAwake = true;
            selector.titleBar = false;
            selector.alertIcon = Node("Alert", go.transform);
            selector.enabledColor = Color.white;
            // Disabled days and disabled stars share the same half grey.
            selector.disabledColor = new Color(0.5f, 0.5f, 0.5f);
            selector.starsEnabledColor = Color.yellow;
            selector.starsDisabledColor = new Color(0.5f, 0.5f, 0.5f);
            selector.reactZone = 20f;
            selector.buttons = new[] { Button("Button Back", go.transform, MenuButton2D.Types.Back), Button("Button Shop", go.transform, MenuButton2D.Types.Shop) };
            selector.containers = new LevelContainer[2];
            // Each day sits at the centre of its slot of width step. With a width of 700 and 7
            // days, for example, step is 100, so day 0 lands at x 50 and day 3 at x 350.
            float step = LevelSelectorTest.CONTAINER_WIDTH / LevelSelectorTest.CONTAINER_DAYS;
            for (int c = 0; c < selector.containers.Length; c++)
            {
                // Two containers are built, each with CONTAINER_DAYS days. Each container's
                // containerID is its index in the array.
                var container = selector.containers[c] = Add<LevelContainer>("Container " + c, go.transform);
                container.containerID = c;
                container.days = new LevelDay[LevelSelectorTest.CONTAINER_DAYS];
                for (int i = 0; i < container.days.Length; i++)
                {
                    var day = container.days[i] = Add<LevelDay>("Day " + i, container.transform);
                    var rect = (RectTransform)day.transform;
                    rect.anchoredPosition = new Vector2(step / 2 + i * step, 0);
                    rect.sizeDelta = new Vector2(100, 100);
                    day.background = day.gameObject.AddComponent<Image>();
                    day.borders = Add<Image>("Borders", day.transform);
                    day.tutoIcon = Add<Image>("Tuto", day.transform);
                    day.label = Label("Label", day.transform);
                    day.button = day.gameObject.AddComponent<UnityEngine.UI.Button>();
                    // A click calls the selector's dayHandler with this day as its argument.
                    day.button.onClick.AddPersistentListener(selector.dayHandler, day);
                    day.anim = Tween<TweenScaleUI>(day.gameObject, 0.5f);
                    day.crossAnim = Tween<TweenAlphaUI>(Node("Cross", day.transform), 0.5f);
                    day.stars = new Image[3];
                    // The stars are named "Star 1" to "Star 3".
                    for (int s = 0; s < day.stars.Length; s++) day.stars[s] = Add<Image>("Star " + (s + 1), day.transform);
                }
            }
            return selector;
        }
    }
}

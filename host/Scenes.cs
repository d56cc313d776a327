/*
 * Registers the three scene builders and supplies the helpers they share. Every node is created
 * through Node with a RectTransform, and each component's fields are assigned directly instead of
 * being loaded from a scene file. Common builds what the menus and game scenes share and returns
 * the canvas their UI hangs from. Intro builds the plug-in, ads and notification objects and the
 * loading canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds each scene from the game's real classes, as the Unity scenes hold them: the objects
    /// and references that the jobs use, blank sprites and sounds where code reads them, no art.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // Each scene is registered under a name and a number, together with the method that
            // builds it.
            StandIn.RegisterScene("Intro", 0, Intro);
            StandIn.RegisterScene("Menus", 2, Menus);
            StandIn.RegisterScene("Game", 3, Game);
        }

        // ---- building blocks ----

        public static GameObject Node(string name, Transform parent)
        {
            // Every node gets a RectTransform, which is why callers can cast transform to
            // RectTransform.
            var go = new GameObject(name, typeof(RectTransform));
            // A null parent leaves the node at the scene root. Passing false keeps the node's
            // local values instead of preserving its world position.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return Node(name, parent).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            // A Text2D is always added, even though the return type is Text. That is what lets
            // Button and Animated cast the result back to Text2D.
            var label = Add<Text2D>(name, parent);
            label.text = text;
            return label;
        }

        public static MenuButton2D Button(string name, Transform parent, MenuButton2D.Types type)
        {
            var button = Add<MenuButton2D>(name, parent);
            button.type = type;
            // The Image goes on the button's own node; the label goes on a child node.
            button.image = button.gameObject.AddComponent<Image>();
            button.label = (Text2D)Label("Label", button.transform, type.ToString());
            return button;
        }

        /// <summary>
        /// The sprite has only a name. Its texture, rect and pivot are the Sprite defaults.
        /// </summary>
        public static Sprite Blank(string name) { return new Sprite { name = name }; }

        public static Sprite[] Blanks(params string[] names) { return System.Array.ConvertAll(names, Blank); }

        public static AudioClip Sound(string name) { return Resources.Load<AudioClip>("Sounds/" + name); }

        /// <summary>A saved value of PrefManager, as the inspector points a script field at it.</summary>
        static T Pref<T>(string field) where T : ScriptFieldRoot, new()
        {
            // Points a script field at PrefManager.Instance and its given field, the way a
            // singleton is selected in the inspector.
            return new T { isSingleton = true, singletonTy = "PrefManager", singletonInstance = "Instance", singletonField = field };
        }

        /// <summary>A screen-sized canvas.</summary>
        public static Transform Canvas(string name)
        {
            GameObject go = Node(name, null);
            var rect = (RectTransform)go.transform;
            // Anchors from 0 to 1 with a zero sizeDelta stretch the canvas over its parent. The
            // scaler's reference resolution is the screen size at build time.
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            go.AddComponent<Canvas>();
            go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
            return go.transform;
        }

        /// <summary>
        /// What every scene of the menus and the game holds: the UI camera, the managers, the saved
        /// progress, the sounds, and under the canvas the background, title bar and the two faders.
        /// </summary>
        public static Transform Common()
        {
            GameObject camera = Node("UICamera", null);
            // An orthographic size of half the screen height makes one world unit one pixel. A
            // 1080-pixel-high screen, for example, gives 540.
            camera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
            camera.AddComponent<CameraUI>();

            GameObject managers = Node("Managers", null);
            managers.AddComponent<GameManager>();
            managers.AddComponent<ItemsManager>();
            managers.AddComponent<AchievementsManager>();
            managers.AddComponent<VideoReward>();

            // The saved progress, its cloud copy and the quest rewards paid into it, kept across scenes:
            // built by the first scene that holds them, so one Quest pays each reward.
            if (PrefManager.Instance == null)
            {
                GameObject prefs = Node("Prefs", null);
                prefs.AddComponent<PrefManager>();
                var cloud = prefs.AddComponent<Cloud>();
                // maxDay is registered with the resolveLarger resolver, while money is registered
                // as a transaction. The Quest entry pays into the same money field.
                cloud.preferencesInt.Add(new Cloud.PlayerPreferenceIntData { pref = Pref<ScriptFieldPlayerPreference>("maxDay"), solve = Cloud.PlayerPreferenceIntData.resolver.resolveLarger });
                cloud.preferencesTransactions.Add(new Cloud.PlayerPreferenceTransactionData { pref = Pref<ScriptFieldPlayerPreferenceTransaction>("money") });
                prefs.AddComponent<Quest>().recompenseB.Add(new Quest.B { pref = Pref<ScriptFieldPlayerPreferenceTransaction>("money") });
            }

            var sounds = Node("Sounds", null).AddComponent<SoundManager>();
            // GetFields returns the public fields. Each one of type AudioClip is loaded from
            // Sounds/ plus the field's own name, so a field called jump would load Sounds/jump.
            foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, Sound(f.Name));
            // starSounds is an array, not an AudioClip, so the loop above skips it and it is
            // filled here.
            sounds.starSounds = new[] { Sound("star1"), Sound("star2"), Sound("star3") };

            Transform canvas = Canvas("UICanvas");

            var background = Add<Background>("Background", canvas);
            background.background = Add<TextureUI>("Back", background.transform);
            background.foreground = Add<TextureUI>("Front", background.transform);
            background.foreground.gameObject.AddComponent<TextureScrollerUI>();
            // This builds three entries, named after the first three BGTypes values in order. Each
            // has a blank texture, white colours and a scale of 1.
            background.datas = new BackgroundData[3];
            for (int i = 0; i < background.datas.Length; i++)
                background.datas[i] = new BackgroundData { name = ((Background.BGTypes)i).ToString(), texture = new Texture2D(), color1 = Color.white, color2 = Color.white, scale = 1f };

            var titleBar = Add<TitleBar>("TitleBar", canvas);
            titleBar.frontBar = Add<SpriteUI>("Front", titleBar.transform);
            titleBar.backBar = Add<SpriteUI>("Back", titleBar.transform);

            // Each fader gets its own node, with a TextureUI added before the fader itself.
            Node("ToonFader", canvas).AddComponent<TextureUI>().gameObject.AddComponent<ToonFader>();
            Node("Fader", canvas).AddComponent<TextureUI>().gameObject.AddComponent<Fader>();
            return canvas;
        }

        // ---- Intro ----

        /// <summary>
        /// The loading screen, and the platform objects that live on through every scene: the
        /// plug-in with its event handler, notifications, ads.
        /// </summary>
        static void Intro()
        {
            GameObject plugin = Node("Plugin", null);
            var script = plugin.AddComponent<PluginScript>();
            script.eventHandler = "CollectionEventManager";
            script.packageName = "com.example.cupcakes";
            script.gameCenter = true;
            script.tracker = true;
            script.inAppAndroid = true;
            script.listInApp = new List<PluginProps.InApp>
            {
                new PluginProps.InApp { identifier = "coins1000", price = "0.99", consumable = true, title = new TranslatedString(), description = new TranslatedString() }
            };
            script.listAchievements = new List<PluginProps.Achievement>();
            // Thirteen achievements are registered. Each uses the raw id on iOS and as its name,
            // and the id prefixed with "android_" on Android, so "fast" becomes "android_fast".
            foreach (string id in new[] { "fast", "fastService", "green", "happy", "threeStars", "noob", "social", "share", "newsLetter", "moreGames", "betterTaste", "yummy", "superYummy" })
                script.listAchievements.Add(new PluginProps.Achievement { idIOS = id, idAndroid = "android_" + id, name = id });
            plugin.AddComponent<UnityAdsManager>();
            var notifications = plugin.AddComponent<LocalNotif>();
            notifications.Android = true;
            notifications.app_name = new TranslatedString { key = "app_name" };
            // Two notifications are set, one for day 1 and one for day 3, with the same text key.
            notifications.notifs = new[]
            {
                new Notif { day = 1, text = new TranslatedString { key = "res_notif" } },
                new Notif { day = 3, text = new TranslatedString { key = "res_notif" } }
            };

            Transform canvas = Canvas("IntroCanvas");
            var intro = canvas.gameObject.AddComponent<DrarevioIntroScreen>();
            // The intro screen takes its package name from the plug-in, so the two always match.
            intro.PackageName = script.packageName;
            intro.uiSlider = Add<Slider>("Progress", canvas);
            intro.labelProgress = Label("Percent", canvas);
            intro.uiScrollView = Add<ScrollRect>("MoreGames", canvas);
            // The scroll view's content is a child node, and its HorizontalLayoutGroup is stored
            // as wrapContent.
            intro.uiScrollView.content = (RectTransform)Node("Content", intro.uiScrollView.transform).transform;
            intro.wrapContent = intro.uiScrollView.content.gameObject.AddComponent<HorizontalLayoutGroup>();
            Label("txt_moregames", Node("moregamesfrom", canvas).transform, "More games from us");
            canvas.gameObject.AddComponent<IntroScreenImageCacheManager>();

            var play = Add<UnityEngine.UI.Button>("Continue", canvas);
            // Pressing Continue calls the intro's loadNextScene.
            play.onClick.AddPersistentListener(intro.loadNextScene);
        }
    }
}

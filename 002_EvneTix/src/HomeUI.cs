/*
 * Runs the home menu. On the first visit it plays an intro: the bar and logo animate, the end of
 * logo animation 0 starts the pinup, buttons and options, and the end of the last option button's
 * animation snaps everything to its end state and turns input on. A press or Escape during the
 * intro jumps straight to that end state, and later visits start there. Button presses go through
 * buttonsHandler to tracking, sounds, popups and stage changes, and the social icon follows
 * sign-in events.
 */
using System;
using AndroidPlugin;
using UnityEngine;
using UnityEngine.UI;

public class HomeUI : GameStage
{
    #region Fields
    /* ---------------------------------------------- Home Stage -------------------------------------------------------- */

    [Header("Home Stage")]
    public TweenControllerUI horizontalBar;
    public TweenControllerUI logo;
    public TweenPositionUI pinup;
    public PlayButton playBtn;
    public MoreGamesButton moreGamesBtn;
    public OptionButtons options;
    public GameObject halloweenToile;


    /* ---------------------------------------------- Social -------------------------------------------------------- */
    [Header("Social")]
    public SocialPopup socialPopup;
    public Image socialIcon;
    public Sprite[] socialSprites;
    /* -------------------------------------------------------------------------------------------------------- */

    [Header("Affiche la pinup ou pas")]
    public bool showPinup = false;

    [HideInInspector]
    public HorizontalBar banner;

    /// <summary>
    /// Both flags are static, so they outlast scene reloads; showIntro clears them, so the full
    /// intro does not play again unless firstLaunch is set back to true.
    /// </summary>
    public static bool firstLaunch = true;
    public static bool backFromGame = false;

    private static HomeUI _instance;
    /// <summary>
    /// While this is true, Update treats a press or Escape as a skip instead of a back press.
    /// </summary>
    private bool _introAnimation = true;
    #endregion

    /// <summary>
    /// The scene search covers reads made before this object's Awake, such as those from HomePinup
    /// and MoreGamesButton in their own Awake.
    /// </summary>
    public static HomeUI Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(HomeUI)) as HomeUI;
            return _instance;
        }
    }

    protected override void Awake()
    {
        if (_instance == null)
            _instance = this;
        base.Awake();
        banner = horizontalBar.GetComponent<HorizontalBar>();

        // Only the full intro needs the bar and logo parked at their start, and showHome waits for
        // logo animation 0 to end.
        if (firstLaunch && !backFromGame)
        {
            horizontalBar.setToStart();
            logo.setToStart(0);
            logo.onAnimationIdFinish += showHome;
        }


        // Define las acciones al entrar y salir de Google game services
        if (!GameManager.isAmazon())
        {
            CollectionEventManager.eventGameServices_onSignInSucceeded += refreshSocial;
            CollectionEventManager.eventGameServices_onSignInCanceled += refreshSocial;
            CollectionEventManager.eventGameServices_onSignInFailed += refreshSocial;
        }

        // On affiche le tapis en mode Halloween
        if (PrefManager.HalloweenMode)
        {
            halloweenToile.SetActive(true);
        }
        else
        {
            halloweenToile.SetActive(false);

        }

    }

    void OnDestroy()
    {
        // This also runs on Amazon, where nothing was added; removing a delegate that is not
        // attached to an event does nothing.
        CollectionEventManager.eventGameServices_onSignInSucceeded -= refreshSocial;
        CollectionEventManager.eventGameServices_onSignInCanceled -= refreshSocial;
        CollectionEventManager.eventGameServices_onSignInFailed -= refreshSocial;
    }

    void Start()
    {
        // Input stays off until shortCutIntro calls activate, either at the end of the intro or
        // when it is skipped.
        deactivate();
        if (LevelSelectorTest.gotoShop == true)
        {
            LevelSelectorTest.gotoShop = false;
            LevelSelectorTest.Instance.show(true);
            // shortCutIntro snaps the screen to its end state but also calls activate, so the home
            // is deactivated again and hidden behind the level selector.
            shortCutIntro();
            deactivate();
            visible = false;
        }
        else
        {
            // The runOnce flag makes the game-start tracking and the promo happen once, not on
            // every return to this scene.
            if (GameManager.runOnce)
            {
                GameManager.runOnce = false;
                PluginScript.Instance.track("gamestart");
                PluginScript.Instance.showPromo();
            }

            refreshSocial();
            showIntro();

            EvneTixManager._instance.CheckPay ();
        }
    }

    protected override void Update()
    {
        if (_introAnimation)
        {
            // GetMouseButton is true on every frame the button is held, but the skip clears
            // _introAnimation, so this branch fires only once.
            if (Input.GetMouseButton(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                PluginScript.Instance.track("home/shortcut_intro");
                shortCutIntro();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
    }

    public override void show(bool toFront = true)
    {              
        Background.Instance.setBackground(background);
        refreshSocial();
        // Coming back from a game forces a front show even if toFront is false, so showIntro's
        // show(false) becomes base.show(true); the flag is cleared afterwards.
        base.show(toFront || backFromGame);
        backFromGame = false;
        SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus, 0f);
    }

    public override void hide(bool toFront = true)
    {
        base.hide(toFront);
    }

    protected override void setActivated(bool active)
    {
        base.setActivated(active);
    }

    public override void onResize()
    {
    }

    public override void back()
    {
        EvneTixManager._instance.OnExit();
    }

    public override void buttonsHandler(MenuButton2D button)
    {
        switch (button.type)
        {
            // The page opens from the click sound's callback.
            case MenuButton2D.Types.Facebook:
                PluginScript.Instance.track("home/facebook");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => PluginScript.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID"), 0f);
                PluginScript.Instance.submitAchievement(AchievementsManager.Instance.social);
                break;

            case MenuButton2D.Types.Share:
                PluginScript.Instance.track("home/share");
                // appName is read now, while the other strings are read only when the click
                // sound's callback runs; %1s becomes the app name and %2s, in res_share, becomes
                // PluginScript's googlshare value.
                string appName = TextManager.translate["app_name"];
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () =>
                PluginScript.Instance.share(TextManager.translate["res_share"].Replace("%1s", appName).Replace("%2s", PluginScript.Instance.googlshare), TextManager.translate["share_subject"].Replace("%1s", appName), TextManager.translate["share_title"].Replace("%1s", appName), PluginScript.Instance.minipage), 0f);
                PluginScript.Instance.submitAchievement(AchievementsManager.Instance.share);
                break;

            case MenuButton2D.Types.Social:
                // On Amazon, the social, app-of-the-day and more-games buttons return before any
                // tracking or sound.
                if (GameManager.isAmazon()) return;

                PluginScript.Instance.track("home/gamecenter");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, 0f);
                deactivate();
                socialPopup.show();
                break;

            case MenuButton2D.Types.Settings:
                PluginScript.Instance.track("home/settings");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront, 0f);
                deactivate();
                _navigateBack = false;
                _nextStage = SettingsUI.Instance;
                hide(true);
                break;

            case MenuButton2D.Types.Achievements:
                PluginScript.Instance.track("home/social/achievements");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => PluginScript.Instance.showAchievements(), 0f);
                break;

            case MenuButton2D.Types.Newsletter:
                PluginScript.Instance.track("home/newsletter");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => Application.OpenURL("http://newsletter.example/redir.aspx?quid=nl&os=Android&source=Cupcakes"), 0f);
                PluginScript.Instance.submitAchievement(AchievementsManager.Instance.newsLetter);
                break;

            case MenuButton2D.Types.Connect:
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, 0f);
                // After a sign-out the icon is refreshed at once with false; a sign-in is
                // refreshed later by the GameServices events hooked up in Awake.
                if (AndroidPlugin.GameServices.isSignedIn())
                {
                    PluginScript.Instance.GPGSLogout();
                    refreshSocial(false);
                }
                else
                {
                    PluginScript.Instance.GPGSLogin();
                }
                break;

            case MenuButton2D.Types.Leaderboard:
                PluginScript.Instance.track("home/social/leaderboard");
                // Only the first entry of listLeaderboards is used, so indexing it throws if the
                // list is empty.
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => AndroidPlugin.GameServices.Leaderboards.show(PluginScript.Instance.listLeaderboards[0].idAndroid), 0f);
                break;

            case MenuButton2D.Types.Close:
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, 0f);
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack, 0f);
                PluginScript.Instance.track("home/social/close");
                socialPopup.hide(false);
                break;

            case MenuButton2D.Types.AppOfTheDay:
                if (GameManager.isAmazon()) return;

                PluginScript.Instance.track("home/appoftheday");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => AppOfTheDayU5.Instance.Clicked(), 0f);
                break;

            case MenuButton2D.Types.Play:
                PluginScript.Instance.track("home/play");
                
                deactivate();
                _navigateBack = false;
                // Players with at least one played day go to the level selector. A first-time
                // player gets a null _nextStage, so onFaderFinish loads the Game scene at day 0
                // while the menu music fades over 1.5.
                if (PrefManager.Instance.maxPlayedDay > 0)
                {
                    _nextStage = LevelSelectorTest.Instance;
                } 
                else
                {
                    _nextStage = null;
                    GameManager.currentDay = 0;
                    SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 1.5f);
                }
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront, 0f);
                hide(true);
                break;

            case MenuButton2D.Types.MoreGames:
                if (GameManager.isAmazon()) return;

                PluginScript.Instance.track("home/moregames");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => PluginScript.Instance.showMoreGames(), 0f);
                PluginScript.Instance.submitAchievement(AchievementsManager.Instance.moreGames);
                break;
        }
    }

    public override void onFaderFinish()
    {
        base.onFaderFinish();
        // The Game scene loads only when no next stage is set, which is the first-time Play path,
        // and only once the fader is fully opaque.
        if (_nextStage == null && ToonFader.Instance.isOpaque())
            Application.LoadLevel("Game");
    }

    private void showIntro()
    {
        // The play button's start x is set left by the camera width plus its label width, so the
        // offset scales with the screen.
        playBtn.startPosition = new Vector2(-CameraUI.mWidth - playBtn.label.width, playBtn.startPosition.y);
        if (firstLaunch && !backFromGame)
        {
            // Calling the base show directly skips this class's setBackground and refreshSocial on
            // this path; refreshSocial is called below instead.
            base.show(true);
            _introAnimation = true;
            horizontalBar.playForward();
            logo.playForward(0);
            pinup.setToStart();
            playBtn.setToStartState();
            moreGamesBtn.setToStartState();
            refreshSocial();
            options.setToStartState();
            // The intro counts as finished when the last options button ends its animation, and
            // onIntroFinish then removes itself.
            options.buttons[options.buttons.Length - 1].animation.onFinish += onIntroFinish;
        }
        else
        {
            _introAnimation = false;
            horizontalBar.setToEnd();
            logo.setToEnd(1);
            playBtn.setToFinalState();
            moreGamesBtn.setToFinalState();
            refreshSocial();
            options.setToFinalState();
            show(false);
        }

        // Both flags are cleared on both paths, so later visits in the same run take the else
        // branch.
        firstLaunch = false;
        backFromGame = false;
        SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus, 0f);
    }

    private void showHome(int id)
    {
        // Only logo animation 0 continues the intro, and the handler removes itself so it runs
        // once.
        if (id != 0) return;

        logo.onAnimationIdFinish -= showHome;
        logo.playForward(1);
        pinup.playForward();
        playBtn.animation.playForward();
        moreGamesBtn.show();
        options.show();
    }

    private void onIntroFinish()
    {
        options.buttons[options.buttons.Length - 1].animation.onFinish -= onIntroFinish;
        shortCutIntro();
    }

    private void shortCutIntro()
    {
        // This serves both a normal intro end and a skip, so every tween is stopped and then set
        // to its end, whichever point it had reached.
        _introAnimation = false;

        horizontalBar.stop();
        horizontalBar.setToEnd();
        logo.stop();
        logo.setToEnd(1);
        pinup.stop();
        pinup.setToEnd();
        playBtn.setToFinalState();
        moreGamesBtn.setToFinalState();
        refreshSocial();
        options.setToFinalState();

        // In this class, input is turned back on only here, after Start's deactivate.
        activate();
    }

    private void refreshSocial()
    {
        // This reads the current sign-in state from PluginScript, and it is also the handler for
        // the sign-in succeeded, canceled and failed events.
        refreshSocial(PluginScript.Instance.isSignedIn());
    }

    private void refreshSocial(bool signedIn)
    {
        socialPopup.refresh(signedIn);
        // socialSprites needs at least two entries: index 0 is the signed-in icon and index 1 the
        // signed-out one.
        socialIcon.sprite = socialSprites[signedIn ? 0 : 1];
    }
}

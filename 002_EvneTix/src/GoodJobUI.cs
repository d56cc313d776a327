/*
 * Runs the end-of-day results screen. It shows the day's coins, tips, total gain and score against
 * the goal, plays the star and button animations, and then chooses one follow-up: the shop
 * tutorial arrow, a rating prompt, or a rewarded-video offer that doubles the gain. The flow is a
 * chain. show fills the counters, and the finished fade-in in onFaderFinish starts waitTween. Its
 * end calls onStarsFinish, which slides the buttons in, and the end of the third button animation
 * (or a tap that skips it) reaches onButtonsFinish, which picks the follow-up and enables input.
 * To leave, the screen sets _nextStage and hides, and the finished fade-out loads the menu scene
 * or calls nextStage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GoodJobUI : GameStage
{
    [Header("Good Job Stage")]
    public Text subTitle;
    public GoodJobStars stars;
    public Text coinCounter;
    public Text tipsCounter;
    public Text moneyCounter;
    public Image resultIcon;
    public Text resultCounter;
    public Text goalCounter;
    public Image scoreIcon;
    public Text scoreCounter;
    public Text nextItem;
    public Sprite[] sprites;
    public Ask4RatePopup ask4Rate;
    public AdsPopup adsPopup;
    public AdsPopup adsFailPopup;
    public TweenFloat waitTween;
    public TweenFloat gainTween;
    public TweenFloat tipsTween;
    public TweenFloat totalTween;
    public TweenFloat diffTween;
    public TweenScaleUI popAdsBtn;
    public TweenScaleUI popShopAlert;
    public TweenPositionUI[] buttonsAnim;

    [Header("Tuto")]
    public MenuButton2D shopBtn;
    public TutoArrow arrow;

    /// <summary>
    /// True only while the post-fade star and wait animation plays; during that time Update lets a
    /// left click or Escape jump straight to the end state.
    /// </summary>
    private bool _shortCut = false;
    /// <summary>
    /// Set when this screen is shown again after the shop it opened; onFaderFinish then only
    /// re-enables input instead of replaying the results animation.
    /// </summary>
    private bool _backFromShop = false;
    /// <summary>
    /// Cleared on each fresh show (not on a return from the shop) and set when the doubled reward
    /// is applied.
    /// </summary>
    private bool _adsUsed = false;

    // Singleton instance
    private static GoodJobUI _instance;
    /// <summary>
    /// Falls back to searching the scene when Awake has not registered an instance yet.
    /// </summary>
    public static GoodJobUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GoodJobUI>();
            }
            return _instance;
        }
    }

    // Init
    protected override void Awake()
    {
        // Setup singleton
        if (_instance == null)
        {
            // The first instance to wake keeps the slot; a later GoodJobUI leaves _instance
            // unchanged.
            _instance = this;
        }

        base.Awake();

        // These two subscriptions drive the animation chain: the end of the wait tween starts the
        // button slide-in, and every change of gainTween rewrites all doubled counters from the
        // four tweens' current values.
        waitTween.onFinish += onStarsFinish;
        gainTween.onChange += onDoubleGainChange;
    }

    protected override void Update()
    {
        // Super
        base.Update();

        // Particular
        if (_shortCut)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                onShortCut();
            }
        }
    }

    private void Start()
    {
        // Auto show
        if (!hideOnAwake)
        {
            // Screens not hidden on awake display themselves as soon as the scene starts.
            show(true);
        }
    }

    public override void show(bool toFront = false)
    {
        // Background
        Background.Instance.setBackground(background);
        Background.Instance.show();

        // The Shop button set stageFrom to this screen, so a match means a return from the shop.
        // Clearing it makes the next show count as fresh, and stars, buttons and ads state are
        // left as they were.
        if (ShopUI.Instance != null && ShopUI.Instance.stageFrom == this)
        {
            toFront = false;
            ShopUI.Instance.stageFrom = null;

            _backFromShop = true;
        }
        else
        {
            // no stars just yet
            stars.hideStars();

            // Continue button
			buttons[2].visible = GameManager.currentDay > 0;

            // Buttons
            for (int i = 0; i < buttonsAnim.Length; i++)
            {
                // Buttons go back to their start positions so onStarsFinish can slide them in
                // again.
                buttonsAnim[i].setToStart();
            }

            // Next item
            int nextItemDay = ItemsManager.getNextItemDay(GameManager.currentDay);

            // A result of 0 shows the 'now' text and -1 clears the label. Any other value replaces
            // %1d; for example, 3 puts 3 into the day text.
            if (nextItemDay == 0)	nextItem.text = TextManager.translate["res_nextitemnow"];
            else if (nextItemDay == -1)		nextItem.text = string.Empty;
            else							nextItem.text = TextManager.translate["res_nextitemday"].Replace("%1d", nextItemDay.ToString());

            // Ads
            _backFromShop = false;
            // A fresh results screen starts with the reward not yet doubled.
            _adsUsed = false;
        }

        // Refresh datas
        refreshDatas();

        // Super
        base.show(toFront);

        // Shop button anim
        refreshShopAlert();

        // Shop button disable
        buttons[1].visible = (GameManager.currentDay > 0 && PrefManager.Instance.shopTutoPassed.val);

        // Ads button
        refreshAdsButton();

        // Hide popup
        transform.Find("UICanvas/AdsPopup").gameObject.SetActive(false);
        // These four children are closed after base.show, so each display starts with no popup
        // open; onButtonsFinish reopens at most one of them.
        transform.Find("UICanvas/AdsFailPopup").gameObject.SetActive(false);
        transform.Find("UICanvas/Button Continue Ads").gameObject.SetActive(false);
        transform.Find("UICanvas/Ask4Rate").gameObject.SetActive(false);
    }

    public override void hide(bool toFront = false)
    {
        // Undoes the showPub(0, 0, 0) that onFaderFinish issues once the fade-in completes.
        PluginScript.Instance.hidePub(0);

        // Super
        base.hide(toFront);
    }

    protected override void setActivated(bool active)
    {
        // Super
        base.setActivated(active);

        // The same four children are closed whenever activation changes, in either direction.
        transform.Find("UICanvas/AdsPopup").gameObject.SetActive(false);
        transform.Find("UICanvas/AdsFailPopup").gameObject.SetActive(false);
        transform.Find("UICanvas/Button Continue Ads").gameObject.SetActive(false);
        transform.Find("UICanvas/Ask4Rate").gameObject.SetActive(false);
    }

    public override void onResize()
    {
        // Generic Game stage
    }

    /// <summary>
    /// Back is ignored while the shop tutorial arrow is up. Otherwise it closes the first open
    /// popup in the order rating, ads, ads-fail, and returns home only when none is open.
    /// </summary>
    public override void back()
    {
        // Tuto
        if (arrow.visible) return;

        if (ask4Rate.visible)
        {
            // "D3" pads the day to three digits, so day 7 is tracked as "007".
            PluginScript.Instance.track("goodjob/ask4rate/back/" + GameManager.currentDay.ToString("D3"));
            ask4Rate.hide();
        }
        else if (adsPopup.visible)
        {
            if (adsPopup.activated)
            {
                PluginScript.Instance.track("goodjob/unityAds/back/" + GameManager.currentDay.ToString("D3"));
                adsPopup.hide();
            }
        }
        else if (adsFailPopup.visible)
        {
            if (adsFailPopup.activated)
            {
                adsFailPopup.hide();
            }
        }
        else
        {
            returnToHome();
        }
    }

    public override void buttonsHandler(MenuButton2D button)
    {
        switch (button.type)
        {
            case MenuButton2D.Types.ContinueAds:
                // With a video ready, the confirmation popup opens. Otherwise the fail popup
                // shows, and the button is disabled and its pop animation reset.
                if (VideoReward.Instance.IsReady())
                {
                    PluginScript.Instance.track("goodjob/unityAds/show/" + GameManager.currentDay.ToString("D3"));
                    adsPopup.label.text = TextManager.translate["res_goodjobads"];
                    adsPopup.show();
                }
                else
                {
                    PluginScript.Instance.track("goodjob/unityAds/notReady/" + GameManager.currentDay.ToString("D3"));
                    adsFailPopup.show();
                    refreshAdsButton(false);
                    popAdsBtn.stop();
                    popAdsBtn.setToStart();
                }
                break;

            case MenuButton2D.Types.Shop:
                // Input is cut before hiding. stageFrom lets show recognise the later return from
                // the shop, and the fade-out then reaches nextStage through onFaderFinish.
                deactivate();
                PluginScript.Instance.track("goodjob/shop/" + GameManager.currentDay.ToString("D3"));
                _nextStage = ShopUI.Instance;
                ShopUI.Instance.stageFrom = this;
                hide();
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);

                // Tutorial
                if (arrow.visible)
                {
                    // One coin on buy button
                    if (PrefManager.Instance.totalMoney < ItemsManager.itemBuyPrice[0, 0])
                    {
                        // During the tutorial, totalMoney is topped up to exactly the price at [0,
                        // 0] so the first buy is affordable. For example, 12 coins against a price
                        // of 30 becomes 30; 40 coins stays 40.
                        PrefManager.Instance.totalMoney = ItemsManager.itemBuyPrice[0, 0];
                    }
                }
                break;

            case MenuButton2D.Types.NoAsk:
                // Toggles the "don't ask again" choice that the No button stores.
                ask4Rate.selected = !ask4Rate.selected;
                break;

            case MenuButton2D.Types.YesAds:
                if (VideoReward.Instance.IsReady())
                {
                    PluginScript.Instance.track("goodjob/unityAds/yes/" + GameManager.currentDay.ToString("D3"));
                    // All three result events are hooked before Show. onAdsFinish and onAdsCancel
                    // each remove all three, so one ad reports once and a later ad does not reach
                    // these handlers.
                    UnityAdsManager.Instance.onFinish += onAdsFinish;
                    UnityAdsManager.Instance.onFail += onAdsCancel;
                    UnityAdsManager.Instance.onSkip += onAdsCancel;
                    VideoReward.Instance.Show(UnityAdsManager.Instance.UnityAdsResult);
                }
                else
                {
                    PluginScript.Instance.track("goodjob/unityAds/notReady/" + GameManager.currentDay.ToString("D3"));
                    adsPopup.hide();
                    adsFailPopup.show();
                    refreshAdsButton(false);
                    popAdsBtn.stop();
                    popAdsBtn.setToStart();
                }
                break;

            case MenuButton2D.Types.NoAds:
                PluginScript.Instance.track("goodjob/unityAds/no/" + GameManager.currentDay.ToString("D3"));
                adsPopup.hide();
                break;

            case MenuButton2D.Types.Ok:
                adsFailPopup.hide();
                break;

            case MenuButton2D.Types.Continue:
                PluginScript.Instance.track("goodjob/continue/" + GameManager.currentDay.ToString("D3"));
                continueGame();
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
                break;

            case MenuButton2D.Types.Home:
                PluginScript.Instance.track("goodjob/home/" + GameManager.currentDay.ToString("D3"));
                returnToHome();
                break;

            case MenuButton2D.Types.Yes:
                PluginScript.Instance.track("goodjob/ask4rate/yes/" + GameManager.currentDay.ToString("D3"));
                // Yes turns the prompt off for good; No turns it off only when the box is
                // selected.
                PrefManager.noAsk4Rate = true;
                PluginScript.Instance.rate();
                ask4Rate.hide();
                break;

            case MenuButton2D.Types.No:
                PluginScript.Instance.track("goodjob/ask4rate/no/" + GameManager.currentDay.ToString("D3"));
                PrefManager.noAsk4Rate = ask4Rate.selected;
                ask4Rate.hide();
                break;
        }
    }

    /// <summary>
    /// Called at both ends of a fade: transparent means the screen has just appeared, opaque means
    /// it has just been covered.
    /// </summary>
    public override void onFaderFinish()
    {
        // Interrupted
        if (!gameObject.activeSelf) return;

        // A fresh arrival starts the stars and wait tween and allows the shortcut. A return from
        // the shop only re-enables input and drops the tutorial arrow.
        if (ToonFader.Instance.isTransparent())
        {
            PluginScript.Instance.showPub(0, 0, 0);

            if (!_backFromShop)
            {
                _shortCut = true;
                stars.setStars(GameManager.gameStars);
                waitTween.setToStart();
                waitTween.playForward();

                // Jingle
                SoundManager.Instance.PlaySound(SoundManager.Instance.jingleVictory);
            }
            else
            {
                activate();
                arrow.visible = false;
            }
        }
        else
        {
            // Home needs a reload of the "Menus" scene, with a flag telling it the player came
            // from a game; every other target is reached through nextStage.
            if (_nextStage == HomeUI.Instance)
            {
                HomeUI.backFromGame = true;
                Application.LoadLevel("Menus");
            }
            else nextStage();
        }
    }

    /// <summary>
    /// Used by the Home button and by back; input is cut first so nothing fires during the fade.
    /// </summary>
    public void returnToHome()
    {
        deactivate();

        _nextStage = HomeUI.Instance;
        hide();

        SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
    }

    // Continue
    private void continueGame()
    {
        deactivate();

        // The game screen is reset before the day advances, so that reset still runs under the old
        // day number.
        GameUI.Instance.reinit();

        // The new day picks the target. With dayMax 30, finishing day 29 makes it 30 and goes to
        // EndGameUI; otherwise a day with a new item goes through NewItemUI, and any other day
        // goes straight back to GameUI.
        GameManager.currentDay++;

        if (GameManager.currentDay == GameManager.Instance.dayMax)
        {
            _nextStage = EndGameUI.Instance;
        }
        else if (ItemsManager.hasNewItem(GameManager.currentDay))
        {
            _nextStage = NewItemUI.Instance;
        }
        else
        {
            _nextStage = GameUI.Instance;
        }

        // Fade out first
        hide(true);
    }

    // Datas
    private void refreshDatas()
    {
        // Day subtitle
        if (GameManager.currentDay > 0) subTitle.text = TextManager.translate["res_daycompleted"].Replace("%1d", GameManager.currentDay.ToString("00"));
        else subTitle.text = TextManager.translate["res_trainingcompleted"];

        // Coins
        coinCounter.text = GameManager.gameMoney.ToString();

        // Tips
        tipsCounter.text = GameManager.gameTips.ToString();

        // Money
        moneyCounter.text = GameManager.gameGain.ToString();

        // Result
        resultIcon.sprite = sprites[(int)GameManager.Instance.gameType];
        // The icon is picked by casting gameType to an index, so sprites needs one entry per game
        // type, in enum order.
        resultCounter.text = GameManager.gameScore.ToString();

        // Goal
        goalCounter.text = GameManager.goal.ToString();

        // +-
        int diff = GameManager.gameScore - GameManager.goal;
        // Only positive differences get a sign added. A score of 120 against 100 shows "+20", 90
        // shows "-10", and an equal score shows "0".
        scoreCounter.text = (diff <= 0 ? "" : "+") + diff.ToString();

        // Icon score
        scoreIcon.sprite = sprites[(int)GameManager.Instance.gameType];
    }

    /// <summary>
    /// The counter tweens run from the current values to their doubles. The score difference is
    /// animated only in Money games, because only there is the result the money itself.
    /// </summary>
    private void doubleGain()
    {
        _adsUsed = true;

        gainTween.from = GameManager.gameMoney;
        gainTween.to = GameManager.gameMoney * 2;

        tipsTween.from = GameManager.gameTips;
        tipsTween.to = GameManager.gameTips * 2;

        totalTween.from = GameManager.gameGain;
        totalTween.to = GameManager.gameGain * 2;

        if (GameManager.Instance.gameType == GameManager.GameType.Money)
        {
            diffTween.from = GameManager.gameGain - GameManager.goal;
            diffTween.to = GameManager.gameGain * 2 - GameManager.goal;
            diffTween.playForward();
        }

        gainTween.playForward();
        tipsTween.playForward();
        totalTween.playForward();

        // One extra gameGain goes into the saved total; with a gain of 50 the counter climbs to
        // 100 and totalMoney rises by 50. gameGain itself is not changed here, while gameMoney and
        // gameTips are doubled below.
        PrefManager.Instance.totalMoney += GameManager.gameGain;

        GameManager.gameMoney *= 2;
        GameManager.gameTips *= 2;

        // Sound
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuCash);

        // Indicator
        refreshShopAlert();
    }

    // Shop alert
    private void refreshShopAlert()
    {
        // The shop alert needs an affordable purchase and never appears on the training day (day
        // 0).
        popShopAlert.gameObject.SetActive(ItemsManager.isBuyPossible() && GameManager.currentDay > 0);
    }

    // Ads button
    private void refreshAdsButton()
    {
        refreshAdsButton(false);
    }

    /// <summary>
    /// Enables or disables the button at index 1 only.
    /// </summary>
    private void refreshAdsButton(bool enabled)
    {
        // Get button
        MenuButton2D menuButton = buttons[1];

        // Just enable / disable it
        menuButton.setEnabled(enabled);
    }

    // Handlers
    private void onShortCut()
    {
        // Jumps to the end state. Stopping waitTween keeps onStarsFinish from firing later, and
        // onButtonsFinish is called directly because the button animations were snapped to their
        // ends without playing.
        _shortCut = false;

        // Stars end
        stars.shortCut();

        // Tween end
        waitTween.stop();
        for (int i = 0; i < buttonsAnim.Length; i++)
        {
            buttonsAnim[i].stop();
            buttonsAnim[i].setToEnd();
        }

        // Anyway
        onButtonsFinish();
    }

    /// <summary>
    /// Only the third button animation's end is awaited and stands for all of them; onButtonsFinish
    /// removes the subscription again, so repeated plays do not stack handlers.
    /// </summary>
    private void onStarsFinish()
    {
        _shortCut = false;

        // Buttons
        buttonsAnim[2].onFinish += onButtonsFinish;
        for (int i = 0; i < buttonsAnim.Length; i++)
        {
            buttonsAnim[i].playForward();
        }
    }

    private void onButtonsFinish()
    {
        buttonsAnim[2].onFinish -= onButtonsFinish;

        // Counts results screens since the last rating prompt. With ask4RateRange 5, the prompt
        // comes on the fifth screen and the count restarts at 0.
        PrefManager.goodJobNum++;

        // Start shop tuto
        if (!PrefManager.Instance.shopTutoPassed.val && GameManager.currentDay > 0)
        {
            // Only the shop button is activated, not the stage, so the player has to tap the shop;
            // back stays ignored while the arrow is visible.
            arrow.show();
            shopBtn.activate();
        }
        else if (!PrefManager.noAsk4Rate && PrefManager.goodJobNum >= GameManager.Instance.ask4RateRange)
        {
            PrefManager.goodJobNum = 0;
            activate();
            ask4Rate.show();
        }
        else if (GameManager.Instance.autoPopupGoodjob && GameManager.currentDay > 0 && PrefManager.Instance.shopTutoPassed.val && VideoReward.Instance.IsReady())
        {
            // The automatic video offer appears only on real days after the shop tutorial, when
            // the option is on and a video is ready.
            adsPopup.label.text = TextManager.translate["res_goodjobads"];
            activate();
            adsPopup.show();
        }
        else
        {
            activate();
            buttons[1].isEnabled();
        }
    }

    void onAdsFinish()
    {
        PluginScript.Instance.track("goodjob/unityAds/finish/" + GameManager.currentDay.ToString("D3"));

        UnityAdsManager.Instance.onFinish -= onAdsFinish;
        UnityAdsManager.Instance.onFail -= onAdsCancel;
        UnityAdsManager.Instance.onSkip -= onAdsCancel;

        // The popup closes once the ad is watched, and then the doubling animation and reward run.
        adsPopup.hide(true);
        doubleGain();

        buttons[1].disable();
    }

    void onAdsCancel()
    {
        PluginScript.Instance.track("goodjob/unityAds/cancel/" + GameManager.currentDay.ToString("D3"));

        UnityAdsManager.Instance.onFinish -= onAdsFinish;
        UnityAdsManager.Instance.onFail -= onAdsCancel;
        UnityAdsManager.Instance.onSkip -= onAdsCancel;

        adsPopup.hide(true);
    }

    private void onDoubleGainChange()
    {
        // Tween values are floats, so they are rounded for display, for example 74.6 shows as 75.
        coinCounter.text = Mathf.RoundToInt(gainTween.value).ToString();
        tipsCounter.text = Mathf.RoundToInt(tipsTween.value).ToString();
        moneyCounter.text = Mathf.RoundToInt(totalTween.value).ToString();

        if (GameManager.Instance.gameType == GameManager.GameType.Money)
        {
            // In Money games the result counter mirrors the animated total.
            resultCounter.text = moneyCounter.text;
            scoreCounter.text = Mathf.RoundToInt(diffTween.value).ToString();
        }
    }
}

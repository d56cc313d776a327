/*
 * Runs one day of play as a game stage. Start or show calls startGame, which resets the managers,
 * timer and counters, then plays a day message whose tween and fader callbacks chain through
 * openGameFader and hideDayMessage into beginGame, where orders or the tutorial start. A pause
 * fades the Fader in and onFaderFinish shows PauseUI, and fading back out resumes play. When the
 * timer ends or the tutorial finishes, endGame stops input, and the end message and ToonFader
 * chain into quitGame, which picks winGame or looseGame by whether a goal is left. Each chained
 * handler removes itself when it runs.
 */
using UnityEngine;

public class GameUI : GameStage {

	[Header("Game UI")]
	public DayMessage dayMessage;

	/// <summary>
	/// True until startGame runs, so the first show starts a game directly; reinit sets it back to
	/// true.
	/// </summary>
	private bool _launchFromStart = true;
	/// <summary>
	/// Set by beginGame and resumeGameAfterAds and cleared by endGame and reinit; startGame does
	/// nothing while it is true, and OnApplicationPause pauses only while it is true.
	/// </summary>
	private bool _running = false;

	/// <summary>
	/// Static and public; pauseGame sets it, and beginGame, resumeGame and reinit clear it.
	/// </summary>
	public static bool paused = false;
	public static bool trainingMode = false;
	/// <summary>
	/// Set by addTimeAfterAds so that the next transparent ToonFader finish in onFaderFinish
	/// resumes the day instead of starting a new one.
	/// </summary>
	private bool _resumeAfterRetryAds = false;
	private int _fastServedOrder = 0;

	/// <summary>
	/// Only the exact values 1 and 10 submit an achievement. Each flag is cleared before
	/// submitting, so each achievement is sent at most once. beginGame's reset to 0 submits
	/// nothing.
	/// </summary>
	public int fastServedOrder {
		get { return _fastServedOrder; }
		set {
			_fastServedOrder = value;
			if (value == 1 && AchievementsManager._fast) {
				AchievementsManager._fast = false;
				AchievementsManager.submitAchievement (AchievementsManager.Instance.fast);
			} else if (value == 10 && AchievementsManager._fastService) {
				AchievementsManager._fastService = false;
				AchievementsManager.submitAchievement (AchievementsManager.Instance.fastService);
			}
		}
	}
	/// <summary>
	/// beginGame sets both to true, and onTimerEnds reads them for the green and happy
	/// achievements.
	/// </summary>
	public bool nothingTrashed { get; set; }
	public bool noCustomerOut { get; set; }

	private static GameUI _instance;
	/// <summary>
	/// Falls back to a scene search when Awake has not yet stored an instance; FindObjectOfType
	/// returns null when no GameUI exists.
	/// </summary>
	public static GameUI Instance {
		get {
			if (_instance == null) _instance = GameObject.FindObjectOfType<GameUI>();
			return _instance;
		}
	}

	protected override void Awake () {
		// Keeps the first instance. The opaque, visible ToonFader covers the scene until
		// openGameFader fades it.
		if (_instance == null) _instance = this;

		ToonFader.Instance.setOpaque ();
		ToonFader.Instance.visible = true;
	}

	protected override void Update () {
		base.Update ();
	}

	/// <summary>
	/// Picks one of three routes. A pending shop visit opens ShopUI and hides this stage. On a day
	/// after training, the first item that unlocks today and has level below 0 gets level 0 and
	/// NewItemUI is shown, and no game starts here. Otherwise the day starts. For example,
	/// itemUnlockingDay[i] == currentDay with a stored level of -1 takes the NewItemUI route.
	/// </summary>
	private void Start() {
		if (LevelSelectorTest.gotoShop) {
			ShopUI.Instance.stageFrom = LevelSelectorTest.Instance;
			ShopUI.Instance.show ();
			visible = false;
		} else if (GameManager.currentDay > 0) {
			for (int i = 0; i < ItemsManager.itemUnlockingDay.Length; i++) {
				if (ItemsManager.itemUnlockingDay[i] == GameManager.currentDay) {
					if (PrefManager.Instance.getItemLevel(i) < 0) {
						PrefManager.Instance.setItemLevel(i, 0);

						NewItemUI.Instance.show();
						visible = false;

						return;
					}
				}
			}
			startGame ();
		} else {
			startGame();
		}
	}

	private void OnEnable () {
		Background.Instance.hide ();	
	}

	private void OnApplicationPause(bool paused) {
		// A forced pause skips the fade and shows PauseUI at once.
		if (paused && _running) pauseGame(true);
	}

	public override void show (bool toFront=true) {
		Background.Instance.hide ();	
		TitleBar.Instance.visible = false;

		// The first show starts the day itself; later shows use the base stage display.
		if (_launchFromStart) {
			visible = true;
			
			startGame();
		} else {
			base.show (toFront);
		} 
	}

	public override void hide (bool toFront=true) {
	}

	protected override void setActivated (bool active) {
		base.setActivated (active);
		// Turning the stage on or off also turns item interaction on or off.
		ItemsManager.Instance.setActivated (active);
	}

	public override void onResize() {

	}

	public override void nextStage () {}

	public override void back () {
		PluginScript.Instance.track("game/back");
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
		// Back is handled as a pause request.
		pauseGame();
	}

	public override void buttonsHandler(MenuButton2D button) {
		if (button.type == MenuButton2D.Types.Pause) {
			PluginScript.Instance.track("game/pause");
			pauseGame();
		}
	}

	/// <summary>
	/// This handler can be subscribed on either fader, so it removes itself from both first. A
	/// visible opaque Fader means a pause fade ended, so PauseUI is shown. A visible transparent
	/// Fader means the unpause fade ended, so play resumes. Otherwise a transparent ToonFader
	/// either resumes after ads or starts a new day.
	/// </summary>
	public override void onFaderFinish() {
		Fader.Instance.onFinish -= onFaderFinish;
		ToonFader.Instance.onFinish -= onFaderFinish;

		if (Fader.Instance.visible) {
			if (Fader.Instance.isOpaque()) {
				visible = false;
				PauseUI.Instance.show();
			} else if (Fader.Instance.isTransparent()) {
				resumeGame();
			}
		} else if (ToonFader.Instance.isTransparent()) {
			if (_resumeAfterRetryAds) {
				resumeGameAfterAds();
			} else {
				startGame();
			}
		}
	}
	
	/// <summary>
	/// Clears flags, managers and the timer so that the next show starts a fresh day through
	/// _launchFromStart.
	/// </summary>
	public void reinit() {
		_running = false;
		_resumeAfterRetryAds = false;
		_launchFromStart = true;
		paused = false;

		CraftingCake.Instance.clear();
		ShowCaseManager.Instance.clear();
		OrderManager.Instance.clear();
		BuddyManager.Instance.clear();

		GameManager.adsViewedToReplay = 0;
		
		GameTimer.Instance.stop();
	}
	
	public void showFromPause() {
		visible = true;

		// Drops PauseUI as the next stage set by pauseGame; when the fade ends transparent,
		// onFaderFinish calls resumeGame.
		_nextStage = null;
		
		Fader.Instance.onFinish += onFaderFinish;
		Fader.Instance.fadeOut();
	}
	
	/// <summary>
	/// onTimerEnds removed itself when the timer ended, so it is subscribed again here. The resume
	/// itself happens later, when onFaderFinish sees _resumeAfterRetryAds.
	/// </summary>
	public void addTimeAfterAds(float timeAdded) {
		GameManager.adsViewedToReplay += 1;
		GameTimer.Instance.addTime(timeAdded);

		GameTimer.Instance.onTimerEnds += onTimerEnds;
		_resumeAfterRetryAds = true;
	}
	
	public bool isRunning() {
		return _running;
	}

	private void showDayMessage() {
		dayMessage.show ();
		// First step of the start chain: the finished tween-in opens the ToonFader.
		dayMessage.tweenIn.onFinish += openGameFader;

		SoundManager.Instance.PlaySound (SoundManager.Instance.menuIn);
		SoundManager.Instance.PlayMusic(SoundManager.Instance.musicGame);
		SoundManager.Instance.PlayMusic(SoundManager.Instance.gameAmbiance, 0);
	}

	private void openGameFader() {
		dayMessage.tweenIn.onFinish -= openGameFader;
		
		// Second step: when the fade ends, hideDayMessage runs.
		ToonFader.Instance.fade (1, 0, 0.5f, 1);
		ToonFader.Instance.onFinish += hideDayMessage;
	}

	private void closeGameFader() {
		dayMessage.tweenIn.onFinish -= closeGameFader;

		ToonFader.Instance.visible = true;

		// The last argument is true only when no goal is left.
		ToonFader.Instance.fade (0, 1, 0.5f, 1, !GoalCounter.Instance.isGoalLeft());
		ToonFader.Instance.onFinish += hideEndMessage;
	}
	
	private void hideDayMessage() {
		ToonFader.Instance.onFinish -= hideDayMessage;

		// The finished tween-out starts play in beginGame.
		dayMessage.tweenOut.onFinish += beginGame;
		dayMessage.tweenOut.playForward ();

		SoundManager.Instance.PlaySound (SoundManager.Instance.menuOut, 0.5f);
	}

	private void hideEndMessage() {
		ToonFader.Instance.onFinish -= hideEndMessage;

		// The finished tween-out ends the day in quitGame.
		dayMessage.tweenOut.onFinish += quitGame;
		dayMessage.tweenOut.playForward ();

		SoundManager.Instance.PlaySound (SoundManager.Instance.menuOut, 0.5f);
	}

	/// <summary>
	/// The order matters: the day is initialised before items, orders and the timer are set up, and
	/// trainingMode must be known before items are chosen. Day 7, for example, is tracked as
	/// "game/start/007".
	/// </summary>
	private void startGame() {
		if (_running) return;

		PluginScript.Instance.track("game/start/" + GameManager.currentDay.ToString("D3"));

		// Input stays off until beginGame activates the stage.
		deactivate();

		trainingMode = (GameManager.currentDay == 0);
		
		GameManager.adsViewedToReplay = 0;

		TutoManager.Instance.reinit();

		GameManager.Instance.initDay();

		if (!trainingMode) {
			ItemsManager.initItemsForGame();
			ItemsManager.Instance.unlockBaseItems();
		} else TutoManager.Instance.initItems();
		
		OrderGenerator.init();
		OrderManager.Instance.refresh();

		// onTimerEnds is subscribed here only for a timed day.
		if (GameManager.Instance.gameTimed) {
			GameTimer.Instance.onTimerEnds += onTimerEnds;
			GameTimer.Instance.setTimer(GameManager.Instance.getGameTime());
		} else GameTimer.Instance.setTimer(0);
		
		GoalCounter.Instance.init();
		MoneyCounter.Instance.init();
		
		BuddyManager.Instance.clear();
		
		// The ToonFader is set opaque again so that openGameFader has something to fade.
		ToonFader.Instance.setOpaque();
		ToonFader.Instance.visible = true;

		showDayMessage();

		_launchFromStart = false;
	}
	
	private void beginGame() {
		dayMessage.tweenOut.onFinish -= beginGame;

		_running = true;
		paused = false;
		
		// Goes through the setter, which submits nothing for 0.
		fastServedOrder = 0;
		nothingTrashed = true;
		noCustomerOut = true;
		
		activate();

		if (GameManager.Instance.gameTimed) GameTimer.Instance.start(GameManager.Instance.getGameTime());
		if (!trainingMode) OrderManager.Instance.launchOrder();
		else TutoManager.Instance.startTuto ();
	}
	
	/// <summary>
	/// Input and drag are stopped and buddies and orders are paused in both cases. A normal pause
	/// fades the Fader in, and onFaderFinish shows PauseUI once it is opaque. A forced pause shows
	/// PauseUI and stops the music at once.
	/// </summary>
	private void pauseGame(bool force=false) {
		CraftingCake.Instance.setActivated(false);
		DragSystemUI.Instance.cancelDrag();
		
		deactivate ();
		
		paused = true;
		
		BuddyManager.Instance.pauseBuddies();
		OrderManager.Instance.pauseOrders();
		
		if (!force) {
			_nextStage = PauseUI.Instance;
			
			Fader.Instance.onFinish += onFaderFinish;
			Fader.Instance.fadeIn();

			SoundManager.Instance.StopMusic (SoundManager.Instance.musicGame, 1);
			SoundManager.Instance.StopMusic (SoundManager.Instance.gameAmbiance, 1);
		} else {
			visible = false;
			PauseUI.Instance.instantShow();

			SoundManager.Instance.StopMusic (SoundManager.Instance.musicGame, 0);
			SoundManager.Instance.StopMusic (SoundManager.Instance.gameAmbiance, 0);
		}
	}
	
	/// <summary>
	/// Undoes pauseGame's deactivation and pausing of buddies and orders, and restarts the game
	/// music and ambiance.
	/// </summary>
	private void resumeGame() {
		paused = false;
		
		activate();
		
		CraftingCake.Instance.setActivated(true);
		BuddyManager.Instance.resumeBuddies();
		OrderManager.Instance.resumeOrders();

		SoundManager.Instance.PlayMusic(SoundManager.Instance.musicGame, 0);
		SoundManager.Instance.PlayMusic(SoundManager.Instance.gameAmbiance, 0);
	}
	
	private void resumeGameAfterAds() {
		GameTimer.Instance.resume();
		
		TitleBar.Instance.visible = false;
		
		// endGame cleared _running, so it is set again before play continues.
		_running = true;
		
		// endGame sent every order out with goAllOut, so an order is launched when
		// isAllAvailableOrders returns true.
		if (OrderManager.Instance.isAllAvailableOrders()) OrderManager.Instance.launchOrder();
		
		resumeGame();
	}
	
	private void endGame() {
		_running = false;
		
		deactivate();
		CraftingCake.Instance.setActivated(false);
		ShowCaseManager.Instance.setActivated(false);
		
		DragSystemUI.Instance.cancelDrag();
		
		OrderManager.Instance.goAllOut();
		
		// Money from the training day is not added to the saved total.
		if (GameManager.currentDay > 0) PrefManager.Instance.totalMoney += GameManager.gameGain;
	}
	
	private void quitGame() {
		dayMessage.tweenOut.onFinish -= quitGame;

		// Any goal left means a loss.
		if (GoalCounter.Instance.isGoalLeft()) {
			looseGame();
		} else {
			winGame();
		}
	}
	
	private void winGame() {
		PluginScript.Instance.track("game/win/" + GameManager.currentDay.ToString("D3") + "/" + GameManager.gameStars);
		
		// Winning unlocks the next day. Winning day 4 with a stored maximum of 3, for example,
		// stores 5.
		PrefManager.Instance.maxPlayedDay = Mathf.Max(PrefManager.Instance.maxPlayedDay, GameManager.currentDay + 1);
		
		int stars = MoneyCounter.Instance.getStars();
		// A won day with 0 stars is saved as 1; the best result is kept.
		PrefManager.Instance.daysMaxStars[GameManager.currentDay] = Mathf.Max(PrefManager.Instance.daysMaxStars[GameManager.currentDay], stars == 0 ? 1 : stars);
		
		visible = false;
		
		GoodJobUI.Instance.show(false);
	}
	
	private void looseGame() {
		PluginScript.Instance.track("game/loose/" + GameManager.currentDay.ToString("D3"));
		
		visible = false;
		BadJobUI.Instance.show ();
	}
	
	/// <summary>
	/// Removes itself; addTimeAfterAds subscribes it again when time is bought. The end message
	/// then chains through closeGameFader, hideEndMessage and quitGame.
	/// </summary>
	private void onTimerEnds() {
		GameTimer.Instance.onTimerEnds -= onTimerEnds;
		
		endGame();

		dayMessage.show (false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuIn);
		dayMessage.tweenIn.onFinish += closeGameFader;
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.timerEnd);
		if (SoundManager.Instance.gameMusicIsPlaying) {
			SoundManager.Instance.StopMusic (SoundManager.Instance.musicGame, 1);
			SoundManager.Instance.StopMusic (SoundManager.Instance.gameAmbiance, 1);
		}
			
		// The achievements and the superstar count are updated only when every goal is met.
		if (!GoalCounter.Instance.isGoalLeft()) {
			if (nothingTrashed && AchievementsManager._green && GameManager.currentDay > 0) {
				AchievementsManager._green = false;
				AchievementsManager.submitAchievement (AchievementsManager.Instance.green);
			}
			if (noCustomerOut && AchievementsManager._happy && GameManager.currentDay > 0) {
				AchievementsManager._happy = false;
				AchievementsManager.submitAchievement (AchievementsManager.Instance.happy);
			}
			if (MoneyCounter.Instance.getStars () == 3 && AchievementsManager._threeStars && GameManager.currentDay > 0) {
				AchievementsManager._threeStars = false;
				AchievementsManager.submitAchievement (AchievementsManager.Instance.threeStars);
			}

			// Example: with stored stars [3, 1, 0] and three stars now on day 2, the count is 2.
			int superstars = 0;
			// winGame stores this day's result later, in quitGame, so today's three stars are
			// counted here.
			for (int i = 0; i < GameManager.Instance.dayMax; i++) {
				if (PrefManager.Instance.daysMaxStars [i] == 3 || (i == GameManager.currentDay && MoneyCounter.Instance.getStars () == 3)) superstars++;
			}
			PrefManager.Instance.superStars.val = superstars;
		}
	}

	/// <summary>
	/// Uses the same end chain as onTimerEnds, but it submits the noob achievement instead of
	/// updating stars.
	/// </summary>
	public void onTutoEnd() {
		endGame();

		dayMessage.show (false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuIn);
		dayMessage.tweenIn.onFinish += closeGameFader;
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.timerEnd);
		if (SoundManager.Instance.gameMusicIsPlaying) {
			SoundManager.Instance.StopMusic (SoundManager.Instance.musicGame, 1);
			SoundManager.Instance.StopMusic (SoundManager.Instance.gameAmbiance, 1);
		}

		if (AchievementsManager._noob) {
			AchievementsManager._noob = false;
			AchievementsManager.submitAchievement (AchievementsManager.Instance.noob);
		}
	}

	public void onValidateOrder(int orderId) {
		
	}
	
	public void onBadOrder(int orderId, bool fromCrafting) {
		OrderManager.Instance.orders[orderId].badFlash();
		
		// The trash tutorial appears only in training, and only for a bad order that came from
		// crafting.
		if (trainingMode && TutoManager.showTrash) {
			if (fromCrafting) TutoManager.Instance.showTutoTrash();
		}
	}
	
	public void onUnvalidateOrder(int orderId) {
		
	}
}

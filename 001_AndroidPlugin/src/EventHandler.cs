/*
 * Defines the callback surface that the app subclasses and passes to Core.Initialize. Every
 * callback is virtual with an empty body, so a subclass overrides only the events it cares about
 * and the rest are ignored. PrivateHandler receives each native message as a string, decodes it,
 * and calls the method of the same name here. Arguments therefore arrive as typed records rather
 * than raw text, except for the few string events noted below.
 */
using System;
using System.Collections.Generic;

namespace AndroidPlugin {
  public abstract class EventHandler {

    /// <summary>
    /// Protected, so only a subclass can be created and handed to Core.Initialize.
    /// </summary>
    protected EventHandler() {
    }

    // Zalrivia
    public virtual void Zalrivia_onAsk4RateClickYes() {
    }
    public virtual void Zalrivia_onAsk4RateClickNeverAgain() {
    }
    public virtual void Zalrivia_onAsk4RateClickLater() {
    }
    /// <summary>
    /// key is the raw message string, passed through unparsed; Inapp_onBillingSupported and
    /// GameServices_onRequestRemoved also receive their string as is.
    /// </summary>
    public virtual void Zalrivia_AppOfTheDayReady(string key) {
    }

    // InApp
    public virtual void Inapp_onBillingSupported(string yesNo) {
    }
    public virtual void Inapp_onProductDetails(List<AndroidPlugin.Inapp.ProductDetails> data) {
    }
    public virtual void Inapp_onPurchaseDetails(List<AndroidPlugin.Inapp.PurchaseDetails> data) {
    }
    public virtual void Inapp_onPurchase(AndroidPlugin.Inapp.PurchaseDetails data) {
    }

    // AdsKit
    public virtual void Adskit_onInterstitialAdLoaded(int index) {
    }
    public virtual void Adskit_onInterstitialAdClosed(int index) {
    }

    public virtual void Adskit_onVideoLoaded(int index) {
    }
    public virtual void Adskit_onVideoClosed(int index) {
    }
    public virtual void Adskit_onVideoReward(int index) {
    }
    public virtual void Adskit_onVideoAdFailedToLoad(int index) {
    }
    public virtual void Adskit_onVideoAdLeftApplication(int index) {
    }
    public virtual void Adskit_onVideoAdOpened(int index) {
    }
    public virtual void Adskit_onVideoStarted(int index) {
    }

    // Google
    public virtual void GameServices_onSignInFailed() {
    }
    public virtual void GameServices_onSignInSucceeded() {
    }
    public virtual void GameServices_onSignInCanceled() {
    }
    /// <summary>
    /// The arguments come from one payload read in this order: Int32 key, string version, then two
    /// length-prefixed byte arrays, either of which is null when its length is zero or less.
    /// </summary>
    public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {
    }
    public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {
    }
    /// <summary>
    /// Entries whose type is TYPE_STANDARD keep totalSteps and currentSteps at 0, since those
    /// fields are in the payload only for incremental achievements.
    /// </summary>
    public virtual void GameServices_onAchievementsLoaded(int statusCode, List<AndroidPlugin.GameServices.Achievements.Achievement> data) {
    }

    public virtual void GameServices_onQuestCompleted(AndroidPlugin.GameServices.Quests.Quest quest) {
    }
    public virtual void GameServices_onQuestEventResult(int statusCode, List<AndroidPlugin.GameServices.Events.Event> data) {
    }
    public virtual void GameServices_onQuestsLoaded(int statusCode, List<AndroidPlugin.GameServices.Quests.Quest> data) {
    }
    public virtual void GameServices_onQuestsClicked(AndroidPlugin.GameServices.Quests.Quest quest) {
    }
    // Snapshots
    public virtual void GameServices_onSnapshotLoaded(byte[] data) {
    }

    // Requests
    public virtual void GameServices_onRequestRemoved(string requestId) {
    }
    public virtual void GameServices_onRequestReceived(AndroidPlugin.GameServices.Requests.GameRequest request) {
    }
    public virtual void GameServices_onRequestSent(int result) {
    }
    public virtual void GameServices_onRequestUpdated(List<AndroidPlugin.GameServices.Requests.GameRequest> requests) {
    }

    public virtual void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<AndroidPlugin.GameServices.Leaderboards.Score> scores) {
    }

    // Core
    public virtual void Core_onAlertsLoaded(List<Alerts.Alert> alerts) { }

    // Nearby
    public virtual void GameServices_onNearbyMessage(byte[] data) {
    }
    /// <summary>
    /// status is the decimal message text cast to the enum, so a number outside the listed values
    /// still arrives, as an unnamed Status.
    /// </summary>
    public virtual void GameServices_onNearbyStatusChanged(GameServices.Nearby.Status status) {
    }
  }

}

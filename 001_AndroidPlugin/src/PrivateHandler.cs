using UnityEngine;

namespace AndroidPlugin {
  /// <summary>
  /// Receiver object created by Core.CreateEventHandler; each method name matches a message the
  /// native side would send by name with a string payload, so renaming a method breaks that
  /// delivery.
  /// </summary>
  class PrivateHandler : MonoBehaviour {
    /// <summary>
    /// Never assigned in this code, so any forwarding to it would find null.
    /// </summary>
    public static EventHandler handler;

    /// <summary>
    /// All bodies are empty: payloads are neither decoded nor passed on to the public handler.
    /// </summary>
    public void Zalrivia_onAsk4RateClickYes(string param) {
    }
    public void Zalrivia_onAsk4RateClickNeverAgain(string param) {
    }
    public void Zalrivia_onAsk4RateClickLater(string param) {
    }
    public void Zalrivia_AppOfTheDayReady(string param) {
    }
    public void GameServices_onSignInFailed(string param) {
    }
    public void GameServices_onSignInSucceeded(string param) {
    }
    public void GameServices_onSignInCanceled(string param) {
    }
    public void GameServices_onStateConflict(string param) {
    }
    public void GameServices_onStateLoaded(string param) {
    }
    public void GameServices_onAchievementsLoaded(string param) {
    }
    public void Inapp_onBillingSupported(string param) {
    }
    /// <summary>
    /// Payloads for list results would be decoded with RawStreamReader, e.g. ReadSkuDetails per
    /// item.
    /// </summary>
    public void Inapp_onProductDetails(string param) {
    }
    public void Inapp_onPurchaseDetails(string param) {
    }
    public void Inapp_onPurchase(string param) {
    }
    public void Adskit_onInterstitialAdLoaded(string param) {
    }
    public void Adskit_onInterstitialAdClosed(string param) {
    }
    public void Adskit_onVideoLoaded(string param) {
    }
    public void Adskit_onVideoClosed(string param) {
    }
    public void Adskit_onVideoReward(string param) {
    }
    public void Adskit_onVideoAdFailedToLoad(string param) {
    }
    public void Adskit_onVideoAdLeftApplication(string param) {
    }
    public void Adskit_onVideoAdOpened(string param) {
    }
    public void Adskit_onVideoStarted(string param) {
    }
    /// <summary>
    /// Alert payloads match RawStreamReader.ReadAlert: an Int64 time then three length-prefixed
    /// strings.
    /// </summary>
    public void Core_onAlertsLoaded(string param) {
    }
    public void GameServices_onQuestEventResult(string param) {
    }
    public void GameServices_onQuestCompleted(string param) {
    }
    public void GameServices_onQuestsClicked(string param) {
    }
    public void GameServices_onQuestsLoaded(string param) {
    }
    public void GameServices_onSnapshotLoaded(string param) {
    }
    public void GameServices_onRequestRemoved(string param) {
    }
    public void GameServices_onRequestReceived(string param) {
    }
    public void GameServices_onRequestSent(string param) {
    }
    public void GameServices_onRequestUpdated(string param) {
    }
    public void GameServices_onLeaderboardsScoresLoaded(string param) {
    }
    public void GameServices_onNearbyMessage(string param) {
    }
    public void GameServices_onNearbyStatusChanged(string param) {
    }
  }
}

/*
 * Turns incoming native messages into EventHandler calls. Each public method takes a single
 * string, the form of a Unity message sent by name to the AndroidEventHandler GameObject that Core
 * creates, and its name matches the EventHandler method it calls. Simple events pass the string
 * through or parse it as a decimal int. Structured events decode it as base64 and read the fields
 * in a fixed order with RawStreamReader, so the field order here and in the sender must agree.
 * Nothing is forwarded while handler is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin {
  /// <summary>
  /// A MonoBehaviour so it can sit on the GameObject that receives messages;
  /// Core.CreateEventHandler adds it.
  /// </summary>
  class PrivateHandler : MonoBehaviour {
    /// <summary>
    /// Set by Core.Initialize; every message is decoded and passed on to it.
    /// </summary>
    public static EventHandler handler;

    /// <summary>
    /// A list: an Int32 count, then that many records.
    /// </summary>
    static List<T> ReadList<T>(RawStreamReader r, Func<T> read) {
      int count = r.ReadInt32();
      List<T> list = new List<T>();
      for (int i = 0; i < count; i++) list.Add(read());
      return list;
    }

    /// <summary>
    /// param is ignored for these parameterless events, so any string, including an empty one, is
    /// accepted.
    /// </summary>
    public void Zalrivia_onAsk4RateClickYes(string param) {
      handler?.Zalrivia_onAsk4RateClickYes();
    }
    public void Zalrivia_onAsk4RateClickNeverAgain(string param) {
      handler?.Zalrivia_onAsk4RateClickNeverAgain();
    }
    public void Zalrivia_onAsk4RateClickLater(string param) {
      handler?.Zalrivia_onAsk4RateClickLater();
    }
    public void Zalrivia_AppOfTheDayReady(string param) {
      handler?.Zalrivia_AppOfTheDayReady(param);
    }
    public void GameServices_onSignInFailed(string param) {
      handler?.GameServices_onSignInFailed();
    }
    public void GameServices_onSignInSucceeded(string param) {
      handler?.GameServices_onSignInSucceeded();
    }
    public void GameServices_onSignInCanceled(string param) {
      handler?.GameServices_onSignInCanceled();
    }
    public void GameServices_onStateConflict(string param) {
      // The reader is built before the null check on handler, so an invalid base64 string throws
      // FormatException even when no handler is set.
      RawStreamReader r = new RawStreamReader(param);
      // C# evaluates arguments left to right, so the payload must hold the Int32 key, then the
      // string, then the local and server byte arrays. When handler is null, ?. skips the whole
      // call, including these reads.
      handler?.GameServices_onStateConflict(r.ReadInt32(), r.ReadString(), r.ReadByteArray(), r.ReadByteArray());
    }
    public void GameServices_onStateLoaded(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.GameServices_onStateLoaded(r.ReadInt32(), r.ReadInt32(), r.ReadByteArray());
    }
    public void GameServices_onAchievementsLoaded(string param) {
      RawStreamReader r = new RawStreamReader(param);
      // The status code is read before the list, so it comes ahead of the list's Int32 count in
      // the payload.
      handler?.GameServices_onAchievementsLoaded(r.ReadInt32(), ReadList(r, r.ReadAchievement));
    }
    public void Inapp_onBillingSupported(string param) {
      handler?.Inapp_onBillingSupported(param);
    }
    /// <summary>
    /// Payloads for list results are decoded with RawStreamReader, e.g. ReadSkuDetails per item.
    /// </summary>
    public void Inapp_onProductDetails(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.Inapp_onProductDetails(ReadList(r, r.ReadSkuDetails));
    }
    public void Inapp_onPurchaseDetails(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.Inapp_onPurchaseDetails(ReadList(r, r.ReadPurchaseDetails));
    }
    public void Inapp_onPurchase(string param) {
      // Reads a single purchase record with no count prefix, unlike Inapp_onPurchaseDetails, which
      // reads a counted list of the same record.
      handler?.Inapp_onPurchase(new RawStreamReader(param).ReadPurchaseDetails());
    }
    public void Adskit_onInterstitialAdLoaded(string param) {
      // int.Parse reads the index as decimal text and throws FormatException on other text, but
      // only when handler is set, since ?. skips argument evaluation.
      handler?.Adskit_onInterstitialAdLoaded(int.Parse(param));
    }
    public void Adskit_onInterstitialAdClosed(string param) {
      handler?.Adskit_onInterstitialAdClosed(int.Parse(param));
    }
    public void Adskit_onVideoLoaded(string param) {
      handler?.Adskit_onVideoLoaded(int.Parse(param));
    }
    public void Adskit_onVideoClosed(string param) {
      handler?.Adskit_onVideoClosed(int.Parse(param));
    }
    public void Adskit_onVideoReward(string param) {
      handler?.Adskit_onVideoReward(int.Parse(param));
    }
    public void Adskit_onVideoAdFailedToLoad(string param) {
      handler?.Adskit_onVideoAdFailedToLoad(int.Parse(param));
    }
    public void Adskit_onVideoAdLeftApplication(string param) {
      handler?.Adskit_onVideoAdLeftApplication(int.Parse(param));
    }
    public void Adskit_onVideoAdOpened(string param) {
      handler?.Adskit_onVideoAdOpened(int.Parse(param));
    }
    public void Adskit_onVideoStarted(string param) {
      handler?.Adskit_onVideoStarted(int.Parse(param));
    }
    public void Core_onAlertsLoaded(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.Core_onAlertsLoaded(ReadList(r, r.ReadAlert));
    }
    public void GameServices_onQuestEventResult(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.GameServices_onQuestEventResult(r.ReadInt32(), ReadList(r, r.ReadEvent));
    }
    public void GameServices_onQuestCompleted(string param) {
      // Each quest payload carries one quest followed by exactly one milestone; onQuestsLoaded
      // instead reads a status code and then a counted list of them.
      handler?.GameServices_onQuestCompleted(new RawStreamReader(param).ReadQuest());
    }
    public void GameServices_onQuestsClicked(string param) {
      handler?.GameServices_onQuestsClicked(new RawStreamReader(param).ReadQuest());
    }
    public void GameServices_onQuestsLoaded(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.GameServices_onQuestsLoaded(r.ReadInt32(), ReadList(r, r.ReadQuest));
    }
    public void GameServices_onSnapshotLoaded(string param) {
      // A length prefix of zero or less yields null rather than an empty array.
      handler?.GameServices_onSnapshotLoaded(new RawStreamReader(param).ReadByteArray());
    }
    public void GameServices_onRequestRemoved(string param) {
      handler?.GameServices_onRequestRemoved(param);
    }
    public void GameServices_onRequestReceived(string param) {
      handler?.GameServices_onRequestReceived(new RawStreamReader(param).ReadGameRequest());
    }
    public void GameServices_onRequestSent(string param) {
      // As with the Adskit_ events, the result code is the decimal text of param.
      handler?.GameServices_onRequestSent(int.Parse(param));
    }
    public void GameServices_onRequestUpdated(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.GameServices_onRequestUpdated(ReadList(r, r.ReadGameRequest));
    }
    public void GameServices_onLeaderboardsScoresLoaded(string param) {
      RawStreamReader r = new RawStreamReader(param);
      handler?.GameServices_onLeaderboardsScoresLoaded(r.ReadInt32(), ReadList(r, r.ReadScore));
    }
    public void GameServices_onNearbyMessage(string param) {
      handler?.GameServices_onNearbyMessage(new RawStreamReader(param).ReadByteArray());
    }
    public void GameServices_onNearbyStatusChanged(string param) {
      // The cast does not check the value, e.g. "1024" gives STATE_READY while "7" gives an
      // unnamed Status 7.
      handler?.GameServices_onNearbyStatusChanged((GameServices.Nearby.Status)int.Parse(param));
    }
  }
}

/*
 * Receives the Android plugin's callbacks by overriding EventHandler, then either handles each one
 * or passes it on to PluginScript.Instance, Cloud.I, the app-of-the-day object or this class's own
 * static events. Ad callbacks report how a video ended through the one-shot onvideoend event and
 * then ask PluginScript to reload the ad. Sign-in and quest callbacks are raised again unchanged
 * for any subscriber. Achievement loads refresh the shared achievments_step table before raising
 * onAchievmentsSync, and purchase callbacks map the store state to a PluginProps.InAppType, report
 * it through PluginScript.transaction and consume matching consumable products.
 */
using UnityEngine;
using AndroidPlugin;
using static AndroidPlugin.GameServices.Achievements;
using static AndroidPlugin.Inapp;
using System.Collections.Generic;
using static AndroidPlugin.GameServices.Leaderboards;
using Event = AndroidPlugin.GameServices.Events.Event;
using Q = AndroidPlugin.GameServices.Quests.Quest;

public class CollectionEventManager : EventHandler
{
    /// <summary>
    /// Every event starts with an empty delegate, so the handlers below can invoke them without a
    /// null check even when nobody has subscribed.
    /// </summary>
    public static event System.Action<UnityEngine.Advertisements.ShowResult> onvideoend = delegate (UnityEngine.Advertisements.ShowResult r) { };
    public static event System.Action eventGameServices_onSignInFailed = delegate () { };
    public static event System.Action eventGameServices_onSignInSucceeded = delegate () { };
    public static event System.Action eventGameServices_onSignInCanceled = delegate () { };
    public static event System.Action onAchievmentsSync = delegate () { };
    public static event System.Action<Q> eventGameServices_onQuestCompleted = delegate (Q e) { };
    public static event System.Action<int, List<Event>> eventGameServices_onQuestEventResult = delegate (int i, List<Event> e) { };
    public static event System.Action<List<Q>> eventGameServices_onQuestsLoaded = delegate (List<Q> li) { };
    public static event System.Action<Q> eventGameServices_onQuestsClicked = delegate (Q e) { };
    /// <summary>
    /// Current step count of each achievement, keyed by the idIOS of the matching
    /// PluginProps.Achievement entry; GameServices_onAchievementsLoaded adds and overwrites entries
    /// in this shared static table.
    /// </summary>
    public static Dictionary<string, int> achievments_step = new Dictionary<string, int>();
    
    #region ads event
    public override void Adskit_onInterstitialAdLoaded(int index)
    {
        PluginScript.Instance.NotifyInterstitielLoaded();
    }
    public override void Adskit_onInterstitialAdClosed(int index)
    {
        PluginScript.Instance.NotifyInterstitielClosed();
    }
    public override void Adskit_onVideoLoaded(int index)
    {
        PluginScript.Instance.Adskit_onVideoLoaded(index);
        Debug.Log("Adskit_onVideoLoaded (" + index + ")");
    }
    /// <summary>
    /// A closed video reports Skipped, and onvideoend is then replaced by an empty delegate so each
    /// subscriber hears about one video only; if Adskit_onVideoReward ran first, its reset means
    /// this Skipped reaches no subscriber.
    /// </summary>
    public override void Adskit_onVideoClosed(int index)
    {
        Debug.Log("Adskit_onVideoClosed (" + index + ")");
        onvideoend(UnityEngine.Advertisements.ShowResult.Skipped);
        onvideoend = delegate (UnityEngine.Advertisements.ShowResult r) {};
        PluginScript.Instance.Adskit_reload(index);
    }
    /// <summary>
    /// Reports Finished and clears onvideoend in the same way, then asks PluginScript to reload the
    /// ad at this index.
    /// </summary>
    public override void Adskit_onVideoReward(int index)
    {
        Debug.Log("Adskit_onVideoReward (" + index + ")");
        onvideoend(UnityEngine.Advertisements.ShowResult.Finished);
        onvideoend = delegate (UnityEngine.Advertisements.ShowResult r) {};
        PluginScript.Instance.Adskit_reload(index);
    }
    public override void Adskit_onVideoAdFailedToLoad(int index)
    {
        Debug.Log("Adskit_onVideoAdFailedToLoad (" + index + ")");
    }
    public override void Adskit_onVideoAdLeftApplication(int index)
    {
        Debug.Log("Adskit_onVideoAdLeftApplication (" + index + ")");
    }
    public override void Adskit_onVideoAdOpened(int index)
    {
        Debug.Log("Adskit_onVideoAdOpened (" + index + ")");
    }
    public override void Adskit_onVideoStarted(int index)
    {}
    #endregion

    public override void Zalrivia_AppOfTheDayReady(string key)
    {
        // Forwards only while an AppOfTheDayU5 instance exists; Unity's bool test also treats a
        // destroyed instance as absent.
        if (AppOfTheDayU5.Instance)
        {
            AppOfTheDayU5.Instance.AppOfTheDayReady(key);
        }
    }

    #region GameServices event
    public override void GameServices_onSignInFailed()
    {
        eventGameServices_onSignInFailed();
    }
    public override void GameServices_onSignInSucceeded()
    {
        eventGameServices_onSignInSucceeded();
    }
    public override void GameServices_onSignInCanceled()
    {
        eventGameServices_onSignInCanceled();
    }
    /// <summary>
    /// Conflict resolution and state loading are left wholly to Cloud.I, which receives the
    /// arguments unchanged.
    /// </summary>
    public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
    {
        Cloud.I.GameServices_onStateConflict(stateKey, resolvedVersion, localData, serverData);
    }
    public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
    {
        Cloud.I.GameServices_onStateLoaded(statusCode, stateKey, data);
    }

    /// <summary>
    /// Only logs each loaded score; nothing is stored.
    /// </summary>
    public override void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<Score> scores)
    {
        Debug.Log("GameServices_onLeaderboardsScoresLoaded (" + statusCode + ", ...)");
        foreach (Score score in scores)
        {
            Debug.Log("classement : " + score.displayRank + " " + score.displayScore + " " + score.mine + " " + score.scoreHolderDisplayName);
        }
    }

    public override void GameServices_onAchievementsLoaded(int statusCode, List<Achievement> data)
    {
        Debug.Log("GameServices_onAchievementsLoaded (" + statusCode + ", ...)");
        foreach (Achievement achievement in data) { 

            // Store achievements are matched to the app's list by idAndroid, and ones with no
            // entry are skipped; the entry's idIOS becomes the key, so a match whose entry has
            // idIOS "a1" with 3 current steps sets achievments_step["a1"] to 3.
            PluginProps.Achievement t = PluginScript.Instance.listAchievements.Find(x => x.idAndroid.Equals(achievement.id));
            if (t == null) continue;
            string k = t.idIOS;
            if (achievments_step.ContainsKey(k)) { // update
                achievments_step[k] = achievement.currentSteps;
            }
            else { // add
                achievments_step.Add(k, achievement.currentSteps);
            }
        };
        // Raised after every load, even when nothing matched or the list was empty.
        onAchievmentsSync();
    }

    // ============================ Inapp region

    public override void Inapp_onProductDetails(List<ProductDetails> data)
    {
        Debug.Log("Inapp_onProductDetails");
        // reset price from store at init
        foreach (ProductDetails i in data)
        {
            PluginScript.Instance.retrievePrice(i.productId, i.price);
        }
    }
    public override void  Inapp_onPurchaseDetails(List<PurchaseDetails> data)
    {
        // Each purchase goes through Inapp_onPurchase in list order.
        data.ForEach(Inapp_onPurchase); // foreach purchase
    }

    public override void  Inapp_onPurchase(PurchaseDetails data)
    {
        Debug.Log("Inapp_onPurchase " + data.verified + " " + PluginScript.Instance.testInapp+ " " + data.purchaseState+ " " +data.productId);
        // Drops purchases whose verified flag equals PluginScript.Instance.testInapp: with
        // testInapp false the unverified ones stop here, and with testInapp true the verified ones
        // stop.
        if(data.verified == PluginScript.Instance.testInapp)
        {
            return;
        }

        // State "0" maps to InAppBuyed, "2" to InAppPending, and any other string to InAppRefound;
        // only InAppBuyed counts as success.
        PluginProps.InAppType transactionStatus = data.purchaseState == "0" ? PluginProps.InAppType.InAppBuyed : data.purchaseState == "2" ? PluginProps.InAppType.InAppPending : PluginProps.InAppType.InAppRefound;
        bool success = transactionStatus == PluginProps.InAppType.InAppBuyed;

        // PluginScript is told of every state, pending included, before any purchase is consumed.
        PluginScript.Instance.transaction(success, transactionStatus, data.productId);

        // consume the purchase when it matches a consumable product
        foreach (PluginProps.InApp p in PluginScript.Instance.listInApp)
        {
            // Pending purchases are never consumed; bought and refunded ones are consumed for each
            // consumable listInApp entry whose identifier matches the product id ignoring case, so
            // two matching entries consume twice.
            if (transactionStatus==PluginProps.InAppType.InAppRefound || transactionStatus==PluginProps.InAppType.InAppBuyed)
            {
                if (p.identifier.ToLower() == data.productId.ToLower() && p.consumable)
                { // ok te consumable found
                    Inapp.consumePurchase(data.purchaseToken);
                }
            }
        }
    }
    // ============================ Inapp region end
    #endregion
    #region GameServices quest event
    public override void GameServices_onQuestCompleted(Q quest)
    {
        eventGameServices_onQuestCompleted(quest);
    }

    public override void GameServices_onQuestEventResult(int statusCode, List<Event> data)
    {
        eventGameServices_onQuestEventResult( statusCode, data);
    }

    public override void GameServices_onQuestsLoaded(int statusCode, List<Q> data)
    {
        // The status code is dropped; subscribers receive only the quest list.
        eventGameServices_onQuestsLoaded(data);
    }

    public override void GameServices_onQuestsClicked(Q quest)
    {
        eventGameServices_onQuestsClicked(quest);
    }
    #endregion

}

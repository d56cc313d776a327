/*
 * Connects the game to the payment and ad SDKs through a MonoBehaviour that survives scene loads.
 * In Start it creates the payment client, subscribes logging and reward handlers to its events,
 * and creates and preloads the ad client. Pay starts a purchase for a recognised product. A
 * successful purchase notifies the shop UI, and a resumed order adds 1000 to PrefManager's
 * totalMoney directly. OnExit and CheckPay forward straight to the payment client, so they need
 * Start to have run first.
 */
using UnityEngine;
using EvneTix.ChannelSDK.Common;
using System;
using EvneTix.Channel;

public class EvneTixManager : MonoBehaviour {

    /// <summary>
    /// Assigned only in Start, so it stays null until then, and any later manager that runs Start
    /// replaces it.
    /// </summary>
    public static EvneTixManager _instance; //支付SDK单例

    public ChannelClient channelClient;  //支付SDK

    public EvneTix.ChannelAds.Common.ChannelAdsClient channelAdsClient;//广告SDK


	void Awake () {
        DontDestroyOnLoad(this);
	}

    /// <summary>
    /// 注意:SDK初始化不可以放再Awake中!!!!!!
    /// </summary>
    void Start()
    {
        _instance = this;
        channelClient = new ChannelClient();
        channelClient.InitStoreClient();

        //支付初始化回调
        channelClient.OnInitializeFailed += (object sender, PurchaseResultEventArgs args) =>
        {
            EvneTix.Channel.Utils.Log("初始化支付SDK失败：" + args.Message);
        };

        //支付成功回调
        channelClient.OnPurchaseSuccess += (object sender, PurchaseResultEventArgs args) =>
        {
            EvneTix.Channel.Utils.Log("购买商品成功：" + args.Message);
            PaySuccess(args.Message);
        };

        //支付失败回调
        channelClient.OnPurchaseFailed += (object sender, PurchaseResultEventArgs args) =>
        {
            EvneTix.Channel.Utils.Log("购买商品失败：" + args.Message);
        };

        //支付漏单检查回调
        channelClient.OnResumePurchase += (object sender, PurchaseResultEventArgs args) =>
        {
            EvneTix.Channel.Utils.Log("检查漏单ID：" + args.Message);
            CheckPaySuccess(args.Message);
        };

        //广告SDK: VideoReward shows its rewarded videos
        channelAdsClient = new EvneTix.ChannelAds.Common.ChannelAdsClient();
        channelAdsClient.LoadChannelAds();
    }

    

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="productID"></param>
    public void Pay(string productID)
    {
        // Only IDs containing "101" start a purchase, and always as the 1000-coin item priced
        // "990". Any other ID is ignored without notice, and a null ID throws.
        if (productID.Contains("101"))
        {
            channelClient.InitiatePurchaseDialog(new ProductInfo(productID, "1000金币", "1000金币", "990"));
        }
    }

    

    /// <summary>
    ///  支付成功回调
    /// </summary>
    private void PaySuccess(string productID)
    {
        //支付成功逻辑部分
        ShopUI.Instance.OnSuccess();
    }

    /// <summary>
    ///  检查漏单回调
    /// </summary>
    private void CheckPaySuccess(string productID)
    {
        //补发游戏内货币逻辑
        PrefManager.Instance.totalMoney = PrefManager.Instance.totalMoney + 1000;
    }
   

    public void OnExit()
    {
        channelClient.OnExit();
    }

    public void CheckPay()
    {
        channelClient.CheckPay();
    }
}

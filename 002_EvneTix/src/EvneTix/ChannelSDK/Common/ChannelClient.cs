/*
 * Connects the game to an Android payment layer through Unity's Java interop. The constructor
 * builds the Java control object from the current activity and this proxy. Java then calls back
 * into the lowercase on-methods, and each of those raises a C# event that carries the callback
 * string. The other methods forward calls by name to that single Java object. Products cross
 * between the C# ProductInfo and a Java product object through four string fields.
 */
using System;
using UnityEngine;


namespace EvneTix.ChannelSDK.Common
{
	/// <summary>
	/// Stands in for the Java listener interface named in the base call, and Java reaches the
	/// callbacks below by their method names.
	/// </summary>
	public class ChannelClient : AndroidJavaProxy
	{

		public event EventHandler<PurchaseResultEventArgs> OnInitializeFailed;
		public event EventHandler<PurchaseResultEventArgs> OnPurchaseFailed;
		public event EventHandler<PurchaseResultEventArgs> OnPurchaseSuccess;
		public event EventHandler<PurchaseResultEventArgs> OnResumePurchase;

		/// <summary>
		/// The Java object that receives every forwarded call; it also holds this proxy as its
		/// listener.
		/// </summary>
		private AndroidJavaObject channelClient;

		public ChannelClient()
		: base("com.ycoolgame.channelSDK.Common.IChannelControlListener")
		{

			// The Java constructor takes the running activity and this proxy in that order, and
			// the proxy becomes the target of its callbacks.
			AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
			channelClient = new AndroidJavaObject("com.ycoolgame.channelSDK.Android.ChannelControl",activity,this);

		}

		public void OnExit()
		{
			channelClient.Call ("OnExit");
		}


		public void InitStoreClient()
		{
			channelClient.Call ("InitStoreClient");
		}

		public void ConstructItem(ProductInfo product)
		{
			// The inner call has Java build its own product object from the four strings, so the
			// outer call passes a Java object and not the C# ProductInfo.
			channelClient.Call ("ConstructItem",
			                   channelClient.Call<AndroidJavaObject>("ConstructProductInfo",
			                                                        product.getProductID(),
			                                                        product.getProductName(),
			                                                        product.getProductDes(),
			                                                        product.getProductPrice()));
		}

		public void ConstructItem(ProductInfo[] _info)
		{
			channelClient.Call ("ConstructItem",_info);
		}


		public ProductInfo GetProductInfo(string _itemID)
		{
			AndroidJavaObject pro = channelClient.Call<AndroidJavaObject> ("GetProductInfo", _itemID);
			// A null from Java means no product matched the ID, so null is returned instead of an
			// empty ProductInfo.
			if (pro == null) {
				return null;
			}

			return new ProductInfo (pro.Call<string> ("getProductID"),
			                       pro.Call<string> ("getProductName"),
			                       pro.Call<string> ("getProductDes"),
			                       pro.Call<string> ("getProductPrice"));
				
		}

		public ProductInfo[]  GetProductInfos()
		{
			AndroidJavaObject[] pros = channelClient.Call<AndroidJavaObject[]>("GetProductInfos");
			if (pros == null) {
				return null;
			}
			
			// Each Java product is read back through its four getters into a new ProductInfo at
			// the same index, and an empty Java array yields an empty result.
			ProductInfo[] result = new ProductInfo[pros.Length];

			for (int i = 0; i < pros.Length; ++i) {
				result[i] = new ProductInfo (pros[i].Call<string> ("getProductID"),
				                                      pros[i].Call<string> ("getProductName"),
				                                      pros[i].Call<string> ("getProductDes"),
				                                      pros[i].Call<string> ("getProductPrice"));
			}

			return result;
		}
		
		public void InitiatePurchase(string ID)
		{
			channelClient.Call ("InitiatePurchase",ID);
		}
		
		public void InitiatePurchase(ProductInfo product)
		{
			channelClient.Call ("InitiatePurchase", 
			                   channelClient.Call<AndroidJavaObject> ("ConstructProductInfo",
			                                                         product.getProductID(),
			                                                         product.getProductName(),
			                                                         product.getProductDes(),
			                                                         product.getProductPrice()));
			
		}

		public void onInitializeFailed(string error) {
			EvneTix.Channel.Utils.Log("onInitializeFailed");
			// The event is raised only when someone has subscribed; with no handlers the callback
			// only logs.
			if( OnInitializeFailed != null ) {
					PurchaseResultEventArgs e = new PurchaseResultEventArgs();
					e.Message = error;
					OnInitializeFailed(this, e);
				}
		}
		
		public void onPurchaseSuccess(string error) {
			if( OnPurchaseSuccess != null ) {
				PurchaseResultEventArgs e = new PurchaseResultEventArgs();
				e.Message = error;
				OnPurchaseSuccess(this, e);
			}
		

			
			EvneTix.Channel.Utils.Log("onPurchaseSuccess");
		}
		
		public void onPurchaseFailed(string error) {
			EvneTix.Channel.Utils.Log("onPurchaseFailed");
			if( OnPurchaseFailed != null ) {
					PurchaseResultEventArgs e = new PurchaseResultEventArgs();
					e.Message = error;
					OnPurchaseFailed(this, e);
				}
		}
		
		
		public void onResumePurchase(String ProductId) {
			EvneTix.Channel.Utils.Log("onResumePurchase");
			if( OnResumePurchase != null ) {
				PurchaseResultEventArgs e = new PurchaseResultEventArgs();
				// For this event Message holds the product ID to resume, not an error text.
				e.Message = ProductId;
				OnResumePurchase(this, e);
			}
		}


		public T Call<T>(string _methodName)
		{
			// The empty argument array makes Java call the method with no parameters.
			return this.Call<T> (_methodName, new object[0]);
		}

		public T Call<T>(string _methodName,object[] _content)
		{
			return channelClient.Call<T>(_methodName,_content);
		}

		public void Call(string _methodName)
		{
			this.Call (_methodName, new object[0]);
		}

		public void Call(string _methodName,object[] _content)
		{
			channelClient.Call (_methodName, _content);
		}

		/// <summary>
		/// 支持渠道轮询 
		/// </summary>
		public void CheckPay()
		{
			// This Java method name starts in lowercase, unlike the other forwarded names, and
			// must match exactly.
			channelClient.Call("checkPay");
		}

		/// <summary>
		/// 支持渠道弹框发送
		/// </summary>
		/// <param name="product">Product.</param>
		public void InitiatePurchaseDialog(ProductInfo product)
		{
			channelClient.Call("InitiatePurchaseDialog", channelClient.Call<AndroidJavaObject>("ConstructProductInfo", product.getProductID(), product.getProductName(), product.getProductDes(), product.getProductPrice()));
		}
	}
}

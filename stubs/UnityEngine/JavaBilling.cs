// Stand-in for the payment channel's Java side (com.ycoolgame.channelSDK.Android.ChannelControl),
// the billing stand-in, written for this project from the calls the game makes. There is no shop
// to pay in here: every purchase is answered unpaid (onPurchaseFailed) and no missed order is ever
// reported. Nothing in it can make a purchase succeed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// com.ycoolgame.channelSDK.Android.ChannelControl, built with the activity and the listener
    /// (com.ycoolgame.channelSDK.Common.IChannelControlListener, whose call backs are
    /// onInitializeFailed, onPurchaseSuccess, onPurchaseFailed and onResumePurchase, one string each).
    /// </summary>
    internal sealed class JavaChannelControl
    {
        public const string ClassName = "com.ycoolgame.channelSDK.Android.ChannelControl";

        private readonly AndroidJavaObject activity;
        private readonly AndroidJavaProxy listener;
        private readonly List<JavaProductInfo> products = new List<JavaProductInfo>();

        public JavaChannelControl(AndroidJavaObject activity, AndroidJavaProxy listener)
        {
            this.activity = activity;
            this.listener = listener;
        }

        /// <summary>Initialises the store: nothing to report (no failure, no missed order).</summary>
        public void InitStoreClient()
        {
        }

        /// <summary>Looks for missed orders: there are none, so the listener hears nothing.</summary>
        public void checkPay()
        {
        }

        /// <summary>The channel's exit: the app quits.</summary>
        public void OnExit()
        {
            JavaStandIns.RequestQuit();
        }

        public AndroidJavaObject ConstructProductInfo(string id, string name, string description, string price)
        {
            return JavaStandIns.Wrap(new JavaProductInfo(id, name, description, price));
        }

        /// <summary>Registers products: Java product infos, or any objects with the four getters.</summary>
        public void ConstructItem(object[] items)
        {
            foreach (object item in items)
            {
                JavaProductInfo info = ToProductInfo(item);
                if (info == null)
                    continue;
                products.RemoveAll(p => p.getProductID() == info.getProductID());
                products.Add(info);
            }
        }

        public AndroidJavaObject GetProductInfo(string id)
        {
            foreach (JavaProductInfo p in products)
                if (p.getProductID() == id)
                    return JavaStandIns.Wrap(p);
            return null;
        }

        public AndroidJavaObject[] GetProductInfos()
        {
            var result = new AndroidJavaObject[products.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = JavaStandIns.Wrap(products[i]);
            return result;
        }

        public void InitiatePurchase(string id)
        {
            Unpaid(id);
        }

        public void InitiatePurchase(AndroidJavaObject product)
        {
            Unpaid(IdOf(product));
        }

        public void InitiatePurchaseDialog(AndroidJavaObject product)
        {
            Unpaid(IdOf(product));
        }

        /// <summary>Every purchase ends unpaid: the listener hears onPurchaseFailed with the product id.</summary>
        private void Unpaid(string productId)
        {
            if (listener != null)
                listener.Invoke("onPurchaseFailed", new object[] { productId ?? "" });
        }

        private static string IdOf(AndroidJavaObject product)
        {
            JavaProductInfo info = ToProductInfo(product);
            return info != null ? info.getProductID() : null;
        }

        private static JavaProductInfo ToProductInfo(object item)
        {
            if (item == null)
                return null;
            AndroidJavaObject obj = item as AndroidJavaObject;
            if (obj != null)
                item = obj.StandInInstance;
            JavaProductInfo info = item as JavaProductInfo;
            if (info != null)
                return info;
            if (item == null)
                return null;
            // Any object carrying the four getters (the game's own ProductInfo) is copied.
            string id = Read(item, "getProductID");
            if (id == null)
                return null;
            return new JavaProductInfo(id, Read(item, "getProductName"), Read(item, "getProductDes"), Read(item, "getProductPrice"));
        }

        private static string Read(object item, string getter)
        {
            MethodInfo m = item.GetType().GetMethod(getter, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            return m != null ? m.Invoke(item, null) as string : null;
        }
    }

    /// <summary>The channel's product info: id, name, description and price, read by its getters.</summary>
    internal sealed class JavaProductInfo
    {
        public const string ClassName = "com.ycoolgame.channelSDK.Common.ProductInfo";

        private readonly string id;
        private readonly string name;
        private readonly string description;
        private readonly string price;

        public JavaProductInfo(string id, string name, string description, string price)
        {
            this.id = id;
            this.name = name;
            this.description = description;
            this.price = price;
        }

        public string getProductID() { return id; }
        public string getProductName() { return name; }
        public string getProductDes() { return description; }
        public string getProductPrice() { return price; }
    }
}

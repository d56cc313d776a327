/*
 * Billing facade: product and purchase records that RawStreamReader fills for the Inapp_
 * callbacks, and request methods with empty bodies. CurrentState returns Uninitialized in every
 * case.
 */
using UnityEngine;

namespace AndroidPlugin {
  public static class Inapp {
    private const string CN = "up/Inapp";

    public class ProductDetails {
      public string productId;    public string type;   public string price;
      /// <summary>
      /// Kept as the decoded string, not a number; every field here is read with ReadString in
      /// declaration order.
      /// </summary>
      public string price_amount_micros;
      public string price_currency_code;
      public string title;    public string description;
    }
    public class PurchaseDetails {
      public string autoRenewing;    public string orderId;    public string packageName;
      public string productId;    public string purchaseTime;   public string purchaseState;
      public string developerPayload;    public string purchaseToken;
      /// <summary>
      /// The only field that is not a string, decoded from one byte after purchaseToken; nonzero
      /// means true.
      /// </summary>
      public bool verified;
    }
    public enum State { Uninitialized = 0, Ready = 1, NotAvailable = 2 }

    public static void addProduct(string productId) { }
    public static void loadProductDetails() { }
    public static void loadPurchaseDetails() { }
    public static void purchaseItem(string productId, string developerPayload) { }
    public static void consumePurchase(string token) { }


    public static State CurrentState {
      get { return State.Uninitialized; }
    }
  }

}

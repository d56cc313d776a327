/*
 * Carries data for purchase requests: a product record that is filled once by its constructor and
 * then only read through getters, and event arguments that hold a purchase callback's message
 * text.
 */
using System;

namespace EvneTix.ChannelSDK.Common
{
    public class ProductInfo
    {
        private string ProductID;
        private string ProductName;
        private string ProductDes;
        /// <summary>
        /// The price stays a string with no parsing or unit; EvneTixManager passes "990".
        /// </summary>
        private string ProductPrice;

        public ProductInfo(string _id, string _name, string _Des, string _Price)
        {
            this.ProductID = _id;
            this.ProductName = _name;
            this.ProductDes = _Des;
            this.ProductPrice = _Price;
        }

        public string getProductID()
        {
            return ProductID;
        }
        public string getProductName()
        {
            return ProductName;
        }
        public string getProductDes()
        {
            return ProductDes;
        }
        public string getProductPrice()
        {
            return ProductPrice;
        }
    }
    public class PurchaseResultEventArgs : EventArgs
    {
        /// <summary>
        /// 购买事件的消息内容
        /// </summary>
        public String Message { get; set; }
    }
}

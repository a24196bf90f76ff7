/*
 * Extends ContentItem with app pricing, sale and rating values read from the same Java object.
 * Each extra getter sits in its own try/catch. A missing or failing getter is logged and leaves
 * its property at the default (false or 0), and the remaining getters are still read. Only the
 * base constructor's calls can abort construction.
 */
using System;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    public class AppResItem : ContentItem
    {

        /// <summary>
        /// The base constructor runs first, so Name is already set when the first log line is
        /// written.
        /// </summary>
        public AppResItem(AndroidJavaObject data) : base(data)
        {
            LogUtil.LogWithPrefix("AppResItem Contructed Name:" + Name, "Microlog Orwen: ");
            try {
                IsFree = data.Call<bool>("isFree");
            } catch (Exception e) {
                LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }
            try {
            IsSale = data.Call<bool>("isOnSale");
            } catch (Exception e) {
            LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }
            
            try {
            Price = data.Call<double>("getPrice");
            } catch (Exception e) {
            LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }

            try {
                Rating = data.Call<double>("getRating");
            } catch (Exception e) {
            LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }
            
            // If this call fails, _appSaleInfo stays null. Both price calls below then throw and
            // are caught, leaving SalePrice and FullPrice at 0.
            try {
                _appSaleInfo = data.Call<AndroidJavaObject>("getAppSaleInfo");
            }  catch (Exception e) {
            LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }

            try {
                SalePrice = _appSaleInfo.Call<double>("getDiscountPrice");
            } catch (Exception e) {
            LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }

            try {
                FullPrice = _appSaleInfo.Call<double>("getFullPrice");
            } catch (Exception e) {
            LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }
            // Logs the finished item through ToString, at error level.
            LogUtil.LogErrWithPrefix("consturctAppItem:" + this, "Microlog Orwen: ");
        }

        public double Rating { get; private set; }

        public bool IsFree { get; private set; }

        public bool IsSale { get; private set; }

        public double Price { get; private set; }


        public double SalePrice { get; private set; }


        public double FullPrice { get; private set; }

        private AndroidJavaObject _appSaleInfo;
    

        /// <summary>
        /// Adds rating, price and the free and sale flags to the base format; SalePrice and
        /// FullPrice are not included.
        /// </summary>
        public override String ToString()
        {
            return "ID: " + ID.GetHashCode() + ", ContentType: " + ContentType.ToString() + ", Name:" + Name + ",rating=" + Rating +
                   ",isFree=" + IsFree + ",price=" + Price + ",isSale=" + IsSale;
        }
    }
}

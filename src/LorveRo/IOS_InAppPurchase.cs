/*
 * Registers the store product IDs for the current language in Awake and turns purchase requests by
 * list position into store purchases. Completed purchases come back through UnlockProducts, which
 * maps the product ID back to its list position and hands it to PayManager. The order of this list
 * is therefore the index contract shared with PayManager and GoldPrice.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SA.IOSNative.StoreKit;
using SA.Common.Pattern;

namespace LorveRo
{
	public class IOS_InAppPurchase : MonoBehaviour 
	{
		static IOS_InAppPurchase _instance;
		List<string> nProductIDs = new List<string>(){};
		public static IOS_InAppPurchase instance
		{
			get
			{
				if (_instance == null )
				{
					_instance = new GameObject("IOS_InAppPurchase").AddComponent<IOS_InAppPurchase>();
					DontDestroyOnLoad(_instance);
				}
				return _instance;
			}
		}
		void Awake () 
		{
			// Both lists have seven entries in the same order, and only the language part of each
			// ID differs.
			if (LorveRoConfig.nLanguage == LorveRoConfig.ConfigLanguage.CN) {
				nProductIDs = new List<string>(){
					"com.AlraTo.ExcavatorCN.GetGold0",
					"com.AlraTo.ExcavatorCN.GetGold1",
					"com.AlraTo.ExcavatorCN.GetGold2",
					"com.AlraTo.ExcavatorCN.GetGold3",
					"com.AlraTo.ExcavatorCN.GetGold4",
					"com.AlraTo.ExcavatorCN.GetGold5",
					"com.AlraTo.ExcavatorCN.RemoveAD"
				};
			} else {
				nProductIDs = new List<string>(){
					"com.AlraTo.ExcavatorEN.GetGold0",
					"com.AlraTo.ExcavatorEN.GetGold1",
					"com.AlraTo.ExcavatorEN.GetGold2",
					"com.AlraTo.ExcavatorEN.GetGold3",
					"com.AlraTo.ExcavatorEN.GetGold4",
					"com.AlraTo.ExcavatorEN.GetGold5",
					"com.AlraTo.ExcavatorEN.RemoveAD"
				};
			}

			IOS_InAppPurchaseManager.init(nProductIDs);
		}

		public void BuyRemoveAD()
		{
			// The remove-ads product is the last entry, index 6, which PayManager handles as a
			// special case.
			BuyItem(nProductIDs.Count-1);
		}
		
		public void BuyItem(int index)
		{
			Debug.LogError("index = "+index+" nProductIDs.Length = "+nProductIDs.Count);
			// Out-of-range indices, including negative ones, are logged and ignored.
			if(index >= nProductIDs.Count || index<0)
			{
				return ;
			}
			Debug.Log("nProductIDs[index] = "+nProductIDs[index]);
			IOS_InAppPurchaseManager.buyItem(nProductIDs[index]);
		}

		public void BuyRestore() {
			PaymentManager.Instance.RestorePurchases ();
		}
		
		public void UnlockProducts(string id)
		{
			// IDs not in the list are ignored, so no success callback fires for them.
			if (nProductIDs.Contains(id))
			{
				PayManager.instance.callback_payScuccess(nProductIDs.IndexOf(id));
			}
		}
		
		public void FailedProducts(string id){
			PayManager.instance.callback_payFail();
		}
	}
}

/*
 * Bridges payment requests to the Android side and applies their results. Awake registers this
 * component as the singleton, keeps it across scenes and sends the one-time init call. OnPay
 * requests a purchase by index. The success callback either turns ads off for index 6, or adds the
 * gold for that index from GoldPrice and reports the sale to analytics. Both result callbacks hide
 * the shop's shadow overlay.
 */
using UnityEngine;

namespace LorveRo
{
	public class PayManager : MonoBehaviour
	{
		bool _init = false;
		static PayManager _instance = null; 
		public static PayManager instance 
		{
			get 
			{
				if (_instance == null )
				{
					_instance = new GameObject("PayManager").AddComponent<PayManager>();
				}
				return _instance;
			}
		}
        public enum PayType
        {
			CONTINUE = 0,
            UNLOCK = 1,
        }
		void Awake () 
		{
			_instance = this;
			DontDestroyOnLoad (this);
			initPay();
		}
		// Use this for initialization

        public void initPay()
        {
			if (_init) {
				return ;
			}
			AndroidHandle.Call ("Pay_init");
			_init = true;
        }
		
		public void PayForMoney(GameObject target,string money,string title, string body)
		{
		}
				
		public void OnPayRemoveAD()
		{
		}

        public void OnPayRestore()
        {
        }
		
		public void OnPay(PayManager.PayType type)
		{
			// The enum overload requires initPay to have run, while the int overload sends without
			// this check.
			if(!_init)
			{
				return ;
			}
			int index = (int)type;
			Debug.Log("OnPay ："+index);
			AndroidHandle.Call("Pay_payGold",index);
		}
		public void OnPay(int index)
		{
			Debug.Log("OnPay:"+index);
			AndroidHandle.Call("Pay_payGold",index);
		}
		public void callback_payScuccess(int index)
		{
			// Turns 3 into "3", so both callback forms take one path.
			callback_payScuccess(string.Empty+index);
		}
		public void callback_payScuccess(string indexstr)
		{
			// Index 6 is the remove-ads product, the last in IOS_InAppPurchase's list. It disables
			// ads and returns before any gold is added.
			if(indexstr.Equals("6"))
			{
				XQADSave.instance.enableAD = false;
				MonoSingleton<GoldShop>.instance.callback_removeAD();
				return ;
			}
			
			if(GoldShop.instance)
			{
				GoldShop.instance.m_Shadow.gameObject.SetActive(false);
			}
			int index = 0;
			// A non-numeric string leaves the gold total unchanged.
			if(!int.TryParse(indexstr,out index))
			{
				return ;
			}
			GoldPrice.GoldStuct tmp = GoldPrice.m_GoldPrice[index];
			XQUmengStatistics.instance.GameAnalytics_Pay(tmp.nPrice,tmp.nGold);
            GameSave.instance.goldNum += tmp.nGold;
		}
		public  void callback_payFail()
		{
			if(GoldShop.instance)
			{
				GoldShop.instance.m_Shadow.gameObject.SetActive(false);
			}
		}
	}
}

using UnityEngine;

namespace LorveRo
{
	/// <summary>
	/// Pays for an item (a level unlock or a relive) through the Android plug-in. Native code calls
	/// back callback_payScuccess or callback_payFail on the GameObject "XQPayManager".
	/// </summary>
	public class XQPayManager : MonoBehaviour
	{
		public enum PayType
		{
			unlockLevel = 0,
			relive = 1,
		}
		public delegate void PaySuccessDelegate();
		public delegate void PayFailDelegate();

		PaySuccessDelegate nSuccessFunc;
		PayFailDelegate nFailFunc;
		EPlayerType nUnlockType;
		int nUnlockLevel;

		static XQPayManager _instance = null;
		public static XQPayManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("XQPayManager").AddComponent<XQPayManager>();
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}

		/// <summary>
		/// The level that the next unlockLevel payment opens.
		/// </summary>
		public void setUnlockLevel(EPlayerType type, int level)
		{
			nUnlockType = type;
			nUnlockLevel = level;
		}

		public void pay(PaySuccessDelegate successFunc, PayFailDelegate failFunc, PayType type)
		{
			nSuccessFunc = successFunc;
			nFailFunc = failFunc;
			AndroidHandle.Call("Pay_pay", (int)type, (int)nUnlockType * 16 + nUnlockLevel);
		}

		public void callback_payScuccess(string indexstr)
		{
			if (nSuccessFunc != null)
			{
				nSuccessFunc();
			}
		}

		public void callback_payFail()
		{
			if (nFailFunc != null)
			{
				nFailFunc();
			}
		}
	}
}

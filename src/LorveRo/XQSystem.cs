using UnityEngine;

namespace LorveRo
{
	/// <summary>
	/// The plug-in's system side: the ad policy, which interstitial is used, quitting and the
	/// privacy-policy page. The ad system starts with it: the rewarded video and the interstitial
	/// are initialised when it is first used.
	/// </summary>
	public class XQSystem
	{
		/// <summary>
		/// Normal shows no interstitials; GG1, GG2 and GG3 show them with a cooldown of 60, 30 and
		/// 10 seconds; GG4 shows them every time.
		/// </summary>
		public enum ADPolicy
		{
			Normal,
			GG1,
			GG2,
			GG3,
			GG4,
		}

		// Nothing sets the policy; GG2 shows interstitials every 30 s and lets the crash screen
		// offer its revive (Normal and GG1 keep it hidden).
		public ADPolicy Policy = ADPolicy.GG2;
		public bool isAllVedio = true;

		static XQSystem _instance = null;
		public static XQSystem instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new XQSystem();
					XQVedio.instance.initAD();
					XQFullInsert.instance.initAD();
				}
				return _instance;
			}
		}

		public void sysQuit()
		{
			AndroidHandle.Call("sysQuit");
		}

		public void XQYSCL()
		{
			AndroidHandle.Call("XQYSCL");
		}
	}
}

using UnityEngine;

namespace LorveRo
{
	/// <summary>
	/// The still-picture interstitial, used when XQSystem.isAllVedio is off. Native code calls back
	/// callback_finish when the ad closes.
	/// </summary>
	public class XQInsert : MonoBehaviour, XQFullHandle
	{
		XQFullInsert.VedioFuncDelegate nFinishFunc;
		private bool init = false;

		public void initAD()
		{
			if (!init)
			{
				init = AndroidHandle.Call<bool>("AD_initInsert");
			}
		}

		public bool haveAD()
		{
			if (!init)
			{
				return false;
			}
			return AndroidHandle.Call<bool>("AD_haveInsert");
		}

		public void showAD(XQFullInsert.VedioFuncDelegate finishFunc)
		{
			nFinishFunc = finishFunc;
			if (init && XQADSave.instance.enableAD)
			{
				AndroidHandle.Call("AD_showInsert");
			}
			else
			{
				callback_finish();
			}
		}

		public void clickAD()
		{
		}

		public void callback_finish()
		{
			if (nFinishFunc != null)
			{
				nFinishFunc();
			}
		}
	}
}

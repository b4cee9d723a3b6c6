/*
 * Plays rewarded videos through Android and routes the outcome back to the caller. playAD stores
 * the success and failure callbacks and asks Android to play the given VedioType by its number.
 * callback_Success or callback_Fail later runs the matching stored callback. Only the latest pair
 * is kept, so a second playAD before a result replaces the first caller's callbacks.
 */
using UnityEngine;

namespace LorveRo {
public class XQVedio : MonoBehaviour
{
		VedioFailFuncDelegate nFailFunc;
		VedioSuccessFunDelegate nSuccessFunc;
		bool init = false;
		static XQVedio _instance = null; 
		public static XQVedio instance 
		{
			get 
			{
				if (_instance == null )
				{
					_instance = new GameObject("XQVedio").AddComponent<XQVedio>();
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}
		public delegate void VedioSuccessFunDelegate();
		public delegate void VedioFailFuncDelegate();
		
		public enum VedioType
		{
			unlockLevel=0,
			relive=1,
		}
		
		public void initAD()
		{
			if(!init)
			{
				if(AndroidHandle.Call<bool>("AD_initVedio"))
				{
					init = true;
				}
				init = true;
			}
		}
		#region
		public bool ShowMoreGame()
		{
			return AndroidHandle.Call<bool>("ShowMoreGame");
		}
		
		public void OpenMoreGame()
		{
			AndroidHandle.Call("OpenMoreGame");
		}
		#endregion
		
		public bool haveAD()
		{
			if(!init)
			{
				return false;
			}
			return AndroidHandle.Call<bool>("AD_haveVedio");
		}
		
		public void playAD(VedioSuccessFunDelegate successFunc,VedioFailFuncDelegate failFunc,VedioType type)
		{
			nSuccessFunc = successFunc;
			nFailFunc = failFunc;
			// Without init, the user sees a toast and the failure callback runs at once.
			if(!init)
			{
				XQPopUpRate.instance.showToast("视频还没有准备好,请稍后再试");
				callback_Fail();
				return ;
			}
			// unlockLevel is sent as 0 and relive as 1.
			AndroidHandle.Call("AD_playVedio",(int)type);
		}
		
		public void callback_Fail()
		{
			if(nFailFunc != null)
			{
				nFailFunc();
			}
		}
		public void callback_Success()
		{
			if (nSuccessFunc != null)
			{
				nSuccessFunc();
			}
		}
}
}

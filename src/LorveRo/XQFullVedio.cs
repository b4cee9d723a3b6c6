/*
 * Shows an interstitial ad through Android, and every path ends by running the caller's finish
 * callback and restoring game state. showAD closes at once without showing when init is unset,
 * while the showtime cooldown is still positive, when the policy forbids an ad or when ads are
 * disabled. callback_finish closes, then starts the cooldown for the current policy.
 */
using UnityEngine;

namespace LorveRo {
public class XQFullVedio : MonoBehaviour, XQFullHandle
{
	public float showtime = 0;
	XQFullInsert.VedioFuncDelegate nFinishFunc;
	private bool init= false; 
	public void initAD()
	{
		if(!init)
		{
			if(AndroidHandle.Call<bool>("AD_initFullVedio"))
			{
				init = true;
			}
			init = true;
		}
	}
	void Update () 
	{
		if(!init)
		{
			return ;
		}
		// Counts down every frame and clamps at -1, so an expired cooldown stays just below zero.
		showtime-=RealTime.deltaTime;
		if(showtime < -1)
		{
			showtime = -1;
		}
	}
	#region 基本方法
	public bool haveAD()
	{
		if(!init)
		{
			return false;
		}
		return AndroidHandle.Call<bool>("AD_haveFullVedio");
	}
	public void showAD(XQFullInsert.VedioFuncDelegate finishFunc)
	{
		nFinishFunc = finishFunc;
		if(!init)
		{
			onCloseAD();
			return ;
		}
		if(showtime <= 0)
		{
			// GG1 to GG3 also need XQPlayAD to allow showing, GG4 only needs ads enabled, and any
			// other policy closes without showing.
			switch (XQSystem.instance.Policy) {
				case XQSystem.ADPolicy.GG1:
				case XQSystem.ADPolicy.GG2:
				case XQSystem.ADPolicy.GG3:
					if (XQPlayAD.instance.m_ShowAD) {
						XQPlayAD.instance.InitTimer ();
						if (XQADSave.instance.enableAD) {
							AndroidHandle.Call ("AD_showInsert");
						}else{
							onCloseAD();
						}
					}else{
						onCloseAD();
					}
					break;
				case XQSystem.ADPolicy.GG4:
					XQPlayAD.instance.InitTimer ();
					if (XQADSave.instance.enableAD) {
						AndroidHandle.Call ("AD_showInsert");
					}else{
						onCloseAD();
					}
					break;
				default:
					onCloseAD();
					break;
			} 

		}else{
			onCloseAD();
		}
	}
	public void clickAD()
	{
		
	}
	#endregion
	void onCloseAD()
	{
		if(nFinishFunc != null)
		{
			nFinishFunc();
		}
		// Puts time scale back to 1 and sets the UI camera's event mask to -1, all layers, so
		// every UI layer gets input again.
		Time.timeScale = 1;
		GameObject go = GameObject.Find("UI Root/Camera");
		if(go)
		{
			UICamera uICamera = go.GetComponent<UICamera>();
			uICamera.eventReceiverMask.value = -1;
		}
		
		if(WaypointSystem.Instance)
		{
			WaypointSystem.Instance.gameObject.SetActive(true);
		}
	}
	
	public void callback_finish()
	{
		onCloseAD();
		switch (XQSystem.instance.Policy) {
		case XQSystem.ADPolicy.GG1:
			// Cooldown in seconds before the next ad: 60 for GG1, 30 for GG2 and 10 for GG3. Other
			// policies leave showtime unchanged.
			showtime = 60;
			break;
		case XQSystem.ADPolicy.GG2:
			showtime = 30;
			break;
		case XQSystem.ADPolicy.GG3:
			showtime = 10;
			break;
		}
	}
}
}

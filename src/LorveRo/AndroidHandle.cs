/*
 * Wraps calls into the current Android activity through a lazily built singleton that holds the
 * activity object. Every static Call overload logs the method name, then forwards it with its
 * arguments only when running on Android and the activity was found. Elsewhere the void forms do
 * nothing, and the generic forms return the type's default, so a bool call yields false.
 */
using UnityEngine;

namespace LorveRo
{
public class AndroidHandle
{
	private AndroidJavaObject _AndroidObj;
		private static AndroidHandle _instance;
		
	private AndroidHandle()
	{
			// On other platforms _AndroidObj stays null, and every Call checks for that before
			// use.
			if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				GUILog.instance.Log("androidClass = "+androidClass);
			_AndroidObj = androidClass.GetStatic<AndroidJavaObject>("currentActivity");
				GUILog.instance.Log("_AndroidObj = "+_AndroidObj);
		}
	}
	
		public static AndroidHandle instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new AndroidHandle();
				}
				return _instance;
			}
		}
	
	public AndroidJavaObject obj
	{
		get
		{
			return _AndroidObj;
		}
	}
	
	public static void Call(string callMethod)
	{
			GUILog.instance.Log("Call:"+callMethod);
			if (Application.platform == RuntimePlatform.Android && instance.obj != null) {
				instance.obj.Call(callMethod);
			}
	}
	
	public static void Call(string callMethod, params object[] args)
	{
			GUILog.instance.Log("Call:"+callMethod);
			if (Application.platform == RuntimePlatform.Android && instance.obj != null) {
					instance.obj.Call(callMethod,args);
				}
	}
	public static ReturnType Call<ReturnType>(string callMethod)
	{
			GUILog.instance.Log("Call:"+callMethod);
			if (Application.platform == RuntimePlatform.Android && instance.obj != null) {
					return instance.obj.Call<ReturnType>(callMethod);
			}
			return default(ReturnType);
	}
	
	public static ReturnType Call<ReturnType>(string callMethod, params object[] args)
	{
			GUILog.instance.Log("Call:"+callMethod);
			if (Application.platform == RuntimePlatform.Android && instance.obj != null) {
				return instance.obj.Call<ReturnType>(callMethod,args);
			}
			return default(ReturnType);
	}
}
}

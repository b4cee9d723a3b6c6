/*
 * Sends asynchronous HTTP GET requests through BestHTTP from one persistent object, with caching
 * allowed, keep-alive on and a one-minute timeout. The response is passed to the caller's
 * callback.
 */
using UnityEngine;
using System;
using BestHTTP;

namespace LorveRo {
public class XQADNet : MonoBehaviour
{
	static XQADNet _instance = null; 
	public static XQADNet instance 
	{
		get 
		{
			if (_instance == null )
			{
				_instance = new GameObject("XQADNet").AddComponent<XQADNet>();
				DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
	public void SendHttp(string url,OnRequestFinishedDelegate CB)
	{
		HTTPRequest request = new HTTPRequest(new Uri(url));
		request.MethodType = HTTPMethods.Get;
		request.DisableCache = false;
		request.IsKeepAlive = true;
		// 0 hours, 1 minute and 0 seconds.
		request.Timeout = new TimeSpan(0,1,0);
		request.Callback = CB;
		request.Send();
	}
}
}

/*
 * Provides a lazily created singleton exposing initAD, which AD3DViewGroup calls in Start.
 */
using UnityEngine;

namespace LorveRo{
public class XQNative
{
	static XQNative _instance = null;
		private bool init = false;
	public static XQNative instance
	{
		get
		{
			if(_instance == null)
			{
					_instance = new XQNative();
			}
			return _instance;
		}
	}
	#region 父类接口
	public void initAD()
	{
	}
	#endregion
}
}

/*
 * Picks one full-screen ad handler the first time instance is read: XQFullVedio when XQSystem
 * reports isAllVedio, otherwise XQInsert, each on its own persistent object. The instance methods
 * forward to that handler only once it exists; before that, haveAD returns false and the others do
 * nothing.
 */
using UnityEngine;

namespace LorveRo {
public class XQFullInsert
{
		public delegate void VedioFuncDelegate();
		
		static XQFullHandle _instance = null; 
		public static XQFullHandle instance 
		{
			get 
			{
				if (_instance == null )
				{
					if(XQSystem.instance.isAllVedio)
					{
						_instance = new GameObject("XQFullVedio").AddComponent<XQFullVedio>();
						UnityEngine.Object.DontDestroyOnLoad(((XQFullVedio)_instance).gameObject);
					}else{
						_instance = new GameObject("XQInsert").AddComponent<XQInsert>();
						UnityEngine.Object.DontDestroyOnLoad(((XQInsert)_instance).gameObject);
					}
				}
				return _instance;
			}
		}
		
		public void initAD()
		{
			if(_instance != null)
			{
				_instance.initAD();
			}
		}
		public bool haveAD()
		{
			if(_instance != null)
			{
				return _instance.haveAD();
			}
			return false;
		}
		public void showAD(VedioFuncDelegate func)
		{
			if(_instance != null)
			{
				_instance.showAD(func);
			}
		}
		public void clickAD()
		{
			if(_instance != null)
			{
				_instance.clickAD();
			}
		}
}
}

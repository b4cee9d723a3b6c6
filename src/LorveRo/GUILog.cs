/*
 * Writes debug text to the Unity console through one shared instance, created on first use, whose
 * Log forwards to Debug.Log.
 */
using UnityEngine;

namespace LorveRo
{
	/// <summary>
	/// The plug-in's debug log.
	/// </summary>
	public class GUILog
	{
		static GUILog _instance = null;
		public static GUILog instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GUILog();
				}
				return _instance;
			}
		}

		public void Log(string text)
		{
			Debug.Log(text);
		}
	}
}

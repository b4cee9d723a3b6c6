/*
 * Keeps the ads-enabled flag in ObscuredPrefs and mirrors it in memory. The singleton loads the
 * flag once, when it is first built, with true as the default. Every set writes and saves the flag
 * at once, so turning ads off lasts across restarts.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace LorveRo
{
	public class XQADSave
	{
		struct XQADSaveKey{
			public const string nKeyADEnable = "ADEnable";
		}
		public struct XQADSaveData
		{
			public bool nEnableAD;
		}
		private XQADSaveData m_PluginsSaveData;
		static XQADSave _instance = null;
		public static XQADSave instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new XQADSave();
				}
				return _instance;
			}
		}
		
		public XQADSave()
		{
			m_PluginsSaveData = new XQADSaveData();
			loadData();
		}
		public void loadData()
		{
			m_PluginsSaveData.nEnableAD = ObscuredPrefs.GetBool(XQADSaveKey.nKeyADEnable,true);
		}
		public bool enableAD 
		{
			get
			{
				return m_PluginsSaveData.nEnableAD;
			}
			set
			{
				m_PluginsSaveData.nEnableAD = value;
				ObscuredPrefs.SetBool(XQADSaveKey.nKeyADEnable,m_PluginsSaveData.nEnableAD);
				ObscuredPrefs.Save();
			}

		}
	}
}

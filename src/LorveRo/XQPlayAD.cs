using UnityEngine;

namespace LorveRo
{
	/// <summary>
	/// Interstitial frequency: m_ShowAD turns true once m_interval seconds have passed since the
	/// last ad (InitTimer).
	/// </summary>
	public class XQPlayAD : MonoBehaviour
	{
		public bool m_ShowAD = true;
		public float m_interval = 60f;
		float m_time = 0f;

		static XQPlayAD _instance = null;
		public static XQPlayAD instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("XQPlayAD").AddComponent<XQPlayAD>();
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}

		public void InitTimer()
		{
			m_ShowAD = false;
			m_time = m_interval;
		}

		void Update()
		{
			if (!m_ShowAD)
			{
				m_time -= RealTime.deltaTime;
				m_ShowAD = m_time <= 0f;
			}
		}
	}
}

/*
 * Holds the scene references for a rank banner popup and exposes the latest awakened instance
 * through a static accessor. Awake registers that instance and then hides its GameObject, so the
 * banner starts inactive until something activates it.
 */
using UnityEngine;
using StarMath;

public class PopUpRankBanner : MonoBehaviour
{
		public enum RankBannerType
		{
				LevelUpAuto,
				OpenInMain,
				OpenInGame,
		}

		private RankBannerType m_RankBannerType;
		
		public BoxCollider m_BoxColliderColse;
		public GameObject m_gameObjectBanner;
		public GameObject m_GameObjectRankUp;
		public UIButton m_ButtonShare;
		public UILabel m_LabelRank;
		
		public GameObject m_GameObjectPost;
		public UIButton m_ButtonPost;
		public UISprite m_SpritePost;

		private int speed;
		private int rankcur;
		private const float TIME = 0.2f;

		private static PopUpRankBanner _instance;
		private int m_RankLevelLast = int.MaxValue;
		private int m_RankLevelCur = int.MaxValue;

		public static PopUpRankBanner instance {
				get{ return _instance;}
		}

		void Awake ()
		{
				// Each Awake overwrites the static reference, so if several banners exist, only
				// the last one awakened is reachable.
				_instance = this;
				gameObject.SetActive (false);
		}


}

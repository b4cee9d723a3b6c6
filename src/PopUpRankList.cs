/*
 * Holds a rank list popup's references: a tab control, a row prefab with its parent, the player's
 * own row and a warning label. Its saved panel clip and position fields start at zero.
 */
using UnityEngine;

public class PopUpRankList : MonoBehaviour
{
		public enum RankType
		{
				  Global,
				  Country ,
				  Province,
				  City, 
		}

		private RankType m_RankType;
		public PopUpRankListTabs m_Tabs;

		
		private ALeaderboard[] m_RankItms;
		public GameObject m_RankListParent;
		public GameObject m_RankLinePrefab;
		public ALeaderboard m_RankOwn;

		public GameObject m_Warn;
		public UILabel m_WarnLabel;

		private Vector4 panelClip = Vector4.zero;
		private Vector3 panelPos = Vector3.zero;
		

}

/*
 * Holds a rank list's tab buttons, its column header labels, and Chinese and English names for the
 * four scopes, listed in the same order as PopUpRankList.RankType.
 */
using UnityEngine;

public class PopUpRankListTabs : MonoBehaviour
{
		public	PopUpRankList	m_PopUpRankList;
		
		public UIButton[]	m_ImageButtonTabs;
		
		private UILabel[] m_Labels;

		#region label
		public	UILabel	m_Label_Item_Rank;
		public	UILabel	m_Label_Item_Name;
		public	UILabel	m_Label_Item_Score;
		public	UILabel	m_Label_Item_Address;
		
		string[]	names_CN = { "全球", "国家", "省" ,"市"};
		string[]	names_EN = { "GLOBAL", "COUNTRY", "PROVINCE", "CITY" };
		
		/// <summary>
		/// These header strings have no initializer, so they stay null until assigned.
		/// </summary>
		string	STR_RANK;
		string	STR_NAME;
		string	STR_SCORE;
		string	STR_COUNTRY;
		string	STR_PROVINCE;
		string	STR_CITY;
		#endregion
		
		
}

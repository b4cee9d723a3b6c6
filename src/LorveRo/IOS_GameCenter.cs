/*
 * Provides one persistent Game Center helper that opens the built-in leaderboard and achievement
 * screens and reports scores and achievement progress. Enum values index into the leaderboard and
 * achievement ID arrays. A report is dropped when its index is past the end of the matching array.
 * Progress arrives as a 0 to 1 fraction and is scaled to a 0 to 100 percentage before it is
 * submitted, while the overloads without a value submit 100.
 */
using UnityEngine;

namespace LorveRo
{
public class IOS_GameCenter : MonoBehaviour 
{
		string[] nLeaderBoardIds ;
		string[] nAchievements ;
		/// <summary>
		/// Static, so the ID arrays are set and GameCenterManager.Init runs only in the first Awake
		/// of the process.
		/// </summary>
		static bool IsInitialized = false;
		static IOS_GameCenter _instance;
		
		public static IOS_GameCenter instance
		{
			get
			{
				if (_instance == null )
				{
					_instance = new GameObject("IOS_GameCenter").AddComponent<IOS_GameCenter>();
					DontDestroyOnLoad(_instance);
				}
				return _instance;
			}
		}
        void Awake () 
        {
			if (!IsInitialized) {
				// Reports are sent only for enum indices below these arrays' lengths.
				nLeaderBoardIds = new string[]{};
				nAchievements = new string[]{};
				GameCenterManager.Init();
				IsInitialized = true;
			}
        }
			
			//Your Game Center Has been Initialed
			
			public void showLeaderBoard()
			{
				Debug.Log("showLeaderBoard");
				//Lets fire Leaderboards UI, the builyt-in IOS one
				GameCenterManager.ShowLeaderboards();
			}
			
			public void showAchievements()
			{
				Debug.Log("showAchievements");
				//Lets fire Achievements UI, the builyt-in IOS one
				GameCenterManager.ShowAchievements();
			}
			
			public void reportScore(int score,GameCenterScore index)
			{
				Debug.Log("******上传分数:"+index+" 分数:"+score);
				if((int)index >= nLeaderBoardIds.Length)
				{
					return ;
				}
				GameCenterManager.ReportScore(score, nLeaderBoardIds[(int)index], 0);
			}
			
			public void submitAchievement(float percent,EPrestige index)
			{
				percent = percent * 100f;
				if((int)index >= nAchievements.Length)
				{
					return ;
				}
				GameCenterManager.SubmitAchievement(percent,nAchievements[(int)index],false);
			}
			public void submitAchievement(EPrestige index)
			{
				if((int)index >= nAchievements.Length)
				{
					return ;
				}
				GameCenterManager.SubmitAchievement(100f,nAchievements[(int)index],false);
			}
			/// <summary>
			/// Sends partial progress only: for 30 of 120, the fraction 0.25 becomes 25 percent in
			/// the EPrestige overload. A value that has reached or passed the target sends nothing
			/// from here.
			/// </summary>
			public void submitAchievement(float curvalue,float tagvalue,EPrestige ep)
			{
				if(curvalue >= tagvalue)
				{
					return ;
				}
				submitAchievement(curvalue/tagvalue,ep);
			}
			
			public void submitAchievement(float percent,GameCenterAchievement index)
			{
				Debug.Log("******上传成就:"+index+" 百分比:"+percent);
				if((int)index >= nAchievements.Length)
				{
					return ;
				}
				GameCenterManager.SubmitAchievement(percent*100f,nAchievements[(int)index],false);
			}
			public void submitAchievement(GameCenterAchievement index)
			{
				Debug.Log("******上传成就:"+index);
				if((int)index >= nAchievements.Length)
				{
					return ;
				}
				GameCenterManager.SubmitAchievement(100f,nAchievements[(int)index],false);
			}
			public void resetAchievements()
			{
				GameCenterManager.ResetAchievements();
			}
			
			void OnScoresListLoaded(SA.Common.Models.Result res) {
			}
			
		void OnAuthFinished(SA.Common.Models.Result  res) {
		}
}
}

/*
 * Reports payments, item purchases and uses, level starts and level failures to the Android
 * plug-in. Each wrapper calls AndroidHandle.Call with its own method name as the string and passes
 * its arguments unchanged. The one shared instance is created on the first read of instance.
 */
namespace LorveRo
{
	/// <summary>
	/// Umeng game analytics, sent through the Android plug-in.
	/// </summary>
	public class XQUmengStatistics
	{
		static XQUmengStatistics _instance = null;
		public static XQUmengStatistics instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new XQUmengStatistics();
				}
				return _instance;
			}
		}

		public void GameAnalytics_Pay(float price, int gold)
		{
			AndroidHandle.Call("GameAnalytics_Pay", price, gold);
		}

		public void GameAnalytics_Buy(string item, int count, int price)
		{
			AndroidHandle.Call("GameAnalytics_Buy", item, count, price);
		}

		public void GameAnalytics_Use(string item, int count, int price)
		{
			AndroidHandle.Call("GameAnalytics_Use", item, count, price);
		}

		public void GameAnalytics_StartLevel(int level)
		{
			AndroidHandle.Call("GameAnalytics_StartLevel", level);
		}

		public void GameAnalytics_FailLevel(int level)
		{
			AndroidHandle.Call("GameAnalytics_FailLevel", level);
		}
	}
}

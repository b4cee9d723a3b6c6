// Stand-in for the IOSNative plug-in: Game Center records what is reported, and StoreKit answers
// every purchase unpaid.
using System.Collections.Generic;

public static class GameCenterManager
{
    /// <summary>Every report, as "score id value" or "achievement id percent".</summary>
    public static readonly List<string> reports = new List<string>();

    public static void Init() { }
    public static void ShowLeaderboards() { }
    public static void ShowAchievements() { }
    public static void ReportScore(int score, string leaderboardId, int context) { reports.Add("score " + leaderboardId + " " + score); }
    public static void SubmitAchievement(float percent, string achievementId, bool notify) { reports.Add("achievement " + achievementId + " " + percent); }
    public static void ResetAchievements() { reports.Clear(); }
}

namespace SA.Common.Models
{
    public class Result
    {
    }
}

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : new()
    {
        static T s_instance;
        public static T Instance { get { if (s_instance == null) s_instance = new T(); return s_instance; } }
    }
}

namespace SA.IOSNative.StoreKit
{
    public class PaymentManager : SA.Common.Pattern.Singleton<PaymentManager>
    {
        /// <summary>The store answers every purchase unpaid.</summary>
        public bool BuyProduct(string productId) { return false; }

        /// <summary>Nothing was ever bought, so nothing is restored.</summary>
        public void RestorePurchases() { }
    }
}

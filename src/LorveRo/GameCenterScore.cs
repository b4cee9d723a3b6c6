namespace LorveRo
{
	/// <summary>
	/// Game Center leaderboards, by index into IOS_GameCenter's leaderboard ids.
	/// </summary>
	public enum GameCenterScore
	{
		Coin,
		Time,
		Star,
		Level,
	}

	/// <summary>
	/// Game Center achievements reported by id of their own (the game's own go by EPrestige).
	/// </summary>
	public enum GameCenterAchievement
	{
	}
}

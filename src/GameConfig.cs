/// <summary>
/// The game's settings for the running session: the chosen machine, level and mode, the language,
/// and the ad counters.
/// </summary>
public static class GameConfig
{
	public static int nLevel = 0;
	public static EPlayerType nPlayerType = EPlayerType.Normal;
	public static EGameMode nGameMode = EGameMode.Normal;
	/// <summary>
	/// Nothing assigns the language, so the game runs in the one it starts with.
	/// </summary>
	public static GameLanguage m_gameLanguage = GameLanguage.EN;
	/// <summary>
	/// Number of play-style cards; Way.m_wayConfig has three.
	/// </summary>
	public static int m_wayNum = 3;
	public static bool ShowAD = false;
	public static int TaskAdTime = 0;
	public static int CoverAdTime = 0;
}

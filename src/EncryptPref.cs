using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Encrypted int store for the prestige flags, the prestige score and the ways; every save is
/// written at once.
/// </summary>
public static class EncryptPref
{
	public static int GetInt(string key, int defaultValue)
	{
		return ObscuredPrefs.GetInt(key, defaultValue);
	}

	public static void SaveInt(string key, int value)
	{
		ObscuredPrefs.SetInt(key, value);
		ObscuredPrefs.Save();
	}
}

namespace LorveRo
{
	/// <summary>
	/// The plug-in's settings: its language follows the game's.
	/// </summary>
	public static class LorveRoConfig
	{
		public enum ConfigLanguage
		{
			CN,
			EN,
		}

		public static ConfigLanguage nLanguage
		{
			get
			{
				return GameConfig.m_gameLanguage == GameLanguage.CN ? ConfigLanguage.CN : ConfigLanguage.EN;
			}
		}
	}
}

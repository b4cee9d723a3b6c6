/*
 * Reads and writes a single score through EncryptPref under one key; the read returns 0 until a
 * score has been saved.
 */
using UnityEngine;

public static class PrestigeScore   
{
	public static string m_prestigeScoreKeyStr = "GamemPrestigeScore";

	public static int m_prestigeScore = -1;
	
	public static int GetPrestigeScore()
	{
		return EncryptPref.GetInt(m_prestigeScoreKeyStr,0);
	}
	
	public static void SetPrestigeScore(int score)
	{ 
		EncryptPref.SaveInt(m_prestigeScoreKeyStr, score); 
	}
	




}

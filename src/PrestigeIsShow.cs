/*
 * Keeps 30 persisted int flags in m_cache, loaded once in Awake from the EncryptPref keys
 * "PrestigeIsShow0" to "PrestigeIsShow29" and kept across scene loads. SetPrestigeIsShow writes
 * both the cache and the pref, then submits the index as an EPrestige achievement.
 */
using UnityEngine;

public class PrestigeIsShow : MonoSingleton<PrestigeIsShow>
{
	private const int m_length = 30;
    public int[] m_cache;
	private string m_prestigeShowKey = "PrestigeIsShow";

	private void Awake()
	{
        base.Awake();
		DontDestroyOnLoad(this);
        m_cache = new int[m_length];
        for (var i = 0; i < m_length; i++)
        {
            m_cache[i] = EncryptPref.GetInt(m_prestigeShowKey + i, 0);
        }
    }
	
	// Use this for initialization
	private void Start()
	{
		base.Start();
	}

	/// <summary>
	/// An index outside 0–29 throws IndexOutOfRangeException.
	/// </summary>
	public int  GetPrestigeIsShow(int index)
	{
        return m_cache[index];
    }

	public void SetPrestigeIsShow(int index,int show)
	{
        m_cache[index] = show;
		EncryptPref.SaveInt(m_prestigeShowKey+index,show); 
		LorveRo.IOS_GameCenter.instance.submitAchievement((EPrestige) index);

    }
	
}

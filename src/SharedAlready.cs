/*
 * Persists one int flag through EncryptPref under m_sharedAlreadyKey, reading 0 until it is set,
 * in a singleton kept across scene loads.
 */
using UnityEngine;

public class SharedAlready : MonoSingleton<SharedAlready>
{
    public string m_sharedAlreadyKey = "SharedAlready";

	private void Awake()
	{
        base.Awake();
		DontDestroyOnLoad(this);
        
    }
	
	public int  GetShared()
	{
		return EncryptPref.GetInt(m_sharedAlreadyKey, 0); 
	}
	
	public void SetShared(int value)
	{ 
		EncryptPref.SaveInt(m_sharedAlreadyKey, value);
	}
	
	// Use this for initialization
	private void Start()
	{
		base.Start();
	}
}

/*
 * Keeps the player's country, province and city for the whole session and in PlayerPrefs. One
 * instance survives scene loads: the getter creates it on demand, and Awake destroys any later
 * copy, loads the three saved values and keeps them in the fields.
 */
using UnityEngine;

public class Location : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key names; as public fields they can be set in the Inspector, and Awake reads
    /// them.
    /// </summary>
    public string m_countryKeyStr = "LocationCountry";
	public string m_provinceKeyStr = "LocationProvince";
	public string m_cityKeyStr = "LocationCity";
    public string m_country = string.Empty;
    public string m_province = string.Empty;
    public string m_city = string.Empty;

    public static Location instance
    {
        get
        {
            if (Location._instance == null)
            {
                // AddComponent runs Awake at once, which sets _instance and marks the object to be
                // kept.
                GameObject _go = new GameObject("Location");
                Location._instance = _go.AddComponent<Location>();
            }
            return Location._instance;
        }
    }
   	void Awake()
	{
        // A scene loaded again brings a second Location; the one kept from before stays.
        if (Location._instance != null)
        {
            Destroy(gameObject);
            return;
        }
	    DontDestroyOnLoad(this);
        Location._instance = this;
		m_country = PlayerPrefs.GetString(m_countryKeyStr, string.Empty);
        m_province = PlayerPrefs.GetString(m_provinceKeyStr, string.Empty);
		m_city = PlayerPrefs.GetString(m_cityKeyStr, string.Empty);
	}
    public string GetCountry()
    {
        return m_country;
    }
    public void SetCountry(string country)
    {
        // Null or empty values are ignored, so a saved value is never overwritten with an empty
        // one.
        if (string.IsNullOrEmpty(country))
            return;
        this.m_country = country;
        PlayerPrefs.SetString(m_countryKeyStr, country);
    }
	public string GetProvince()
    {
        return m_province;
    }
    public void SetProvince(string province)
    {
        if (string.IsNullOrEmpty(province))
            return;
        this.m_province = province;
        PlayerPrefs.SetString(m_provinceKeyStr, province);
    }
	
	public string GetCity()
    {
        return m_city;
    }
    public void SetCity(string city)
    {
        if (string.IsNullOrEmpty(city))
            return;
        this.m_city = city;
        PlayerPrefs.SetString(m_cityKeyStr, city);
    }
    
    static Location _instance = null;


}

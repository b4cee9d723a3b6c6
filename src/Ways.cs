/*
 * Persists a 3×3 grid of int states, one per mode and way, under keys such as "Mini-Kid", in a
 * singleton kept across scene loads. SetWays updates both m_ways and EncryptPref.
 */
using UnityEngine;

public class Ways : MonoSingleton<Ways>
{
	public string[,] m_waysKey = new string[3, 3]{{"Normal-Normal","Normal-Fun","Normal-Kid"},
												{"Mini-Normal","Mini-Fun","Mini-Kid"},
												{"Huge-Normal","Huge-Fun","Huge-Kid"}};
	public int[,] m_ways = new int[3,3];
	
	public int  GetWays(int mode,int way)
	{
		return m_ways[mode,way];
	}
	
	public void SetWays(int mode,int way,int state)
	{ 
		m_ways[mode,way] = state;
		EncryptPref.SaveInt(m_waysKey[mode,way], state); 
	}
	
	private void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(this);
		// Column 0 is written as 1 for every mode before the load loop. After Awake those three
		// entries therefore always read 1, while the rest come from saved prefs and default to 0.
		SetWays(0,0,1); //设置常驻Normal属性
		SetWays(1,0,1); //设置常驻Mini属性
		SetWays(2,0,1); //设置常驻Huge属性
		for(int i=0;i<m_ways.GetLength(0);i++)
		{
			for(int j=0;j<m_ways.GetLength(1);j++)
			{
                m_ways[i, j] = EncryptPref.GetInt(m_waysKey[i,j], 0);
			}
		}
    }
	
	// Use this for initialization
	private void Start()
	{
		base.Start();
	}
	
	// Update is called once per frame
	private void Update()
	{
		
	}



}

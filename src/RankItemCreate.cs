using UnityEngine;

/// <summary>
/// Holds references to one rank row's widgets; it has no behaviour of its own.
/// </summary>
public class RankItemCreate : MonoBehaviour {
    public GameObject m_bg;
    public GameObject m_index;
    public GameObject m_name;
    public GameObject m_score;
    public GameObject m_local;
    public GameObject m_localSprite;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   
}

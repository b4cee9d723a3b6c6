using UnityEngine;

public class GameUI_TaskItem : MonoBehaviour {

    public GameObject m_content;
    public GameObject m_percent;

	// Use this for initialization
	void Start () {
        // Percent labels are always green.
        m_percent.GetComponent<UILabel>().color = Color.green;
	}

	// Update is called once per frame
	void Update () {
	}
}

using UnityEngine;

public class test2 : MonoBehaviour {

    private UI[] com;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // On click this gathers the UI components on this object and its active children, then
        // logs how many there are.
        if (GUI.Button(new Rect(100,100,100,50),string.Empty))
        {
            com = transform.GetComponentsInChildren<UI>();
            Debug.Log("com.length = "+com.Length);
        }
    }
}

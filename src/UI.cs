/*
 * Two debug sliders drive LerpTools.LerpByGroup for groups 0 and 2. The fields start at 0, so
 * nothing is sent until a slider moves.
 */
using UnityEngine;

public class UI : MonoBehaviour {

    float r0 ;
    float r1 ;
    private float R0
    {
        get { return r0; }
        set
        {
            r0 = value;
            LerpTools.LerpByGroup(0, r0);
        }
    }

    private float R1
    {
        get { return r1; }
        set
        {
            r1 = value;
            LerpTools.LerpByGroup(2, r1);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        float r0_ = GUILayout.HorizontalSlider(R0, 0.0f, 1.0f, GUILayout.Width(300));
        float r1_ = GUILayout.HorizontalSlider(R1, 0.0f, 1.0f, GUILayout.Width(300));

        // Only a changed value calls the setter, which keeps repeated OnGUI events from repeating
        // the call.
        if (r0_ != R0)
        {
            R0 = r0_;
        }

        if (r1_ != R1)
        {
            R1 = r1_;
        }
    }
}

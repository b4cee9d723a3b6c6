/*
 * Three debug sliders, each from 0 to 1, feed LerpTools.LerpByGroup for groups 1, 2 and 3 through
 * the R0 to R2 setters. Each value starts at 1, the slider's right end.
 */
using UnityEngine;

public class TestUI : MonoBehaviour {

    private float r0 = 1;
    private float r1 = 1;
    private float r2 = 1;

    public float R0
    {
        get { return r0; }
        set
        {
            r0 = value;
            LerpTools.LerpByGroup(1, r0);
        }
    }

    public float R1
    {
        get { return r1; }
        set
        {
            r1 = value;
            LerpTools.LerpByGroup(2, r1);
        }
    }

    public float R2
    {
        get { return r2; }
        set
        {
            r2 = value;
            LerpTools.LerpByGroup(3, r2);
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
        float r2_ = GUILayout.HorizontalSlider(R2, 0.0f, 1.0f, GUILayout.Width(300));

        // OnGUI runs for several events each frame, so a setter, and its LerpByGroup call, runs
        // only when the slider value changes.
        if (r0_ != R0)
        {
            R0 = r0_;
        }

        if (r1_ != R1)
        {
            R1 = r1_;
        }

        if (r2_ != R2)
        {
            R2 = r2_;
        }
    }
}

/*
 * Places this object between two local poses by t and applies that pose again every frame in
 * Update. Lerp applies a given t once, but the next Update goes back to the stored t, so set T to
 * keep a pose. Angles blend per axis, so going from 350 to 10 turns through 180.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    public Vector3 position_begin;
    public Vector3 rotation_begin;
    public Vector3 position_end;
    public Vector3 rotation_end;
    public Transform myTransform;
    public float t = 0f;
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
    }

    public float T
    {
        set { t = value; }
        get { return t; }
    }

    public void Lerp(float t)
    {
        myTransform.localPosition = Vector3.Lerp(position_begin, position_end, t);
        myTransform.localEulerAngles = Vector3.Lerp(rotation_begin, rotation_end, t);
    }
    // Update is called once per frame
    void Update()
    {
         myTransform.localPosition = Vector3.Lerp(position_begin, position_end, t);
         myTransform.localEulerAngles = Vector3.Lerp(rotation_begin, rotation_end, t);
     }
}

using UnityEngine;

public class SphereTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        // Removes itself on its first solid collision; Destroy takes effect after the frame.
        Destroy(gameObject);
    }
}

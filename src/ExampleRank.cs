using UnityEngine;
using LitJson;
using BestHTTP;

/// <summary>
/// This component holds no behaviour; all of its lifecycle methods are empty.
/// </summary>
public class ExampleRank : MonoBehaviour
{

    
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

  
}

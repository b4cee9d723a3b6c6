using UnityEngine;

/// <summary>
/// 识别身体碰到水的时候
/// </summary>
public class BodyTouchWater : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    private void OnTriggerEnter(Collider other)
    {
        // Any trigger contact with the water plane layer fails the level with the collider failure
        // type.
        if (other.gameObject.layer == LayerMask.NameToLayer("DynamicWaterPlaneCollider"))
        {
            MonoSingleton<GameUI_Collider>.instance.ShowCollider(EFailType.Collider);
        }
    }
}

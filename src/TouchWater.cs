/*
 * Makes the dynamic water react where this trigger meets its surface. Start gathers every
 * DynamicWater from objects tagged DynamicWater and, if no DroppingWater is assigned, takes one
 * from the parent's child named DroppingWater. Entering a collider on the
 * DynamicWaterPlaneCollider layer runs Touch, which casts rays down and up, plays the touch sound
 * and splashes every water at each hit, stopping the droppings on a downward hit. Leaving that
 * layer with water still below restarts the droppings. The object needs a parent, since Awake and
 * Start both read it.
 */
using UnityEngine;
using IxdaRen.DynamicWaterSystem;

/// <summary>
/// 手指触摸水
/// </summary>
public class TouchWater : MonoBehaviour {

    public DynamicWater[] Waters;   // 所有的水
    private Vector3 prevPoint;      // 上一次触摸
    private RaycastHit hitInfo;     // 相应点
    private DirectionDetection directionDetection;  // 方向检查
    public DroppingWater droppingWater;             // 跳动水滴
    public float SplashForce = 100f;                // 扰动力
    public float SplashRadius = 1f;                 // 半径

    void Awake()
    {
        directionDetection = transform.parent.GetComponent<DirectionDetection>();
    }
    void Start()
    {
        //找到动态的水
        GameObject[] aGo = GameObject.FindGameObjectsWithTag("DynamicWater");

        Waters = new DynamicWater[aGo.Length];
        for (int i = 0; i < aGo.Length; i++)
        {
            Waters[i] = aGo[i].GetComponent<DynamicWater>();
        }
        if (!droppingWater)
        {
            Transform tempT = transform.parent.Find("DroppingWater");
            if (tempT)
            {
                droppingWater = tempT.GetComponent<DroppingWater>();
            }
        }
    }
    
    public void OnGUI()
    {
    }
    /// <summary>
    /// 触发到水
    /// </summary>
    public void Touch()
    {
        Ray ray = new Ray(transform.position, -Vector3.up);

        // The mask 1 << layer index limits the 20-unit ray to the water plane layer, so other
        // colliders below are ignored.
        if (Physics.Raycast(ray, out hitInfo, 20f, (1 << LayerMask.NameToLayer("DynamicWaterPlaneCollider"))))
        {
            //触到水了
            prevPoint = hitInfo.transform != null ? hitInfo.point : Vector3.zero;
            SoundController.Instance.PlayerTouchWater();
            if (droppingWater)
            {
                droppingWater.StopDroppingWater();
            }
            for (int i = 0; i < Waters.Length; i++)
            {
                if (hitInfo.transform != null && Waters[i] != null)
                {
                    Debug.Log("touch water");
                    // prevPoint was just set to the hit point, so the splash starts and ends at
                    // the same place; the force is negative and scaled by frame time, e.g. 100 ×
                    // 0.02 s gives -2.
                    Waters[i].CreateSplash(prevPoint, hitInfo.point, SplashRadius, -SplashForce * Time.deltaTime);
                }
            }
        }

        {

            // This upward check runs whether or not the downward one hit, catching water above the
            // object; it splashes the same way but leaves the droppings alone.
            ray = new Ray(transform.position, Vector3.up);

            if (Physics.Raycast(ray, out hitInfo, 20f, (1 << LayerMask.NameToLayer("DynamicWaterPlaneCollider"))))
            {
                //触到水了
                prevPoint = hitInfo.transform != null ? hitInfo.point : Vector3.zero;
                SoundController.Instance.PlayerTouchWater();
                for (int i = 0; i < Waters.Length; i++)
                {
                    if (hitInfo.transform != null && Waters[i] != null)
                    {
                        Waters[i].CreateSplash(prevPoint, hitInfo.point, SplashRadius, -SplashForce * Time.deltaTime);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        //触到水才做触发
           if (other.gameObject.layer == LayerMask.NameToLayer("DynamicWaterPlaneCollider"))
            {
                Touch();
            }
        
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("DynamicWaterPlaneCollider"))
        {
            Ray ray = new Ray(transform.position, -Vector3.up);

            // The droppings restart only if water still lies within 20 units below after leaving
            // it.
            if (Physics.Raycast(ray, out hitInfo, 20f, (1 << LayerMask.NameToLayer("DynamicWaterPlaneCollider"))))
            {
                if (droppingWater)
                {
                    droppingWater.PlayDroppingWater();
                }
            }
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}

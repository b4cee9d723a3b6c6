/*
 * Each frame, casts a ray forward, stretches the Line object to the hit distance and places the
 * effect at the hit point. Hitting an object whose root is on the Player layer reports a collision
 * failure once, until Reset is called.
 */
using UnityEngine;

public class XLine : MonoBehaviour 
{
	public GameObject Line;
	public GameObject FXef;
	private bool isTrigger;
	void Awake()
	{
		isTrigger = false;
	}
	// Update is called once per frame
	void Update () 
	{
		Vector3 scale;
		scale.x = 0.5f;
		scale.z = 0.5f;
		RaycastHit hit;
		if(Physics.Raycast(transform.position,transform.forward,out hit))    
		{   
			if(hit.collider.transform.root.gameObject.layer == LayerMask.NameToLayer("Player"))
			{
				if(!isTrigger)
				{
					MonoSingleton<GameUI_Collider>.instance.ShowCollider(EFailType.Collider);
					isTrigger = true;
				}
			    
			}
			Debug.DrawLine(transform.position,hit.point,Color.blue);
			scale.y = hit.distance;
			FXef.transform.position = hit.point;
			FXef.SetActive(true);
		}
		else
		{
			// With no hit, the line is drawn 500 long and the effect is hidden.
			scale.y = 500;
			FXef.SetActive(false);
		}
		Line.transform.localScale = scale;
	}
	public void Reset()
	{
		isTrigger = false;
	}
}

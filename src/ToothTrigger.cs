using UnityEngine;

/// <summary>
/// The bucket's teeth (a trigger collider at the bucket's edge): isTrigger is set while they are in
/// the ground of a terrain with TerrainTrigger, which holds the machine's driving and slows the
/// levers. There, each physics step, they dig.
/// </summary>
public class ToothTrigger : MonoBehaviour
{
	public static bool isTrigger = false;

	void OnTriggerEnter(Collider other)
	{
		OnTriggerStay(other);
	}

	void OnTriggerStay(Collider other)
	{
		TerrainTrigger terrain = other.GetComponent<TerrainTrigger>();
		if (terrain)
		{
			isTrigger = terrain.Dig(transform.position);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<TerrainTrigger>())
		{
			isTrigger = false;
		}
	}

	// Teeth that are gone are in no ground: the next level starts free.
	void OnDestroy()
	{
		isTrigger = false;
	}
}

using UnityEngine;

/// <summary>
/// The bucket's teeth: isTrigger is set while they are in the ground, which holds the machine's
/// driving and slows the levers.
/// </summary>
public class ToothTrigger : MonoBehaviour
{
	public static bool isTrigger = false;
}

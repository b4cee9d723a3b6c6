/*
 * Casts three forward rays from left, centre and right sensor transforms to detect obstacles ahead
 * of the vehicle. Each of LeftHave, CenterHave and RightHavae casts a fresh ray on every read and
 * stores the hit for HitL, HitC or HitR, so read the bool before the matching hit. Start replaces
 * any inspector DetectionLayer with five named layers.
 */
using UnityEngine;

public class AICarSensors : MonoBehaviour {
	public Transform sensor_Left,sensor_Center,sensor_Right;
	public float detectionDistance = 15f;
	private float detectionDistanceTemp;

	public bool directionHave;

	public Transform directionMove;

	public LayerMask DetectionLayer;

	RaycastHit hitL,hitC,hitR;

	public RaycastHit HitL{
		get{
			return hitL;
		}
	}

	public RaycastHit HitC {
		get {
			return hitC;
		}
	}

	public RaycastHit HitR {
		get {
			return hitR;
		}
	}

	bool leftHave,centerHave,rightHavae;
	public bool LeftHave {
		get {
			// GetForward runs before detectionDistanceTemp is read in this argument list, so the
			// ray length passed is the one just set.
			return isHavaSomeThing(sensor_Left.position,GetForward(sensor_Left),out hitL,detectionDistanceTemp,DetectionLayer);
		}
	}

	public bool CenterHave {
		get {
			return isHavaSomeThing(sensor_Center.position,GetForward(sensor_Center),out hitC,detectionDistanceTemp,DetectionLayer);
		}
	}

	public bool RightHavae {
		get {
			return isHavaSomeThing(sensor_Right.position,GetForward(sensor_Right),out hitR,detectionDistanceTemp,DetectionLayer);
		}

	}

	void Start () {
		DetectionLayer = (1 << LayerMask.NameToLayer ("Default"))
						| ( 1 << LayerMask.NameToLayer ("Soil"))
						| (1 << LayerMask.NameToLayer ("Player"))
						| (1 << LayerMask.NameToLayer ("ATCollider"))
						| (1 << LayerMask.NameToLayer ("ProFlare"));
	}

	private Vector3 GetForward (Transform trans)
	{
		float forwardSpeed = 0;
		// Needs a Rigidbody on the root of sensor_Center.
		forwardSpeed = Vector3.Dot (sensor_Center.root.GetComponent<Rigidbody> ().velocity, sensor_Center.forward);
		forwardSpeed *= 3.6f;
		detectionDistanceTemp = detectionDistance;

		return trans.TransformDirection (Vector3.forward) * detectionDistanceTemp;
	}

	private bool isHavaSomeThing(Vector3 position,Vector3 direction,out RaycastHit hit,float detectionDistance,LayerMask detectionLayer){

		Debug.DrawRay (position,direction, Color.red);
		if (Physics.Raycast (position, direction, out hit, detectionDistance, detectionLayer)) {
			// Only the nearest hit is checked, so a trigger in front hides a solid collider behind
			// it.
			if (hit.collider.isTrigger) {
				return false;
			} else {
				return true;
			}
		} else {
			return false;
		}

	}

	void OnDrawGizmos(){
		if (Application.isPlaying) {
			Transform dir = transform.Find ("Direction");
			Vector3 forward = dir.TransformDirection (Vector3.forward) * 10;
			Debug.DrawRay (dir.position, forward, Color.blue);
		}

	
	}
}

/*
 * Turns steering, brake and speed-limit logic into WheelCollider commands for a car with
 * rear-wheel drive and front-wheel steering, and keeps the visible wheel meshes on their
 * colliders. Other code writes SteerInput, BrakeInput and CanAutoRun. Each frame LateUpdate picks
 * torque or braking, steers, syncs the meshes and applies brake torque, in that order. The
 * BrakeInput setter and LateUpdate share the isSet latch, so a full brake written during a frame
 * holds until the next LateUpdate clears it.
 */
using UnityEngine;

public class AICarEngine : MonoBehaviour {
	public Transform wheelFL,wheelFR,wheelRL,wheelRR;
	public Transform[] otherWheel;
	public WheelCollider wFL,wFR,wRL,wRR;
	public WheelCollider[] otherWheelCollider;

	public float currentAngle;
	public float currentSpeed;
	public Transform centerOfMass;
	private float currentPower;

	/// <summary>
	/// Latch that is true once BrakeInput has received 1 in the current frame; LateUpdate clears
	/// it.
	/// </summary>
	private bool isSet = false;

	private float steerInput = 0f;
	private float motorInput = 0f;
	private float brakeInput = 0f;




	public float SteerInput {
		get {
			return steerInput;
		}
		set {
			steerInput = value;
		}
	}

	public float MotorInput {
		get {
			return motorInput;
		}
		set {
			motorInput = value;
		}
	}

	public float BrakeInput {
		get {
			return brakeInput;
		}
		// After a value of 1, writes are ignored until isSet is cleared, so writing 1 then 0.3 in
		// one frame leaves brakeInput at 1.
		set{
			if (!isSet) {
				if (value == 1) {
					brakeInput = value;
					isSet = true;
				} else {
					brakeInput = value;
				}
			}
		}
	}

	public float steerMax = 33f;
	public float maxSpeed = 50f;
	public float brakeMax = 1000f;
	public float maxPower = 300f;

	private bool canAutoRun = true;
	public bool CanAutoRun {
		get {
			return canAutoRun;
		}
		set {
			canAutoRun = value;
		}
	}

	void Start () {
		// Falls back to a child named CenterOfMass; with neither, the Rigidbody keeps its own
		// centre of mass.
		if (!centerOfMass) {
			centerOfMass = transform.Find("CenterOfMass");
		}
		if (centerOfMass) {
			// Scales the marker's local position per axis by the car's localScale, so (0, -0.5, 0)
			// with scale 2 becomes (0, -1, 0).
			GetComponent<Rigidbody> ().centerOfMass = new Vector3 (centerOfMass.localPosition.x * transform.localScale.x,
										centerOfMass.localPosition.y * transform.localScale.y,
										centerOfMass.localPosition.z * transform.localScale.z);
		}
	}
	
	void LateUpdate () {
		if(!canAutoRun)
			return;
		if (brakeInput * brakeMax <= 0f) {
			// Converts velocity magnitude from m/s to km/h before comparing with maxSpeed, so
			// 1 m/s reads as 3.6 here.
			float carSpeed = transform.GetComponent<Rigidbody>().velocity.magnitude;
			carSpeed = Mathf.Abs(carSpeed*3.6f);
			if ( carSpeed >= maxSpeed) {
				wRL.motorTorque = 0;
				wRR.motorTorque = 0;
				// With brakeMax 1000 this is 100 brake torque. brakeInput then stays at 0.1 until
				// some caller writes it, so later frames take the braking branch and get no drive
				// torque.
				brakeInput = 0.1f;
			} else {
				currentPower = maxPower;

				wRL.motorTorque = currentPower;
				wRR.motorTorque = currentPower;
			}
		} else
		{
			wRL.motorTorque = 0f;
			wRR.motorTorque = 0f;
		}
		setWheelAngle (steerInput * steerMax);
		wheelTransformRotate ();

		WheelBrake (brakeInput * brakeMax);
		// Clears the latch only after the brake has been applied, so the next frame's BrakeInput
		// writes are accepted again.
		isSet = false;
	}

	public void SetCanRun(bool b){
		canAutoRun = b;
		if (!canAutoRun) {
			wRL.motorTorque = 0f;
			wRR.motorTorque = 0f;
			// Passes 1 directly, not scaled by brakeMax.
			WheelBrake (1f);
		}
	}

	public void WheelBrake(float brake){
		wRL.brakeTorque = brake;
		wRR.brakeTorque = brake;
	}

	public float RpmToMs(float Rpm,float Radius)
	{
		// Circumference 2πr times revolutions per second (rpm/60); for example 60 rpm at radius
		// 0.5 gives π, about 3.14 m/s.
		return (Mathf.PI * Radius * Rpm)/30f;
	}

	public void setWheelAngle(float angle){
		wFL.steerAngle = angle;
		wFR.steerAngle = angle;
		// Turns the front wheels' parent transforms to the same Y angle as the colliders, keeping
		// their X and Z.
		wheelFL.parent.localEulerAngles = new Vector3 (wheelFL.parent.localEulerAngles.x, angle, wheelFL.parent.localEulerAngles.z);
		wheelFR.parent.localEulerAngles = new Vector3 (wheelFR.parent.localEulerAngles.x, angle, wheelFR.parent.localEulerAngles.z);
	}

	public void wheelTransformRotate(){
		Quaternion q = transform.rotation;
		Vector3 v ;
		// The out parameters overwrite q, so its starting value is never used.
		wFL.GetWorldPose (out v,out q);
		wheelFL.transform.position = v;
		wheelFL.transform.rotation = q;

		wFR.GetWorldPose (out v,out q);
		wheelFR.transform.position = v;
		wheelFR.transform.rotation = q;

		wRL.GetWorldPose (out v,out q);
		wheelRL.transform.position = v;
		wheelRL.transform.rotation = q;

		wRR.GetWorldPose (out v,out q);
		wheelRR.transform.position = v;
		wheelRR.transform.rotation = q;

		// Extra wheels are synced only when both arrays are non-empty and equal in length, and
		// they are paired by index.
		if (otherWheel.Length > 0 && otherWheelCollider.Length == otherWheel.Length) {
			for (int i = 0; i < otherWheel.Length; i++) {
				otherWheelCollider [i].GetWorldPose (out v, out q);
				otherWheel [i].transform.position = v;
				otherWheel [i].transform.rotation = q;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// AI 车的驾驶: stands braked until isBegin is set (the player entered BeginAiCarTrigger, or the
/// truck is full: AITrunkCarriage), then drives AICarEngine toward the AIWayPoints under
/// wayPointsRoot in order: it steers at the current point and takes its aiCarMaxSpeed, and it brakes
/// while AICarSensors or AICubeSensor see something ahead and for aiCarWaitTime after reaching a
/// point. It stops at the last point.
/// </summary>
public class AICarController : MonoBehaviour {

	public bool isBegin = false;
	public Transform wayPointsRoot;

	private AICarEngine aiCarEngine;
	private AICarSensors aiCarSensors;
	private AICubeSensor aiCubeSensor;
	private AIWayPoint[] wayPoints;
	private int currentWpNum = 0;
	private float waitTime = 0f;

	void Start () {
		aiCarEngine = GetComponent<AICarEngine> ();
		aiCarSensors = GetComponent<AICarSensors> ();
		aiCubeSensor = GetComponentInChildren<AICubeSensor> ();
		wayPoints = wayPointsRoot.GetComponentsInChildren<AIWayPoint> ();
	}

	// 当前要去的路点; 开始之前和最后一个之后为 null
	AIWayPoint CurrentWayPoint {
		get {
			return isBegin && currentWpNum < wayPoints.Length ? wayPoints [currentWpNum] : null;
		}
	}

	void Update () {
		AIWayPoint wp = CurrentWayPoint;
		aiCarEngine.SetCanRun (wp != null);
		if (wp == null) {
			return;
		}

		Vector3 local = transform.InverseTransformPoint (wp.transform.position);
		aiCarEngine.SteerInput = Mathf.Clamp (Mathf.Atan2 (local.x, local.z) * Mathf.Rad2Deg / aiCarEngine.steerMax, -1f, 1f);
		aiCarEngine.maxSpeed = wp.aiCarMaxSpeed;

		bool stop = aiCarSensors.LeftHave || aiCarSensors.CenterHave || aiCarSensors.RightHavae || aiCubeSensor.IsTriggeredSomeThing;
		if (waitTime > 0f) {
			waitTime -= Time.deltaTime;
			stop = true;
		}
		aiCarEngine.MotorInput = stop ? 0f : 1f;
		aiCarEngine.BrakeInput = stop ? 1f : 0f;
	}

	// 到达路点: 在这里等 aiCarWaitTime, 然后去下一个
	void OnTriggerEnter (Collider other) {
		AIWayPoint wp = other.GetComponent<AIWayPoint> ();
		if (wp && wp == CurrentWayPoint) {
			waitTime = wp.aiCarWaitTime;
			currentWpNum++;
		}
	}
}

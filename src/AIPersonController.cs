/*
 * Walks an animated pedestrian along waypoints by feeding Speed and Direction to her Animator each
 * frame. Waypoints are the children of a root in hierarchy order, and AIPersonWayPoint triggers
 * move the target index and set the speed. A hit by a Player-layer body kills her, drops the hat
 * and shows the failure screen after failureTime. When the hat reaches the ground, MaoziCollider
 * sets isWin, and after winTime the win animation and camera shot play. Both timers share
 * tempTime, and failure blocks the win branch.
 */
using UnityEngine;
using System.Collections;

public class AIPersonController : MonoBehaviour
{
	public Transform wayPointsRoot;
	/// <summary>
	/// Holds Transforms. Index currentWpNum is the current target, and any index at or past Count
	/// means stop.
	/// </summary>
	private ArrayList waypoints = new ArrayList();

	public float speed = 1f;
	public float maxVelocity = 10f;
	public float vstep = 0.1f;
	public float Speed{
		get{
			return speed;
		}
		set{
			speed = value;
		}
	}

	public float direction = 0f;
	public float Direction{
		get{
			return direction;
		}
		set{
			direction = value;
		}
	}

	public float currentSpeed = 1f;

	public Transform centerOfTransform;

	public Transform directionMode;

	private int wpBegin = 0;
	private int currentWpNum = 0;



	private Animator animator;


	public Transform maozi;
	private Collider maoziCollider;
	private MaoziCollider maoziColliderScript;
	private Transform maoziParent;

	public AudioClip jiaosheng;

	private FollowCamera followCamera;

	void Awake(){

		//添加路径点节点
		if (!wayPointsRoot) {
			if (GameObject.Find ("AI_WayPoints")) {
				wayPointsRoot = GameObject.Find ("AI_WayPoints").transform;
				AddWayPointName (wayPointsRoot);
			}
		} else {
			AddWayPointName (wayPointsRoot);
		}


		currentSpeed = speed;



		//掉帽子
		if (!maozi) {
			Debug.LogError ("maozi Is Null~~~~~~~!!!");
			// Returning here also skips the FollowCamera lookup below, leaving followCamera unset.
			return;
		}
		maoziCollider = maozi.GetComponent<Collider> ();
		maoziParent = maozi.parent;
		maoziColliderScript = maozi.GetComponent<MaoziCollider> ();
		if (!followCamera) {
			followCamera = GameObject.Find ("FollowCamera").GetComponent<FollowCamera> ();
		}
	}

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator> ();


		if (animator == null) {
			Debug.LogError ("No animator found:" + gameObject.name);
		}
	}
		
	int m = 10;
	int n;

	private bool isWin;
	private float winTime = 3f;

	private bool isFailure;
	private float failureTime = 3f;
	
	float tempTime = 0f;
	bool isNoUpdate = false;//游戏结束时不运行下面的代码
	bool isShowToPersonWin = false;
	// Update is called once per frame
	void Update ()
	{
		if (isNoUpdate) {
			
			return;
		}
		if (isFailure && !isNoUpdate) {
			
			// tempTime is shared with the win timer, so time already counted toward a win also
			// counts toward failure.
			tempTime += Time.deltaTime;

			if (tempTime > failureTime) {
				MonoSingleton<GameUI_Fail>.instance.ShowFail ();

				isNoUpdate = true;
			}
		}
		
		
		if (isWin && !isFailure && !isShowToPersonWin && !isNoUpdate) {
			
			tempTime += Time.deltaTime;
			
			if (tempTime > winTime) {
				animator.SetBool ("isWin", true);
				// Set once so the win animation and camera shot fire only once; the rest of Update
				// keeps running.
				isShowToPersonWin = true;
				followCamera.ShowToPersonWin (transform.Find ("Show"), 5f);
				transform.GetComponent<Collider> ().enabled = false;
				
			}
		}
		// Moves 2% of the remaining gap per frame, so going from 1 toward 3 gives 1.04 on the
		// first frame and speed eases in over many frames.
		currentSpeed = Mathf.Lerp (currentSpeed, Speed, 0.02f);


		// Past the last waypoint the person stops and takes that waypoint's facing. With no
		// waypoints she just stands.
		if (currentWpNum >= waypoints.Count) {
			animator.SetFloat ("Speed", 0f);
			if (waypoints.Count > 0) {
				Transform t = (Transform)waypoints [waypoints.Count - 1];
				transform.rotation = t.rotation;
			}
			return; 
		}
		Transform wp = (Transform)waypoints [currentWpNum];
		// A missing waypoint is only logged; the lines below still use it.
		if (!wp) {
			Debug.Log ("AI 人物没有找到目标点");
		}

		directionMode.LookAt (wp);
		//计算方向
		float dirAngle = calcDirectionOffset ();
		Direction = 0f;
		// Maps the signed angle to the animator range, saturating at 45°: 30° gives 0.667, and 90°
		// is clamped to 1.
		Direction = dirAngle / 45f;
		if (Direction > 1f) {
			Direction = 1f;
		}
		if (Direction < -1f) {
			Direction = -1f;
		}

		if (currentSpeed > maxVelocity)
			currentSpeed = maxVelocity;
		else if (currentSpeed < 0)
			currentSpeed = 0f;
		animator.SetFloat ("Speed", currentSpeed);
		animator.SetFloat ("Direction", Direction);
	}


	void AddWayPointName (Transform waypointNode)
	{
		if (!waypointNode) {
			Debug.LogError ("waypointNode is null~~~~!!!");
			return;
		}
		waypoints = new ArrayList ();

		int count = waypointNode.childCount;
		for (int j = 0; j < count; j++) {
			Transform t = waypointNode.GetChild (j);
			waypoints.Add (t);
		}
		
		// Always restarts at wpBegin, which is 0.
		currentWpNum = wpBegin;
		
	}

	//里面重置了currentWpNum
	public void SetAIWayPintInfo (AIPersonWayPoint aiWayPoint)
	{
		
		// Targets the waypoint after the one touched. Touching the last one sets the index to
		// Count, which stops her in Update.
		currentWpNum = aiWayPoint.IntNumber + 1;

		Speed = aiWayPoint.speed;
	}


	//计算目标点的方向和当前车的偏移角度
	private float calcDirectionOffset ()
	{
		Vector3 originForward;
		Vector3 dirForward;
		// Takes each transform's local-space view of world forward, flattened to XZ below, so the
		// angle is between the two facings.
		originForward = centerOfTransform.InverseTransformDirection (Vector3.forward);
		dirForward = directionMode.InverseTransformDirection (Vector3.forward);
		Vector2 a = Vector2.zero;
		a.x = originForward.x;
		a.y = originForward.z;

		Vector2 b = Vector2.zero;
		b.x = dirForward.x;
		b.y = dirForward.z;

		float angle = Vector2.Angle (a, b);
		// The cross-product sign gives the turn side: a = (0, 1) and b = (1, 0) give d = 1, so the
		// result is -90.
		float d = b.x * a.y - a.x * b.y;
		if (d > 0)
			angle = -angle;

		return angle;
	}

	private void GameWin ()
	{
		MonoSingleton<GameTask>.instance.CompleteTask (0);
	}


	
	void OnCollisionEnter (Collision collisionInfo)
	{
		
		foreach (ContactPoint contact in collisionInfo.contacts) {
			
			// Only contacts on this body's own collider against anything whose root is on the
			// Player layer count as a hit, and only the first of them.
			if (contact.otherCollider.transform.root.gameObject.layer == LayerMask.NameToLayer ("Player")
				&& contact.thisCollider == transform.GetComponent<Collider> () && !isFailure) {
				transform.GetComponent<Collider> ().enabled = false;
				animator.SetBool ("isDead", true);
				maoziColliderScript.SeparationWithRoot ();
				
				NGUITools.PlaySound (jiaosheng, 0.7f);
				
				// Starts the failure timer in Update and shuts off the win branch.
				isFailure = true;
				followCamera.ShowToPersonDead (transform.Find ("Show"), 5f);
			}
		}
		
	}

	public void MaoziDiaoDi ()
	{
		// Starts the win timer in Update unless failure is already set.
		isWin = true;
	}
}

/*
 * Measures how far the machine travels over the ground and reacts to its collisions. Awake places
 * the Rigidbody's center of mass from a child named "MassOfCenter". Each frame, Update compares
 * the current x/z position with the one stored last frame and reports the step to GameManager.
 * OnCollisionEnter can trigger a collision sound and failure UI, and it moves the ATPlane to the
 * mean contact point when the other object is on the "ATCollider" layer. Subclasses provide the
 * driving and share the speed constants and ground-contact flags.
 */
using UnityEngine;

public class ExcavatorMove : MonoBehaviour {
    
    public FollowCamera followCamera;
    public ATPlaneController ATPlane;

    /// <summary>
    /// Tuning shared with subclasses. ExcavatorTrackMove uses maxSpeed as its top speed in units
    /// per second, acceleration times three as its coast-down rate, and rotationSpeed as degrees
    /// per second at full turn input.
    /// </summary>
    protected float acceleration = 5f;
    protected float maxSpeed = 5f;
    protected float rotationSpeed = 15.0f;

    private bool isDragjoystick;
    public bool IsDragjoystick
    {
        get { return isDragjoystick; }
        set { isDragjoystick = value; }
    }

    private Vector2 oldPosition;
    /// <summary>
    /// Gates collision reports. The first qualifying hit sets it to false, so only one sound and
    /// failure popup is shown until other code sets it to true again.
    /// </summary>
    public bool isMoved;

    public virtual float LeftTrackInput { get; set; }
    public virtual float RightTrackInput { get; set; }

    protected bool isLeftContactGround;
    protected bool isRightContactGround;

    protected float currentVelocity;

    private Transform massPosition;

    private Vector2 newPosition = Vector2.zero;

    protected void Awake( )
    {
        followCamera = GameObject.FindGameObjectWithTag ( "MainCamera" ).GetComponent<FollowCamera> ( );

        var position = transform.Find ( "MassOfCenter" ).localPosition;

        // The child's local offset is multiplied by this object's scale, one axis at a time. For
        // example, (0, 1, 0.5) at scale (2, 2, 2) gives a center of mass of (0, 2, 1).
        GetComponent<Rigidbody> ( ).centerOfMass = new Vector3 ( position.x * transform.localScale.x , position.y * transform.localScale.y , position.z * transform.localScale.z );
    }
    
	// Use this for initialization
	protected void Start ( ) {
        ResetOldPosition ( );
	}
	
	// Update is called once per frame
	protected void Update ( ) {
        CalculateMoveDistance ( );
	}

    private void SetMassOfCenter()
    {
        massPosition = transform.Find ( "MassOfCenter" );

        GetComponent<Rigidbody> ( ).centerOfMass = new Vector3 ( massPosition.position.x * transform.localScale.x , massPosition.position.y * transform.localScale.y , massPosition.position.z * transform.localScale.z );
    }

    private void ResetOldPosition( )
    {
        // The world z goes into the vector's y, so distances are measured on the horizontal plane
        // only and height changes are ignored.
        oldPosition.x = transform.position.x;
        oldPosition.y = transform.position.z;
    }

    private void CalculateMoveDistance( )
    {
        newPosition.x = transform.position.x;
        newPosition.y = transform.position.z;

        // Resetting the old position after each check means this is only this frame's step. A move
        // from (0,0) to (0.003,0.004) reports 0.005, while steps of 0.001 or less are not
        // reported.
        var distance = Vector2.Distance ( oldPosition , newPosition );

        if (distance > 0.001f)
        {
            GameManager.Instance ( ).ChangeDistance ( distance );
        }

        ResetOldPosition ( );
    }

    void OnCollisionEnter(Collision collision)
    {
        var isCollider = false;
        var contactPosition = Vector3.zero;
        var ATColliderNum = 0;

        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.thisCollider.transform.name == "p1" || contact.thisCollider.transform.name == "p2" || contact.thisCollider.transform.name == "p3")
            {
                if (contact.otherCollider.gameObject.layer != LayerMask.NameToLayer ( "Terrain" ))
                {
                    isCollider = true;
                }
            }
            else if (contact.thisCollider.transform.name == "car_body" || contact.otherCollider.transform.name == "car_body" || contact.thisCollider.transform.name == "Floor" || contact.otherCollider.transform.name == "Floor")
            {
                // Contacts with objects on the "CanCollision" or "TaskProps" layers never count as
                // a crash.
                if (contact.thisCollider.gameObject.layer != LayerMask.NameToLayer ( "CanCollision" ) &&
                    contact.otherCollider.gameObject.layer != LayerMask.NameToLayer ( "CanCollision" ) &&
                    contact.thisCollider.gameObject.layer != LayerMask.NameToLayer ( "TaskProps" ) &&
                    contact.otherCollider.gameObject.layer != LayerMask.NameToLayer ( "TaskProps" ))
                {
                    if (isMoved)
                    {
                        isMoved = false;
                        // In Kid mode isMoved is still cleared, but no sound or popup follows.
                        if (Way.m_currentWay != EWay.Kid)
                        {
                            SoundController.Instance.PlayColliderFloor ( );
                            MonoSingleton<GameUI_Collider>.instance.ShowCollider ( EFailType.Collider );
                        }
                    }
                }
            }


            // The other object's layer is the same for every contact in this collision, so either
            // all of its contacts are summed here or none are.
            if (collision.gameObject.layer == LayerMask.NameToLayer ( "ATCollider" ))
            {
                contactPosition += contact.point;
                ATColliderNum++;
            }
        }

        contactPosition /= ATColliderNum;

        // The plane is shown at the averaged contact point and turned toward this machine.
        // OnCollisionExit in ExcavatorTrackMove hides it again.
        if (collision.gameObject.layer == LayerMask.NameToLayer ( "ATCollider" ) && ATPlane)
        {
            ATPlane.gameObject.SetActive ( true );
            ATPlane.transform.position = contactPosition;

            ATPlane.LookAtTarget ( transform );
        }
    }
}

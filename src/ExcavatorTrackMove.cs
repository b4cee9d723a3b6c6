/*
 * Drives a tracked excavator from two track inputs. Each frame, Update turns the machine's
 * move-sound flag on while either input is non-zero, then calls excavatorMove, then the base
 * Update, which records the distance moved. excavatorMove converts the inputs into a forward speed
 * along local x and a turn about local y, and sets each TrackRotate's speed and gear so the tracks
 * animate. Collision callbacks keep the per-side ground flags inherited from ExcavatorMove, reset
 * the failure gate, and show or hide the ATPlane.
 */
using UnityEngine;

public class ExcavatorTrackMove : ExcavatorMove {

    public TrackRotate leftTrack;
    public TrackRotate rightTrack;
    
    private float leftTrackInput;
    
    public override float LeftTrackInput
    {
        get { return leftTrackInput; }
        set { leftTrackInput = value; }
    }

    private float rightTrackInput;

    public override float RightTrackInput
    {
        get { return rightTrackInput; }
        set { rightTrackInput = value; }
    }

    private float moveInput;
    private float rotateInput;
    Vector3 TempVector = Vector3.zero;
    
    void Awake()
    {
        base.Awake();
    }

    void Start () {
        base.Start();
    }

    void Update () {

        // Any non-zero input counts as moving, however small.
        if (Mathf.Abs(rightTrackInput) > 0 || Mathf.Abs(leftTrackInput) > 0)
        {
            SoundController.Instance.CanPlayerExcavatorOnMove = true;
        }
        else
        {
            SoundController.Instance.CanPlayerExcavatorOnMove = false;  
        }

        // Movement runs before base.Update so the distance check sees this frame's translation.
        excavatorMove ( rightTrackInput , leftTrackInput );

        base.Update();
    }

    void excavatorMove( float rightInput , float leftInput )
    {
        // The mean of the inputs gives the forward drive and their difference gives the turn. With
        // left 1 and right 0.5, moveInput is 0.75 and the velocity is 0.75 × 5 = 3.75. rotateInput
        // is 0.5, giving 0.5 × 15 = 7.5 degrees per second.
        moveInput = ( rightInput + leftInput ) * 0.5f;
        rotateInput = leftInput - rightInput;

        var speedDrop = 0f;

        if (moveInput > 0)
        {
            // Speed follows the input directly, with no ramp up. Inputs above 1 in size are capped
            // at ±maxSpeed.
            currentVelocity = moveInput * maxSpeed;
            if (currentVelocity < 0) currentVelocity = 0;
            if (currentVelocity > maxSpeed) currentVelocity = maxSpeed;
        }
        else if (moveInput < 0)
        {
            currentVelocity = moveInput * maxSpeed;
            if (currentVelocity > 0) currentVelocity = 0;
            if (currentVelocity < -maxSpeed) currentVelocity = -maxSpeed;
        }
        else
        {
            // With no drive input the speed decays at acceleration × 3 = 15 units per second. At
            // 60 fps that is 0.25 per frame, so full speed of 5 reaches zero in about a third of a
            // second. The speed never crosses zero while decaying.
            speedDrop = acceleration * 3 * Time.deltaTime;

            if (currentVelocity > 0)
            {
                if (currentVelocity - speedDrop >= 0)
                {
                    currentVelocity -= speedDrop;
                }
                else
                {
                    currentVelocity = 0;
                }
            }
            else if (currentVelocity < 0)
            {
                if (currentVelocity + speedDrop <= 0)
                {
                    currentVelocity += speedDrop;
                }
                else
                {
                    currentVelocity = 0;
                }
            }
        }

        // While ToothTrigger.isTrigger is set, the machine neither moves nor turns, but
        // currentVelocity is still updated.
        if(!ToothTrigger.isTrigger)
        {
            // The machine moves along its own x axis, so local x is forward.
            TempVector.x = currentVelocity * Time.deltaTime;
            TempVector.y = 0f;
            TempVector.z = 0f;
            transform.Translate ( TempVector );
        }
        

        // These track speeds and gears are written again further down from the raw inputs within
        // this same call, so the later values are the ones left in place after the call.
        if (currentVelocity > 0)
        {
            leftTrack.rotateSpeed = currentVelocity * 0.4f;
            leftTrack.trackGear = TrackGear.Forward;

            rightTrack.rotateSpeed = currentVelocity * 0.4f;
            rightTrack.trackGear = TrackGear.Forward;

            
        }
        else if (currentVelocity < 0)
        {
            leftTrack.rotateSpeed = -currentVelocity * 0.4f;
            leftTrack.trackGear = TrackGear.Break;

            rightTrack.rotateSpeed = -currentVelocity * 0.4f;
            rightTrack.trackGear = TrackGear.Break;
        }
        else
        {
            leftTrack.rotateSpeed = 0;
            rightTrack.rotateSpeed = 0;
            leftTrack.trackGear = TrackGear.Null;
            rightTrack.trackGear = TrackGear.Null;
        }

        // Speeds of 0.05 or less snap to zero. This happens after the track visuals were set, so
        // it takes effect on the next frame.
        if (Mathf.Abs(currentVelocity) <= 0.05f)
        {
            currentVelocity = 0;
        }

        if(!ToothTrigger.isTrigger)
        {
            TempVector.x = 0;
            TempVector.y = rotateInput * rotationSpeed * Time.deltaTime;
            TempVector.z = 0;
            transform.Rotate ( TempVector );
        }
        

        // When only one input is pressed, the idle track is given 20% of it with the same sign.
        // Left 0.5 makes the right track spin at 0.1 forward. This changes only the local copies,
        // after movement is already applied, so it affects the track animation only.
        if (Mathf.Abs(leftInput) > 0.02f && rightInput == 0)
        {
            rightInput = leftInput * 0.2f;
        }

        if (Mathf.Abs(rightInput) > 0.02f && leftInput == 0)
        {
            leftInput = rightInput * 0.2f;
        }

        // Track visual speed is the size of the input, and the sign picks the gear: Forward,
        // Break, or Null at exactly zero.
        leftTrack.rotateSpeed = Mathf.Abs ( leftInput );
        rightTrack.rotateSpeed = Mathf.Abs ( rightInput );

        if (leftInput > 0)
        {
            leftTrack.trackGear = TrackGear.Forward;
        }
        else if (leftInput < 0)
        {
            leftTrack.trackGear = TrackGear.Break;
        }
        else
        {
            leftTrack.trackGear = TrackGear.Null;
        }

        if (rightInput > 0)
        {
            rightTrack.trackGear = TrackGear.Forward;
        }
        else if (rightInput < 0)
        {
            rightTrack.trackGear = TrackGear.Break;
        }
        else
        {
            rightTrack.trackGear = TrackGear.Null;
        }

    }

    // Cleared before each physics step; the step's first stay callback sets it.
    bool isGroundCounted;

    void FixedUpdate()
    {
        isGroundCounted = false;
    }

    /// <summary>
    /// The ground flags are recomputed from scratch on the first stay callback of each physics
    /// step, so every colliding object that reports in that step adds to them.
    /// </summary>
    void OnCollisionStay( Collision collision )
    {
        if (!isGroundCounted)
        {
            isGroundCounted = true;
            isLeftContactGround = false;
            isRightContactGround = false;
        }

        foreach (ContactPoint contact in collision.contacts)
        {
            // On contacts involving the body, a Ground or Terrain layer marks a side only when the
            // track itself is one of the two colliders. Any other layer that is not exempt counts
            // as a crash.
            if(contact.thisCollider.transform.name == "car_body" || contact.otherCollider.transform.name == "car_body")
            {
                if (contact.otherCollider.transform.gameObject.layer == LayerMask.NameToLayer ( "Ground" ) || 
                     contact.thisCollider.transform.gameObject.layer == LayerMask.NameToLayer ( "Ground" )||
                     contact.otherCollider.transform.gameObject.layer == LayerMask.NameToLayer("Terrain")||
                     contact.thisCollider.transform.gameObject.layer == LayerMask.NameToLayer("Terrain"))
                {
                    if ((contact.thisCollider.transform == leftTrack.transform) || (contact.otherCollider.transform == leftTrack.transform))
                    {
                        isLeftContactGround = true;
                    }
                    else if ((contact.thisCollider.transform == rightTrack.transform) || (contact.otherCollider.transform == rightTrack.transform))
                    {
                        isRightContactGround = true;
                    }
                }
                else if (contact.thisCollider.gameObject.layer != LayerMask.NameToLayer ( "CanCollision" ) &&
                    contact.otherCollider.gameObject.layer != LayerMask.NameToLayer ( "CanCollision" ) &&
                    contact.thisCollider.gameObject.layer != LayerMask.NameToLayer ( "TaskProps" ) &&
                    contact.otherCollider.gameObject.layer != LayerMask.NameToLayer ( "TaskProps" ))
                {
                    if (isMoved)
                    {
                        isMoved = false;
                        // The continue only skips the popup for this contact. isMoved is already
                        // false, so later contacts will not report.
                        if (Way.m_currentWay == EWay.Kid)continue;
                        MonoSingleton<GameUI_Collider>.instance.ShowCollider ( EFailType.Collider );
                    }
                }
            }
            else if ((contact.thisCollider.transform == leftTrack.transform) || (contact.otherCollider.transform == leftTrack.transform))
            {
                isLeftContactGround = true;
            }
            else if ((contact.thisCollider.transform == rightTrack.transform) || (contact.otherCollider.transform == rightTrack.transform))
            {
                isRightContactGround = true;
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Both flags are cleared when any single collision ends, even if another object is still
        // touching. The next stay callback sets them again.
        isLeftContactGround = false;
        isRightContactGround = false;

        if (collision.gameObject.layer == LayerMask.NameToLayer ( "ATCollider" ) && ATPlane)
        {
            ATPlane.gameObject.SetActive ( false );
        }
    }
}

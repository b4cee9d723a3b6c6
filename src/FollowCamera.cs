/*
 * Positions a camera that orbits a follow point, CurrentTarget, which LateUpdate first eases
 * toward whichever transform SetCurrentTarget last chose (the body target after Start). A
 * CAMERAMODE state machine then sets yaw and pitch. Swipes drive the x and y offsets in HANDLE,
 * and timed modes spin or tilt the view and then hand control back to HANDLE. SHOWSCREEN flies
 * along waypoints, and the CHANGEVIEW modes glide into or out of a cab pose, where the camera is
 * parented and swipes turn it locally. Pinches change the wanted distance, linecasts toward the
 * viewport corners shorten it when geometry is in the way, and a downward ray raises the pitch
 * when terrain is close. Awake must find the scene objects before Start and the touch handlers use
 * them.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {


    /// <summary>
    /// Last read position of ctrans; MoveToTargetPositin refreshes it every frame and eases
    /// CurrentTarget toward it.
    /// </summary>
    private Vector3 targetLocalPosition;
    /// <summary>
    /// Orbit pose computed once by ChangeView() when leaving the cab; CHANGEVIEW_OUT glides to this
    /// fixed pose, so the glide does not follow the target while it runs.
    /// </summary>
    private Quaternion cameraTempRotation;
    private Vector3 cameraTempPosition;
    /// <summary>
    /// Lower pitch bound in degrees; ShowToPersonDead and ShowToPersonWin overwrite it with their
    /// distance argument.
    /// </summary>
    public float yMinLimit = 0f;
    /// <summary>
    /// Distance actually used to place the camera. Start copies distance into it; after that
    /// RayCastSomeThing sets it outright, or the no-ray path eases it toward distance.
    /// </summary>
    private float dist = 0f;
    /// <summary>
    /// Yaw offset in degrees added to the follow point's own yaw; 0 puts the camera straight behind
    /// it, because the camera sits at rotation × (0, 0, -dist). Swipes change it, and
    /// SetCurrentTarget may jump it to ±90.
    /// </summary>
    public float x = 0f;
    /// <summary>
    /// Absolute pitch in degrees used by HANDLE; swipes, SHOWVIEW, OVERSHOW and the terrain lift
    /// change it, and it is passed to MathTools.ClampAngle with yMinLimit..yMaxLimit.
    /// </summary>
    public float y = 0f;
    private float distanceTemp = 0.0f;
    /// <summary>
    /// Layers LineHit treats as obstacles; Start overwrites whatever the Inspector holds with
    /// Default and Ground.
    /// </summary>
    public LayerMask isIgnoreColliders;
    /// <summary>
    /// Set in Awake to the Terrain layer alone; only ChackDownTerrain uses it.
    /// </summary>
    private LayerMask chackTerrainLayer;
    /// <summary>
    /// Fraction of the remaining gap CurrentTarget closes per frame, scaled by deltaTime × 60, so
    /// 0.05 means 5% a frame at 60 fps and about the same speed per second at other frame rates.
    /// </summary>
    public float moveTargetSpeed = 0.05f;
    /// <summary>
    /// Wanted zoom distance changed by pinches; LateUpdate clamps it to distMinLimit..distMaxLimit
    /// before use.
    /// </summary>
    public float distance = 15f;
    public float yMaxLimit = 85f;
    public float distMinLimit = 10f;
    public float distMaxLimit = 50f;
    public float distDamping = 4.0f;//距离阻尼
    public float height = 5f;
    /// <summary>
    /// Multiplies deltaTime to give the LerpAngle factor: at 3 and 60 fps each frame closes 5% of
    /// the remaining angle. In SHOWVIEW and OVERSHOW it also sets the pitch step, damping ×
    /// deltaTime × 10, which is 0.5 degree a frame here.
    /// </summary>
    public float rotationDamping = 3f;//角度阻尼
    /// <summary>
    /// When true, dist comes from RayCastSomeThing with no damping; when false, dist eases toward
    /// distance using distDamping.
    /// </summary>
    public bool useRay = true;

    /// <summary>
    /// Pitch in degrees at or below which SHOWVIEW stops lowering the view and returns to HANDLE.
    /// </summary>
    private float toy = 30f;
    private float wantedRotationAnglex = 0f;
    private float wantedRotationAngley = 0f;
    private float currentRotationAnglex = 0f;
    private float currentRotationAngley = 0f;
   /// <summary>
   /// Number of full turns AUTO makes before it returns to HANDLE.
   /// </summary>
   private int rotateNum = 1;
    private Quaternion nQua;
    /// <summary>
    /// Degrees AUTO has turned so far; it is reset to 0 when the turns are done.
    /// </summary>
    private float angleNum = 0.0f;

    private float temp_x = 0f;
    private float temp_y = 0f;

    /// <summary>
    /// Wanted local yaw and pitch in the cab view. On_Swipe keeps them within Min_X..Max_X and
    /// Min_Y..Max_Y, and ChangeView() resets them to 0 when leaving the cab.
    /// </summary>
    public float inner_x = 0;
    public float inner_y = 0;

    /// <summary>
    /// Follow point the camera orbits and looks at. It is moved toward ctrans rather than attached
    /// to it, which smooths target switches.
    /// </summary>
    public Transform CurrentTarget;
    /// <summary>
    /// Awake looks these controls up; the touch handlers compare their finger indices and drag
    /// flags so that a finger on a control does not also turn or zoom the camera.
    /// </summary>
    public HandDrag handDrag1;
    public HandDrag handDrag2;
    public HandDrag handDrag3;
    public HandDrag moveTrack1;
    public HandDrag moveTrack2;
    public RotateButton leftButton;
    public RotateButton rightButton;
    public EasyJoystick joystick;
    ExcavatorMove excavatorMove;
    public ExcavatorController excavatorController;

    private GameObject playerControl;
    /// <summary>
    /// Transform that CurrentTarget follows; Start and SetCurrentTarget choose it.
    /// </summary>
    private Transform ctrans;
    /// <summary>
    /// Found on CarInCameraPos's parent; shaking is turned off while the camera is in the cab and
    /// turned back on when it leaves.
    /// </summary>
    private BodyShake bodyShake;

    private RaycastHit rayHit;

    /// <summary>
    /// Modes LateUpdate switches on. HANDLE, AUTO, SHOWVIEW and OVERSHOW fall through to the shared
    /// distance and placement code; the others place the camera themselves or leave it where it is.
    /// </summary>
    public enum CAMERAMODE
    {
        AUTO = 0,
        HANDLE,
        SHOWVIEW,
        OVERSHOW,
        SHOWSCREEN,
        Excavator_INNER,
        CHANGEVIEW_IN,
        CHANGEVIEW_OUT,
        DEFAULT
    }
    /// <summary>
    /// Start forces HANDLE, so the Inspector value has no effect.
    /// </summary>
    public CAMERAMODE cameraMode = CAMERAMODE.HANDLE;

    /// <summary>
    /// Last screen position of the finger that owns the camera swipe; each swipe step rotates by
    /// the difference from it.
    /// </summary>
    private Vector2 ptCache = Vector2.zero;

    public Transform target_body;
    public Transform target_arms;
    /// <summary>
    /// Cab camera pose; the CHANGEVIEW_IN glide ends here, and the camera is then parented to it.
    /// </summary>
    public  Transform CarInCameraPos;    

    /// <summary>
    /// Retargets the follow point and may swing the yaw offset to a side view, but only when
    /// CurrentTarget is not already at the new target's position. For the arms target, and for any
    /// other target, an offset within ±45 degrees (looking from behind) becomes +90 or -90 by its
    /// sign, so x = 30 gives 90 and x = 0 gives -90. For the body target, only offsets beyond ±135
    /// (looking from the front) are pulled to ±90. HANDLE then eases toward the new x.
    /// </summary>
    public void SetCurrentTarget(Transform target) {
        ctrans = target;
        targetLocalPosition = target.position;
        if (target == target_arms)
        {
            if (!isCurrentPositionToTargetPosition() && x > -45 && x < 45)
            {
                if (x > 0)
                {
                    x = 90;
                }
                else
                {
                    x = -90;
                }
            }
        }
        else if (target == target_body)
        {
            if (!isCurrentPositionToTargetPosition())
            {
                
                if (x > 135)
                {
                    x = 90;
                }
                else if (x < -135)
                {
                    x = -90;
                    
                }
            }
        }
        else
        {
            if (!isCurrentPositionToTargetPosition() && x > -45 && x < 45)
            {
                if (x > 0)
                {
                    x = 90;
                }
                else
                {
                    x = -90;
                }
            }
        }
       
    }

    /// <summary>
    /// Unity's Vector3 == allows a tiny tolerance; MoveToTargetPositin snaps the last 0.02 onto the
    /// target so that this can become true.
    /// </summary>
    public bool isCurrentPositionToTargetPosition(){
        return CurrentTarget.position == targetLocalPosition;
    }
   


    void Awake()
    {
        // These scene paths are preconditions: if one is missing, Find returns null and the
        // chained GetComponent call throws.
        handDrag1 = GameObject.Find("Controllers/Arms1Controller").GetComponent<HandDrag>();
        handDrag2 = GameObject.Find("Controllers/Arms2Controller").GetComponent<HandDrag>();
        handDrag3 = GameObject.Find("Controllers/Arms3Controller").GetComponent<HandDrag>();
        // MoveController_Double must carry at least two HandDrag components; the first and second
        // become the two track controls.
        moveTrack1 = GameObject.Find("Controllers/MoveController_Double").GetComponents<HandDrag>()[0];
        moveTrack2 = GameObject.Find("Controllers/MoveController_Double").GetComponents<HandDrag>()[1];

        // The fireworks object is created once here from the Resources prefab and left inactive.
        Object fireWorksPrefab = Resources.Load("FireWorksCamera", typeof(Object));
        fireWorks = Instantiate(fireWorksPrefab) as GameObject;
        fireWorks.SetActive(false);

        leftButton = GameObject.Find("Controllers/LeftRotateButton").GetComponent<RotateButton>();
        rightButton = GameObject.Find("Controllers/RightRotateButton").GetComponent<RotateButton>();

        // Each lookup searches for the Player-tagged object again; the targets, the cab pose and
        // the follow point all sit at fixed paths under it.
        target_body = GameObject.FindGameObjectWithTag("Player").transform.Find("axis0/car_body_NULL/BodyTarget");
        // An arms target assigned in the Inspector is kept; only an empty field is looked up.
        if (!target_arms)
        {
            target_arms = GameObject.FindGameObjectWithTag("Player").transform.Find("axis0/car_body_NULL/axis1/arm1/axis2/arm2/axis3/arm3/ArmsTarget");
        }
        CarInCameraPos = GameObject.FindGameObjectWithTag("Player").transform.Find("axis0/car_body_NULL/driverroom/CarInCameraPos");
        CurrentTarget = GameObject.FindGameObjectWithTag("Player").transform.Find("axis0/car_body_NULL/CurrentTarget");
        // Builds the culling mask by OR-ing one bit per named layer, so the camera renders only
        // these layers.
        GetComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer("Default") | 
                                              1 << LayerMask.NameToLayer("TransparentFX") |
                                              1 << LayerMask.NameToLayer("Ignore Raycast") | 
                                              1 << LayerMask.NameToLayer("Water") | 
                                              1 << LayerMask.NameToLayer("Ground") | 
                                              1 << LayerMask.NameToLayer("boolground") | 
                                              1 << LayerMask.NameToLayer("arm3") |
                                              1 << LayerMask.NameToLayer("Terrain") | 
                                              1 << LayerMask.NameToLayer("Soil") | 
                                              1 << LayerMask.NameToLayer("Player") |
                                              1 << LayerMask.NameToLayer("TaskProps") |
                                              1 << LayerMask.NameToLayer("CanCollision") |
                                              1 << LayerMask.NameToLayer("AICar") |
                                              1 << LayerMask.NameToLayer("IsTrigger") |
                                              1 << LayerMask.NameToLayer("3DADs");
        // bodyShake may stay null; the ChangeView methods check it before use.
        bodyShake = CarInCameraPos.parent.GetComponent<BodyShake>();

        chackTerrainLayer = 1 << LayerMask.NameToLayer("Terrain");
    }

    // Use this for initialization
    void Start ()
    {
        // Starting dist equal to distance avoids an initial zoom out from 0.
        dist = distance;
        isIgnoreColliders = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Ground");
        ctrans = target_body;
        targetLocalPosition = target_body.position;
        // Snapping the follow point onto the body here keeps the first frame from gliding in from
        // wherever CurrentTarget was placed.
        CurrentTarget.position = target_body.position;
        excavatorMove = GameObject.FindGameObjectWithTag("Player").GetComponent<ExcavatorMove>();
        cameraMode = CAMERAMODE.HANDLE;
    }

    /// <summary>
    /// Lates the update.
    /// </summary>
    void LateUpdate ()
    {
        // Without a follow point nothing can be placed, so the frame is skipped.
        if (!CurrentTarget) return;

        // Runs before the mode switch so that this frame's angles and position use the follow
        // point after it has moved.
        MoveToTargetPositin();

        /**根据视角模式更新镜头*/
        switch (cameraMode)
        {
            case CAMERAMODE.HANDLE:
                // HANDLE pitch is y alone, unlike SHOWVIEW and OVERSHOW, which add the follow
                // point's pitch. Yaw is relative to the follow point, so the camera turns with it.
                x = MathTools.ClampAngle(x, -180, 180);
                y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
                wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
                wantedRotationAnglex = y;

                //获取到当前的偏转角度
                currentRotationAngley = transform.eulerAngles.y;
                currentRotationAnglex = transform.eulerAngles.x;
                // Damping starts from the camera's present angles; with damping 3 at 60 fps, a 90
                // degree gap closes by 4.5 degrees this frame.
                currentRotationAngley = Mathf.LerpAngle(currentRotationAngley, wantedRotationAngley, rotationDamping * Time.deltaTime);
                currentRotationAnglex = Mathf.LerpAngle(currentRotationAnglex, wantedRotationAnglex, rotationDamping * Time.deltaTime);
                break;
            case CAMERAMODE.AUTO://自动绕圈
                currentRotationAngley = transform.eulerAngles.y;
                currentRotationAnglex = transform.eulerAngles.x;
                // 120 degrees per second, so one turn takes 3 seconds at any frame rate.
                float angle = Time.deltaTime * 120;
                angleNum += angle;
                // One full 360 turn per rotateNum at 120 degrees a second; the last frame adds only
                // its step less the overshoot so the circle ends exactly where it began, then
                // control returns to HANDLE.
                if (angleNum >= rotateNum * 360)
                {
                    currentRotationAngley += angle - (angleNum - rotateNum * 360);
                    angleNum = 0;

                    //回到自由操作模式
                    cameraMode = CAMERAMODE.HANDLE;
                }
                else
                {
                    currentRotationAngley += angle;
                }
                break;
            case CAMERAMODE.SHOWVIEW://平视看车
                // Lowers y by damping × deltaTime × 10 each frame until it is at or below toy,
                // then hands over to HANDLE. The follow point's pitch is added, so the view tilts
                // with it.
                if (y > toy)
                {
                    y = y - (rotationDamping * Time.deltaTime * 10);//由俯视 转为 平视
                }
                else {
                    cameraMode = CAMERAMODE.HANDLE;
                }
                y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
                float showViewPitch = y + CurrentTarget.eulerAngles.x;
                showViewPitch = MathTools.ClampAngle(showViewPitch, yMinLimit, yMaxLimit);

                wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
                wantedRotationAnglex = showViewPitch;

                //获取到当前的偏转角度
                currentRotationAngley = transform.eulerAngles.y;
                currentRotationAnglex = transform.eulerAngles.x;
                currentRotationAngley = Mathf.LerpAngle(currentRotationAngley, wantedRotationAngley, rotationDamping * Time.deltaTime);
                currentRotationAnglex = Mathf.LerpAngle(currentRotationAnglex, wantedRotationAnglex, rotationDamping * Time.deltaTime);
                break;
            case CAMERAMODE.OVERSHOW:////俯视看车
                float yTemp = rotationDamping * Time.deltaTime * 10;
                // Raises y by the same step only while the result stays below yMaxLimit; the first
                // step that would reach the limit ends the mode instead, so y stops just short of
                // it.
                if((y+yTemp)<yMaxLimit){
                    y = y + yTemp;
                }
                else
                {
                    cameraMode = CAMERAMODE.HANDLE;
                }
                y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
                float overShowPitch = y + CurrentTarget.eulerAngles.x;
                overShowPitch = MathTools.ClampAngle(overShowPitch, yMinLimit, yMaxLimit);

                wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
                wantedRotationAnglex = overShowPitch;

                //获取到当前的偏转角度
                currentRotationAngley = transform.eulerAngles.y;
                currentRotationAnglex = transform.eulerAngles.x;
                currentRotationAngley = Mathf.LerpAngle(currentRotationAngley, wantedRotationAngley, rotationDamping * Time.deltaTime);
                currentRotationAnglex = Mathf.LerpAngle(currentRotationAnglex, wantedRotationAnglex, rotationDamping * Time.deltaTime);
                break;
            case CAMERAMODE.SHOWSCREEN: //通过关键点观看车辆
                // The path animation places and aims the camera itself, so the ray, distance and
                // terrain steps below are skipped.
                updateShowScreenAnimation();
                return;
            case CAMERAMODE.Excavator_INNER:
                // Here the camera is a child of CarInCameraPos, so these local angles are relative
                // to the cab. Yaw and pitch ease toward inner_x and inner_y, and roll is kept.
                Vector3 t = transform.localEulerAngles;
                temp_x = t.y;
                temp_y = t.x;

                temp_x = Mathf.LerpAngle(temp_x, inner_x, rotationDamping * Time.deltaTime);
                temp_y = Mathf.LerpAngle(temp_y, inner_y, rotationDamping * Time.deltaTime);

                transform.localRotation = Quaternion.Euler(temp_y, temp_x, t.z);
                return;
            case CAMERAMODE.CHANGEVIEW_IN:
                // A factor of 0.05 × deltaTime × 60 moves 5% of the remaining gap per frame at 60
                // fps, so the glide slows as it nears the cab pose.
                transform.rotation = Quaternion.Lerp(transform.rotation, CarInCameraPos.rotation, 0.05f * Time.deltaTime * 60);
                transform.position = Vector3.Lerp(transform.position, CarInCameraPos.position, 0.05f * Time.deltaTime * 60);

                // Once MathTools.EqualValues reports both within 0.05, the pose is snapped exactly
                // and then parented. Assigning parent keeps the world pose, so the local pose
                // becomes zero, which matches inner_x and inner_y of 0.
                if (MathTools.EqualValues(transform.rotation, CarInCameraPos.rotation, 0.05f) &&
                    MathTools.EqualValues(transform.position, CarInCameraPos.position, 0.05f))
                {
                    transform.rotation = CarInCameraPos.rotation;
                    transform.position = CarInCameraPos.position;

                    transform.parent = CarInCameraPos;
                    cameraMode = CAMERAMODE.Excavator_INNER;
                }
                return;
            case CAMERAMODE.CHANGEVIEW_OUT:
                // Glides back to the orbit pose captured by ChangeView(); if the target has moved
                // since, HANDLE corrects from there once this mode ends.
                transform.rotation = Quaternion.Lerp(transform.rotation, cameraTempRotation, 0.05f * Time.deltaTime * 60);
                transform.position = Vector3.Lerp(transform.position, cameraTempPosition, 0.05f * Time.deltaTime * 60);

                if (MathTools.EqualValues(transform.position, cameraTempPosition, 0.05f) &&
                    MathTools.EqualValues(transform.rotation, cameraTempRotation, 0.05f))
                {
                    transform.rotation = cameraTempRotation;
                    transform.position = cameraTempPosition;

                    cameraMode = CAMERAMODE.HANDLE;
                }

                return;
            // DEFAULT leaves the camera where it is.
            default:
                return;
        }

        //设置相机位置
        if (useRay)
        {
            // The corner linecasts use the camera's pose from before this frame's new rotation is
            // applied.
            RayCastSomeThing();
        }
        else
        {
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            // At damping 4 and 60 fps, dist closes about 6.7% of its gap to the clamped zoom each
            // frame.
            dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);//摄像机与角色之间的距离，只使用x轴
        }


        transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0f);
        // Places the camera dist back along its own view direction, so it looks straight at the
        // follow point; pitch 30, yaw 0 and dist 15 give an offset of about (0, 7.5, -13).
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;

        // Runs last because it tests this frame's final position and may correct it.
        ChackDownTerrain();
    }

    /// <summary>
    /// 强制同步状态 
    /// </summary>
    public void HardSetPositionRotation()
    {
        // Snaps straight to the HANDLE pose with no angular damping; it neither moves the follow
        // point nor tests the terrain. With useRay false, dist still takes only one damped step,
        // so distance is not reached at once.
        Debug.Log("HardSetPositionRotation = = = = = = = = = ");
        x = MathTools.ClampAngle(x, -180, 180);
        y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
        wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
        wantedRotationAnglex = y;

        //获取到当前的偏转角度
        currentRotationAngley = wantedRotationAngley;
        currentRotationAnglex =  wantedRotationAnglex;

        if (useRay)
        {
            RayCastSomeThing();
        }
        else
        {
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);//摄像机与角色之间的距离，只使用x轴
        }

        transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0f);
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
    }

    

    void ChackTerrainUpdate()
    {
        // Recomputes the pose after ChackDownTerrain has changed y. Pitch is set outright to y,
        // dropping the follow-point pitch that SHOWVIEW and OVERSHOW add, while yaw gets another
        // LerpAngle step on top of any LateUpdate already applied.
        x = MathTools.ClampAngle(x, -180, 180);
        y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
        wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
        wantedRotationAnglex = y;

        //获取到当前的偏转角度
        currentRotationAnglex =   wantedRotationAnglex;
        currentRotationAngley = Mathf.LerpAngle(currentRotationAngley, wantedRotationAngley, rotationDamping * Time.deltaTime);
        transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0f);
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
    }

    void ChackDownTerrain()
    {
        // Casts down from the camera for up to 1000 units against Terrain only; other layers never
        // trigger the lift.
        if(Physics.Raycast(transform.position, Vector3.down, out rayHit, 1000.0f, chackTerrainLayer))
        {
            // Only a camera less than 0.35 above terrain is lifted; the new y stays in the field,
            // so later HANDLE frames keep the raised pitch.
            if (rayHit.distance < 0.35f)
            {
                y = ComputeAngle_Y(rayHit.distance);
                ChackTerrainUpdate();
            }
        }
    }

    /// <summary>
    /// Solves the pitch that puts the camera 0.35 above the ground: with dist 15, pitch 10 and
    /// ground 0.1 below, centerT = 15 * sin(10) - 0.1 ≈ 2.50, giving asin(2.85 / 15) ≈ 11 degrees.
    /// </summary>
    private float ComputeAngle_Y(float dis)
    {
        float centerT = 0;
        float yAdd = 0;
        // At a pitch of exactly 0, centerT is taken as 0 and dis is ignored, which gives asin(0.35
        // / dist), about 1.3 degrees at dist 15.
        if (currentRotationAnglex == 0)
        {
            centerT = 0;
        }
        else
        {
            // dist × sin(pitch) is the camera's height above the follow point; subtracting the gap
            // down to the ground gives the ground's height relative to the follow point.
            centerT = dist * Mathf.Sin(currentRotationAnglex * Mathf.Deg2Rad) - dis;
        }

        // Asin needs an argument within -1..1, which holds only while centerT + 0.35 does not
        // exceed dist.
        yAdd = Mathf.Asin((centerT + 0.35f) / dist) * Mathf.Rad2Deg;
        return yAdd;
    }
    /// <summary>
    /// 移动至目标位置
    /// </summary>
    private void MoveToTargetPositin()
    {
        // Reads ctrans every frame, so a moving target keeps being followed, not only where it
        // stood when SetCurrentTarget ran.
        targetLocalPosition = ctrans.position;
        if (CurrentTarget.position != targetLocalPosition)
        {
            // A lerp alone never arrives, so the per-axis check below snaps the follow point once
            // every axis is within 0.02.
            CurrentTarget.position = Vector3.Lerp(CurrentTarget.position, targetLocalPosition,moveTargetSpeed* Time.deltaTime * 60);

            if (Mathf.Abs(CurrentTarget.position.x - targetLocalPosition.x) < 0.02f)
            {
                if (Mathf.Abs(CurrentTarget.position.y - targetLocalPosition.y) < 0.02f)
                {
                    if (Mathf.Abs(CurrentTarget.position.z - targetLocalPosition.z) < 0.02f)
                    {
                        CurrentTarget.position = targetLocalPosition;
                    }
                }
            }
        }
    }

    #region 控制相机距离的Raycast
    /// <summary>
    /// 控制相机和目标距离
    /// </summary>
    private void RayCastSomeThing()
    {
        // Shortens the camera distance to the nearest obstacle seen from the follow point toward
        // any corner of the view, keeping the zoom distance when nothing is closer.
        float dis = 0;
        float k1 = 0;
        float k2 = 0;
        float k3 = 0;
        float k4 = 0;
        // Uses the four corners of the near clip plane, so an obstacle that would cut into any
        // edge of the view counts, not only one at the centre.
        Vector3 cameraPos = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0, GetComponent<Camera>().nearClipPlane));
        k1 = LineHit(cameraPos);
        cameraPos = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 1, GetComponent<Camera>().nearClipPlane));
        k2 = LineHit(cameraPos);
        cameraPos = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, GetComponent<Camera>().nearClipPlane));
        k3 = LineHit(cameraPos);
        cameraPos = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 0, GetComponent<Camera>().nearClipPlane));
        k4 = LineHit(cameraPos);
        // Keeps the smallest of the four distances; for example, 15, 15, 9 and 15 give 9, and with
        // distance 15 dist becomes 8.8.
        if (k1 < k2)
        {
            dis = k1;
        }
        else
        {
            dis = k2;
        }
        if (k3 < dis)
        {
            dis = k3;
        }
        if (k4 < dis)
        {
            dis = k4;
        }

        ///控制距离在min,max之间
        distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
        distanceTemp = distance;
        // A hit closer than the wanted distance wins, less 0.2 of margin so the camera stays in
        // front of it; otherwise the zoom distance is used unchanged. Unlike the no-ray path, dist
        // is set with no damping.
        if (dis < distanceTemp)
        {
            distanceTemp = dis - 0.2f;
        }
        dist = distanceTemp;
    }

    /// <summary>
    /// 射线控制相机距离 及 碰撞物体伪影（闪烁）
    /// </summary>
    /// <returns></returns>
    private float LineHit(Vector3 po)
    {
        // Extends the line from the follow point, away from the corner, out to distMaxLimit, so
        // obstacles are found up to the largest allowed zoom.
        Vector3 target = CurrentTarget.position;
        Vector3 direction = ((CurrentTarget.position - po)).normalized;
        target = target - distMaxLimit * direction;
        Debug.DrawLine(CurrentTarget.position, target, Color.blue);
        ///目标物体，相机，是否碰撞，碰撞的层数
        RaycastHit hit;

        float dis;
        // Returns the distance from the follow point to the first hit on isIgnoreColliders layers,
        // or the current zoom distance when nothing is hit, so a clear corner never shortens dist.
        if (Physics.Linecast(CurrentTarget.position, target, out hit, isIgnoreColliders))//直线相交 得到相交点
        {
            dis = Vector3.Distance(CurrentTarget.position, hit.point);
        }
        else
        {
            dis = distance;
        }
        return dis;
    }
    #endregion

    #region 看车动画演示
    /// <summary>
    /// 看车功能
    /// </summary>
    /// 
    private int pathCount = 0;
    /// <summary>
    /// Waypoints taken from the children of ShowScreenLoad, in child order.
    /// </summary>
    public Vector3[] positionTransforms;//路线关键点
    /// <summary>
    /// Index of the waypoint the camera is heading for; it equals pathCount once the path is done.
    /// </summary>
    private int pathIndex = 0;
    private Vector3 pointTemp;

    public void updateShowScreenAnimation()
    {
            // Advances the camera along the waypoints one frame at a time. Within 1 unit of the
            // current waypoint on every axis, it moves on to the next; otherwise it steps toward
            // the current one at moveSpeed. Once the index passes the last waypoint,
            // StartHandleState switches to SHOWVIEW, which lowers the view and then returns to
            // HANDLE. Every branch ends by looking at the follow point.
            if (pathIndex >= pathCount)
            {
                StartHandleState();

            }
            else if (IsCanChangePath())
            {
                pathIndex++;
                if (pathIndex < pathCount)
                {
                    pointTemp = positionTransforms[pathIndex];
                }
            }
            else
            {
                moveToPoints(positionTransforms[pathIndex]);
                if (pathIndex < pathCount - 1)
                {
                    pointTemp = Vector3.MoveTowards(pointTemp, positionTransforms[pathIndex + 1], moveSpeed * Time.deltaTime);
                }
            }
        LookAsPoint(CurrentTarget.position);
    }
    /// <summary>
    /// 开启看车
    /// </summary>
    public void showStartAnimation()
    {
        // With a ShowScreenLoad object the camera flies its path; without one it starts at the top
        // pitch, yMaxLimit, and SHOWVIEW lowers it toward toy.
        if (GameObject.Find("ShowScreenLoad"))
        {
            InitScreenAnimation();
            cameraMode = CAMERAMODE.SHOWSCREEN;
        }
        else {
            cameraMode = CAMERAMODE.SHOWVIEW;
            y = yMaxLimit;
        }
    }
    /// <summary>
    /// 完成看车操作
    /// </summary>
    int adtime = 0;
    public void StartHandleState()
    {
        // Ends the path flight by handing over to SHOWVIEW rather than straight to HANDLE, and
        // reactivates playerControl when it is set.
        cameraMode = CAMERAMODE.SHOWVIEW;
        if(playerControl)
            playerControl.SetActive(true);
    }
    /// <summary>
    /// 初始化看车动画坐标
    /// </summary>
    private void InitScreenAnimation()
    {
        if (GameObject.Find("ShowScreenLoad"))
        {
            Transform screenLoader = GameObject.Find("ShowScreenLoad").transform;
            // Every child becomes one waypoint; the camera jumps to the first one, facing the
            // follow point.
            pathCount = screenLoader.childCount;
            positionTransforms = new Vector3[pathCount];
            for (int i = 0; i < pathCount; i++)
            {
                positionTransforms[i] = screenLoader.GetChild(i).position;
            }
            transform.position = new Vector3(positionTransforms[0].x, positionTransforms[0].y, positionTransforms[0].z);
            pathIndex = 0;
            pointTemp = positionTransforms[pathIndex];
            transform.LookAt(CurrentTarget);
        }
        else
        {
            //没有动画路线则取默认初始化方式
            InitCameraPosition();
        }
    }

    /// <summary>
    /// 初始化摄像机状态
    /// </summary>
    public void InitCameraPosition()
    {
        // Snaps the orbit, with no damping, to the highest pitch plus the follow point's pitch, at
        // the current yaw offset and dist.
        y = yMaxLimit;
        wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
        wantedRotationAnglex = CurrentTarget.eulerAngles.x + y;

        //获取到当前的偏转角度
        currentRotationAngley = wantedRotationAngley;
        currentRotationAnglex = wantedRotationAnglex;

        transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0f);
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
    }

    public void LookAsPoint(Vector3 targetPoint)
    {
        transform.LookAt(targetPoint);
    }

    public bool IsCanChangePath()
    {
        bool isCanChange = false;
        // Uses a per-axis box of 1 unit rather than a sphere; at moveSpeed 25 and 60 fps a step is
        // about 0.42, small enough to land inside it.
        if (Mathf.Abs(transform.position.x - positionTransforms[pathIndex].x) < 1)
        {
            if (Mathf.Abs(transform.position.y - positionTransforms[pathIndex].y) < 1)
            {
                if (Mathf.Abs(transform.position.z - positionTransforms[pathIndex].z) < 1)
                {
                    isCanChange = true;
                }
            }
        }
        return isCanChange;
    }

    public void moveToPoints(Vector3 targetPoint)
    {
        // MoveTowards never overshoots, so the camera stops on the waypoint rather than past it.
        transform.position = Vector3.MoveTowards(transform.position, targetPoint, moveSpeed * Time.deltaTime);
    }
    #endregion

    #region 监听者基本方法

    void OnEnable()
    {
        // Each enable adds the handlers once and OnDisable removes them, so toggling the component
        // does not pile up duplicate calls.
        EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(On_SwipeStart);
        EasyTouch.On_Swipe += new EasyTouch.SwipeHandler(On_Swipe);
        EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);

        EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);
        EasyTouch.On_PinchIn += new EasyTouch.PinchInHandler(On_PinchIn);
        EasyTouch.On_PinchOut += new EasyTouch.PinchOutHandler(On_PinchOut);
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        // Removing a delegate that is no longer attached has no effect in C#, so running this
        // after OnDisable changes nothing.
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;

        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
    }

    #region 监听者代理方法
    /// <summary>
    /// Finger index that owns the current camera swipe, or -1 when none does.
    /// </summary>
    int fIndex = -1;
    void On_SwipeStart(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        if (!NGUI_GameState.CanDragScreen())
        {
            return;
        }

        if (excavatorMove && excavatorMove.IsDragjoystick)
        {
            return;
        }

        // A finger already held by any arm, track or rotate control never claims the camera.
        if (gesture.fingerIndex == handDrag1.FingerIndex ||
            gesture.fingerIndex == handDrag2.FingerIndex ||
            gesture.fingerIndex == handDrag3.FingerIndex ||
            gesture.fingerIndex == moveTrack1.FingerIndex ||
            gesture.fingerIndex == moveTrack2.FingerIndex ||
            gesture.fingerIndex == leftButton.FingerIndex ||
            gesture.fingerIndex == rightButton.FingerIndex)
        {
            return;
        }

        fIndex = gesture.fingerIndex;
        ptCache = gesture.position;
    }


    void On_Swipe(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        if (!NGUI_GameState.CanDragScreen())
        {
            return;
        }

        // Only the finger claimed in On_SwipeStart rotates the camera.
        if (gesture.fingerIndex != fIndex)
        {
            return;
        }

        if (excavatorMove && excavatorMove.IsDragjoystick)
        {
            return;
        }

        //双指时仅在另一指操作控件时生效
        if (gesture.touchCount == 2)
        {
            // Otherwise two free fingers are left to On_PinchIn and On_PinchOut and do not rotate.
            if (!(handDrag1.isDraged || handDrag2.isDraged || handDrag3.isDraged || excavatorMove.IsDragjoystick || moveTrack1.isDraged || moveTrack2.isDraged ||
                            leftButton.isDraged || rightButton.isDraged))
            {
                return;
            }
        }
        Vector2 pt = gesture.position;
        // 0.3 degree per pixel: a 100 pixel drag to the right adds 30 to x, and dragging up lowers
        // y.
        float cax = (pt.x - ptCache.x) * 0.3f;
        float cay = (pt.y - ptCache.y) * 0.3f;
        
        if (cameraMode == CAMERAMODE.HANDLE)
        {
            x += cax;
            y -= cay;
        }
        else if (cameraMode == CAMERAMODE.Excavator_INNER)
        {
            // In the cab, both signs are the reverse of HANDLE's, and the results are held within
            // ±30 degrees of yaw and ±10 of pitch.
            inner_x += -cax;
            if (inner_x <Min_X)
            {
                inner_x = Min_X;
            }
            else if (inner_x > Max_X)
            {
                inner_x = Max_X;
            }

            inner_y += cay;
            if (inner_y < Min_Y)
            {
                inner_y = Min_Y;
            }
            else if (inner_y > Max_Y)
            {
                inner_y = Max_Y;
            }
        }
        

        // Updated in every mode, so a swipe that began in another mode does not jump when HANDLE
        // resumes.
        ptCache = pt;
    }
    float Min_X = -30;
    float Max_X = 30;
    float Min_Y = -10;
    float Max_Y = 10;

    void On_SwipeEnd(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        // Ending a swipe releases the camera's claim on the finger.
        fIndex = -1;

        if (gesture.touchCount == 2)
        {
            return;
        }
    }

    void On_TouchUp(Gesture gesture)
    {
        // Any touch lifting clears the claim, even one from a finger the camera did not own.
        fIndex = -1;
    }

    /// <summary>
    /// Units per second for the SHOWSCREEN path flight.
    /// </summary>
    float moveSpeed = 25;
    void On_PinchIn(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        if (!NGUI_GameState.CanDragScreen())
        {
            return;
        }

        // Zooms only for a two-finger pinch with no control in use; one finger on a control plus
        // one on the screen is handled as a swipe, not a zoom.
        if (gesture.touchCount == 2)
        {
            if (handDrag1.isDraged ||
                handDrag2.isDraged ||
                handDrag3.isDraged ||
                excavatorMove.IsDragjoystick ||
                moveTrack1.isDraged ||
                moveTrack2.isDraged ||
                leftButton.isDraged ||
                rightButton.isDraged)
            {
                return;
            }

            // Adds deltaTime × deltaPinch, so a deltaPinch of 120 at 60 fps adds 2 units, capped
            // at distMaxLimit.
            float moveDis = UnityEngine.Time.deltaTime * gesture.deltaPinch;
            if (this.distance + moveDis >= this.distMaxLimit)
            {
                this.distance = this.distMaxLimit;
            }
            else
            {
                this.distance += moveDis;
            }
        }
    }

    void On_PinchOut(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        if (!NGUI_GameState.CanDragScreen())
        {
            return;
        }

        if (gesture.touchCount == 2)
        {
            if (handDrag1.isDraged ||
                handDrag2.isDraged ||
                handDrag3.isDraged ||
                excavatorMove.IsDragjoystick ||
                moveTrack1.isDraged ||
                moveTrack2.isDraged ||
                leftButton.isDraged ||
                rightButton.isDraged)
            {
                return;
            }
            // Subtracts the same amount, floored at distMinLimit.
            float moveDis = UnityEngine.Time.deltaTime * gesture.deltaPinch;
            if (this.distance - moveDis <= this.distMinLimit)
            {
                this.distance = this.distMinLimit;
            }
            else
            {
                this.distance -= moveDis;
            }
        }
    }

    #endregion
    #endregion


    /// <summary>
    /// 镜头切换
    /// </summary>
    public void ChangeView()
    {
        // Toggles between the orbit view and the cab view with a glide; calls in any other mode,
        // including mid-glide, do nothing. Going in starts CHANGEVIEW_IN and turns shaking off.
        // Going out detaches the camera, computes the HANDLE pose once into cameraTempRotation and
        // cameraTempPosition for CHANGEVIEW_OUT, turns shaking back on and recentres the cab
        // angles.
        if (cameraMode != CAMERAMODE.Excavator_INNER && cameraMode != CAMERAMODE.HANDLE)
        {
            return;
        }

        if (cameraMode == CAMERAMODE.HANDLE)
        {
            cameraMode = CAMERAMODE.CHANGEVIEW_IN;

            if (bodyShake)
            {
                bodyShake.enableShake = false;

            }
        }
        else if(cameraMode == CAMERAMODE.Excavator_INNER)
        {
            if (bodyShake)
            {
                bodyShake.enableShake = true;

            }

            transform.parent = null;
            cameraMode = CAMERAMODE.CHANGEVIEW_OUT;

            x = MathTools.ClampAngle(x, -180, 180);
            y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
            wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
            wantedRotationAnglex = y;

            //获取到当前的偏转角度
            currentRotationAngley = transform.eulerAngles.y;
            currentRotationAnglex = transform.eulerAngles.x;
            currentRotationAngley = wantedRotationAngley;
            currentRotationAnglex = wantedRotationAnglex;
            //设置相机位置
            if (useRay)
            {
                // The corner linecasts here use the camera's pose in the cab at this moment.
                RayCastSomeThing();
            }
            else
            {
                distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
                dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);//摄像机与角色之间的距离，只使用x轴
            }

            cameraTempRotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0f);
            cameraTempPosition = cameraTempRotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;

            // Recentres the cab view so the next entry starts looking straight ahead.
            inner_x = 0;
            inner_y = 0;
        }
    }

    public void ChangeView(bool isOut,Transform tran)
    {
        // Switches at once, with no glide, and ignores calls in modes other than HANDLE and the
        // cab. With isOut, the camera leaves the cab for HANDLE, is reparented to the top of its
        // hierarchy rather than detached, and is placed on the orbit straight away. Otherwise it
        // takes the pose given by tran.
        if (cameraMode != CAMERAMODE.Excavator_INNER && cameraMode != CAMERAMODE.HANDLE)
        {
            return;
        }

        if (isOut)
        {
            if(cameraMode == CAMERAMODE.Excavator_INNER)
            {
                if (bodyShake)
                {
                    bodyShake.enableShake = true;

                }

                cameraMode = CAMERAMODE.HANDLE;
            }
           
            transform.parent = transform.root;

            x = MathTools.ClampAngle(x, -180, 180);
            y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);
            float pitch = y + CurrentTarget.eulerAngles.x;
            pitch = MathTools.ClampAngle(pitch, yMinLimit, yMaxLimit);

            wantedRotationAngley = CurrentTarget.eulerAngles.y + x;
            wantedRotationAnglex = y;

            //获取到当前的偏转角度
            currentRotationAngley = transform.eulerAngles.y;
            currentRotationAnglex = transform.eulerAngles.x;
            currentRotationAngley = wantedRotationAngley;
            currentRotationAnglex = wantedRotationAnglex;
            //设置相机位置
            if (useRay)
            {
                RayCastSomeThing();
            }
            else
            {
                distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
                dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);//摄像机与角色之间的距离，只使用x轴
            }

            transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0f);
            transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
        }
        else
        {
            if (cameraMode == CAMERAMODE.HANDLE)
            {
                cameraMode = CAMERAMODE.Excavator_INNER;

                if (bodyShake)
                {
                    bodyShake.enableShake = false;

                }
            }

            // The pose is copied before parenting, so the camera's local pose under tran is zero.
            transform.position = tran.position;
            transform.rotation = tran.rotation;
            transform.parent = tran;
        }
    }

    /// <summary>
    /// 强夺视角看人死亡状态
    /// </summary>
    public void ShowToPersonDead(Transform person,float dis)
    {
        // Retargets and raises the view toward the top pitch. The single dis argument sets both
        // the pitch floor in degrees and the zoom distance: dis 5 makes the pitch at least 5,
        // while LateUpdate clamps the distance up to distMinLimit, 10 by default.
        SetCurrentTarget(person);
        cameraMode = CAMERAMODE.OVERSHOW;
        yMinLimit = dis;
        distance = dis;
    }
    /// <summary>
    /// 强夺视角看人胜利
    /// </summary>
    public void ShowToPersonWin(Transform person, float dis)
    {
        // Same retargeting and limits as ShowToPersonDead, but SHOWVIEW lowers the view toward toy
        // instead of raising it.
        SetCurrentTarget(person);
        cameraMode = CAMERAMODE.SHOWVIEW;
        yMinLimit = dis;
        distance = dis;
    }

    /// <summary>
    /// 烟花（调用了摄像机坐标系）
    /// </summary>
    public GameObject fireWorks;


}

/*
 * Provides the control calls that drive an excavator: the yaw of the body node, the absolute z
 * angles of the three arm joints, and the two track inputs. Track inputs are clamped to -1..1,
 * squared with their sign kept, and handed to ExcavatorMove along with its isMoved flag. Body yaw
 * is refused while ToothTrigger.isTrigger is set. The joint angle limits are fields with matching
 * properties, and Awake passes only the three minimums through MathTools.ClampAngle with 0 and
 * 360.
 */
using UnityEngine;
using UnityEngine.UI;
public class ExcavatorController : MonoBehaviour
{
    
    //各个关节轴的Transform
    public Transform Body_Null;//挖掘机车身部分
    public Transform Axis1;//动臂
    public Transform Axis2;//斗杆
    public Transform Axis3;//铲斗
    //以后如果需要加入其他需要旋转的部分，那么在这里声明就行了

    //各部分旋转角度的限定 可以在Excavator预制上的ExcavatorControl脚本上设定初始值
    //↓↓↓↓各类角度范围
    //动臂 -40 ~85 default = [-35, 40] 初期版本： [-35, 24]-->[1.5, 44] s2 ->64  s3-->124度/1.5
    public float minAxis1Angle = -35f;
    public float maxAxis1Angle = 40f;

    //斗杆 -40 ~85 default = [-40, 75]
    public float minAxis2Angle = -40f;
    public float maxAxis2Angle = 75f;

    //铲斗 -100 ~30 default = [-100, 30]
    public float minAxis3Angle = -100f;
    public float maxAxis3Angle = 30f;

    //↑↑↑↑各类角度范围

    //车身部分最大旋转角度
    public float body_Angle;
    //车身旋转速度
    private float body_RotateSpeed = 20;

    /// <summary>
    /// ExcavatorMove on the same object; the track and body calls write into it, so it must be
    /// present.
    /// </summary>
    private ExcavatorMove excavatorMove;

    // 导出方法 属性
    public float MinAxis1Angle
    {
        set { minAxis1Angle = value; }
        get { return minAxis1Angle; }
    }

    public float MaxAxis1Angle
    {
        set { maxAxis1Angle = value; }
        get { return maxAxis1Angle; }
    }

    public float MinAxis2Angle
    {
        set { minAxis2Angle = value; }
        get { return minAxis2Angle; }
    }

    public float MaxAxis2Angle
    {
        set { maxAxis2Angle = value; }
        get { return maxAxis2Angle; }
    }

    public float MinAxis3Angle
    {
        set { minAxis3Angle = value; }
        get { return minAxis3Angle; }
    }

    public float MaxAxis3Angle
    {
        set { maxAxis3Angle = value; }
        get { return maxAxis3Angle; }
    }

    // Use this for initialization
    void Awake()
    {
        // Falls back to a child path only when the inspector left the field empty.
        if (!Body_Null)
        {
            Body_Null = transform.Find("axis0/car_body_NULL");
        }

        excavatorMove = this.GetComponent<ExcavatorMove>();

        // The maximum limits keep their inspector values; only the minimums go through ClampAngle.
        MinAxis1Angle = MathTools.ClampAngle(MinAxis1Angle, 0, 360);
        MinAxis2Angle = MathTools.ClampAngle(MinAxis2Angle, 0, 360);
        MinAxis3Angle = MathTools.ClampAngle(MinAxis3Angle, 0, 360);
    }


    // Update is called once per frame
    void Update()
    {
        // Moves up and then back down by the same local amount, so the net movement each frame is
        // zero apart from float rounding.
        this.transform.Translate(new Vector3(0, 0.0001f, 0));
        this.transform.Translate(new Vector3(0, -0.0001f, 0));
    }

    /// <summary>
    /// 车身控制
    /// 顺/逆时针旋转
    /// </summary>
    /// <param name="v"></param> 输入参数 -1表示逆时针  1表示顺时针
    public void BodyRotate(float v)
    {
        if(!ToothTrigger.isTrigger)
        {
            // v times 20 degrees per second: v = 1 at 60 frames per second turns about 0.33
            // degrees per frame, and v = -1 turns the other way.
            float targetAngle = v * body_RotateSpeed * Time.deltaTime;

            Body_Null.Rotate(0, targetAngle, 0);

            excavatorMove.isMoved = true;
        }
    }

    /// <summary>
    /// 动臂控制
    /// </summary>
    /// <param name="f"></param> 控制角度转动方位
    public void SetArms1(float f)
    {
        // f is an absolute local z angle in degrees, not a step, and x and y carry over from the
        // current rotation; SetArms2 and SetArms3 work the same way.
        Axis1.localRotation = Quaternion.Euler(Axis1.localRotation.eulerAngles.x ,
            Axis1.localRotation.eulerAngles.y ,
            f);
    }
    /// <summary>
    /// 斗杆控制
    /// </summary>
    /// <param name="f"></param> 控制角度转动方位
    public void SetArms2(float f)
    {
        Axis2.localRotation = Quaternion.Euler(Axis2.localRotation.eulerAngles.x,
            Axis2.localRotation.eulerAngles.y,
            f);
    }
    /// <summary>
    /// 铲斗控制
    /// </summary>
    /// <param name="f"></param> 控制角度转动方位
    public void SetArms3(float f)
    {
        Axis3.localRotation = Quaternion.Euler(Axis3.localRotation.eulerAngles.x,
            Axis3.localRotation.eulerAngles.y,
            f);
    }
    /// <summary>
    /// 左侧履带运动控制
    /// </summary>
    /// <param name="input"></param> 控制速度与方向
    public void SetLeftTrack(float input)
    {
        // Input is clamped to -1..1 and then squared with its sign kept, which gives finer control
        // near zero: 0.5 becomes 0.25, -0.5 becomes -0.25 and 2 becomes 1.
        if (input < -1.0f)
        {
            input = -1.0f;
        }
        else if (input > 1.0f)
        {
            input = 1.0f;
        }

        if (input > 0)
        {
            input *= input;
        }
        else
        {
            input = -(input * input);
        }

        excavatorMove.LeftTrackInput = input;
        excavatorMove.isMoved = true;
		
    }

    /// <summary>
    /// 右侧履带运动控制
    /// </summary>
    /// <param name="input"></param> 控制速度与方向
    public void SetRightTrack(float input)
    {
        // Same shaping as SetLeftTrack, feeding the right track instead.
        if (input < -1.0f)
        {
            input = -1.0f;
        }
        else if (input > 1.0f)
        {
            input = 1.0f;
        }

        if (input > 0)
        {
            input *= input;
        }
        else
        {
            input = -(input * input);
        }

        excavatorMove.RightTrackInput = input;
        excavatorMove.isMoved = true;
    }
    /// <summary>
    /// 车身角度归零
    /// </summary>
    public void Reset()
    {
        // Only the yaw of the body node is zeroed; the arm joints keep their angles. Because it is
        // a MonoBehaviour method named Reset, Unity also calls it in the editor when the component
        // is added or reset.
        Body_Null.localRotation = Quaternion.Euler(0, 0, 0);
    }
}

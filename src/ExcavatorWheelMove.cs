/*
 * Holds the four WheelColliders and the wheel meshes of a wheeled excavator, plus helper math for
 * wheel speed, torque, braking and steering. Awake sets the shared center of mass through the base
 * class and marks the player type as Mini. Update and Start contain no logic, so the helpers do
 * anything only when they are called.
 */
using UnityEngine;

public class ExcavatorWheelMove : ExcavatorMove {
    
    public Transform wheelFL;
    public Transform wheelFR;

    public Transform wheelRL;
    public Transform wheelRR;

    public WheelCollider wFL;
    public WheelCollider wFR;
    public WheelCollider wRL;
    public WheelCollider wRR;

    public float carSpeed;
    public float currentAngle;
	
    private float currentSpeed;
    public Transform centerOfMass;
    public float steerMax = 33f;
    
    private float motorMax = 1f;

    public float maxBackSpeed = 25;
    public float brakeMax = 50f;
    public float maxPower = 50f;
    private float carSelfFrictionalForce = 10f;
    public float resistance = 500f;

    private float steerInput;

    private float m_frontMotorSlip;
    private float m_frontBrakeSlip;

    private float m_rearMotorSlip;
    private float m_rearBrakeSlip;

    private float m_motorSlip;
    private float m_brakeSlip;

    public float airFriction;

    void Awake()
    {
        base.Awake ( );
        GameConfig.nPlayerType = EPlayerType.Mini;
    }

    void Start () {
    }
	
	void Update () {
	    
	}

    float RpmToMs (float Rpm, float Radius)
    {
        // Converts rpm to surface speed as circumference × revolutions per second. Radius 0.5 at
        // 60 rpm gives 2π × 0.5 × 60 / 60 ≈ 3.14 m/s.
        return 2 * Mathf.PI * Radius * Rpm / 60;
    }

    void SetSteerAngle (WheelCollider wheel, Transform w, float angle)
    {
        // Only the local y angle changes, offset by -90 degrees, and x and z are kept. The w
        // argument is not read.
        Vector3 localEulerAngles = new Vector3 ( wheel.transform.localEulerAngles.x , angle - 90f , wheel.transform.localEulerAngles.z );
        wheel.transform.localEulerAngles = localEulerAngles;
    }

    void wheelTransformRotate ()
    {
        // The radius is multiplied by the mesh's world y scale. Dividing speed by that same radius
        // gives radians per second, which is then scaled by the frame time and converted to
        // degrees before spinning the mesh about its local z.
        float speed = RpmToMs ( wFL.rpm ,  (wFL.radius * wheelFL.lossyScale.y));
        wheelFL.Rotate ( 0 , 0 , speed / (wFL.radius * wheelFL.lossyScale.y) * Time.deltaTime* Mathf.Rad2Deg);

        speed = RpmToMs ( wFR.rpm , ( wFR.radius * wheelFR.lossyScale.y ) );
        wheelFR.Rotate ( 0 , 0 , speed / (wFR.radius * wheelFR.lossyScale.y) * Time.deltaTime* Mathf.Rad2Deg);

        speed = RpmToMs ( wRL.rpm, ( wRL.radius * wheelRL.lossyScale.y ) );
        wheelRL.Rotate ( 0 , 0 , speed / (wRL.radius * wheelRL.lossyScale.y) * Time.deltaTime* Mathf.Rad2Deg);

        speed = RpmToMs ( wRR.rpm , ( wRR.radius * wheelRR.lossyScale.y) );
        wheelRR.Rotate ( 0 , 0 , speed / (wRR.radius * wheelRR.lossyScale.y) * Time.deltaTime* Mathf.Rad2Deg);
    }

    void wheelBrake ( float brake )
    {
        // Only the rear pair is braked.
        wRL.brakeTorque = brake;
        wRR.brakeTorque = brake;
    }
    
    void ApplyTraction ( WheelCollider wheel , float motorSlip , float brakeSlip )
	{
		wheel.motorTorque = motorSlip;
		wheel.brakeTorque = brakeSlip;
    }
    float SlipToTorque ( WheelCollider wheel , float slip )
    {
        // Turns a slip value into torque as slip × wheel mass divided by (scaled radius × frame
        // time), so the same slip yields more torque at higher frame rates.
        return slip * wheel.mass / ( wheel.radius * wheel.transform.lossyScale.y * Time.deltaTime );
    }

    public float getWheelRPM()
    {
        // Plain average of the four wheel rpm values, so wheels spinning opposite ways cancel out.
        return (wFL.rpm + wFR.rpm + wRL.rpm + wRR.rpm) / 4;
    }
}

// Stand-in for the Unity engine's WheelCollider: it holds the torques, the steering angle and the
// wheel's figures; nothing is simulated, so the wheel neither turns nor drives (rpm stays as set), and
// its pose is its transform's.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, rpm;
        public float radius = 0.5f, mass = 20f;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }
}

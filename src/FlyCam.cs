/*
 * Flies its object along the static waypoint array each frame. It turns smoothly toward the
 * current waypoint and moves forward at moveSpeed. Once it is within magnitudeMax of the waypoint,
 * it advances to the next one, wrapping back to the first after the last.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {
  int currentWaypoint = 0;
  public float rotateSpeed = 1f;
  public float moveSpeed = 10f;
  public float magnitudeMax = 10f;

  void Update()
  {
    if (WaypointCam.waypoints.Length > 0)
    {
      Vector3 lPos = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z));
      Vector3 direction = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);
      Quaternion rotation = Quaternion.LookRotation(direction - transform.position);
      // Using deltaTime*rotateSpeed as the Slerp factor eases the turn: at 60 fps and rotateSpeed
      // 1, each frame closes about 1/60 of the remaining angle.
      transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
      Vector3 forward = transform.TransformDirection(Vector3.forward);
      transform.position += forward * moveSpeed * Time.deltaTime;
      if (lPos.magnitude < magnitudeMax)
      {
        currentWaypoint++;
        if (currentWaypoint >= WaypointCam.waypoints.Length)
        {
          currentWaypoint = 0;
        }
      }
    }
  }
}

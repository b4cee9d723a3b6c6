/*
 * Fills a static waypoint array with its own transform and every descendant in Awake. While draw
 * is set, it refreshes that array and marks each waypoint with a solid and a wire gizmo sphere.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
  public static Transform[] waypoints;
  public Color WaypointsColor = new Color(1f,0f,0f,1f);
  public bool draw = true;

  void Awake()
  {
    waypoints = gameObject.GetComponentsInChildren<Transform>();
  }

  void OnDrawGizmos()
  {
    if (draw == true)
    {
      waypoints = gameObject.GetComponentsInChildren<Transform>();
      foreach (Transform t in waypoints)
      {
        Gizmos.color = WaypointsColor;
        Gizmos.DrawSphere(t.position, 1f);
        Gizmos.color = WaypointsColor;
        Gizmos.DrawWireSphere(t.position, 6f);
      }
    }
  }
}

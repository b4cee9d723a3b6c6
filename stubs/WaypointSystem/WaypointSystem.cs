// Stand-in for the waypoint-marker package: the scene's waypoint system, which marks the waypoints
// for the player and the camera it names, and the waypoint markers, hidden until their display
// style says otherwise (nothing is drawn).
using UnityEngine;

public class WaypointSystem : MonoBehaviour
{
    public static WaypointSystem Instance;

    public GameObject Player { get; set; }
    public Camera Camera { get; set; }

    void Awake() { Instance = this; }
}

public class Waypoint : MonoBehaviour
{
    public enum Display { None, Normal }

    public Display DisplayStyle = Display.None;
}

// Stand-in for the waypoint-marker package: the scene's waypoint system (markers are not drawn).
using UnityEngine;

public class WaypointSystem : MonoBehaviour
{
    public static WaypointSystem Instance;

    void Awake() { Instance = this; }
}

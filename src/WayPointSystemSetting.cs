/*
 * Completes a WaypointSystem on the same object at startup: if no player is set it finds the
 * excavator object that matches GameConfig.nPlayerType by scene name, and it points the system at
 * Camera.main.
 */
using UnityEngine;

public class WayPointSystemSetting : MonoBehaviour {

    private WaypointSystem _wayPointSystem;

    void Awake()
    {
        // Cached in Awake so Start can use it; this assumes a WaypointSystem sits on the same
        // GameObject.
        _wayPointSystem = GetComponent<WaypointSystem>();
    }

	void Start () {
        // An inspector-assigned player is kept. A player type other than Normal, Mini or Huge
        // leaves Player unset, and a failed Find also leaves it null.
        if (!_wayPointSystem.Player)
        {
            if (GameConfig.nPlayerType == EPlayerType.Normal)
            {
                _wayPointSystem.Player = GameObject.Find("Excavator");
            }
            else if (GameConfig.nPlayerType == EPlayerType.Mini)
            {
                _wayPointSystem.Player = GameObject.Find("Excavator_Small");
            }
            else if (GameConfig.nPlayerType == EPlayerType.Huge)
            {
                _wayPointSystem.Player = GameObject.Find("Excavator_Big");
            }
        }

        // Camera.main is the first enabled camera tagged MainCamera, or null if there is none.
        if (_wayPointSystem.Camera != Camera.main)
        {
            _wayPointSystem.Camera = Camera.main;
        }
	}

	void Update () {
	}
}

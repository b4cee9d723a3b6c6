using UnityEngine;

/// <summary>
/// A water surface in the bucket (the water_* children DirectionDetection holds); it only marks
/// them.
/// </summary>
public class WaterPlane : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// On the terrain, beside its TerrainTrigger: the soil in the bucket over it. The bucket's
/// DirectionDetection sets the bucket's capacity (SoilValue), reads the load and pours it out;
/// TerrainTrigger fills it as the teeth dig, up to SoilValue. Amounts are in litres, the
/// thousandths of a cubic metre that GameManager.DigSoil takes.
/// </summary>
public class terrainData : MonoBehaviour
{
	public int SoilValue = 125;
	public float soilAmount;
}

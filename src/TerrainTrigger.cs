using UnityEngine;

/// <summary>
/// The soil of a terrain (on the object with Terrain and terrainData, tag and layer "Terrain").
/// The bucket's teeth dig it: Dig lowers the heightmap under them into the bucket's load. The
/// bucket pours onto it: Pour raises the heightmap. Both work on a square DigSoilWidth samples wide
/// around the point. Amounts are in litres (thousandths of a cubic metre).
/// </summary>
public class TerrainTrigger : MonoBehaviour
{
	//土壤进出的宽度 (heightmap samples), set by the bucket's DirectionDetection
	public int DigSoilWidth = 12;

	private TerrainData data;
	private terrainData soil;
	private float[,] startHeights;

	void Start()
	{
		data = GetComponent<Terrain>().terrainData;
		soil = GetComponent<terrainData>();
		startHeights = data.GetHeights(0, 0, data.heightmapWidth, data.heightmapHeight);
	}

	/// <summary>
	/// The teeth at this point dig: the samples of the square that stand above them are lowered
	/// toward them, as far as the bucket still takes soil (SoilValue less its load), and what is
	/// taken goes into the load and to GameManager (the dig total, and the depth of the pit below
	/// the first ground for a dig-a-pit task). True while the teeth are in the ground: the highest
	/// sample of the square is above them, or within a centimetre below.
	/// </summary>
	public bool Dig(Vector3 point)
	{
		int x, z, w = Square(point, out x, out z);
		float[,] heights = data.GetHeights(x, z, w, w);
		float teeth = (point.y - transform.position.y) / data.size.y;
		float above = 0, highest = 0;
		foreach (float h in heights)
		{
			above += Mathf.Max(h - teeth, 0);
			highest = Mathf.Max(highest, h);
		}
		float taken = Mathf.Min(above * Litres(), soil.SoilValue - soil.soilAmount);
		if (taken > 0)
		{
			float share = taken / (above * Litres());
			for (int j = 0; j < w; j++)
				for (int i = 0; i < w; i++)
					if (heights[j, i] > teeth) heights[j, i] -= (heights[j, i] - teeth) * share;
			data.SetHeights(x, z, heights);
			soil.soilAmount += taken;
			GameManager.Instance().DigSoil(taken);
			float depth = (startHeights[z + w / 2, x + w / 2] - heights[w / 2, w / 2]) * data.size.y;
			foreach (TaskData task in GameManager.Instance().TaskList)
			{
				if (task.m_category == TaskCategory.WaKeng)
					GameManager.Instance().UpdateWaKengTask(task.m_num, depth);
			}
		}
		return highest >= teeth - 0.01f / data.size.y;
	}

	/// <summary>
	/// Soil poured at this point raises the square evenly by its volume.
	/// </summary>
	public void Pour(Vector3 point, float amount)
	{
		int x, z, w = Square(point, out x, out z);
		float[,] heights = data.GetHeights(x, z, w, w);
		for (int j = 0; j < w; j++)
			for (int i = 0; i < w; i++) heights[j, i] += amount / (Litres() * w * w);
		data.SetHeights(x, z, heights);
	}

	/// <summary>
	/// The square of samples around the point, inside the heightmap: its first column and row, and
	/// its width.
	/// </summary>
	int Square(Vector3 point, out int x, out int z)
	{
		int w = Mathf.Min(DigSoilWidth, data.heightmapWidth);
		x = Mathf.Clamp(Mathf.RoundToInt((point.x - transform.position.x) / data.size.x * (data.heightmapWidth - 1)) - w / 2, 0, data.heightmapWidth - w);
		z = Mathf.Clamp(Mathf.RoundToInt((point.z - transform.position.z) / data.size.z * (data.heightmapHeight - 1)) - w / 2, 0, data.heightmapHeight - w);
		return w;
	}

	/// <summary>
	/// Litres of soil under one sample for a height of 1 (the terrain's full height).
	/// </summary>
	float Litres()
	{
		return data.size.x / (data.heightmapWidth - 1) * data.size.z / (data.heightmapHeight - 1) * data.size.y * 1000f;
	}
}

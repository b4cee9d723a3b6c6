/*
 * Builds a terrain at startup. Start creates TerrainData with a 513 heightmap resolution and a
 * 50-unit size on every axis. It fills the heights with a ramp that is lowest at one corner and
 * highest at the opposite corner, then spawns a terrain GameObject from that data.
 */
using UnityEngine;

public class TerrainTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
    CreateTerrain();
	}

  /// <summary>
  /// 创建地形
  /// </summary>
  public Terrain CreateTerrain()
  {
    //初始化地形数据
    TerrainData terrainData = new TerrainData();

    //精度
    terrainData.heightmapResolution = 513;
    terrainData.baseMapResolution = 513;
    //大小x，y，z
    terrainData.size = new Vector3(50f, 50f, 50f);
    terrainData.alphamapResolution = 512;
    terrainData.SetDetailResolution(32, 8);

    //设置地形高度
    ModifyTerrainDataHeight(terrainData);

    GameObject terrain = Terrain.CreateTerrainGameObject(terrainData);

    return terrain.GetComponent<Terrain>();
  }

  /// <summary>
  /// 设置地形高度
  /// </summary>
  public void ModifyTerrainDataHeight(TerrainData terrainData)
  {
    int W = terrainData.heightmapWidth;
    int H = terrainData.heightmapHeight;
    float[,] heights = new float[W, H];
    print("width:" + W + " height:" + H);
    for (int w = 0; w < W; w++)
    {
      for (int h = 0; h < H; h++)
      {
        float x = w;
        float a = W;
        float y = h;
        float b = H;

        // Averages the two normalized indices before squaring; e.g. x/a = 0.5 and y/b = 0 give
        // 0.25, stored as 0.0625 of the 50-unit height.
        float height = ((x / a) + (y / b)) / 2 * 1;
        heights[w, h] = height * height;
      }
    }
    terrainData.SetHeights(0, 0, heights);
  }

}

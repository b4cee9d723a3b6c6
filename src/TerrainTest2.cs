/*
 * Flattens a terrain and stamps small dents where things collide with it. Start sets the terrain
 * to 50 units on each axis, writes a uniform 0.5 height, and keeps that heightmap in array.
 * OnCollisionEnter maps each contact point to heightmap samples and writes a 3 by 3 patch at 0.45
 * around it. ModifyTerrainDataHeight is separate: it overwrites any TerrainData it is given with a
 * diagonal ramp. OnCollisionStay and OnCollisionExit only draw or log for debugging.
 */
using UnityEngine;

public class TerrainTest2 : MonoBehaviour {

    private Terrain terrain;
    private TerrainData terrainData;
    /// <summary>
    /// The first index is the z sample and the second the x sample, the order Unity heightmaps use.
    /// </summary>
    private float[, ] array;
    private float[, ] array2;
    private int width;
    private int height;
    private TerrainCollider terrainCollider;

	// Use this for initialization
	void Start () {
        terrain = GetComponent<Terrain>();
        this.terrainData = terrain.terrainData;
        this.terrainData.size = new Vector3(50, 50, 50);
        width = terrainData.heightmapWidth;
        height = terrainData.heightmapHeight;
        array = new float[width, height];
        array2 = new float[width, height];

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Heights are fractions of the y size, so 0.5 puts the surface 25 units up.
                array[i, j] = 0.5f;
            }
        }

        terrainData.SetHeights(0, 0, array);//在terrain instantiate时，赋值	
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void ModifyTerrainDataHeight(TerrainData terrainData)
    {
        int sizeX = terrainData.heightmapWidth;
        int sizeY = terrainData.heightmapHeight;
        float[,] deltaHeights = new float[sizeX, sizeY];
        for (int y = 0; y < sizeY; y++)
        {
            for (int x = 0; x < sizeX; x++)
            {
                // The average of the x and y fractions, squared. At the centre of a 513-sample
                // map, (256/513 + 256/513)/2 is about 0.5, which gives about 0.25, so the ramp
                // rises faster toward the far corner.
                var h = (((float)(x) / sizeX) + ((float)(y) / sizeY)) / 2 * 1;
                deltaHeights[x, y] = h * h;
            }
        }
        terrainData.SetHeights(0, 0, deltaHeights);
    }
    void OnCollisionEnter(Collision collision)
    {
        // Each contact stamps the same 0.45, which is 2.5 units below the flat 0.5 surface on a
        // 50-unit terrain, so repeated hits on one spot do not dig deeper.
        float[,] array2 = new float[3, 3];

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                array2[i, j] = 0.45f;
            }
        }
        foreach (ContactPoint contact in collision.contacts)
        {
            terrainCollider = (TerrainCollider)contact.thisCollider;
            Vector3 point = contact.point;
            // Contact coordinates are divided by the size without subtracting the terrain's
            // position, so the mapping holds only for a terrain whose corner is at the world
            // origin.
            float vx = point.x / this.terrainData.size.x;
            float vy = point.z / this.terrainData.size.z;
            // Column comes from z and row from x. For example, z = 25 on a 50-unit terrain with
            // 513 samples gives column 256. Both stop one sample short of the far edge, so the
            // samples after them are still in the heightmap.
            int column = Mathf.Min((int)(height * vy), height - 2);
            int row = Mathf.Min((int)(width * vx), width - 2);

           
            if (column > 0)
            {
                if (row >= 1)
                {
                    array[column - 1, row] = 0.49f;
                    array[column - 1, row - 1] = 0.49f;
                    array[column, row] = 0.488f;
                    array[column, row - 1] = 0.49f;
                    array[column + 1, row] =0.49f;
                    array[column + 1, row - 1] = 0.49f;
                    //防止越界
                    if (row + 1 < height)
                    {
                        array[column - 1, row + 1] = 0.49f;
                        array[column, row + 1] = 0.49f;
                        array[column + 1, row + 1] = 0.49f;
                    }
                }
                else
                {
                    if (row >= 0)
                    {
                        Debug.Log("xx-1 = " + (column - 1) + "  yy = " + row);
                        array[column - 1, row] = 0.49f;
                        array[column, row] = 0.488f;
                        array[column + 1, row] = 0.49f;
                    }
                    if (row + 1 < height)
                    {
                        array[column - 1, row + 1] = 0.49f;
                        array[column, row + 1] = 0.49f;
                        array[column + 1, row + 1] = 0.49f;
                    }
                }
            }
            else if (column < 1)
            {
                if (row < 1)
                {
                    array[column, row] = 0.488f;
                    array[column, row + 1] = 0.49f;
                    array[column + 1, row] = 0.49f;
                    array[column + 1, row + 1] = 0.49f;
                }
                else
                {
                    array[column, row] = 0.488f;
                    array[column, row + 1] = 0.49f;
                    array[column, row - 1] = 0.49f;
                    array[column + 1, row] = 0.49f;
                    array[column + 1, row - 1] = 0.49f;
                    array[column + 1, row + 1] = 0.49f;
                }
            }
            // The patch corner is one sample before row and column, so the 3x3 patch is centred on
            // the contact; in the first row or column it starts at the edge.
            terrainData.SetHeights(Mathf.Max(row - 1, 0), Mathf.Max(column - 1, 0), array2);
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // debug draw all contact points and normals
        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            // Draws each contact normal as a red ray that shows in the Scene view.
            Debug.DrawRay(contact.point, contact.normal, Color.red);
        }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        Debug.Log(" Terrain OnCollisionExit~~~~~!!!");
    }
}

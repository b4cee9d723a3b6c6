// Stand-in for the Unity engine's terrain: Terrain, TerrainData with a real heightmap (heights 0..1
// of size.y, indexed [y, x] as Unity's) and alphamaps (one weight per texture layer), and
// TerrainCollider, which raycasts against the heightmap and whose bounds reach its highest point.
// The terrain lies from its object's position along +x and +z; nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>A texture layer of the terrain.</summary>
    public class SplatPrototype
    {
        public Texture2D texture;
    }

    public sealed class TerrainData : Object
    {
        float[,] m_heights = new float[33, 33];
        float m_highest;
        float[,,] m_alphamaps = new float[0, 0, 0];
        int m_alphamapResolution = 512;
        SplatPrototype[] m_splats = new SplatPrototype[0];

        public Vector3 size = new Vector3(1000, 600, 1000);
        public int baseMapResolution = 1024;

        public int heightmapResolution
        {
            get { return m_heights.GetLength(0); }
            set { m_heights = new float[value, value]; m_highest = 0; }
        }
        public int heightmapWidth { get { return heightmapResolution; } }
        public int heightmapHeight { get { return heightmapResolution; } }

        /// <summary>Heights of the block of samples from (xBase, yBase), as [y, x].</summary>
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var block = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) block[y, x] = m_heights[yBase + y, xBase + x];
            return block;
        }

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            for (int y = 0; y < heights.GetLength(0); y++)
                for (int x = 0; x < heights.GetLength(1); x++) m_heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
            m_highest = 0;
            foreach (float h in m_heights) m_highest = Math.Max(m_highest, h);
        }

        /// <summary>Height above the terrain's base at (x, z) from its corner, between samples.</summary>
        internal float HeightAt(float x, float z)
        {
            int last = heightmapResolution - 1;
            float fx = Mathf.Clamp(x / size.x * last, 0, last), fz = Mathf.Clamp(z / size.z * last, 0, last);
            int x0 = Math.Min((int)fx, last - 1), z0 = Math.Min((int)fz, last - 1);
            float tx = fx - x0, tz = fz - z0;
            float a = Mathf.Lerp(m_heights[z0, x0], m_heights[z0, x0 + 1], tx);
            float b = Mathf.Lerp(m_heights[z0 + 1, x0], m_heights[z0 + 1, x0 + 1], tx);
            return Mathf.Lerp(a, b, tz) * size.y;
        }
        internal float highest { get { return m_highest * size.y; } }

        public void SetDetailResolution(int detailResolution, int resolutionPerPatch) { }

        public SplatPrototype[] splatPrototypes
        {
            get { return m_splats; }
            set { m_splats = value; ResetAlphamaps(); }
        }
        public int alphamapLayers { get { return m_splats.Length; } }
        public int alphamapResolution
        {
            get { return m_alphamapResolution; }
            set { m_alphamapResolution = value; ResetAlphamaps(); }
        }
        public int alphamapWidth { get { return m_alphamapResolution; } }
        public int alphamapHeight { get { return m_alphamapResolution; } }

        /// <summary>All of the first layer.</summary>
        void ResetAlphamaps()
        {
            int n = m_alphamapResolution;
            m_alphamaps = new float[n, n, alphamapLayers];
            if (alphamapLayers > 0)
                for (int y = 0; y < n; y++)
                    for (int x = 0; x < n; x++) m_alphamaps[y, x, 0] = 1;
        }

        /// <summary>Weights of the block of samples from (x, y), as [y, x, layer].</summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var block = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++) block[j, i, l] = m_alphamaps[y + j, x + i, l];
            return block;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2); l++) m_alphamaps[y + j, x + i, l] = map[j, i, l];
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;

        /// <summary>A new object "Terrain" with a Terrain and a TerrainCollider on the data.</summary>
        public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
        {
            var go = new GameObject("Terrain");
            go.AddComponent<Terrain>().terrainData = assignTerrain;
            go.AddComponent<TerrainCollider>().terrainData = assignTerrain;
            return go;
        }
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;

        internal override Bounds ComputeBounds()
        {
            var b = new Bounds();
            Vector3 size = terrainData == null ? Vector3.zero : new Vector3(terrainData.size.x, terrainData.highest, terrainData.size.z);
            b.SetMinMax(transform.position, transform.position + size);
            return b;
        }

        /// <summary>Marches the ray over the heightmap in half-sample steps and refines the crossing
        /// from above; no hit from below the surface.</summary>
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = ComputeBounds();
            float d;
            if (terrainData == null || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
            Vector3 corner = transform.position;
            Func<float, float> above = t => { Vector3 p = ray.GetPoint(t) - corner; return p.y - terrainData.HeightAt(p.x, p.z); };
            float step = Math.Max(0.5f * terrainData.size.x / (terrainData.heightmapResolution - 1), 1e-3f);
            float end = Math.Min(maxDistance, d + b.size.magnitude), t0 = d;
            if (above(t0) < 0) return false;
            for (float t1 = d + step; t0 < end; t0 = t1, t1 += step)
            {
                t1 = Math.Min(t1, end);
                if (above(t1) > 0) continue;
                for (int i = 0; i < 20; i++) { float m = (t0 + t1) / 2; if (above(m) > 0) t0 = m; else t1 = m; }
                Vector3 p = ray.GetPoint(t1), local = p - corner;
                float e = step, dx = terrainData.HeightAt(local.x + e, local.z) - terrainData.HeightAt(local.x - e, local.z);
                float dz = terrainData.HeightAt(local.x, local.z + e) - terrainData.HeightAt(local.x, local.z - e);
                hit = new RaycastHit { m_collider = this, point = p, normal = new Vector3(-dx, 2 * e, -dz).normalized, distance = t1 };
                return true;
            }
            return false;
        }
    }
}

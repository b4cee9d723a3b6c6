// Stand-in for the Unity engine's rendering: renderers, meshes, materials and textures hold their
// values; nothing is drawn. A blank Texture2D or Material is the placeholder for missing art.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                var b = new Bounds(vertices[0], Vector3.zero);
                foreach (Vector3 v in vertices) b.Encapsulate(v);
                return b;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// This is the same mesh as sharedMesh; Unity instead gives the filter its own copy the
        /// first time mesh is read.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_materials = { new Material() };
        /// <summary>
        /// This is the shared first material itself; Unity instead copies it for this renderer the
        /// first time material is read.
        /// </summary>
        public Material material { get { return m_materials[0]; } set { m_materials[0] = value; } }
        public Material[] materials { get { return m_materials; } set { m_materials = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }
}

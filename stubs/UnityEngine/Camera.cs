// Stand-in for the Unity engine's Camera: a perspective camera that holds its settings and maps
// viewport and screen points into the world; nothing is rendered. Camera.main is the first enabled
// camera tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>Viewport (0..1, 0..1) at distance z in front of the camera, in world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = 2f * position.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float w = h * Screen.width / Screen.height;
            return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * w, (position.y - 0.5f) * h, position.z);
        }

        /// <summary>The ray from the near plane through a screen point (pixels, y from the bottom).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width, y = position.y / Screen.height;
            Vector3 near = ViewportToWorldPoint(new Vector3(x, y, nearClipPlane));
            return new Ray(near, ViewportToWorldPoint(new Vector3(x, y, nearClipPlane + 1)) - near);
        }
    }

    public class Animation : Behaviour
    {
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Batching only speeds up drawing; nothing is drawn.</summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }
}

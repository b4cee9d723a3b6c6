using UnityEngine;
// ReSharper disable once CheckNamespace

namespace IxdaRen.DynamicWaterSystem {
    /// <summary>
    /// A water surface on the XZ plane of its object: a height field stepped by the linear wave
    /// equation each fixed step and shown as the vertex heights of its mesh. Cells inside or at the
    /// edge of an obstruction collider stay still. CreateSplash pushes the surface along a segment.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public class DynamicWater : MonoBehaviour {
        public Vector2 Size = new Vector2(10f, 10f);    // world size along x and z, centred on the object
        public float Quality = 2f;                      // grid cells per unit
        public float Speed = 1f;                        // solver step per fixed step, at most MaxDt
        public float Damping = 0.995f;
        public Collider[] Obstructions;                 // colliders standing in the water

        private float[] _field;
        private float[] _fieldNew;
        private float[] _fieldSpeed;
        private bool[] _fieldObstruction;
        private Vector2Int _gridSize;
        private Mesh _mesh;

        private void Awake() {
            _gridSize = new Vector2Int(
                Mathf.Max(3, Mathf.RoundToInt(Size.x * Quality) + 1),
                Mathf.Max(3, Mathf.RoundToInt(Size.y * Quality) + 1)
            );
            int count = _gridSize.x * _gridSize.y;
            _field = new float[count];
            _fieldNew = new float[count];
            _fieldSpeed = new float[count];
            _fieldObstruction = new bool[count];
            _mesh = new Mesh();
            _mesh.vertices = new Vector3[count];
            for (int i = 0; i < count; i++) {
                _mesh.vertices[i] = CellPosition(i);
                if (Obstructions == null) continue;
                Vector3 world = transform.TransformPoint(_mesh.vertices[i]);
                foreach (Collider obstruction in Obstructions) {
                    if (obstruction != null &&
                        (ColliderTools.IsPointInsideCollider(obstruction, world) ||
                         ColliderTools.IsPointAtColliderEdge(obstruction, world, 1f / Quality))) {
                        _fieldObstruction[i] = true;
                    }
                }
            }
            GetComponent<MeshFilter>().sharedMesh = _mesh;
        }

        private Vector3 CellPosition(int index) {
            return new Vector3(
                (index % _gridSize.x) / Quality - Size.x * 0.5f,
                0f,
                (index / _gridSize.x) / Quality - Size.y * 0.5f
            );
        }

        private void FixedUpdate() {
            float maxValue;
            LinearWaveEqueationSolver.Solve(ref _field, ref _fieldNew, ref _fieldSpeed, _fieldObstruction,
                _gridSize, Mathf.Min(Speed, LinearWaveEqueationSolver.MaxDt), Damping, out maxValue);
            float[] swap = _field;
            _field = _fieldNew;
            _fieldNew = swap;
            for (int i = 0; i < _field.Length; i++) {
                _mesh.vertices[i].y = _field[i];
            }
        }

        /// <summary>
        /// Adds force to the surface speed of every free cell within radius of the segment from-to
        /// (world points), fading to nothing at the radius.
        /// </summary>
        public void CreateSplash(Vector3 from, Vector3 to, float radius, float force) {
            Vector3 a = transform.InverseTransformPoint(from);
            Vector3 b = transform.InverseTransformPoint(to);
            a.y = 0f;
            b.y = 0f;
            Vector3 ab = b - a;
            for (int i = 0; i < _field.Length; i++) {
                if (_fieldObstruction[i]) continue;
                Vector3 p = CellPosition(i);
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
                float distance = Vector3.Distance(p, a + ab * t);
                if (distance < radius) {
                    _fieldSpeed[i] += force * (1f - distance / radius);
                }
            }
        }
    }
}

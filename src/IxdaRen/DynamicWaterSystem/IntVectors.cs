/*
 * Integer 2D and 3D vector structs with conversions from Unity float vectors and "{x, y}"-style
 * text output.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace

namespace IxdaRen.DynamicWaterSystem {
    public struct Vector2Int {
        public int x;
        public int y;

        public Vector2Int(int x, int y) {
            this.x = x;
            this.y = y;
        }

        public Vector2Int(Vector2 value) {
            // Casting truncates toward zero, so (1.7, -1.7) becomes {1, -1}.
            x = (int) value.x;
            y = (int) value.y;
        }

        public static implicit operator Vector2Int(Vector2 value) {
            return new Vector2Int((int) value.x, (int) value.y);
        }

        public override string ToString() {
            return "{" + x + ", " + y + "}";
        }
    }

    public struct Vector3Int {
        public int x;
        public int y;
        public int z;

        public Vector3Int(int x, int y, int z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Unlike Vector2Int, this rounds to the nearest integer: (1.7, -1.7, 0.2) becomes {2, -2,
        /// 0}.
        /// </summary>
        public static implicit operator Vector3Int(Vector3 value) {
            return new Vector3Int(
                Mathf.RoundToInt(value.x),
                Mathf.RoundToInt(value.y),
                Mathf.RoundToInt(value.z)
            );
        }

        public override string ToString() {
            return "{" + x + ", " + y + ", " + z + "}";
        }
    }
}

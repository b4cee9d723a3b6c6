/*
 * Holds a pose as position, orientation and scale, and is marked Serializable so it can be
 * serialized as a field. identity is zero position, no rotation and a scale of one on every axis,
 * built anew on each read.
 */
using System;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// A pose: position, orientation and scale.
    /// </summary>
    [Serializable]
    public struct Transformation {
        public Vector3 position;
        public Quaternion orientation;
        public Vector3 scale;

        public Transformation(Vector3 position, Quaternion orientation, Vector3 scale) {
            this.position = position;
            this.orientation = orientation;
            this.scale = scale;
        }

        public static Transformation identity {
            get {
                return new Transformation(Vector3.zero, Quaternion.identity, Vector3.one);
            }
        }
    }
}

using UnityEngine;

namespace uPhysics {
    public interface IBoundable {
        void UpdateBounds(uPBounds bounds);
        uPBounds CalculateBounds();
    }

    public interface IMass {
        /// <summary>
        /// The diagonal of the inertia tensor per unit mass, in the shape's own axes.
        /// </summary>
        Vector3 CalculateLocalInertiaTensor();
    }
}

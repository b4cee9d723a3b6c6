using UnityEngine;

namespace uPhysics {
    public static class ComponentExtension {
        /// <summary>
        /// The first T on this object or one of its ancestors, nearest first; null if none has one.
        /// </summary>
        public static T GetComponentInParents<T>(this Component c) where T : Component {
            for(Transform t = c.transform; t != null; t = t.parent) {
                T found = t.GetComponent<T>();
                if(found != null) {
                    return found;
                }
            }
            return null;
        }
    }
}

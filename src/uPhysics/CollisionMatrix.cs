/*
 * Copies Unity's layer-collision settings for 32 × 32 layer pairs into a nested dictionary, so
 * layer pairs can be checked without querying Physics each time. Values are captured when
 * Initialize runs, and later Unity setting changes are not picked up. _matrix is null until
 * Initialize runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace uPhysics
{
    public static class CollisionMatrix
    {
        /// <summary>
        /// The layer index is used as key here
        /// </summary>
        internal static Dictionary<LayerMask, Dictionary<LayerMask, bool>> _matrix;
        
        /// <summary>
        /// Instantiate the dictionary.
        /// </summary>
        internal static void Initialize()
        {
            _matrix = new Dictionary<LayerMask, Dictionary<LayerMask, bool>>();

            for (int a = 0; a < 32; a++)
            {
                _matrix.Add(a, new Dictionary<LayerMask, bool>());

                for (int b = 0; b < 32; b++)
                {
                    // True unless Unity's physics settings ignore collisions between layers a and
                    // b.
                    _matrix[a].Add(b, !Physics.GetIgnoreLayerCollision(a, b));
                }
            }
        }
        
        public static bool IsPresent(LayerMask a, LayerMask b)
        {
            if (_matrix.ContainsKey(a) && _matrix[a].ContainsKey(b))
                return true;
            
            return false;
        }

        /// <summary>
        /// Pairs outside the stored 0–31 range are reported as not colliding.
        /// </summary>
        public static bool CanCollide(LayerMask a, LayerMask b)
        {
            if (IsPresent(a,b))
                return _matrix[a][b];
            
            return false;
        }
    }
}

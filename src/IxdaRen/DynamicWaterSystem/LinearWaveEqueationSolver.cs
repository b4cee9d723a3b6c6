/*
 * Advances one step of a damped 2D wave on a row-major height grid. It reads field, writes
 * fieldNew, updates velocities in fieldSpeed and reports the largest absolute new height. Border
 * cells and obstructed cells are skipped, so their fieldNew and fieldSpeed entries keep whatever
 * the caller left there.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace

namespace IxdaRen.DynamicWaterSystem {
    #region Disable Resharper Inspections
    // ReSharper disable InconsistentNaming
    // ReSharper disable UseNullPropagation
    // ReSharper disable BuiltInTypeReferenceStyle
    #endregion
    public static class LinearWaveEqueationSolver {
        public const float MaxDt = 1.4120f;

        public static void Solve(
            ref float[] field,
            ref float[] fieldNew,
            ref float[] fieldSpeed,
            bool[] fieldObstruction, 
            Vector2Int gridSize, 
            float timeDelta, 
            float damping,
            out float maxValue
        ) {
            // Stays at negative infinity when the grid has no unobstructed interior cell, for
            // example when the width or height is below 3.
            maxValue = -Mathf.Infinity;

            bool isObstructionDefined = fieldObstruction != null;

            int index = 0;
            for (int u = 0; u < gridSize.y; u++) {
                // The flat index is reset at the start of each row, so cell (i, u) is u * width +
                // i.
                index = u * gridSize.x;
                for (int i = 0; i < gridSize.x; i++) {
                    if (i > 0 && u > 0 && i < (gridSize.x - 1) && u < (gridSize.y - 1)) {
                        float fu;
                        if ((isObstructionDefined == false || fieldObstruction[index] == false)) {
                            // The neighbour average minus the cell. For example, a cell at 0 with
                            // four neighbours at 1 gives fu 1. With timeDelta 0.5 the speed grows
                            // by 0.5, and starting from speed 0 at damping 0.99 the new height is
                            // 0.495.
                            fu = (
                                0.25f *
                                (
                                    field[index - 1] +
                                    field[index + 1] +
                                    field[index + gridSize.x] +
                                    field[index - gridSize.x]
                                ) - field[index]
                            );
                            fieldSpeed[index] += fu * timeDelta;
                            // The speed is added to the height without being scaled by timeDelta.
                            fieldNew[index] = (field[index] + fieldSpeed[index]) * damping;

                            float absNew;
                            if (fieldNew[index] > 0) {
                                absNew = fieldNew[index];
                            } else {
                                absNew = -fieldNew[index];
                            }
                            if (absNew > maxValue) maxValue = absNew;
                        }
                    }
                    index++;
                }
            }
        }
    }
}

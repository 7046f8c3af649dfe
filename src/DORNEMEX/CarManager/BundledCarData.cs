using System;
using UnityEngine;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// One car model as the car bundles hold it: the shell prefab and, for each of the four LODs,
    /// the vertex deltas of each damage level that the car blender's buffers are made from.
    /// </summary>
    public class BundledCarData : ScriptableObject
    {
        [Serializable]
        public class DamageLevelData
        {
            public VertexBlendData[] vertex_data = new VertexBlendData[0];
        }

        [Serializable]
        public class LODData
        {
            /// <summary>
            /// Indexed by CarDamageLevel.
            /// </summary>
            public DamageLevelData[] damage_levels = new DamageLevelData[0];
        }

        public GameObject shell;

        /// <summary>
        /// Indexed by CarLOD; empty when the car has no damage blending.
        /// </summary>
        public LODData[] lods = new LODData[0];
    }
}

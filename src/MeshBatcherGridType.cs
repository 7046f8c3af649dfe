/*
 * An enum that chooses between a 2D and a 3D grid for mesh batching.
 */
using UnityEngine;
public enum  MeshBatcherGridType {
   Grid2D,
   Grid3D
}

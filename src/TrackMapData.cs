/*
 * Track minimap data: a sprite plus a 2D affine matrix that maps world positions onto it. Callers
 * should check IsValid; otherwise TransformWorldSpaceToTexel returns zero.
 */
using UnityEngine;

[System.Serializable]
public class TrackMapData : ScriptableObject
{    
    [System.Serializable]
    public class Matrix2D
    {
        /// <summary>
        /// Six values for a 2x3 affine matrix: elements 0 to 3 form the linear part, and 4 and 5
        /// are the translation.
        /// </summary>
        public float[] Elements;

        public Vector2 Transform(Vector2 v)
        {
            // For example, Elements {2,0,0,2,1,1} maps (3,4) to (2*3+0*4+1, 0*3+2*4+1) = (7,9).
            return new Vector2(Elements[0] * v.x + Elements[2] * v.y + Elements[4], Elements[1] * v.x + Elements[3] * v.y + Elements[5]);
        }

        public bool IsValid()
        {
            return Elements != null && Elements.Length == 6;
        }
    }

    [HideInInspector] [SerializeField] private Matrix2D world_to_uv_mtx;
    [SerializeField] private Sprite sprite;

    public bool IsValid()
    {
        return sprite != null && world_to_uv_mtx != null && world_to_uv_mtx.IsValid();
    }

    public Vector2 TransformWorldSpaceToTexel(Vector3 v)
    {
        // Returns Vector2.zero when the sprite or matrix is missing or the matrix does not have
        // exactly six elements.
        if (!IsValid()) return Vector2.zero;
        // Uses world x and z and drops height y.
        return world_to_uv_mtx.Transform(new Vector2(v.x, v.z));
    }

    public Sprite GetSprite()
    {
        return sprite;
    }
}

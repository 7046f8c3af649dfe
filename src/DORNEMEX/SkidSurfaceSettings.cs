using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// How the skid marks on one kind of surface look: their material and width in metres.
    /// </summary>
    [Serializable]
    public class SkidSurfaceSettings
    {
        public Material material;
        public float skidWidth = 0.3f;
    }
}

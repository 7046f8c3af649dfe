/*
 * Plain data holders that pair a Unity Mesh with its material array for each level of detail,
 * collected into one array per pitbox.
 */
using UnityEngine;

namespace DORNEMEX.Pitboxes
{
    public class PitboxLOD
    {
        public Mesh mesh;
        public Material[] mats;
    }
    public class PitboxGraphics
    {
        public PitboxLOD[] lod_chain;
    }
}

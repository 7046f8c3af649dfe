/*
 * Static helpers for character snapshots, backed by a scene singleton. One clones the serialized
 * camera prefab and returns its Camera component. The other allocates a blank 512x512 mipmapped
 * linear texture whose format depends on whether the texture will be saved or loaded.
 */
namespace DORNEMEX
{
    using Types;
    using UnityEngine;

    public class CharacterSnapshotCamera : MonoSingleton<CharacterSnapshotCamera>
    {
        private const int SNAPSHOT_W = 512;
        private const int SNAPSHOT_H = 512;
        private const bool SNAPSHOT_MIPS = true;
        private const bool SNAPSHOT_LINEAR = true;

        [SerializeField]
        private GameObject m_cam_prefab = null;

        public enum TextureUsage
        {
            SAVE,
            LOAD
        };

        //
        // Creates an instance of the snapshot camera prefab.
        //
        public static Camera InstaniateCamPrefab()
        {
            // The singleton Instance must exist. If the prefab has no Camera component,
            // GetComponent returns null and so does this method.
            var cam_obj = Instantiate(Instance.m_cam_prefab) as GameObject;
            var cam = cam_obj.GetComponent<Camera>();
            return cam;
        }

        //
        // Creates an empty texture for character snapshots.
        //
        public static Texture2D CreateSnapshotTexture(TextureUsage u)
        {
            // SAVE gets uncompressed ARGB32. Every other value, which here means only LOAD, gets
            // compressed DXT5.
            TextureFormat texture_format =
                u == TextureUsage.SAVE
                ? TextureFormat.ARGB32
                : TextureFormat.DXT5;

            var snapshot_texture =
                new Texture2D(
                    SNAPSHOT_W,
                    SNAPSHOT_H,
                    texture_format,
                    SNAPSHOT_MIPS,
                    SNAPSHOT_LINEAR)
                { name = "SnapshotTexture" };

            return snapshot_texture;
        }
    }
}

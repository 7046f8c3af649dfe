using System.Collections.Generic;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.Pitboxes
{
    /// <summary>
    /// Builds each car's pit box graphics from the pit box prefab: every level of detail under the
    /// prefab gives a mesh, and its materials are copied with the car's war wagon textures on them
    /// (the logo on materials whose name contains "Logo", the primary texture on the rest).
    /// </summary>
    public class PitboxLoader : BaseMonoSingleton<PitboxLoader, PitboxLoader>
    {
        private const string LOGO_MATERIAL_TAG = "Logo";

        /// <summary>
        /// The pit box, with one child per level of detail, most detailed first.
        /// </summary>
        [SerializeField]
        private GameObject m_pitbox_prefab;

        private static ICarAppearance get_appearance(int car_idx)
        {
            CarAppearanceId id = CarList.GetGlobal()[car_idx].passport.appearance_id;
            return CarAppearanceManager.GetCarAppearance(id);
        }

        public Texture GetPrimaryTexture(int car_idx)
        {
            return get_appearance(car_idx).warWagonPrimary;
        }

        public PitboxGraphics GetPitboxGraphics(int car_idx)
        {
            ICarAppearance appearance = get_appearance(car_idx);
            List<PitboxLOD> lods = new List<PitboxLOD>();

            if (m_pitbox_prefab != null)
            {
                MeshFilter[] filters = m_pitbox_prefab.GetComponentsInChildren<MeshFilter>(true);
                for (int i = 0; i < filters.Length; ++i)
                {
                    MeshRenderer r = filters[i].GetComponent<MeshRenderer>();
                    if (r == null)
                    {
                        continue;
                    }

                    Material[] src = r.sharedMaterials;
                    PitboxLOD lod = new PitboxLOD();
                    lod.mesh = filters[i].sharedMesh;
                    lod.mats = new Material[src.Length];
                    for (int m = 0; m < src.Length; ++m)
                    {
                        if (src[m] == null)
                        {
                            continue;
                        }

                        Material mat = new Material(src[m]);
                        mat.mainTexture = src[m].name.Contains(LOGO_MATERIAL_TAG) ? appearance.warWagonLogo : appearance.warWagonPrimary;
                        lod.mats[m] = mat;
                    }
                    lods.Add(lod);
                }
            }

            PitboxGraphics gfx = new PitboxGraphics();
            gfx.lod_chain = lods.ToArray();
            return gfx;
        }

        /// <summary>
        /// Destroys the material copies GetPitboxGraphics made; the meshes belong to the prefab.
        /// </summary>
        public static void ReleasePitboxGraphics(PitboxGraphics gfx)
        {
            if (gfx == null || gfx.lod_chain == null)
            {
                return;
            }

            for (int i = 0; i < gfx.lod_chain.Length; ++i)
            {
                Material[] mats = gfx.lod_chain[i].mats;
                for (int m = 0; mats != null && m < mats.Length; ++m)
                {
                    if (mats[m] != null)
                    {
                        Object.Destroy(mats[m]);
                    }
                }
                gfx.lod_chain[i].mats = null;
            }
            gfx.lod_chain = null;
        }
    }
}

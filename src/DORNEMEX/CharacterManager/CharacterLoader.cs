/*
 * Loads the character creator asset bundle, sorts its materials into one provider per category and
 * keeps the driver prefab found in it. Depending on the setup path, it also keeps copies of the
 * body and hat materials and the prefab, so characters can still be built after the bundle assets
 * are released. Each setup coroutine clears the ready flag, loads, and sets the flag again at the
 * end, so callers poll IsReady. While providers exist, materials and option counts come from them.
 * Once release_assets nulls them, MakeMaterial falls back to the saved copies and GetOptionCount
 * reports 1.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Utility.AssetBundles;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;

namespace DORNEMEX.CharacterManager
{
    public class CharacterLoader
    {
        /// <summary>
        /// Copies of the body and hat materials kept after the bundle assets are released; the
        /// other category slots stay null.
        /// </summary>
        private Material[] m_saved_character_materials;
        /// <summary>
        /// Driver prefab kept for building characters after m_driver_custom has been handed over
        /// and cleared.
        /// </summary>
        private GameObject m_saved_character;
        /// <summary>
        /// Driver prefab from the last bundle load, already moved to CHAR_LAYER; release_assets
        /// destroys it unless it has first been moved to m_saved_character.
        /// </summary>
        private GameObject m_driver_custom;

        private const string BUNDLE_NAME = "charactercreator.rab";

        private const string LOADER_NAME = "CharacterLoader";
        private const string CHAR_NAME = "DriverThirdPersonPrefab01";
        private const string STAR_NAME = "M_AnimCharacterStar_M";

        private const int CHAR_LAYER = 31;

        private bool m_is_ready = false;

        /// <summary>
        /// One provider per MatCategories value, indexed by the category's int value; null before
        /// loading and after release, which switches MakeMaterial and GetOptionCount to their
        /// fallbacks.
        /// </summary>
        private MaterialProvider[] m_mat_providers;
        private Object[] m_bundle_assets;

        /// <summary>
        /// False while a setup coroutine is running; each sets it true only as its last step.
        /// </summary>
        public bool IsReady()
        {
            return m_is_ready;
        }

        public IEnumerator SetupForEdit()
        {
            m_is_ready = false;
            yield return cr_setup_for_edit();
        }

        public IEnumerator SetUpForDisplay(CharacterState character_state)
        {
            m_is_ready = false;
            yield return cr_setup_for_display(character_state);
        }

        public IEnumerator SetUpForDriverDisplay(IPersona persona)
        {
            m_is_ready = false;
            yield return cr_setup_for_driver_display(persona);
        }

        public void SaveCharacterAssets(CharacterState character_state)
        {
            store_saved_character_assets(character_state);
        }

        /// <summary>
        /// Sets the color on the material MakeMaterial returns, not on a copy, so everything
        /// sharing that provider or saved material takes the tint.
        /// </summary>
        public Material MakeTintedMaterial(MatCategories category, int idx, Color color)
        {
            Material m = MakeMaterial(category, idx);
            m.color = color;
            return m;
        }

        /// <summary>
        /// With providers loaded, looks up the material for category and idx. After release, it
        /// returns the saved copy for the category and ignores idx; saved copies exist only for
        /// Body and Hat. One of the two arrays must be present, because indexing a null array
        /// throws.
        /// </summary>
        public Material MakeMaterial(MatCategories category, int idx)
        {
            Material mat = null;

            if (m_mat_providers == null)
            {
                mat = m_saved_character_materials[(int)category];
            }
            else
            {
                mat = m_mat_providers[(int)category].FindMaterial(category, idx);
            }
            return mat;
        }

        /// <summary>
        /// Instantiates the loaded driver prefab when there is one, otherwise the saved prefab, and
        /// resets the copy to the origin with identity rotation and unit scale.
        /// </summary>
        public GameObject MakeAnimCharacter(int player_idx, CharacterType t = CharacterType.CT_EDITOR)
        {
            GameObject prefab = m_driver_custom;
            if (prefab == null)
            {
                prefab = m_saved_character;
            }

            GameObject genericCharacter = Object.Instantiate(prefab);
            genericCharacter.transform.position = Vector3.zero;
            genericCharacter.transform.rotation = Quaternion.identity;

            genericCharacter.transform.localScale = Vector3.one;

            Animator anim = genericCharacter.GetComponent<Animator>();

            return genericCharacter;
        }

        public GameObject MakeMocapCharacter()
        {
            return null;
        }

        /// <summary>
        /// Reports 1 after the providers are released. Only DRIVER_HAT maps to a category; any
        /// other value maps to MAX and reports 0.
        /// </summary>
        public int GetOptionCount(MatMainAndSubCategory category, int style_idx = -1)
        {
            if (m_mat_providers == null)
            {
                return 1;
            }

            MatCategories mat_cat = main_and_sub_to_mat_cat(category);
            if (mat_cat == MatCategories.MAX)
            {
                return 0;
            }
            int count = m_mat_providers[(int)mat_cat].CountMaterials(mat_cat, style_idx);
            return count;
        }

        public GameObject FindHead(GameObject character)
        {
            return find_named_object(character, "M_Head");
        }

        public GameObject FindBody(GameObject character)
        {
            return find_named_object(character, "M_Body");
        }



        public GameObject FindGenericDriverHat(GameObject character)
        {
            return find_named_object(character, "M_Cap");
        }

        /// <summary>
        /// Collects hats named M_Hat_00, M_Hat_01 and so on, stopping at the first index with no
        /// match; each pass adds at most one object, and an unchanged count ends the loop.
        /// GetComponentsInChildren without includeInactive skips inactive objects and includes the
        /// character itself.
        /// </summary>
        public GameObject[] FindCustomDriverHats(GameObject character)
        {
            var ret = new List<GameObject>();

            Transform[] all_transforms = character.GetComponentsInChildren<Transform>();

            int prev_count;
            do
            {
                prev_count = ret.Count;
                // The number of hats found so far is the next index, zero padded; for example,
                // after two hats it searches for M_Hat_02.
                string hat_name = "M_Hat" + "_" + MaterialProvider.MaterialIdxToString(MatCategories.Hat, ret.Count);
                for (int ti = 0; ti < all_transforms.Length; ti++)//search children
                {
                    if (all_transforms[ti].name == hat_name)
                    {
                        ret.Add(all_transforms[ti].gameObject);
                        break;
                    }
                }
            } while (ret.Count != prev_count);

            return ret.ToArray();
        }

        public string MakeMaterialCategoryString(MatCategories c, int idx)
        {
            return MaterialProvider.MakeMaterialNamePrefix(c);
        }

        /// <summary>
        /// With including_saved_assets set, the saved copies and prefab are destroyed as well, so
        /// the loader needs a fresh setup before characters can be built again.
        /// </summary>
        public IEnumerator ReleaseAssets(bool including_saved_assets)
        {
            yield return release_assets(including_saved_assets);
        }

        /// <summary>
        /// Edit mode keeps the loaded providers and prefab; nothing is stored or released.
        /// </summary>
        private IEnumerator cr_setup_for_edit()
        {
            var load = DORNEMEXCoroutine<int>.Start("CharacterLoader.cr_setup_for_edit", cr_load_assets());
            yield return load.theCoroutine;
            m_is_ready = true;
        }

        private IEnumerator cr_setup_for_display(CharacterState cs)
        {
            var load = DORNEMEXCoroutine<int>.Start("CharacterLoader.cr_setup_for_display", cr_load_assets());
            yield return load.theCoroutine;
            // Copies are stored while the providers are still loaded, because the saved materials
            // are built from them.
            store_saved_character_assets(cs);
            m_is_ready = true;
        }

        private IEnumerator cr_setup_for_driver_display(IPersona persona)
        {
            var load = DORNEMEXCoroutine<int>.Start("CharacterLoader.cr_setup_for_driver_display", cr_load_assets());
            yield return load.theCoroutine;
            // Stores copies, then releases the providers and bundle assets, leaving only the saved
            // materials and prefab.
            yield return store_driver_assets(persona);
            m_is_ready = true;
        }

        /// <summary>
        /// Loads the bundle, reads every asset into m_bundle_assets, builds a provider for each
        /// category from 0 up to MAX, picks out the driver prefab and moves its hierarchy to
        /// CHAR_LAYER, then unloads the bundle; the assets are still referenced through
        /// m_bundle_assets and the providers.
        /// </summary>
        private IEnumerator cr_load_assets()
        {
            yield return AssetBundleManager.LoadBundleAsync(BUNDLE_NAME);
            AssetBundleRequest req = AssetBundleManager.GetAssetsFromBundleAsync<Object>(BUNDLE_NAME);
            yield return req;
            m_bundle_assets = req.allAssets;

            m_mat_providers = new MaterialProvider[(int)MatCategories.MAX];
            for (int i = 0; i < (int)MatCategories.MAX; i++)
            {
                m_mat_providers[i] = make_material_provider((MatCategories)i);
            }
            m_driver_custom = get_bundle_asset(CHAR_NAME) as GameObject;
            add_self_and_children_to_character_layer(m_driver_custom);

            bool success = AssetBundleManager.UnloadBundle(BUNDLE_NAME);
        }

        private MatCategories main_and_sub_to_mat_cat(MatMainAndSubCategory category)
        {
            switch (category)
            {
                case MatMainAndSubCategory.MSC_HAT_STYLE:
                {
                    return MatCategories.Hat;
                }

                default:
                {
                    break;
                }
            }

            return MatCategories.MAX;
        }

        /// <summary>
        /// Checks only direct children, not deeper descendants, and matches by substring, returning
        /// the first child in order whose name contains name.
        /// </summary>
        private GameObject find_named_object(GameObject character, string name)
        {
            for (int i = 0; i < character.transform.childCount; i++)
            {
                var child = character.transform.GetChild(i).gameObject;
                if (child.name.Contains(name))
                {
                    return child;
                }
            }
            return null;
        }

        private MaterialProvider make_material_provider(MatCategories c)
        {
            MaterialProvider mp = new MaterialProvider();
            mp.SetMaterialList(get_bundle_materials_in_category(c));
            return mp;
        }

        private Material get_star_driver_face_material(string driver_name)
        {
            for (int i = 0; i < m_bundle_assets.Length; i++)
            {
                Object o = m_bundle_assets[i];
                if ((o.name.StartsWith("L_DriverFace_")) && (o.name.EndsWith(driver_name)))
                {
                    return o as Material;
                }
            }
            return null;
        }

        private Object get_bundle_asset(string name)
        {
            for (int i = 0; i < m_bundle_assets.Length; i++)
            {
                Object o = m_bundle_assets[i];
                if (o.name == name)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes every asset whose name contains the category prefix, for example L_Hat_, and skips
        /// names containing REMAP.
        /// </summary>
        private Material[] get_bundle_materials_in_category(MatCategories c)
        {
            var ret = new List<Material>();

            string matPrefix = MaterialProvider.MakeMaterialNamePrefix(c);

            for (int i = 0; i < m_bundle_assets.Length; i++)
            {
                Object o = m_bundle_assets[i];
                if ((o.name.Contains(matPrefix)) && (!o.name.Contains("REMAP")))
                {
                    ret.Add(o as Material);
                }
            }

            return ret.ToArray();
        }

        private void store_saved_character_assets(CharacterState c)
        {
            store_saved_character_assets_helper(c);
        }
        /// <summary>
        /// Sets the texture on the saved body copy if present and on every loaded body provider
        /// material, so both the saved and the loaded paths show it.
        /// </summary>
        public void OverrideBodyMaterial(Texture t)
        {
            MatCategories mc = MatCategories.Body;
            if (m_saved_character_materials != null && m_saved_character_materials[(int)mc] != null)
            {
                m_saved_character_materials[(int)mc].mainTexture = t;
            }
            if (m_mat_providers != null && m_mat_providers[(int)mc] != null)
            {
                m_mat_providers[(int)mc].OverrideTexture(mc, t);
            }
        }
        /// <summary>
        /// Same pattern as OverrideBodyMaterial, applied to the hat category.
        /// </summary>
        public void OverrideHatMaterial(Texture t)
        {
            MatCategories mc = MatCategories.Hat;
            if (m_saved_character_materials != null && m_saved_character_materials[(int)mc] != null)
            {
                m_saved_character_materials[(int)mc].mainTexture = t;
            }
            if (m_mat_providers != null && m_mat_providers[(int)mc] != null)
            {
                m_mat_providers[(int)mc].OverrideTexture(mc, t);
            }
        }
        /// <summary>
        /// Body and Hat get copies of their index 0 materials, so they survive release_assets
        /// destroying the provider materials. The loaded prefab moves to m_saved_character and
        /// m_driver_custom is cleared, so release_assets no longer destroys it.
        /// </summary>
        private void store_saved_character_assets_helper(CharacterState c)
        {
            m_saved_character_materials = new Material[(int)MatCategories.MAX];

            var mc = MatCategories.Body;
            m_saved_character_materials[(int)mc] = Object.Instantiate(MakeMaterial(mc, 0));

            mc = MatCategories.Hat;
            m_saved_character_materials[(int)mc] = Object.Instantiate(MakeMaterial(mc, 0));

            m_saved_character = m_driver_custom;
            m_driver_custom = null;
        }

        private IEnumerator store_driver_assets(IPersona persona)
        {
            CharacterState cs = CharacterState.LoadCharacterStateFromIPersona(persona);
            store_saved_character_assets_helper(cs);
            yield return release_assets();
        }

        /// <summary>
        /// Always destroys the provider materials and the loaded prefab and drops the bundle asset
        /// references. The bundle assets themselves, the saved materials and the saved prefab are
        /// destroyed only when including_saved_assets is true. Providers are nulled last, then
        /// unreferenced assets are unloaded.
        /// </summary>
        private IEnumerator release_assets(bool including_saved_assets = false)
        {
            if (m_mat_providers != null)
            {
                for (int i = 0; i < m_mat_providers.Length; i++)
                {
                    m_mat_providers[i].CleanUp();
                }
            }

            if (m_bundle_assets != null)
            {
                for (int i = 0; i < m_bundle_assets.Length; i++)
                {
                    if (including_saved_assets)
                    {
                        Object.DestroyImmediate(m_bundle_assets[i], true);
                    }
                    m_bundle_assets[i] = null;
                }
                m_bundle_assets = null;
            }

            if (m_driver_custom != null)
            {
                Object.DestroyImmediate(m_driver_custom, true);
                m_driver_custom = null;
            }

            if(including_saved_assets)
            {
                if(m_saved_character_materials != null)
                {
                    for(int i = 0; i < m_saved_character_materials.Length; i++)
                    {
                        Object.DestroyImmediate(m_saved_character_materials[i], true);
                        m_saved_character_materials[i] = null;
                    }
                }

                if(m_saved_character != null)
                {
                    Object.DestroyImmediate(m_saved_character, true);
                    m_saved_character = null;
                }
            }

            m_mat_providers = null;
            yield return Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Recursive, so every descendant at any depth gets CHAR_LAYER.
        /// </summary>
        private void add_self_and_children_to_character_layer(GameObject obj)
        {
            obj.layer = CHAR_LAYER;

            Transform trans = obj.transform;

            for (int i = 0; i < trans.childCount; i++)
            {
                add_self_and_children_to_character_layer(trans.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Holds the materials of one category, found by names of the form
        /// L_&lt;Category&gt;_&lt;NN&gt; with an optional trailing letter for variants, such as
        /// L_Hat_03 or L_Hat_03A.
        /// </summary>
        private class MaterialProvider
        {
            private Material[] list;

            private const string MAT_PREFIX = "L_";

            public MaterialProvider() { }

            public void SetMaterialList(Material[] m)
            {
                list = m;
            }

            /// <summary>
            /// Substring match, so L_Hat_03 also matches L_Hat_03A or L_Hat_03B; the first in list
            /// order wins, and null is returned when none match.
            /// </summary>
            public Material FindMaterial(MatCategories c, int index)
            {
                string cat_matname = MakeMaterialName(c, index);
                for (int i = 0; i < list.Length; i++)
                {
                    Material mat = list[i];
                    if (mat.name.Contains(cat_matname))
                    {
                        return mat;
                    }
                }
                return null;
            }
            /// <summary>
            /// Walks indices from 0 up to the counted number minus one and sets the texture on
            /// every material whose name contains that index's name, lettered variants included;
            /// materials numbered at or above the count are not visited.
            /// </summary>
            public void OverrideTexture(MatCategories c, Texture t)
            {
                int max_idx = count_materials(c);
                for(int idx = 0; idx < max_idx; ++idx)
                {
                    var cat_matname = MakeMaterialName(c, idx);
                    for(int i = 0; i < list.Length; i++)
                    {
                        Material mat = list[i];
                        if (mat.name.Contains(cat_matname))
                        {
                            mat.mainTexture = t;
                        }
                    }
                }
            }

            /// <summary>
            /// Destroys every material with allowDestroyingAssets set, so the assets themselves are
            /// removed, and nulls the list, so the provider cannot be used afterwards.
            /// </summary>
            public void CleanUp()
            {
                for (int i = 0; i < list.Length; i++)
                {
                    Object.DestroyImmediate(list[i], true);
                }
                list = null;
            }

            /// <summary>
            /// A negative idx counts the distinct numbered materials in the category; otherwise it
            /// counts the entries for that one index, variants included.
            /// </summary>
            public int CountMaterials(MatCategories c, int idx = -1)
            {
                int num = 0;
                if (idx < 0)
                {
                    num = count_materials(c);
                }
                else
                {
                    num = count_materials_with_index(c, idx);
                }

                return num;
            }

            /// <summary>
            /// For L_Hat_03 with L_Hat_03A and L_Hat_03B in the list, the count is 2.
            /// </summary>
            private int count_materials_with_index(MatCategories c, int idx)
            {
                string matsub = MakeMaterialNamePrefixWithIndex(c, idx);

                int cnt = 0;
                for (int i = 0; i < list.Length; i++)
                {
                    Material m = list[i];
                    if (m.name.Contains(matsub))
                    {
                        cnt += 1;
                    }
                }

                return cnt;
            }

            /// <summary>
            /// Counts each numbered material once: names ending in a non-letter count, and among
            /// lettered variants only the A one does. For L_Hat_00, L_Hat_01A and L_Hat_01B, the
            /// count is 2.
            /// </summary>
            private int count_materials(MatCategories c)
            {
                string matPrefix = MakeMaterialNamePrefix(c);

                int cnt = 0;
                for (int i = 0; i < list.Length; i++)
                {
                    string matname = list[i].name;
                    if (matname.StartsWith(matPrefix))
                    {
                        char lastc = matname[matname.Length - 1];
                        if (char.IsLetter(lastc) == false)
                        {
                            cnt += 1;
                        }
                        else if (lastc == 'A')
                        {
                            cnt += 1;
                        }
                    }
                }

                return cnt;
            }

            public static string MakeMaterialName(MatCategories c, int idx)
            {
                string matname = MakeMaterialNamePrefix(c) + material_idx_to_string(c, idx);
                return matname;
            }

            public static string MakeMaterialNamePrefixWithIndex(MatCategories c, int idx)
            {
                string ret = MakeMaterialNamePrefix(c) + material_idx_to_string(c, idx);
                return ret;
            }

            /// <summary>
            /// For Hat this gives L_Hat_.
            /// </summary>
            public static string MakeMaterialNamePrefix(MatCategories c)
            {
                string match = MAT_PREFIX + c.ToString() + "_";
                return match;
            }

            public static string MaterialIdxToString(MatCategories c, int idx)
            {
                return material_idx_to_string(c, idx);
            }

            /// <summary>
            /// Pads indices below 10 with one zero: 3 becomes 03, while 12 stays 12.
            /// </summary>
            private static string material_idx_to_string(MatCategories c, int idx)
            {
                return ((idx < 10) ? "0" : string.Empty) + idx.ToString();
            }
        }
    }
}

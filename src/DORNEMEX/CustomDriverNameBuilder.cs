using System;
using System.Collections;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Puts the career driver's name on cars: a name plate made from the name plate prefab, placed
    /// where the league and car model want it. Every plate shares one material, so a new name
    /// shows on all of them at once.
    /// </summary>
    public class CustomDriverNameBuilder : BaseMonoSingleton<CustomDriverNameBuilder, CustomDriverNameBuilder>
    {
        /// <summary>
        /// The name plate's object name, by which GetExistingCustomCarName finds it.
        /// </summary>
        public const string NAME_PLATE_OBJECT_NAME = "CustomDriverName";

        [Serializable]
        private class Placement
        {
            public LeagueType league;
            public CarManager.CarModel model;
            public Vector3 position;
            public Vector3 rotation;
            public Vector3 scale = Vector3.one;
        }

        /// <summary>
        /// A name plate: an object with a MeshRenderer the name is shown on.
        /// </summary>
        [SerializeField]
        private GameObject m_name_plate_prefab;

        [SerializeField]
        private Placement[] m_placements = new Placement[0];

        /// <summary>
        /// The name plate material; each builder works on its own copy.
        /// </summary>
        [SerializeField]
        private Material m_name_material;

        private Material m_material;
        private Texture2D m_name_texture;
        private string m_shown_name;

        /// <summary>
        /// The name the plates show now; null before the first update.
        /// </summary>
        public string GetShownName()
        {
            return m_shown_name;
        }

        private Material get_material()
        {
            if (m_material == null && m_name_material != null)
            {
                m_material = new Material(m_name_material);
            }
            return m_material;
        }

        private Placement find_placement(LeagueType league, CarManager.CarModel model)
        {
            for (int i = 0; i < m_placements.Length; ++i)
            {
                if (m_placements[i].league == league && m_placements[i].model == model)
                {
                    return m_placements[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A name plate under the car body, placed for the league and model; null without a name
        /// plate prefab.
        /// </summary>
        public GameObject CreateAndPositionCustomCarName(Transform body, LeagueType league, CarManager.CarModel model)
        {
            if (m_name_plate_prefab == null)
            {
                return null;
            }

            GameObject plate = Instantiate(m_name_plate_prefab);
            plate.name = NAME_PLATE_OBJECT_NAME;
            plate.transform.SetParent(body, false);

            Placement p = find_placement(league, model);
            if (p != null)
            {
                plate.transform.localPosition = p.position;
                plate.transform.localEulerAngles = p.rotation;
                plate.transform.localScale = p.scale;
            }

            Material mat = get_material();
            if (mat != null)
            {
                MeshRenderer[] renderers = plate.GetComponentsInChildren<MeshRenderer>(true);
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].sharedMaterial = mat;
                }
            }
            return plate;
        }

        /// <summary>
        /// The name plate already under the car, or null when it has none.
        /// </summary>
        public static GameObject GetExistingCustomCarName(Transform car)
        {
            for (int i = 0; i < car.childCount; ++i)
            {
                Transform child = car.GetChild(i);
                if (child.name == NAME_PLATE_OBJECT_NAME)
                {
                    return child.gameObject;
                }

                GameObject found = GetExistingCustomCarName(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static string get_driver_name()
        {
            ICareerProgress cp = GSProxy.gameState.GetCareerProgress();
            if (cp == null)
            {
                return string.Empty;
            }

            CareerProgress progress = (CareerProgress)cp;
            return progress.GetCharacterFirstName() + " " + progress.GetCharacterLastName();
        }

        /// <summary>
        /// Shows the career driver's current name on the plates when it has changed since the last
        /// update.
        /// </summary>
        public IEnumerator MaybeUpdateDriverName()
        {
            string driver_name = get_driver_name();
            if (driver_name == m_shown_name)
            {
                yield break;
            }

            m_shown_name = driver_name;

            Material mat = get_material();
            if (mat != null)
            {
                if (m_name_texture != null)
                {
                    Destroy(m_name_texture);
                }

                m_name_texture = new Texture2D(512, 64, TextureFormat.ARGB32, false);
                m_name_texture.name = driver_name;
                m_name_texture.Apply();
                mat.mainTexture = m_name_texture;
            }

            // The new texture is picked up by the renderers on the next frame.
            yield return null;
        }

        protected override void OnDestroy()
        {
            if (m_name_texture != null)
            {
                Destroy(m_name_texture);
            }
            if (m_material != null)
            {
                Destroy(m_material);
            }
            base.OnDestroy();
        }
    }
}

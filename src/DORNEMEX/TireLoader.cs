/*
 * Declares ScriptableObject assets for wheel rendering. These cover per-tire prefabs and low- and
 * high-speed materials, shared rim instancing data, and a four-slot set of tires with an optional
 * rim material override.
 */
using DORNEMEX;
using System;
using UnityEngine;
using DORNEMEX.Types;
using DORNEMEX.Utility.AssetBundles;

/// <summary>
/// Serialized data pairing an instanced rim material with rim material names and per-wheel instance
/// data.
/// </summary>
public class TireInstancingData : ScriptableObject
{
    public Material InstancedRimMaterial;
    public string[] RimMaterialName;
    public WheelInstanceData[] InstanceDataArray;
}

namespace DORNEMEX
{
    [Serializable, CreateAssetMenu(fileName = "New TireLoaderData",
     menuName = "DORNEMEX/CarBundles/TireLoaderData")]
    public class TireLoaderData : ScriptableObject, ITireLoaderData
    {
        [SerializeField]
        private GameObject  m_prefab;
        [SerializeField]
        private GameObject  m_uiPrefab;
        [SerializeField]
        private Material    m_lowSpeedMaterial;
        [SerializeField]
        private Material    m_highSpeedMaterial;        

        #region ITireLoaderData

        /// <summary>
        /// These are explicit interface members, so the prefabs and materials are readable only
        /// through an ITireLoaderData reference, not through TireLoaderData itself.
        /// </summary>
        GameObject ITireLoaderData.prefab { get { return m_prefab; } }
        GameObject ITireLoaderData.uiPrefab { get { return m_uiPrefab; } }
        Material    ITireLoaderData.lowSpeedMaterial        { get { return m_lowSpeedMaterial; } }
        Material    ITireLoaderData.highSpeedMaterial       { get { return m_highSpeedMaterial; } }

        #endregion // ITireLoaderData
    }

    [Serializable, CreateAssetMenu(fileName = "New TiresData",
     menuName = "DORNEMEX/CarBundles/TiresData")]
    public class TiresData : ScriptableObject
    {
        [Tooltip("Specifying a non-null material will cause the rims to always use that material, ignoring the CarAppearance rim material")]
        public Material forceRimMaterial;

        /// <summary>
        /// Starts as four null slots. Each one stays null until assigned in the inspector.
        /// </summary>
        [Header("0: Left Front  1: Right Front  2: Left Rear  3: Right Rear")]
        public TireLoaderData[] tires = new TireLoaderData[4];
    }
}

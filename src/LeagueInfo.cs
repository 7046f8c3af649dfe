/*
 * Static description of one league, authored as an asset and read only through ILeagueInfo.
 * Besides display data, it carries the scene name and league type that LeagueManager uses to find
 * and load the league's data store. It also carries resource ids and UI offsets for car
 * presentation.
 */
using System;
using UnityEngine;
using DORNEMEX;

[Serializable]
[CreateAssetMenu(fileName = "New League Info.asset", menuName = "DORNEMEX/League Info")]
public class LeagueInfo : ScriptableObject, ILeagueInfo
{
    [SerializeField]
    private string      m_fullName;
    [SerializeField]
    private string      m_shortName;
    [SerializeField]
    private string      m_acronym;
    [SerializeField]
    private Sprite      m_logo;
    [SerializeField]
    private Color32     m_leagueColor;
    [SerializeField]
    private bool        m_hasWings;
    /// <summary>
    /// The scene name that LeagueManager loads additively and then looks up with
    /// SceneManager.GetSceneByName to find this league's LeagueDataStore.
    /// </summary>
    [SerializeField]
    private string      m_dataStoreScene;
    [SerializeField]
    private bool        m_isOfficialLeague;
    /// <summary>
    /// Key that LeagueManager matches when searching a warehouse, and the index into its data store
    /// array.
    /// </summary>
    [SerializeField]
    private LeagueType  m_leagueType;
    [SerializeField]
    private string      m_carloader_resource_id;
    [SerializeField]
    private string      m_tires_resource_id;
    [SerializeField]
    private string      m_dash_resource_id;
    [SerializeField]
    private string m_resource_id;
    /// <summary>
    /// Arrays are returned by reference, so callers that write into them change the asset's data.
    /// </summary>
    [SerializeField]
    private Vector3[] m_ui_tire_offset;
    [SerializeField]
    private Vector3 m_ui_chassis_offset;
    [SerializeField]
    private Vector3[] m_shadow_imposter_scales;

    /// <summary>
    /// Explicit implementations make these reachable only through an ILeagueInfo reference; that is
    /// why LeagueManager casts to ILeagueInfo before reading leagueType.
    /// </summary>
    string ILeagueInfo.fullName { get { return m_fullName; } }
    string ILeagueInfo.shortName { get { return m_shortName; } }
    string ILeagueInfo.acronym { get { return m_acronym; } }
    Sprite ILeagueInfo.logo { get { return m_logo; } }
    Color32 ILeagueInfo.leagueColor { get { return m_leagueColor; } }
    string ILeagueInfo.dataStoreScene { get { return m_dataStoreScene; } }
    bool ILeagueInfo.hasWings { get { return m_hasWings; } }
    bool ILeagueInfo.isOfficialLeague { get { return m_isOfficialLeague; } }
    LeagueType ILeagueInfo.leagueType { get { return m_leagueType; } }
    string ILeagueInfo.carloaderResourceId { get { return m_carloader_resource_id; } }
    string ILeagueInfo.tiresResourceId { get { return m_tires_resource_id; } }
    string ILeagueInfo.dashResourceId { get { return m_dash_resource_id; } }
    string ILeagueInfo.resourceId { get { return m_resource_id; } }
    Vector3[] ILeagueInfo.uiTireOffset { get { return m_ui_tire_offset; } }
    Vector3 ILeagueInfo.uiChassisOffset { get { return m_ui_chassis_offset; } }
    Vector3[] ILeagueInfo.shadowImposterScales { get { return m_shadow_imposter_scales; } }
}

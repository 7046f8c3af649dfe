/*
 * Holds one serialized entry of the master car appearance list: its id and league, the bundle
 * name, the names of the assets in that bundle, the car number and its sprite name, the car model
 * and the tire and spoiler colours. Each field is private and set through Unity serialization, and
 * each property returns its field unchanged, so code that reads an entry through
 * ICarAppearanceLoaderInfo cannot alter it.
 */
using System;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.CarManager;

/// <summary>
/// One entry of the master car appearance list: the bundle holding the look and the names of its
/// assets inside that bundle.
/// </summary>
[Serializable]
public class CarAppearanceLoaderInfo : ICarAppearanceLoaderInfo
{
    /// <summary>
    /// No code here assigns these fields, so an entry changes only when its serialized data
    /// changes.
    /// </summary>
    [SerializeField] private CarAppearanceId m_id;
    [SerializeField] private LeagueType m_league;
    [SerializeField] private string m_bundle_name;
    [SerializeField] private string m_war_wagon_primary;
    [SerializeField] private string m_war_wagon_logo;
    [SerializeField] private string m_pit_crew_uniform;
    [SerializeField] private string m_helmet_name;
    [SerializeField] private string m_paintjob_name;
    [SerializeField] private string m_display_name;
    [SerializeField] private string m_matmap_name;
    [SerializeField] private string m_combinedmap_name;
    [SerializeField] private string m_normalmap_name;
    /// <summary>
    /// The number is kept as an int, and the art for it is named separately in m_car_number_sprite.
    /// </summary>
    [SerializeField] private int m_car_number;
    [SerializeField] private string m_car_number_sprite;
    [SerializeField] private CarModel m_car_model;
    /// <summary>
    /// The tire colour is stored as a string, unlike the spoiler colour below, which is a Color.
    /// </summary>
    [SerializeField] private string m_tire_color;
    [SerializeField] private Color m_spoiler_color;

    public CarAppearanceId id { get { return m_id; } }
    public LeagueType league { get { return m_league; } }
    public string bundleName { get { return m_bundle_name; } }
    public string warWagonPrimary { get { return m_war_wagon_primary; } }
    public string warWagonLogo { get { return m_war_wagon_logo; } }
    public string pitCrewUniform { get { return m_pit_crew_uniform; } }
    public string helmetName { get { return m_helmet_name; } }
    public string paintjobName { get { return m_paintjob_name; } }
    public string displayName { get { return m_display_name; } }
    public string matmapName { get { return m_matmap_name; } }
    public string combinedmapName { get { return m_combinedmap_name; } }
    public string normalmapName { get { return m_normalmap_name; } }
    public int carNumber { get { return m_car_number; } }
    public string carNumberSprite { get { return m_car_number_sprite; } }
    public CarModel carModel { get { return m_car_model; } }
    public string tireColor { get { return m_tire_color; } }

    /// <summary>
    /// Color.clear (the default) means the entry names no colour; the loader then uses the default
    /// spoiler colour.
    /// </summary>
    public Color spoilerColor { get { return m_spoiler_color; } }
}

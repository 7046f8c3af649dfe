/*
 * Inspector-assigned references to car-related components and materials, plus a table of
 * per-chassis transforms that GetChassisData looks up by name.
 */
using DORNEMEX;
using UnityEngine;

/// <summary>
/// One table row: the name used as the lookup key, and two transforms kept per chassis.
/// </summary>
[System.Serializable]
public class PhysicsPrefabChassisData
{
    public string chassis_name;

    // shell for the mini game
    public Transform car_shell_for_track_projects;

    // assembly for the in game
    public Transform car_collision_assembly;
}

public class PhysicsPrefabResources : MonoBehaviour
{
    public GfxWheelBehaviour m_car_wheel_for_track_projects;

    public Rigidbody m_car_rigid_body;
    public MachStyleSupplier m_mach_style_supplier;

    public Transform m_in_game_overlays;

    public Transform m_black_screen;

    public DORNEMEXWallScrapeController m_wall_scrape_controller;
    public DORNEMEXGhostDataRecorder m_ghost_data_recorder;
    public DORNEMEXPitboxController m_pitbox_controller;
    public DORNEMEXCollisionSparkController m_collision_spark_controller;
    public DORNEMEXCollisionDebrisController m_collision_debris_controller;

    public DORNEMEXCrowdNoise m_crowd_noise;

    public DORNEMEXTrainingLine m_training_line;

    public DORNEMEX.TireSkidSettings m_default_skid_settings;

    public DORNEMEXTireSmokeController m_lite_tire_smoke;
    public DORNEMEXTireSmokeController m_tire_smoke;

    public DORNEMEXGrassThrowerController m_lite_grass_thrower;
    public DORNEMEXGrassThrowerController m_grass_thrower;

    public Material m_multilight_mat;

    [SerializeField]
    public PhysicsPrefabChassisData[] m_chassisdata;

    //-------------------------------------
    public PhysicsPrefabChassisData
        GetChassisData( string key )
    {
        // Returns null when the table is unset or when no row matches.
        if ( m_chassisdata == null )
        {
            return null;
        }

        // Linear search with exact, case-sensitive equality, and the first match wins, so later
        // rows with the same name are never returned. For example, key "b" against rows "a" and
        // "B" gives null.
        for ( int i = 0; i < m_chassisdata.Length; ++i )
        {
            PhysicsPrefabChassisData pp_res = m_chassisdata[i];
            if ( pp_res.chassis_name == key )
            {
                return pp_res;
            }
        }

        return null;
    }
}

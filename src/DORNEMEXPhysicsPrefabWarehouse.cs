using UnityEngine;

/// <summary>
/// The race's prefabs, from the PhysicsPrefabResources prefab in the resources. Each Instantiate
/// call makes a new copy; a part the resources lack gives null (an object) or nothing (a setup
/// call), so a race runs without the parts it has no content for.
/// </summary>
public class DORNEMEXPhysicsPrefabWarehouse
{
    public const string RESOURCE_PATH = "PhysicsPrefabResources";

    private static DORNEMEXPhysicsPrefabWarehouse s_global;

    private PhysicsPrefabResources m_res;

    private DORNEMEXPhysicsPrefabWarehouse()
    {
        GameObject prefab = Resources.Load<GameObject>(RESOURCE_PATH);
        m_res = prefab == null ? null : prefab.GetComponent<PhysicsPrefabResources>();
    }

    /// <summary>
    /// Loads the resources on first use.
    /// </summary>
    public static DORNEMEXPhysicsPrefabWarehouse GetGlobal()
    {
        if (s_global == null)
        {
            s_global = new DORNEMEXPhysicsPrefabWarehouse();
        }
        return s_global;
    }

    public PhysicsPrefabResources GetResources()
    {
        return m_res;
    }

    private static T make<T>(T original, Transform parent, string name) where T : Component
    {
        if (original == null)
        {
            return null;
        }
        T t = Object.Instantiate(original, parent);
        t.gameObject.name = name;
        return t;
    }

    public GameObject InstantiateCarShellForTrackProject(string chassis_name)
    {
        PhysicsPrefabChassisData d = m_res == null ? null : m_res.GetChassisData(chassis_name);
        Transform t = d == null ? null : make(d.car_shell_for_track_projects, null, chassis_name);
        return t == null ? new GameObject(chassis_name) : t.gameObject;
    }

    public DORNEMEX.GfxWheelBehaviour InstantiateCarWheelForTrackProject()
    {
        DORNEMEX.GfxWheelBehaviour w = m_res == null ? null : make(m_res.m_car_wheel_for_track_projects, null, "Wheel");
        return w != null ? w : new GameObject("Wheel").AddComponent<DORNEMEX.GfxWheelBehaviour>();
    }

    public DORNEMEXWallScrapeController InstantiateWallScrapeController()
    {
        DORNEMEXWallScrapeController c = m_res == null ? null : make(m_res.m_wall_scrape_controller, null, "wallscrape_ctrl");
        return c != null ? c : new GameObject("wallscrape_ctrl").AddComponent<DORNEMEXWallScrapeController>();
    }

    /// <summary>
    /// The crowd, the collision sparks and debris, and the black screen.
    /// </summary>
    public void CreateVariousRuntimeSupportObjects(Transform parent)
    {
        if (m_res == null)
        {
            return;
        }
        make(m_res.m_crowd_noise, parent, "crowd_noise");
        make(m_res.m_collision_spark_controller, parent, "collision_sparks");
        make(m_res.m_collision_debris_controller, parent, "collision_debris");
        make(m_res.m_black_screen, parent, "black_screen");
    }

    public DORNEMEXGhostDataRecorder InstantiateGhostDataRecorder(Transform parent)
    {
        DORNEMEXGhostDataRecorder r = m_res == null ? null : make(m_res.m_ghost_data_recorder, parent, "ghost_data_recorder");
        return r != null ? r : make_new<DORNEMEXGhostDataRecorder>(parent, "ghost_data_recorder");
    }

    private static T make_new<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The in-race display, named as the overlay system looks for it.
    /// </summary>
    public void InstantiateInGameOverlays(Transform parent)
    {
        if (m_res != null)
        {
            make(m_res.m_in_game_overlays, parent, OverlaySys.DISPLAY_ROOT_NAME);
        }
    }

    public DORNEMEXPitboxController InstantiatePitBoxController(Transform parent)
    {
        DORNEMEXPitboxController c = m_res == null ? null : make(m_res.m_pitbox_controller, parent, "pitbox_controller");
        return c != null ? c : make_new<DORNEMEXPitboxController>(parent, "pitbox_controller");
    }

    /// <summary>
    /// The race cameras, from the RaceCameraPackage prefab when the resources have one.
    /// </summary>
    public RaceCameras.RaceCameraPackage InstantiateRaceCameraPackage()
    {
        GameObject prefab = Resources.Load<GameObject>("RaceCameraPackage");
        RaceCameras.RaceCameraPackage p = prefab == null ? null : prefab.GetComponent<RaceCameras.RaceCameraPackage>();
        return p != null ? Object.Instantiate(p) : new GameObject("RaceCameraPackage").AddComponent<RaceCameras.RaceCameraPackage>();
    }

    /// <summary>
    /// A material of its own for the night track lights, copied from the resources' template.
    /// </summary>
    public Material InstantiateMultiLightMaterial()
    {
        return m_res == null || m_res.m_multilight_mat == null ? null : new Material(m_res.m_multilight_mat);
    }

    public void InstantiateTrainingLine(Transform parent)
    {
        if (m_res != null)
        {
            make(m_res.m_training_line, parent, "training_line");
        }
    }
}

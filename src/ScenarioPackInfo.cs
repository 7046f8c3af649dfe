using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor asset describing one challenge pack: its id, where it sits among the packs, its name
/// and icon, and the resource path of each scenario (an object carrying a DORNEMEXScenario), in
/// the order they are played.
/// </summary>
public class ScenarioPackInfo : ScriptableObject, IScenarioPackInfo
{
    [SerializeField] private ScenarioPackId m_id;
    [SerializeField] private int m_display_order;
    [SerializeField] private string m_pack_name;
    [SerializeField] private Sprite m_icon;
    [SerializeField] private bool m_is_sponsored;
    [SerializeField] private List<string> m_scenario_paths = new List<string>();

    public ScenarioPackId id { get { return m_id; } }
    public int displayOrder { get { return m_display_order; } }
    public string packName { get { return m_pack_name; } }
    public Sprite icon { get { return m_icon; } }
    public bool isSponsored { get { return m_is_sponsored; } }
    public List<string> scenarioPaths { get { return m_scenario_paths; } }
}

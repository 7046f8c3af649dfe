using UnityEngine;

/// <summary>
/// A challenge pack as played: the scenarios its info names, loaded from their resource paths,
/// each locked until UnlockScenario opens it. Unlocks are not saved; the warehouse opens a pack's
/// scenarios when it builds the pack.
/// </summary>
public class ScenarioPack : IScenarioPack
{
    private IScenarioPackInfo m_info;
    private ScenarioSet m_set;
    private DORNEMEXScenario[] m_scenarios;
    private bool[] m_unlocked;

    public ScenarioPack(IScenarioPackInfo info, ScenarioSet set)
    {
        m_info = info;
        m_set = set;
        m_scenarios = new DORNEMEXScenario[info.scenarioPaths.Count];
        m_unlocked = new bool[m_scenarios.Length];
        for (int i = 0; i < m_scenarios.Length; ++i)
        {
            m_scenarios[i] = Resources.Load<DORNEMEXScenario>(info.scenarioPaths[i]);
        }
    }

    public ScenarioPackId id { get { return m_info.id; } }
    public int displayOrder { get { return m_info.displayOrder; } }
    public Sprite packIcon { get { return m_info.icon; } }
    public string packName { get { return m_info.packName; } }
    public ScenarioSet scenarioSet { get { return m_set; } }
    public bool isSponsored { get { return m_info.isSponsored; } }

    public int GetNumberOfScenarios()
    {
        return m_scenarios.Length;
    }

    public DORNEMEXScenario GetScenario(int idx)
    {
        return m_scenarios[idx];
    }

    public void UnlockScenario(int idx)
    {
        m_unlocked[idx] = true;
    }

    public bool IsScenarioUnlocked(int idx)
    {
        return m_unlocked[idx];
    }
}

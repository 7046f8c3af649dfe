using System.Collections.Generic;
using DORNEMEX;
using UnityEngine;

/// <summary>
/// The challenge packs, in display order, built on first use from the pack list in the
/// resources. The packs that come with the game are the standard set, every scenario open.
/// </summary>
public static class ScenarioWarehouse
{
    private const string STANDARD_PACK_LIST = "Challenges/ScenarioPackList";

    private static List<IScenarioPack> s_packs;

    public static int GetNumScenarioPacks()
    {
        return get_packs().Count;
    }

    public static IScenarioPack GetScenarioPack(int idx)
    {
        return get_packs()[idx];
    }

    private static List<IScenarioPack> get_packs()
    {
        if (s_packs == null)
        {
            s_packs = new List<IScenarioPack>();
            ScenarioPackResourceList list = Resources.Load<ScenarioPackResourceList>(STANDARD_PACK_LIST);
            foreach (IScenarioPackInfo info in list)
            {
                ScenarioPack pack = new ScenarioPack(info, ScenarioSet.Standard);
                for (int i = 0; i < pack.GetNumberOfScenarios(); ++i)
                {
                    pack.UnlockScenario(i);
                }
                s_packs.Add(pack);
            }

            s_packs.Sort((IScenarioPack a, IScenarioPack b) => a.displayOrder.CompareTo(b.displayOrder));
        }

        return s_packs;
    }
}

/*
 * Each time it is enabled, shows all direct children when season standings exist and hides them
 * all when not.
 */
using UnityEngine;
using Overlay;
using TMPro;


using DORNEMEX;

public class VSHideChildrenWhenNotSeason : MonoBehaviour
{
    void set_hidden_based_on_state()
    {
        var mgm = JalvoTixMaster.GetGlobal();
        var season_state = mgm.GetSeasonStandingState();

        Transform trans = transform;
        int numChildren = trans.childCount;
        for (int i = 0; i < numChildren; i++)
        {
            // The standings check runs once per child, and the children are read fresh each time,
            // unlike the cached list used for replay highlights.
            trans.GetChild(i).gameObject.SetActive(season_state.HasSeasonStandings());
        }
    }

    void Awake()
    {
    }

    void OnEnable()
    {
        set_hidden_based_on_state();
    }
}

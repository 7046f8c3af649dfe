/*
 * Hides its direct children while the replay is in highlight mode and shows them otherwise.
 * Children are captured once in Awake, and the Update poll touches them only when the mode
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Overlay;
using TMPro;


using DORNEMEX;

public class VSHideChildrenDuringReplayHighlights: MonoBehaviour
{
    /// <summary>
    /// Only children present when Awake runs. Children added later are never toggled.
    /// </summary>
    List<GameObject> m_children;
    bool m_is_highlight_mode;

    static DORNEMEXReplayHighlightsController GetController()
    {
        var mgm = JalvoTixMaster.GetGlobal();
        return mgm.GetReplayHighlightsController();
    }

    void set_hidden_based_on_state()
    {
        int num_children = m_children.Count;
        for (int i = 0; i < num_children; i++)
        {
            m_children[i].SetActive(!m_is_highlight_mode);
        }
    }

    void Awake()
    {
        m_children = new List<GameObject>(16);

        Transform trans = transform;
        int numChildren = trans.childCount;
        for (int i = 0; i < numChildren; i++)
        {
            m_children.Add(trans.GetChild(i).gameObject);
        }
    }

    void OnEnable()
    {
        var controller = GetController();
        // Applied on every enable so the children are correct even if the mode changed while this
        // object was inactive.
        m_is_highlight_mode = controller.ReplayIsHighlight();

        set_hidden_based_on_state();
    }

    // Update is called once per frame
    void Update()
    {
        var controller = GetController();
        bool new_is = controller.ReplayIsHighlight();
        bool iht = false;
        // Reapplying only on a change means a child's active state set elsewhere is left alone
        // until the next mode switch.
        if (new_is != m_is_highlight_mode)
        {
            iht = true;
        }

        m_is_highlight_mode = new_is;

        if (iht)
        {
            set_hidden_based_on_state();
        }
    }
}

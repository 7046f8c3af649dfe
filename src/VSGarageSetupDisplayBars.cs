/*
 * Shows each player's chosen garage setup in one or two on-screen bars: a wrench or custom-gear
 * icon, plus a slider dot and name for the recommended setups. Awake and every public entry point
 * re-find the named child objects through find_children, because the per-player arrays are filled
 * only there. update_labels and UpdatePlayerSetup read the selected index from the garage setup
 * manager. The Animator calls slide the bars on and off: both on when the bars appear, and the
 * other player's bar off while one player edits. In single-player, the second bar ("Setup1") is
 * hidden and never animated on.
 */
using UnityEngine;
using DORNEMEX;
using Overlay;
using TMPro;

public class VSGarageSetupDisplayBars : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake from the garage manager and used only to show or hide the "Root" child.
    /// </summary>
    bool m_can_choose;
    /// <summary>
    /// Each array below has two slots, one for each player index (0 or 1), and is filled by
    /// find_children from children whose names end in that index.
    /// </summary>
    TextMeshProUGUI[] m_setup_name_text;
    RectTransform[] m_setup_slider_parent;
    RectTransform[] m_setup_slider_dot;
    RectTransform[] m_setup_wrench_group;
    RectTransform[] m_setup_custom_race_group;
    RectTransform[] m_setup_custom_qualify_group;
    /// <summary>
    /// Refreshes only the slots whose index is below the player count, so with one player slot 1 is
    /// left untouched. It relies on find_children having already sized m_setup_name_text.
    /// </summary>
    void update_labels()
    {
        var mgm = JalvoTixMaster.GetGlobal();
        int total_players = mgm.GetPlayerCount();
        for (int i = 0; i < m_setup_name_text.Length; i++)
        {
            if (i < total_players)
            {
                UpdatePlayerSetup(i);
            }
        }
    }

    public void UpdatePlayerSetup(int player_idx)
    {
        // Looks up all the child references again on every call, so this public method also works
        // if it is called before Awake.
        find_children();

        var garage_mgr = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager();
        var mgm = JalvoTixMaster.GetGlobal();
        int total_players = mgm.GetPlayerCount();
        var player_setup_info = garage_mgr.GetCurrentSetupInfo(player_idx);
        var player_current_idx = garage_mgr.GetSelectedSetupIdx(player_idx);

        // Indices below the recommended count are recommended setups and show the wrench. The
        // index equal to the count is the custom race slot, and count+1 is custom qualify. Any
        // higher index leaves all three icons as they were.
        if (player_current_idx < garage_mgr.GetRecommendedSetupCount())
        {
            m_setup_wrench_group[player_idx].gameObject.SetActive(true);
            m_setup_custom_race_group[player_idx].gameObject.SetActive(false);
            m_setup_custom_qualify_group[player_idx].gameObject.SetActive(false);
        }
        else if (player_current_idx == garage_mgr.GetRecommendedSetupCount())
        {
            m_setup_wrench_group[player_idx].gameObject.SetActive(false);
            m_setup_custom_race_group[player_idx].gameObject.SetActive(true);
            m_setup_custom_qualify_group[player_idx].gameObject.SetActive(false);
        }
        else if (player_current_idx == garage_mgr.GetRecommendedSetupCount() + 1)
        {
            m_setup_wrench_group[player_idx].gameObject.SetActive(false);
            m_setup_custom_race_group[player_idx].gameObject.SetActive(false);
            m_setup_custom_qualify_group[player_idx].gameObject.SetActive(true);
        }

        // Custom setups hide the slider and the name text. The name is still written so that it is
        // current if the text is shown again.
        if (player_current_idx >= garage_mgr.GetRecommendedSetupCount())
        {
            m_setup_slider_parent[player_idx].gameObject.SetActive(false);
            m_setup_name_text[player_idx].gameObject.SetActive(false);
            m_setup_name_text[player_idx].text = garage_mgr.GetCurrentSetupInfo(player_idx).name;
        }
        else
        {
            m_setup_slider_parent[player_idx].gameObject.SetActive(true);

            Vector3 pos = m_setup_slider_dot[player_idx].localPosition;
            // Places the dot by its position in the recommended range. With 5 recommended setups
            // and index 2, fraction is 2/4 = 0.5. With a slider 200 wide and a dot 20 wide, x =
            // 180*0.5 - 100 = -10. Index 0 gives -100 and index 4 gives 80.
            float fraction = (float)player_current_idx / (float)(garage_mgr.GetRecommendedSetupCount() - 1);
            float slider_width = m_setup_slider_dot[player_idx].parent.GetComponent<RectTransform>().sizeDelta.x;
            float dot_width = m_setup_slider_dot[player_idx].GetComponent<RectTransform>().sizeDelta.x;
            pos.x = (slider_width - dot_width) * fraction - (slider_width * 0.5f);
            m_setup_slider_dot[player_idx].localPosition = pos;
            m_setup_name_text[player_idx].gameObject.SetActive(true);
            m_setup_name_text[player_idx].text = player_setup_info.name;
        }
    }

    void find_children()
    {
        // Each call allocates new two-slot arrays and looks every child up by name again,
        // replacing any earlier references.
        m_setup_name_text = new TextMeshProUGUI[2];
        m_setup_name_text[0] = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "SetupNameText0");
        m_setup_name_text[1] = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "SetupNameText1");

        m_setup_slider_parent = new RectTransform[2];
        m_setup_slider_parent[0] = VSUtil.FindChildComponent<RectTransform>(gameObject, "RecommendedSetup0");
        m_setup_slider_parent[1] = VSUtil.FindChildComponent<RectTransform>(gameObject, "RecommendedSetup1");

        m_setup_slider_dot = new RectTransform[2];
        m_setup_slider_dot[0] = VSUtil.FindChildComponent<RectTransform>(gameObject, "RecommendedSetupDot0");
        m_setup_slider_dot[1] = VSUtil.FindChildComponent<RectTransform>(gameObject, "RecommendedSetupDot1");

        m_setup_wrench_group = new RectTransform[2];
        m_setup_wrench_group[0] = VSUtil.FindChildComponent<RectTransform>(gameObject, "Wrench0");
        m_setup_wrench_group[1] = VSUtil.FindChildComponent<RectTransform>(gameObject, "Wrench1");

        m_setup_custom_race_group = new RectTransform[2];
        m_setup_custom_race_group[0] = VSUtil.FindChildComponent<RectTransform>(gameObject, "CustomRaceGear0");
        m_setup_custom_race_group[1] = VSUtil.FindChildComponent<RectTransform>(gameObject, "CustomRaceGear1");

        m_setup_custom_qualify_group = new RectTransform[2];
        m_setup_custom_qualify_group[0] = VSUtil.FindChildComponent<RectTransform>(gameObject, "CustomQualifyGear0");
        m_setup_custom_qualify_group[1] = VSUtil.FindChildComponent<RectTransform>(gameObject, "CustomQualifyGear1");
    }

	void Awake()
    {
        var garage_mgr = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager();
        m_can_choose = garage_mgr.AreMultipleSetupsAvailable();

        // The whole display is shown only when there is more than one setup to choose from.
        var root_obj = VSUtil.FindChildComponent<Transform>(gameObject, "Root").gameObject;
        root_obj.SetActive(m_can_choose);

        find_children();

        update_labels();

        var mgm = JalvoTixMaster.GetGlobal();
        int total_players = mgm.GetPlayerCount();

        // With one player the second bar is turned off. With two, the header texts are relabelled
        // to name each player.
        if (total_players < 2)
        {
            VSUtil.FindChildComponent<Transform>(gameObject, "Setup1").gameObject.SetActive(false);
        }
        else
        {
            var setup_label_text0 = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "SetupText0");
            var setup_label_text1 = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "SetupText1");

            setup_label_text0.text = "Player 1 Tuning";
            setup_label_text1.text = "Player 2 Tuning";
        }
	}

    /// <summary>
    /// Plays "slide_on" on the bars only when the garage button is active, and on Setup1 only with
    /// two or more players. Otherwise both bars snap to "off" whatever the player count.
    /// </summary>
    public void AnimateBarsOn()
    {
        if (VSChangeSetup.IsGarageButtonActive())
        {
            var mgm = JalvoTixMaster.GetGlobal();
            int total_players = mgm.GetPlayerCount();

            var garage_setup0_anim = VSUtil.FindChildComponent<Animator>(gameObject, "Setup0");
            garage_setup0_anim.Play("slide_on");

            if (total_players >= 2)
            {
                var garage_setup1_anim = VSUtil.FindChildComponent<Animator>(gameObject, "Setup1");
                garage_setup1_anim.Play("slide_on");
            }
        }
        else
        {
            var garage_setup0_anim = VSUtil.FindChildComponent<Animator>(gameObject, "Setup0");
            garage_setup0_anim.Play("off");
            var garage_setup1_anim = VSUtil.FindChildComponent<Animator>(gameObject, "Setup1");
            garage_setup1_anim.Play("off");
        }
    }

    /// <summary>
    /// Called with the editing player's index. Only the other bar is moved, and only in
    /// multiplayer.
    /// </summary>
    public void GarageEditting(int player_num)
    {
        var mgm = JalvoTixMaster.GetGlobal();
        int total_players = mgm.GetPlayerCount();

        if (total_players >= 2)
        {
            // Animate the other bar ( not the player_num ) off screen
            string other_setup_name = (player_num == 0 ? "Setup1" : "Setup0");
            var other_setup_anim = VSUtil.FindChildComponent<Animator>(gameObject, other_setup_name);
            other_setup_anim.Play("slide_off");
        }
    }

    /// <summary>
    /// Refreshes both players' labels before bringing the other bar back, so it shows any setup
    /// chosen during the edit.
    /// </summary>
    public void LeavingGarageEdit(int player_num)
    {
        var mgm = JalvoTixMaster.GetGlobal();
        int total_players = mgm.GetPlayerCount();

        if (total_players >= 2)
        {
            update_labels();

            // Animate the other bar ( not the player_num ) back on screen
            string other_setup_name = (player_num == 0 ? "Setup1" : "Setup0");
            var other_setup_anim = VSUtil.FindChildComponent<Animator>(gameObject, other_setup_name);
            other_setup_anim.Play("slide_on");
        }
    }

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the arrays used by update_labels already
    /// exist here.
    /// </summary>
    void OnEnable()
    {
        update_labels();
        AnimateBarsOn();
    }
}

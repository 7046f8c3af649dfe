/*
 * Shows a trophy marker on a practice or qualify tab of the race-day screen. On enable it loads
 * the player's track record for the current league and track, then hides both markers. It shows
 * the current-award marker when the goal was beaten in this session. Otherwise it shows the
 * past-award marker when the record holds a beaten goal at a difficulty index at least as high as
 * the current one. Other panel types keep both markers hidden.
 */
using DORNEMEX;
using DORNEMEX.GameState;
using Overlay;
using UnityEngine;

public class VSRaceDayTrophyIcon : MonoBehaviour, IVisualRequiringViewport
{
    int m_viewport_idx;
    TrackRecord m_record;

    public enum PanelType : int
    {
        PRACTICE = 0,
        QUALIFY = 1,
        RACE = 2,
        HEAT = 3,
        QUALIFY_DASH = 4,
        MAIN = 5
    }
    [SerializeField] PanelType m_PanelType;

    [SerializeField] GameObject m_Award_Past;
    [SerializeField] GameObject m_Award_Current;

    #region IVisualRequiringViewport
    void IVisualRequiringViewport.SetViewportIndex(int viewport_idx)
    {
        m_viewport_idx = viewport_idx;
    }
    #endregion

    void OnEnable() {
        // The player comes from the viewport index set before enabling; an index that was never
        // set is 0.
        int def_player = OverlayHelper.GetDefaultPlayerForViewport(m_viewport_idx);
        m_record = GSProxy.playerState.GetTrackRecord(DORNEMEXOptionsHub.GetGlobal().GetLeague(), DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.id, def_player);
        
        m_Award_Past.SetActive(false);
        m_Award_Current.SetActive(false);

        TrackSettings.Data track_settings  = GSProxy.gameState.GetTrackSettingsData();
        TrackSettingsConfig.AIFactorType ai_level = (track_settings != null) ? TrackSettingsConfig.GetTrophyDifficultyLevel(track_settings.aiFactor, track_settings.custom_ai) : TrackSettingsConfig.AIFactorType.CUSTOM;
        // Records count only when the difficulty index is at most 4. Without track settings the
        // level falls back to CUSTOM.
        bool eligible_records = ((int)ai_level <= 4);


        if (eligible_records) {
            if (m_PanelType == PanelType.PRACTICE) {
                if(JalvoTixMaster.GetGlobal().HasBeatenPracticeGoal()) {
                    m_Award_Past.SetActive(false);
                    m_Award_Current.SetActive(true);
                } else {
                    int plt_idx = -1;

                    // The loop keeps the last beaten index, which is the highest difficulty with a
                    // beaten goal. For example, goals beaten at 1 and 3 with ai_level 2 give 3, so
                    // the past marker shows. With none beaten, plt_idx stays -1 and no marker
                    // shows.
                    for (int i = 0; i < m_record.per_difficulty.Length; ++i){
                        if (m_record.per_difficulty[i].practice_goal_beaten) { plt_idx = i; }
                    }

                    if (plt_idx >= (int)ai_level) {
                        m_Award_Past.SetActive(true);
                        m_Award_Current.SetActive(false);
                    }
                }
            }
            else if (m_PanelType == PanelType.QUALIFY)
            {
                if (JalvoTixMaster.GetGlobal().HasBeatenQualifyGoal())
                {
                    m_Award_Past.SetActive(false);
                    m_Award_Current.SetActive(true);
                }
                else
                {
                    int plt_idx = -1;

                    for (int i = 0; i < m_record.per_difficulty.Length; ++i)
                    {
                        if (m_record.per_difficulty[i].qualify_goal_beaten) { plt_idx = i; }
                    }

                    if (plt_idx >= (int)ai_level)
                    {
                        m_Award_Past.SetActive(true);
                        m_Award_Current.SetActive(false);
                    }
                }
            }
        }
    }
}

/*
 * Shows career statistics in two parts: a column of totals across all leagues, and a vertical list
 * with one entry per league. A handler fills both by message. "SetTitle" writes a totals
 * StatParams into the text fields, and "SetSeriesDisplay" turns a list of StatParams into
 * CareerStatsDataElements for the list controller. When the screen transitions on, the list
 * animates first and the totals container follows. When it transitions off, only the list is
 * animated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;

namespace DORNEMEX.UI.Screens.Career_Stats
{
    public class Career_Stats : AMachScreen
    {
        #region Total Stats Colomn
        [SerializeField]
        TextMeshProUGUI m_total_races;
        [SerializeField]
        TextMeshProUGUI m_total_laps;
        [SerializeField]
        TextMeshProUGUI m_total_laps_led;
        [SerializeField]
        TextMeshProUGUI m_total_poles;
        [SerializeField]
        TextMeshProUGUI m_total_top_20s;
        [SerializeField]
        TextMeshProUGUI m_total_top_10s;
        [SerializeField]
        TextMeshProUGUI m_total_top_5s;
        [SerializeField]
        TextMeshProUGUI m_total_wins;
        [SerializeField]
        TextMeshProUGUI m_total_seasons;
        [SerializeField]
        TextMeshProUGUI m_total_championships;

        [SerializeField]
        GameObject m_total_stats_container;

        [SerializeField]
        CareerStatsVerticalListController m_list_controller = null;

        [SerializeField]
        LeagueStatsPanel[] m_league_stat_panels = null;
        #endregion

        /// <summary>
        /// Despite its name, this method fills the totals column. Each count is written as plain
        /// integer text.
        /// </summary>
        void set_title(StatParams stat_param)
        {
            m_total_races.text = stat_param.races.ToString();
            m_total_laps.text = stat_param.laps_total.ToString();
            m_total_laps_led.text = stat_param.laps_led.ToString();
            m_total_poles.text = stat_param.poles.ToString();
            m_total_top_20s.text = stat_param.top20.ToString();
            m_total_top_10s.text = stat_param.top10.ToString();
            m_total_top_5s.text = stat_param.top5.ToString();
            m_total_wins.text = stat_param.wins.ToString(); ;
            m_total_seasons.text = stat_param.seasons.ToString();
            m_total_championships.text = stat_param.championships.ToString();
        }

        /// <summary>
        /// Each StatParams becomes one list entry in the same order. The list must hold at least
        /// one item, because the first entry's id is used as the default selection.
        /// </summary>
        void set_series_stat_panels(List<StatParams> stat_params)
        {
            var display_list = new List<CareerStatsDataElement>();
            for (int i = 0; i < stat_params.Count; i++)
            {
                display_list.Add(new CareerStatsDataElement(stat_params[i].logo,
                                                            stat_params[i].series,
                                                            stat_params[i].races,
                                                            stat_params[i].laps_total,
                                                            stat_params[i].laps_led,
                                                            stat_params[i].poles,
                                                            stat_params[i].top20,
                                                            stat_params[i].top10,
                                                            stat_params[i].top5,
                                                            stat_params[i].wins,
                                                            stat_params[i].championships,
                                                            stat_params[i].seasons,
                                                            stat_params[i].isActive));
            }
            m_list_controller.Initialize(display_list, display_list[0].GetId(), m_anim_system);
        }

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<StatParams>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<List<StatParams>>("SetSeriesDisplay", set_series_stat_panels);
        }

        /// <summary>
        /// The list controller's transition finishes before the totals container's
        /// "VisualTransitionOn" animation is played and awaited.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            yield return m_list_controller.TransitionOn();
            DORNEMEXAnimator m_anim = new DORNEMEXAnimator(m_total_stats_container.GetComponent<Animator>(), "VisualTransitionOn", false);
            yield return m_anim_system.PlayTransition(m_anim, false);
        }

        /// <summary>
        /// Only the list has an off transition here, and the totals container is left as it is.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            yield return m_list_controller.TransitionOff();
        }
    }
}

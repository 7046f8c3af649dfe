/*
 * Drives a post-race screen. It shows the event just run with the player's finishing place, slides
 * that off, and then slides on either the next scheduled event or a season summary once the season
 * is finished. mach_init reads the league logo, season info, current event index and finished flag
 * from the global game state and sets the first display. mach_update then reports any season
 * awards, runs PresentResult, SlideOff and SlideOn in that order, and returns HA_UNPRESENT. The
 * index and finished flag set in mach_init are reused by mach_update, so init must run first.
 */
namespace DORNEMEX.UI.Screens.Championship_SeasonScheduleUpdate
{
    using System.Collections;
    using DORNEMEX.Game;
    using Types;
    using UI.MachUI;
    using Utility;
    using GameState;
    using UnityEngine;

    public class Championship_SeasonScheduleUpdateHandler : AMachScreenHandler<Championship_SeasonScheduleUpdateReturn>
    {
        private ISeasonInfo m_season_info;
        private int m_current_race_index;
        private bool m_is_finished;
        private Sprite m_series_logo;
        private RaceResultsHandler m_race_results;

        /// <summary>
        /// Keeps the race results handler so mach_init can read the player's finish place.
        /// </summary>
        public Championship_SeasonScheduleUpdateHandler(RaceResultsHandler rrh) : base(typeof(Championship_SeasonScheduleUpdate).ToString(), HandlerAction.HA_PRESENT)
        {
            m_race_results = rrh;
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("ShowDarkener", true);
            m_series_logo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().logo;

            m_season_info = GSProxy.gameState.GetSeasonProgress().GetSeasonInfo();
            m_current_race_index = SeasonProgressUtil.GetValidCurrentEventIndex();

            // When the season is finished, the index is bumped so that index minus one still lands
            // on the current event. For example, if the valid index is 5, mid-season shows event 4
            // as number 5, while after the season it shows event 5 as number 6.
            m_is_finished = GSProxy.gameState.GetSeasonProgress().IsSeasonFinished();
            if (m_is_finished)
            {
                m_current_race_index++;
            }

            // Zero-based position in seasonEventList; the number passed for display is one-based.
            int current_event_index = m_current_race_index - 1;

            m_screen.DoImmediateAction("UpdateEvent",
                new SeasonEventDisplayParams(m_season_info.seasonEventList[current_event_index].eventInfo,
                                             m_series_logo, current_event_index + 1,
                                             false, false));

            // RecentFinishPlace is zero-based, so a winner's 0 is shown as 1.
            m_screen.DoImmediateAction("SetResult", m_race_results.GetPlayerResult().RecentFinishPlace + 1);
        }

        protected override IEnumerator mach_update()
        {
            // Awards are reported before any animation starts.
            check_for_awards();

            yield return m_screen.DoAction("PresentResult");

            yield return m_screen.DoAction("SlideOff");

            // Update schedule list info
            SeasonEventDisplayParams sedp;

            // Mid-season, m_current_race_index now indexes the event after the one just shown. A
            // finished season has no next event, so a summary built from the logo and season name
            // is shown instead.
            if (!m_is_finished)
            {
                sedp = new SeasonEventDisplayParams(m_season_info.seasonEventList[m_current_race_index].eventInfo,
                                                    m_series_logo, m_current_race_index + 1, true, false);
            }
            else
            {
                sedp = new SeasonEventDisplayParams(m_series_logo, m_season_info.seasonName);
            }

            m_screen.DoImmediateAction("UpdateEvent", sedp);
            yield return m_screen.DoAction("SlideOn");

            // Setting HA_UNPRESENT only after SlideOn completes lets the next event stay visible
            // for the whole slide.
            SetReturnValue(new Championship_SeasonScheduleUpdateReturn(HandlerAction.HA_UNPRESENT));
        }

        public override Championship_SeasonScheduleUpdateReturn GetExitValue()
        {
            return new Championship_SeasonScheduleUpdateReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Runs only when the season is finished and not in career mode. It reports a season-finish
        /// award for the league, then a season-win award if the player's bracket position is first,
        /// and a chase championship award if the season also has a chase. Leagues other than TRUCK,
        /// XFINITY and CUP keep the CUP defaults at each step.
        /// </summary>
        private void check_for_awards()
        {
            var season_progress = get_season_progress();
            if (season_progress.IsSeasonFinished() == false)
            {
                return;
            }

            // Move on if career mode, because career mode does not care about championships
            if (GSProxy.IsCareerMode())
            {
                return;
            }

            var league_type = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;

            var series_award = AwardType.SEASON_FINISH_CUP;
            switch (league_type)
            {
                case LeagueType.TRUCK:
                    series_award = AwardType.SEASON_FINISH_TRUCK;
                    break;
                case LeagueType.XFINITY:
                    series_award = AwardType.SEASON_FINISH_XFINITY;
                    break;
                case LeagueType.CUP:
                    series_award = AwardType.SEASON_FINISH_CUP;
                    break;
                default:
                    break;
            }

            AwardManager.NotifyAwardCompleted(series_award);

            // GetBracketPos is zero-based, so adding one makes 1 mean first place.
            var series_pos = GSProxy.gameState.GetSeasonProgressPlayerViewModel().GetBracketPos() + 1;

            // Player won the championship, give the award
            if (series_pos == 1)
            {
                var series_win_award = AwardType.SEASON_WIN_CUP;
                switch (league_type)
                {
                    case LeagueType.TRUCK:
                        series_win_award = AwardType.SEASON_WIN_TRUCK;
                        break;
                    case LeagueType.XFINITY:
                        series_win_award = AwardType.SEASON_WIN_XFINITY;
                        break;
                    case LeagueType.CUP:
                        series_win_award = AwardType.SEASON_WIN_CUP;
                        break;
                    default:
                        break;
                }

                AwardManager.NotifyAwardCompleted(series_win_award);

                // Chase championship
                if (season_progress.GetSeasonInfo().hasChase)
                {
                    var chase_series_win_award = AwardType.SEASON_WIN_CUP_CHAMPIONSHIP;
                    switch (league_type)
                    {
                        case LeagueType.TRUCK:
                            chase_series_win_award = AwardType.SEASON_WIN_TRUCK_CHAMPIONSHIP;
                            break;
                        case LeagueType.XFINITY:
                            chase_series_win_award = AwardType.SEASON_WIN_XFINITY_CHAMPIONSHIP;
                            break;
                        case LeagueType.CUP:
                            chase_series_win_award = AwardType.SEASON_WIN_CUP_CHAMPIONSHIP;
                            break;
                        default:
                            break;
                    }

                    AwardManager.NotifyAwardCompleted(chase_series_win_award);
                }
            }
        }

        private ISeasonProgress get_season_progress()
        {
            var season_progress = GSProxy.gameState.GetSeasonProgress();
            return season_progress;
        }
    }
}

/*
 * Collects career statistics and sends them to the stats screen. At init it builds one totals
 * StatParams from the career-wide calculations, using LeagueType.MAX as its series. It then builds
 * one StatParams per valid league, including an active flag, reverses that list and sends it for
 * the list display. After that the update coroutine only waits for cancel, which returns HA_BACK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_Stats
{
    public class Career_StatsReturn : HandlerReturn
    {
        public Career_StatsReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class Career_StatsHandler : AMachScreenHandler<Career_StatsReturn>
    {
        public Career_StatsHandler() : base(typeof(Career_Stats).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override void mach_init()
        {
            var gameState = get_career_progress();
            // The totals use the constructor without a logo, so logo is null and isActive is true.
            // The current season count fills the seasons field.
            m_screen.DoImmediateAction("SetTitle", new StatParams(gameState.GetCurrentSeasonCount(),
                                                    LeagueType.MAX,
                                                    gameState.CalcTotalRaces(),
                                                    gameState.CalcTotalLapsCompleted(),
                                                    gameState.CalcTotalLapsLed(),
                                                    gameState.CalcTotalPoleQualifies(),
                                                    gameState.CalcTotalTop20s(),
                                                    gameState.CalcTotalTop10s(),
                                                    gameState.CalcTotalTop5s(),
                                                    gameState.CalcTotalWins(),
                                                    gameState.CalcTotalChampionshipWins()));

            List<StatParams> series_list = new List<StatParams>();
            LeagueManager.ForAllValidLeagues(lt =>
            {
                var logo = LeagueManager.Instance.GetLeagueInfo(lt).logo;
                var races = gameState.CalcTotalRacesInLeague(lt);
                var pole = gameState.CalcTotalPoleQualifiesInLeague(lt);
                var lapstotal = gameState.CalcTotalLapsCompletedInLeague(lt);
                var lapsled = gameState.CalcTotalLapsLedInLeague(lt);
                var top20 = gameState.CalcTotalTop20sInLeague(lt);
                var top10 = gameState.CalcTotalTop10sInLeague(lt);
                var top5 = gameState.CalcTotalTop5sInLeague(lt);
                var wins = gameState.CalcTotalWinsInLeague(lt);
                var champs = gameState.CalcTotalChampionshipWinsInLeague(lt);
                // season_state is true in every career state except POST_SEASON.
                bool season_state = gameState.GetCurrentState() != CareerProgressState.POST_SEASON;
                // A league is active when it has any races. It is also active when ValidateSeries,
                // given this league and the season state, returns the same league.
                bool is_active = (races > 0 || lt == CareerProgressUtil.ValidateSeries(lt, season_state));
                var seasons = gameState.GetHistoricParticipatedSeasonCountByLeague(lt);
                series_list.Add(new StatParams(logo, seasons, lt, races, lapstotal, lapsled, pole, top20, top10, top5, wins, champs, is_active));
            });

            //Reverse list order for display purposes
            int mid = Mathf.FloorToInt(series_list.Count / 2);
            // Swaps mirrored pairs up to the middle to reverse the list in place. With 4 leagues,
            // mid is 2 and the swaps are 0 with 3 and 1 with 2. With 5 leagues, mid is also 2 and
            // index 2 stays where it is.
            int end_index = series_list.Count - 1;
            for (int i = 0; i < mid; i++)
            {
                StatParams holder = series_list[i];
                series_list[i] = series_list[end_index - i];
                series_list[end_index - i] = holder;
            }
            m_screen.DoImmediateAction("SetSeriesDisplay", series_list);

            base.mach_init();
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            // Cancel clears the input before setting the return value. On that frame the loop ends
            // without yielding. Any other frame just waits one frame.
            while (!should_exit)
            {
                if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    SetReturnValue(new Career_StatsReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                }
                else
                {
                    yield return null;
                }
            }
        }

        public override Career_StatsReturn GetExitValue()
        {
            return new Career_StatsReturn(HandlerAction.HA_EXIT);
        }

        ICareerProgress get_career_progress()
        {
            var career_progress = GSProxy.gameState.GetCareerProgress();
            return career_progress;
        }
    }
}

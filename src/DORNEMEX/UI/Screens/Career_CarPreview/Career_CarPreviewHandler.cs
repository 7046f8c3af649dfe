/*
 * Prepares and runs the car preview. mach_init works out the series and the player's appearance
 * and, when switching is allowed, the list of that persona's appearances, then fills the screen
 * through its messages. mach_update polls input once per frame until accept or cancel. Left and
 * right rotate through the appearance list, write the choice into career progress straight away
 * and refresh the counter text. m_paint_jobs and m_paint_job_idx are shared by both phases and
 * stay empty and zero when switching is off.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_CarPreview
{
    /// <summary>
    /// Shows the player's car for the current series. A team car with several paint schemes can
    /// be switched between them with left and right (outside the post season, where the car is
    /// next season's); the player's own car offers the paint kit. Accept hands back the button
    /// chosen, cancel hands back BACK.
    /// </summary>
    public class Career_CarPreviewHandler : AMachScreenHandler<Career_CarPreviewReturn>
    {
        private LeagueType m_league;
        /// <summary>
        /// Starts empty, so the counter text stays blank and left/right are ignored unless
        /// mach_init fills it.
        /// </summary>
        private List<CarAppearanceId> m_paint_jobs = new List<CarAppearanceId>();
        private int m_paint_job_idx;

        public Career_CarPreviewHandler(HandlerAction action_to_enter)
            : base(typeof(Career_CarPreview).ToString(), action_to_enter)
        {
        }

        protected override void mach_init()
        {
            ICareerProgress cp = get_career_progress();
            m_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            CarAppearanceId appearance = cp.GetPlayerCarAppearance(m_league);

            if (cp.GetCurrentState() != CareerProgressState.POST_SEASON && CareerProgressUtil.HasMultiplePaintjobs(m_league))
            {
                // The persona that owns the current appearance decides which schemes are listed.
                PersonaId persona = CarAppearanceManager.GetPersonaForCarAppearance(appearance);
                m_paint_jobs = CarAppearanceManager.GetCarAppearancesForPersona(persona, false);
                // IndexOf gives -1 when the current appearance isn't in the list, so the index
                // falls back to the first scheme.
                m_paint_job_idx = System.Math.Max(0, m_paint_jobs.IndexOf(appearance));
            }

            var buttons = new List<CarPreviewButton>();
            // Continue is added first and so starts selected; EDIT is added only for the CAREER_ID
            // appearance.
            buttons.Add(new CarPreviewButton("Continue", Career_CarPreviewReturn.ReturnValue.FORWARD));
            if (appearance == CarAppearanceId.CAREER_ID)
            {
                buttons.Add(new CarPreviewButton("Edit Paint Scheme", Career_CarPreviewReturn.ReturnValue.EDIT));
            }

            string series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(m_league).fullName;
            m_screen.DoImmediateAction("SetTitle", series + " Car");
            m_screen.DoImmediateAction("SetButtons", buttons);
            update_paint_scheme_text();
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    play_sound(HandlerAction.HA_ACCEPT);
                    yield return m_screen.DoAction("OnInteract");

                    var ret = new Career_CarPreviewReturn(HandlerAction.HA_ACCEPT);
                    ret.returnValue = m_screen.GetValue<Career_CarPreviewReturn.ReturnValue>("GetSelected");
                    SetReturnValue(ret);
                    should_exit = true;
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    play_sound(HandlerAction.HA_BACK);
                    // returnValue keeps its BACK default here.
                    SetReturnValue(new Career_CarPreviewReturn(HandlerAction.HA_BACK));
                    should_exit = true;
                }
                else if ((m_input_state.LEFT || m_input_state.RIGHT) && m_paint_jobs.Count > 1)
                {
                    // The direction is read before the input is cleared.
                    int step = m_input_state.LEFT ? -1 : 1;
                    ClearInput();
                    // Adding the count before the modulo keeps the index non-negative, because
                    // C#'s % keeps the sign of the left side: with 3 schemes at index 0, left
                    // gives (0 - 1 + 3) % 3 = 2, and right from 2 gives (2 + 1 + 3) % 3 = 0.
                    m_paint_job_idx = (m_paint_job_idx + step + m_paint_jobs.Count) % m_paint_jobs.Count;
                    apply_paint_job(m_paint_jobs[m_paint_job_idx]);
                    update_paint_scheme_text();
                    // The loop waits for UpdatePaintJob to finish for this series before it reads
                    // the next frame of input.
                    yield return CareerProgressUtil.UpdatePaintJob(m_league, true);
                }
                else if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }

                if (!should_exit)
                {
                    // Yielding null waits one frame between polls; once an exit is chosen, the
                    // loop ends without yielding.
                    yield return null;
                }
            }
        }

        public override Career_CarPreviewReturn GetExitValue()
        {
            return new Career_CarPreviewReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// The chosen scheme becomes the car the player runs in this series from now on.
        /// </summary>
        private void apply_paint_job(CarAppearanceId paint_job)
        {
            ICareerProgress cp = get_career_progress();
            // Both the season's progress and the player state are set, so the two records name the
            // same appearance for this series.
            cp.GetSeasonProgressByLeague(m_league).SetPlayerCarAppearanceId(paint_job);
            cp.GetCareerPlayerState().SetPlayerTeamAppearance(m_league, paint_job);
        }

        private void update_paint_scheme_text()
        {
            // With 3 schemes at index 1 this reads "Paint Scheme 2 of 3"; with one scheme or none
            // it is empty, which hides the arrows.
            string text = m_paint_jobs.Count > 1 ? "Paint Scheme " + (m_paint_job_idx + 1) + " of " + m_paint_jobs.Count : string.Empty;
            m_screen.DoImmediateAction("SetPaintScheme", text);
        }

        private ICareerProgress get_career_progress()
        {
            return GSProxy.gameState.GetCareerProgress();
        }
    }
}

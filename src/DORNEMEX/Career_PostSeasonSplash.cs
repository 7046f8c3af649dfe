/*
 * Shows a splash before a season in the current league: a screen with setters for the series logo,
 * title, season label and description, and a handler that fills them in mach_init. The handler
 * takes the league from the LeagueManager singleton and the season count from career progress.
 * Only for the first season does it send a description about customizing the team. Its per-frame
 * loop then waits for cancel, which exits with HA_BACK_ALT, or accept, which exits with
 * HA_ACCEPT_NO_ANIM.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414

namespace DORNEMEX
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.ElementControllers.MachElementControllers;
    using DORNEMEX.Utility;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;
}

namespace DORNEMEX.UI.Screens.Career_PostSeasonSplash
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.Types;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.ElementControllers.MachElementControllers;
    using DORNEMEX.Utility;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;

    public class Career_PostSeasonSplash : AMachScreen
    {
        [SerializeField]
        private Image m_series_logo;

        [SerializeField]
        private TextMeshProUGUI m_title;

        [SerializeField]
        private TextMeshProUGUI m_season_text;

        [SerializeField]
        private TextMeshProUGUI m_description;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<int>("SetSeasonCount", set_season_count);
            m_msg_handler_registry.RegisterImmediateAction<ILeagueInfo>("SetLeague", set_league_displays);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetDescription", set_description_text);
        }

        private void set_season_count(int count)
        {
            // For count 2 the label reads "Season 2".
            m_season_text.text = string.Format("Season {0}", count);
        }

        private void set_league_displays(ILeagueInfo league_info)
        {
            m_series_logo.sprite = league_info.logo;
            // The title is the league's full name followed by " Preparation".
            m_title.text = string.Format("{0} Preparation", league_info.fullName);
        }

        private void set_description_text(string text)
        {
            // A null or empty text hides the description object; the text is assigned either way.
            m_description.gameObject.SetActive(!string.IsNullOrEmpty(text));
            m_description.text = text;
        }
    }

    public class Career_PostSeasonSplashReturn : HandlerReturn
    {

        public Career_PostSeasonSplashReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class Career_PostSeasonSplashHandler : AMachScreenHandler<Career_PostSeasonSplashReturn>
    {
        /// <summary>
        /// Always enters with HA_PRESENT, and the screen is found by the full type name of
        /// Career_PostSeasonSplash.
        /// </summary>
        public Career_PostSeasonSplashHandler(string name = null) : base(typeof(Career_PostSeasonSplash).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override void mach_init()
        {
            //set league image and display text
            ILeagueInfo league_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo();
            // The same league info also feeds the first-season message below.
            m_screen.DoImmediateAction<ILeagueInfo>("SetLeague", league_info);

            //set the season count
            int current_season = get_career_progress().GetCurrentSeasonCount();
            m_screen.DoImmediateAction<int>("SetSeasonCount", current_season);

            //preseasonmessage
            string season_message = string.Empty;

            // Only season 1 gets a message; its <style="Accent"> tags are TextMeshPro style tags
            // that mark the highlighted words.
            if (current_season == 1)
            {
                season_message = string.Format("Before you race your first season in {0}, you need to customize your team. You'll need to pick a <style=\"Accent\">team name</style>, choose a <style=\"Accent\">sponsor</style>, and check out your <style=\"Accent\">car's paintjob</style>.", league_info.fullName);
            }

            // For later seasons the empty message hides the description on the screen.
            m_screen.DoImmediateAction<string>("SetDescription", season_message);
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                // Cancel is checked before accept, so if both are pressed in the same frame the
                // splash backs out.
                if (m_input_state.CANCEL_BTN)
                {
                    SetReturnValue(new Career_PostSeasonSplashReturn(HandlerAction.HA_BACK_ALT));
                    should_exit = true;
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    SetReturnValue(new Career_PostSeasonSplashReturn(HandlerAction.HA_ACCEPT_NO_ANIM));
                    should_exit = true;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Exit value carrying HA_EXIT.
        /// </summary>
        public override Career_PostSeasonSplashReturn GetExitValue()
        {
            return new Career_PostSeasonSplashReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Reads career progress from the global game state each time it is called.
        /// </summary>
        private ICareerProgress get_career_progress()
        {
            ICareerProgress output = GSProxy.gameState.GetCareerProgress();
            return output;
        }
    }
}

/*
 * Drives a grid main-menu screen. Init builds the button list, giving each button a string payload
 * equal to a ReturnValue member name. It registers message handlers that route input and requests
 * to the grid controller, then sets each button to active, disabled or hidden according to demo
 * build, store availability, streaming install and the current game year. Every navigation move
 * changes the selection first, then refreshes the reset-career prompt and the splash sprite looked
 * up by the selected payload. Save-state queries switch GSProxy to another game mode, read the
 * data and switch back to MAIN_MENU. Common_GridMainMenuReturn carries the chosen value out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using DORNEMEX.UI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Attach;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Screens.Common_GridMainMenu
{
    /// <summary>
    /// Its lifecycle runs through the overridden mach_init, mach_transition_on and
    /// mach_transition_off. m_anim_system and m_msg_handler_registry are used here but come from
    /// AMachScreen.
    /// </summary>
    public class Common_GridMainMenu : AMachScreen
    {
        [SerializeField] GridMenuController m_main_menu;
        /// <summary>
        /// The news arrays are parallel and read with the same index, so they must have equal
        /// lengths. Because the transition arrays below have two slots, the news arrays can hold at
        /// most two entries. The new modifier hides any inherited member with the same name.
        /// </summary>
        [SerializeField] private new GameObject[] m_news_box;
        [SerializeField] private new Animator[] m_news_box_animator;
        [SerializeField] private TextMeshProUGUI[] m_news_title;
        [SerializeField] private TextMeshProUGUI[] m_news_source;
        [SerializeField] private Image[] m_news_image;
        [SerializeField] private TextMeshProUGUI[] m_news_popout_label;
        [SerializeField] private GameObject m_news_icon;
        [SerializeField] TextMeshProUGUI user_label;
        /// <summary>
        /// Not serialized. mach_init fetches it from the UI_Attach fader attach point, and
        /// mach_transition_on uses it, so init must run first.
        /// </summary>
        MUI_ScreenFader m_darkener;
        [SerializeField] Image m_splash_image;
        [SerializeField] Sprite m_splash_career;
        [SerializeField] Sprite m_splash_quickrace;
        [SerializeField] Sprite m_splash_championship;
        [SerializeField] Sprite m_splash_multiplayer;
        [SerializeField] Sprite m_splash_splitscreen;
        [SerializeField] Sprite m_splash_mycars;
        [SerializeField] Sprite m_splash_mydriver;
        [SerializeField] Sprite m_splash_options;
        [SerializeField] Sprite m_splash_medals;
        [SerializeField] Sprite m_splash_news;
        [SerializeField] Sprite m_splash_store;
        [SerializeField] GameObject m_reset_career_prompt;

        /// <summary>
        /// Fixed at two slots and filled in mach_init, one per entry of m_news_box_animator. With
        /// fewer animators the remaining slots stay null but are still played by hide_news_item.
        /// </summary>
        DORNEMEXAnimator[] news_story_transition_on = new DORNEMEXAnimator[2];
        DORNEMEXAnimator[] news_story_transition_off = new DORNEMEXAnimator[2];
        DORNEMEXAnimator[] news_story_transition_off_fast = new DORNEMEXAnimator[2];
        /// <summary>
        /// Keys are ReturnValue names, the same strings used as button payloads, so the selected
        /// payload finds its sprite directly. CHALLENGES and the two SWITCH_TO values have no
        /// entry.
        /// </summary>
        LiteDictionary<string, Sprite> splash_dict = new LiteDictionary<string, Sprite>();

        const string SPLASH_TRANSITION = "SplashTransitionOn";

        [SerializeField] Animator m_anim;
        [SerializeField] Animator m_splash_image_anim;

        /// <summary>
        /// Recomputed from scratch by fill_in_scenario_numbers.
        /// </summary>
        int m_total_scenarios = 0;
        int m_completed_scenarios = 0;
        /// <summary>
        /// True only while a saved career exists and has not been cleared by ClearCareerButton. It
        /// gates the reset-career prompt.
        /// </summary>
        bool m_can_clear_career = false;
        /// <summary>
        /// Lets mach_transition_off play the fast hide only when news is up.
        /// </summary>
        bool m_news_is_shown = false;

        /// <summary>
        /// Returns false, so the Career branches that depend on it always take the non-snapshot
        /// path.
        /// </summary>
        private bool making_snapshot_build()
        {
            return false;
        }

        /// <summary>
        /// Decides whether the Store button is active or hidden.
        /// </summary>
        private bool is_store_enabled()
        {
            IPlatformMarketplace market_place = PlatformProxy.platformUserFeatures.GetMarketplace();
            return market_place.MarketplaceIsEnabled();
        }

        /// <summary>
        /// Both refreshes read the current selection, so they must run after the grid has moved.
        /// </summary>
        private void update_after_input()
        {
            update_reset_career_prompt();
            update_splash_image();
        }

        void update_reset_career_prompt()
        {
            // Shown only when a career can be cleared and the selected payload is "CAREER". Moving
            // away from Career hides the prompt again.
            m_reset_career_prompt.SetActive(m_can_clear_career && (m_main_menu.GetSelectedPayload<string>() == Common_GridMainMenuReturn.ReturnValue.CAREER.ToString()));
        }

        void update_splash_image()
        {
            Sprite s;
            splash_dict.TryGetValue(m_main_menu.GetSelectedPayload<string>(), out s);
            // The sprite is swapped and animated only when it is non-null and differs from the
            // current one. Moving between items that share a sprite, or onto an item with no
            // sprite, plays no transition.
            if ((s != null) && (s != m_splash_image.sprite))
            {
                m_splash_image.sprite = s;
                // A fresh animator wrapper is built for each change and handed to the animation
                // system as a decoration.
                DORNEMEXAnimator splash_transition = new DORNEMEXAnimator(m_splash_image_anim, SPLASH_TRANSITION);
                m_anim_system.PlayDecoration(splash_transition);
            }
        }

        /// <summary>
        /// The four select methods share one pattern: a one-step grid move followed by
        /// update_after_input.
        /// </summary>
        private void select_up()
        {
            m_main_menu.SelectUp();
            update_after_input();
        }

        private void select_down()
        {
            m_main_menu.SelectDown();
            update_after_input();
        }

        private void select_right()
        {
            m_main_menu.SelectRight();
            update_after_input();
        }

        private void select_left()
        {
            m_main_menu.SelectLeft();
            update_after_input();
        }

        /// <summary>
        /// Every box gets the same item's title, credit and picture. The coroutine does all its
        /// work before its first step ends and never waits on the animations.
        /// </summary>
        private IEnumerator show_news_item(Common_GridMainMenuHandler.news_item item_to_display)
        {
            m_news_is_shown = true;
            for (int i = 0; i < m_news_box.Length; i++)
            {
                m_news_box[i].SetActive(true);
                m_news_title[i].text = item_to_display.news_title;
                m_news_source[i].text = item_to_display.news_credit;
                m_news_image[i].sprite = item_to_display.news_pic;
                m_anim_system.PlayDecoration(news_story_transition_on[i]);
            }
            DORNEMEXAudio.PlayUISound(UISound.NewsTicker);
            yield break;
        }

        /// <summary>
        /// Clears the flag and plays the off animation for both slots, whatever the box count. The
        /// boxes' active state is left unchanged.
        /// </summary>
        private IEnumerator hide_news_item()
        {
            m_news_is_shown = false;
            for (int i = 0; i < news_story_transition_off.Length; i++)
            {
                m_anim_system.PlayDecoration(news_story_transition_off[i]);                
            }
            DORNEMEXAudio.PlayUISound(UISound.Unpresent);
            yield break;
        }

        private void show_news_icon(bool show)
        {
            m_news_icon.SetActive(show);
        }

        private string get_selected_payload()
        {
            return m_main_menu.GetSelectedPayload<string>();
        }

        private void set_selection(string selection)
        {
            m_main_menu.SetSelected(selection);
        }

        /// <summary>
        /// This overload passes no separate id. The four-argument overload below takes an explicit
        /// id, which News Feed uses. The payload is a ReturnValue name in both cases.
        /// </summary>
        private BasicTitleSubTitleDataElement make_data_element(string label, string sublabel, string payload)
        {
            BasicTitleSubTitleDataElement element = new BasicTitleSubTitleDataElement(label, sublabel);
            element.SetPayload<string>(payload);
            return element;
        }

        private BasicTitleSubTitleDataElement make_data_element(string id, string label, string sublabel, string payload)
        {
            BasicTitleSubTitleDataElement element = new BasicTitleSubTitleDataElement(id, label, sublabel);
            element.SetPayload<string>(payload);
            return element;
        }

        /// <summary>
        /// Pops the fader named "Career_Exit" before anything else. On Xbox One the label shows
        /// player 0's name after "Profile - "; on other platforms it is blanked. The method then
        /// waits for the grid's own transition.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            m_darkener.PopFader("Career_Exit");
          
            PlatformType platform = PlatformProxy.platformFeatures.GetPlatformType();
            if (platform.platform == PlatformType.Platform.XBOXONE)
            {
                string xbox_name = GSProxy.GetPlayerName(0);
                user_label.text = ("Profile - " + xbox_name);
            }
            else
            {
                user_label.text = string.Empty;
            }

            yield return m_main_menu.TransitionOn();
        }

        /// <summary>
        /// The fast news hide is started without waiting; only the grid transition is waited on.
        /// m_news_is_shown is not reset here.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            if (m_news_is_shown)
            {
                for (int i = 0; i < news_story_transition_off_fast.Length; i++)
                {
                    m_anim_system.PlayDecoration(news_story_transition_off_fast[i]);
                }
            }

            yield return m_main_menu.TransitionOff();
        }

        /// <summary>
        /// Button states: active sets enabled, selectable and visible. Disabled stays visible but
        /// can be neither used nor selected. Hidden turns all three off.
        /// </summary>
        void set_as_active(String id)
        {
            m_main_menu.SetIsEnabledById(id, true);
            m_main_menu.SetIsSelectableById(id, true);
            m_main_menu.SetIsVisibleById(id, true);
        }

        void set_as_disabled(String id)
        {
            m_main_menu.SetIsEnabledById(id, false);
            m_main_menu.SetIsSelectableById(id, false);
            m_main_menu.SetIsVisibleById(id, true);
        }

        void set_as_hidden(String id)
        {
            m_main_menu.SetIsEnabledById(id, false);
            m_main_menu.SetIsSelectableById(id, false);
            m_main_menu.SetIsVisibleById(id, false);
        }

        static bool is_future_year()
        {
            return LazySingleton<GameYearManager>.Instance.GetCurrentYear() == GameYearManager.GameYear.FUTURE;
        }

        /// <summary>
        /// Relabels the Career button as "Start My Career", with the not-in-progress sublabel
        /// "Begin your own race story", and hides the prompt. It changes no save data itself.
        /// </summary>
        void clear_career_button()
        {
            m_main_menu.SetNewLabelSelected("Career", "Start My Career", get_career_sublabel(false));
            m_can_clear_career = false;
            update_reset_career_prompt();
        }

        private void activate_appropriate_menu_items()
        {
            bool is_demo_developer_build = Policy.IsDemoBuild();
            bool future_year_is_available = GameYearManager.FutureYearIsAvailable();
            bool we_are_currently_in_future_year = is_future_year();
            // In demo builds Career stays visible but disabled; otherwise it is active.
            Action<string> set_as_active_or_disabled = (is_demo_developer_build ? (Action<string>)set_as_disabled : (Action<string>)set_as_active);
            Action<string> set_as_active_or_hidden = (we_are_currently_in_future_year ? (Action<string>)set_as_hidden : (Action<string>)set_as_active);

            Util.Ignore(set_as_active_or_hidden);

            set_as_active("Quick Race");
            set_as_active("Split Screen");
            set_as_active("Medals");
            set_as_active("Championship");

            // Career state is re-read from the save on every call, not cached from init.
            m_can_clear_career = career_in_progress();
            update_reset_career_prompt();           

            if (making_snapshot_build())
            {
                set_as_hidden("Career");
            }
            else
            {
                set_as_active_or_disabled("Career");
            }
                        
            set_as_active("Online Multiplayer");
            set_as_active("My Driver");
            set_as_active("My Cars");
            if (is_store_enabled())
            {
                set_as_active("Store");
            }
            else
            {
                set_as_hidden("Store");
            }            
            set_as_active("Options");

            // Only one year button exists, created in mach_init for the year the game is not in.
            // This branch activates whichever id matches the current year. With no future year
            // available, only the "Switch To 2020" id is hidden.
            if (future_year_is_available)
            {
                if (we_are_currently_in_future_year)
                {
                    set_as_active("Switch To 2019");
                }
                else
                {
                    set_as_active("Switch To 2020");
                }
            }
            else
            {
                set_as_hidden("Switch To 2020");
            }


            // Career is disabled in demo builds, yet it is the grid's default (button_list[1]), so
            // the selection moves to Quick Race.
            if (is_demo_developer_build)
            {
                m_main_menu.SetSelected("Quick Race");
            }

            // Called last in each method that changes button states, so it sees the final set of
            // states.
            m_main_menu.FindYourNeighbors();
        }

        /// <summary>
        /// Challenges is still added to the button list in mach_init but is hidden here.
        /// activate_appropriate_menu_items never touches it, so it stays hidden.
        /// </summary>
        private void hide_menu_items_we_dont_want_in_the_new_games()
        {
            set_as_hidden("Challenges");
            m_main_menu.FindYourNeighbors();
        }

        /// <summary>
        /// Restricted set for a streaming install: only Quick Race, Options and the Store (if the
        /// marketplace is enabled) stay usable. The rest are disabled but visible. Medals and
        /// Challenges are not touched, so they keep their earlier state.
        /// </summary>
        private void disable_menu_items_for_streaming_install()
        {
            bool future_year_is_available = GameYearManager.FutureYearIsAvailable();
            bool we_are_currently_in_future_year = is_future_year();

            set_as_active("Quick Race");
            set_as_disabled("Split Screen");
            set_as_disabled("Championship");

            m_can_clear_career = career_in_progress();
            update_reset_career_prompt();
        
            if (making_snapshot_build())
            {
                set_as_hidden("Career");
            }
            else
            {
                set_as_disabled("Career");
            }

            set_as_disabled("Online Multiplayer");
            set_as_disabled("My Driver");
            set_as_disabled("My Cars");
            if (is_store_enabled())
            {
                set_as_active("Store");
            }
            else
            {
                set_as_hidden("Store");
            }
            set_as_active("Options");

            if (future_year_is_available)
            {
                if (we_are_currently_in_future_year)
                {
                    set_as_disabled("Switch To 2019");
                }
                else
                {
                    set_as_disabled("Switch To 2020");
                }
            }
            else
            {
                set_as_hidden("Switch To 2020");
            }

            // We change the selected menu item, so we want that to be the reliable quick race.
            m_main_menu.SetSelected("Quick Race");           
            m_main_menu.FindYourNeighbors();
        }

        bool career_in_progress()
        {
            // The mode switch is needed to read career progress. Afterwards the mode is always set
            // back to MAIN_MENU, not to whatever mode was current before. An exception between the
            // two calls leaves the mode at CAREER.
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CAREER);
            ICareerProgress progress = GSProxy.gameState.GetCareerProgress();
            bool carrer_in_progress = progress.IsCareerInProgress();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
            return carrer_in_progress;
        }
                
        CareerSummary get_career_summary()
        {
            // Same switch-and-restore pattern as career_in_progress, returning the whole summary.
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CAREER);
            ICareerProgress progress = GSProxy.gameState.GetCareerProgress();
            CareerSummary summary = progress.GetSummary();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
            return summary;
        }

        /// <summary>
        /// Unlocked and completed scenarios are counted independently. For example, a pack of 3
        /// scenarios with 2 unlocked and 1 completed adds 2 to the total and 1 to the completed
        /// count. A completed scenario that is locked would count as completed only.
        /// </summary>
        void fill_in_scenario_numbers()
        {
            m_total_scenarios = 0;
            m_completed_scenarios = 0;

            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CHALLENGES);
            
            for (int pack_id = 0; pack_id < ScenarioWarehouse.GetNumScenarioPacks(); pack_id++)
            {
                IScenarioPack pack = ScenarioWarehouse.GetScenarioPack(pack_id);
                for (int scen_id = 0; scen_id < pack.GetNumberOfScenarios(); scen_id++)
                {
                    if (pack.IsScenarioUnlocked(scen_id))
                    {
                        m_total_scenarios++;
                    }
                    if (GSProxy.gameState.GetScenarioManager().IsScenarioCompleted(pack.id, scen_id))
                    {
                        m_completed_scenarios++;
                    }
                }
            }
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
        }

        /// <summary>
        /// Counts the default championship season slots that have saved data. For example, 4 slots
        /// with saves in slots 0 and 2 return 2. Like the other queries, it restores MAIN_MENU
        /// afterwards.
        /// </summary>
        int get_active_seasons()
        {
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CHAMPIONSHIP);

            IChampionship champ = GSProxy.gameState.GetChampionship();            
            int champ_count = 0;
            for (int i = 0; i < GSProxy.gameState.GetGameDataProvider().championshipDefaultSeasonSlotList.Count; i++)
            {
                if (champ.SaveContainsDataForChampionship(i))
                {
                    champ_count++;
                }
            }

            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);

            return champ_count;
        }

        string get_career_sublabel(bool in_progress)
        {
            // This initial value is always overwritten by one of the branches below.
            string career_subtitle = "Continue";
            if (in_progress)
            {
                CareerSummary summary = get_career_summary();

                // A seasonCount of 0 gives "Intro Season - <nextTrack>"; 3 gives "Season 3 -
                // <nextTrack>".
                career_subtitle = ((summary.seasonCount > 0) ? ("Season " + summary.seasonCount) : "Intro Season");
                career_subtitle = (career_subtitle + " - " + summary.nextTrack);
            }
            else
            {
                career_subtitle = "Begin your own race story";
            }
            return career_subtitle;
        }

        /// <summary>
        /// Order matters. Handlers and buttons come first, then grid initialization and the fader.
        /// Next come the news animators, scenario counts and splash map, and last the visibility
        /// passes, which need the initialized grid.
        /// </summary>
        protected override void mach_init()
        {
            bool career_exists = career_in_progress();

            // The coroutine handlers, show_news_item and hide_news_item, are registered through
            // RegisterAction. The void methods go through RegisterImmediateAction.
            m_msg_handler_registry.RegisterAction("OnInteract", m_main_menu.Interact);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterRequest<string>("GetSelectedPayload", get_selected_payload);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetSelection", set_selection);
            m_msg_handler_registry.RegisterAction<Common_GridMainMenuHandler.news_item>("ShowNews", show_news_item);
            m_msg_handler_registry.RegisterAction("HideNews", hide_news_item);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowNewsIcon", show_news_icon);
            // These two messages switch between the restricted streaming-install button set and
            // the normal one.
            m_msg_handler_registry.RegisterImmediateAction("HideForStreamingInstall", disable_menu_items_for_streaming_install);
            m_msg_handler_registry.RegisterImmediateAction("StreamingInstallFinished", activate_appropriate_menu_items);
            m_msg_handler_registry.RegisterImmediateAction("ClearCareerButton", clear_career_button);

            List<BasicTitleSubTitleDataElement> button_list = new List<BasicTitleSubTitleDataElement>();
            button_list.Add(make_data_element("Challenges", "Test your skills", Common_GridMainMenuReturn.ReturnValue.CHALLENGES.ToString()));
            // Both the title and the sublabel depend on whether a career save exists.
            button_list.Add(make_data_element("Career", (career_exists ? "Continue My Career" : "Start My Career"), get_career_sublabel(career_exists), Common_GridMainMenuReturn.ReturnValue.CAREER.ToString()));
            button_list.Add(make_data_element("Online Multiplayer", "Race against players online", Common_GridMainMenuReturn.ReturnValue.MULTIPLAYER.ToString()));
            button_list.Add(make_data_element("Championship", "Play a whole season", Common_GridMainMenuReturn.ReturnValue.CHAMPIONSHIP.ToString()));
            button_list.Add(make_data_element("Split Screen", String.Empty, Common_GridMainMenuReturn.ReturnValue.RACE_SPLITSCREEN.ToString()));
            button_list.Add(make_data_element("Quick Race", "Master every track", Common_GridMainMenuReturn.ReturnValue.RACE.ToString()));
            button_list.Add(make_data_element("My Cars", String.Empty, Common_GridMainMenuReturn.ReturnValue.MY_CARS.ToString()));
            button_list.Add(make_data_element("My Driver", String.Empty, Common_GridMainMenuReturn.ReturnValue.MY_DRIVER.ToString()));
            button_list.Add(make_data_element("Options", String.Empty, Common_GridMainMenuReturn.ReturnValue.OPTIONS.ToString()));
            button_list.Add(make_data_element("Store", String.Empty, Common_GridMainMenuReturn.ReturnValue.DLC_PACKS.ToString()));
            // Uses the four-argument overload: id and label are both "News Feed", and the sublabel
            // is empty.
            button_list.Add(make_data_element("News Feed", "News Feed", String.Empty, Common_GridMainMenuReturn.ReturnValue.NEWS_FEED.ToString()));
            // Uses player 0's medal total; for example, 12 gives "12 Total Medals".
            String medals_title = GSProxy.playerState.GetPlayerTotalMedalsAcrossLeagues(0).ToString() + " Total Medals";
            button_list.Add(make_data_element("Medals", medals_title, Common_GridMainMenuReturn.ReturnValue.TROPHIES.ToString()));
            // The year button leads to the year the game is not in.
            button_list.Add(is_future_year()
                ? make_data_element("Switch To 2019", String.Empty, Common_GridMainMenuReturn.ReturnValue.SWITCH_TO_PRESENT.ToString())
                : make_data_element("Switch To 2020", String.Empty, Common_GridMainMenuReturn.ReturnValue.SWITCH_TO_FUTURE.ToString()));
            // Index 1 is Career because Challenges is added first. Reordering the list changes
            // this default.
            String default_if_nothing_left_to_play = button_list[1].GetId();
            m_main_menu.Initialize(button_list, default_if_nothing_left_to_play, m_anim_system);
            m_darkener = BaseMonoSingleton<UI_Attach, UI_Attach>.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();

            // Loops over the animator count, and each animator gets on, off and fast-off wrappers,
            // all written into the two-slot arrays.
            for (int i = 0; i < m_news_box_animator.Length; i++)
            {
                news_story_transition_on[i] = new DORNEMEXAnimator(m_news_box_animator[i], "NewsTopStories_TransitionOn");
                news_story_transition_off[i] = new DORNEMEXAnimator(m_news_box_animator[i], "NewsTopStories_TransitionOff");
                news_story_transition_off_fast[i] = new DORNEMEXAnimator(m_news_box_animator[i], "NewsTopStories_TransitionOffFast");
            }
            for (int i = 0; i < m_news_box.Length; i++)
            {
                // The boxes start inactive until a ShowNews message arrives.
                m_news_box[i].SetActive(false);
                // The style string from MachStyleSupplier is prefixed to the label text.
                m_news_popout_label[i].text = MachStyleSupplier.gridStatAmountFont + "Recent News";
            }
            fill_in_scenario_numbers();

            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.CAREER.ToString(), m_splash_career);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.MULTIPLAYER.ToString(), m_splash_multiplayer);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.RACE.ToString(), m_splash_quickrace);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.RACE_SPLITSCREEN.ToString(), m_splash_splitscreen);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.CHAMPIONSHIP.ToString(), m_splash_championship);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.MY_DRIVER.ToString(), m_splash_mydriver);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.MY_CARS.ToString(), m_splash_mycars);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.OPTIONS.ToString(), m_splash_options);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.TROPHIES.ToString(), m_splash_medals);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.NEWS_FEED.ToString(), m_splash_news);
            splash_dict.Add(Common_GridMainMenuReturn.ReturnValue.DLC_PACKS.ToString(), m_splash_store);

            // Challenges is hidden first; the full activation pass then sets every other button's
            // state.
            hide_menu_items_we_dont_want_in_the_new_games();
            activate_appropriate_menu_items();
        }
    }

    /// <summary>
    /// Carries the chosen menu value out of the screen; the base class receives the exit action.
    /// </summary>
    public class Common_GridMainMenuReturn : HandlerReturn
    {
        /// <summary>
        /// Payloads and splash keys both come from these member names via ToString, so renaming a
        /// member changes both together.
        /// </summary>
        public enum ReturnValue
        {
            NONE,
            RACE,
            RACE_SPLITSCREEN,
            CHAMPIONSHIP,
            CHALLENGES,
            CAREER,
            MULTIPLAYER,
            NEWS_FEED,
            OPTIONS,
            MY_DRIVER,
            MY_CARS,
            DLC_PACKS,
            TROPHIES,
            SWITCH_TO_PRESENT,
            SWITCH_TO_FUTURE
        }

        public ReturnValue selection;
        /// <summary>
        /// Starts at -1 unless something sets it.
        /// </summary>
        public int news_article_highlighted = -1;
        public Common_GridMainMenuReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}

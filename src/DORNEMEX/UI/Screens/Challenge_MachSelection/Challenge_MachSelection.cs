/*
 * Shows the challenge list for the current scenario pack. mach_init builds one menu entry per
 * unlocked scenario, pads the list with blank entries up to the menu's visible size, counts
 * completions and sets up the pack progress bar and text. Callers drive the screen only through
 * the messages registered in mach_init: moving the selection, reading the selected payload (the
 * scenario index) and playing the completion sequence. That sequence is ClearCheckMark to rewind
 * the display one step, ShowCheckMark to animate it forward, then PutLockBack after an unlock
 * popup. update_challenge_card refreshes the detail card from the selected entry after each move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.ElementControllers.MachElementControllers;

namespace DORNEMEX.UI.Screens.Challenge_MachSelection {

    public class Challenge_MachSelection : DORNEMEX.UI.MachUI.AMachScreen {
        [SerializeField]
        ChallengeVerticalMenuController m_vert_menu;

        [SerializeField]
        MUI_ButtonPrompt m_a_button;

        [SerializeField]
        TextMeshProUGUI m_completed_text;

        [SerializeField]
        FillBar m_challenge_pack_fillbar;

        [SerializeField]
        GameObject m_challenge_unlock_bar;

        [SerializeField]
        TextMeshProUGUI m_challenge_reward_paint_job_name;

        [SerializeField]
        Animator m_challenge_lock_animator;

        [SerializeField]
        Animator m_challenge_paintscheme_name_animator;

        [SerializeField]
        GameObject m_challenge_state_display;

        [SerializeField]
        TextMeshProUGUI m_reward_text;

        [SerializeField]
        SpriteCrossFade m_track_logo_image;

        [SerializeField]
        SpriteCrossFade m_challenge_image;

        [SerializeField]
        TextMeshProUGUI m_challenge_title_text;

        [SerializeField]
        TextMeshProUGUI m_challenge_body_text;

        [SerializeField]
        ButtonPromptPopOutBar m_button_prompt_pop_out_bar;

        /// <summary>
        /// Visual buttons handed to the vertical menu in Initialize.
        /// </summary>
        [SerializeField]
        List<Mach_ChallengeButton> m_visual_els;

        /// <summary>
        /// The completed count includes every scenario in the pack, locked or not, while the total
        /// counts only unlocked ones.
        /// </summary>
        int m_challengesCompletedCount;
        int m_challengesTotalCount;
        /// <summary>
        /// Progress before and after the latest completion: start is completed minus one, never
        /// below zero, and end is completed; for example, 3 done gives 2 and 3.
        /// </summary>
        int m_challenges_total_prev_start;
        int m_challenges_total_prev_end;
        /// <summary>
        /// True only for Standard scenario sets; gates the lock and paint-scheme display and the
        /// unlock animation.
        /// </summary>
        bool m_should_do_unlocks;

        /// <summary>
        /// Menu entries in mach_init order followed by blank padding; update_challenge_card indexes
        /// it with the selected payload.
        /// </summary>
        List<MachChallengeMenuDataElement> challenge_menu_data_list = new List<MachChallengeMenuDataElement>();
        /// <summary>
        /// Set only when the pack has at least one unlocked scenario; ShowPopupAboutUnlock and the
        /// unlock animation depend on it.
        /// </summary>
        bool m_show_popup_on_transition_on;

        
        public Challenge_MachSelection() {
        }


        /// <summary>
        /// Each move refreshes the card with animation, unlike the unanimated refresh at the end of
        /// mach_init.
        /// </summary>
        void select_up() {
            m_vert_menu.SelectUp();
            update_challenge_card(true);
        }
        void select_down() {
            m_vert_menu.SelectDown();
            update_challenge_card(true);
        }
        int get_selected_payload() {
            return m_vert_menu.GetSelectedPayload<int>();
        }

        IEnumerator show_button_pop_out_bar(bool show) {
            if (show) {
                yield return m_button_prompt_pop_out_bar.Anim_ShowButtonPromptBar();
            } else {
                yield return m_button_prompt_pop_out_bar.Anim_HideButtonPromptBar();
            }
        }
        /// <summary>
        /// Runs the menu and pop-out bar interact animations in parallel and waits on the combined
        /// coroutine.
        /// </summary>
        IEnumerator on_interact() {
            var seq_list = new List<IEnumerator>();
            seq_list.Add(m_vert_menu.Interact());
            seq_list.Add(m_button_prompt_pop_out_bar.OnInteract());
            yield return ParallelCoroutine.StartCoroutine(seq_list);
        }


        /// <summary>
        /// Padding entry: empty id and texts, no sprites, and an empty-string payload rather than
        /// an int.
        /// </summary>
        MachChallengeMenuDataElement make_blank_data_element() {
            var element = new MachChallengeMenuDataElement(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null, false, false, true, false, true);
            element.SetPayload(string.Empty);
            return element;
        }

        MachChallengeMenuDataElement make_data_element(string label, string title, string challenges, string body, Sprite headshot, Sprite track_image, bool is_sponsored, bool is_completed, int payload) {
            // The entry id is the payload as text, which set_selected_completion uses to find the
            // entry again; track_image is passed ahead of headshot in this call.
            var element = new MachChallengeMenuDataElement(payload.ToString(), label, title, challenges, body,track_image, headshot, is_sponsored, is_completed, true, true, true);
            element.SetPayload(payload);
            return element;
        }

        protected override IEnumerator mach_transition_on() {
            yield return m_vert_menu.TransitionOn();

            yield break;
        }    

        protected override IEnumerator mach_transition_off() {
            yield return m_vert_menu.TransitionOff();

            yield break;
        }    


        void show_replay_button() {
            m_a_button.SetButtonPromptText("REPLAY CHALLENGE  >");
        }

        void show_play_button() {
            m_a_button.SetButtonPromptText("PLAY CHALLENGE  >");
        }

        /// <summary>
        /// Rewinds the display to its state before the completion: the selected entry unchecked,
        /// count and bar at m_challenges_total_prev_start, lock closed and the paint-scheme name
        /// faded off, so show_new_checkmark can animate forward from here.
        /// </summary>
        void clear_checkmark() {
            set_selected_completion(false);
            m_completed_text.text = MachStyleSupplier.challengePackCompleteNumberFont + m_challenges_total_prev_start + MachStyleSupplier.challengePackTotalNumberFont + " / " + m_challengesTotalCount;

            m_challenge_pack_fillbar.SetFillBar(m_challenges_total_prev_start, m_challengesTotalCount);
            m_challenge_lock_animator.Play("LockImage_Locked");
            m_challenge_paintscheme_name_animator.Play("UnlockChallengeFader_Off");
        }
        /// <summary>
        /// Order: check mark, completion flag, a 0.2 s pause, bar animation, final count, another
        /// pause, then the unlock animation if allowed.
        /// </summary>
        IEnumerator show_new_checkmark() {
            yield return m_vert_menu.PlayCheckMark();

            set_selected_completion(true);

            // now that the check has popped, start the progress bar and have it raise up to the next level
            float DELAY_BETWEEN_EXCITERS = 0.2f;
            yield return new WaitForSeconds(DELAY_BETWEEN_EXCITERS);


            const float COMPLETE_TRAVEL_TIME = .25f;
            // live progress bar
            {
                float live_fill_bar_t = 0;
                while (live_fill_bar_t < COMPLETE_TRAVEL_TIME) {
                    live_fill_bar_t += Time.deltaTime;
                    // The fill rises by one unit over 0.25 s; at t = 0.125 it is prev_start + 0.5,
                    // so with a start of 2 the bar climbs toward 3.
                    m_challenge_pack_fillbar.SetFillBar(m_challenges_total_prev_start + live_fill_bar_t / COMPLETE_TRAVEL_TIME, m_challengesTotalCount);

                    yield return null;
                }
            }
            m_completed_text.text = MachStyleSupplier.challengePackCompleteNumberFont + m_challenges_total_prev_end + MachStyleSupplier.challengePackTotalNumberFont + " / " + m_challengesTotalCount;

            // this makes sure if a sprite animation ends with the bar in a funny place 
            // we're definitely in the spot we expect when we end
            m_challenge_pack_fillbar.SetFillBar(m_challenges_total_prev_end, m_challengesTotalCount);

            yield return new WaitForSeconds(DELAY_BETWEEN_EXCITERS);

            // The lock opens only for a Standard pack that had unlocked scenarios; put_lock_back
            // plays the animation that follows the popup.
            if ( m_show_popup_on_transition_on && m_should_do_unlocks ) {
                var unlocking_anim = new DORNEMEXAnimator(m_challenge_lock_animator, "LockImage_Unlocking", false);
                yield return m_anim_system.PlayTransition(unlocking_anim, false);
            }
        }

        /// <summary>
        /// The lock animation and the paint-scheme fade-in play one after the other, each awaited.
        /// </summary>
        IEnumerator put_lock_back() {
            var unlocking_anim = new DORNEMEXAnimator(m_challenge_lock_animator, "LockImage_UnlockingAfterPopup", false);
            yield return m_anim_system.PlayTransition(unlocking_anim, false);

            var unlocking_paint_scheme_anim = new DORNEMEXAnimator(m_challenge_paintscheme_name_animator, "UnlockChallengeFader_FadeIn", false);
            yield return m_anim_system.PlayTransition(unlocking_paint_scheme_anim, false);

        }

        bool should_do_unlocks() {
            return m_should_do_unlocks;
        }

        /// <summary>
        /// Returns the scenario manager's current scenario index while the popup flag is set.
        /// </summary>
        int get_need_to_show_unlock_popup () {
            int cur_scenario_index = DORNEMEX.GameState.GSProxy.gameState.GetScenarioManager().GetCurrentScenarioIdx();

            if(m_show_popup_on_transition_on) {
                return cur_scenario_index;
            }
            return -1;//when <0 no unlock popup will show
        }

        protected override void mach_init() {
            // Message names registered here are this screen's interface: coroutine methods go in
            // as actions, void methods as immediate actions, and value-returning methods as
            // requests.
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedPayload", get_selected_payload);
            m_msg_handler_registry.RegisterImmediateAction("ClearCheckMark", clear_checkmark);
            m_msg_handler_registry.RegisterAction("ShowCheckMark", show_new_checkmark);
            m_msg_handler_registry.RegisterAction("PutLockBack", put_lock_back);
            m_msg_handler_registry.RegisterAction<bool>("ShowPopOutBar",show_button_pop_out_bar);
            m_msg_handler_registry.RegisterImmediateAction("ShowReplayButton", show_replay_button);
            m_msg_handler_registry.RegisterImmediateAction("ShowPlayButton", show_play_button);

            m_msg_handler_registry.RegisterRequest<int>("ShowPopupAboutUnlock", get_need_to_show_unlock_popup);

            m_msg_handler_registry.RegisterRequest<bool>("ShouldDoUnlocks", should_do_unlocks);

            // Cleared and recounted so a repeated init starts from an empty list.
            challenge_menu_data_list.Clear();

            m_show_popup_on_transition_on = false;

            var pack = DORNEMEX.GameState.GSProxy.gameState.GetScenarioManager().GetCurrentPack();

            // For any other set the unlock bar is hidden, and update_challenge_card skips all lock
            // display.
            m_should_do_unlocks = pack.scenarioSet == ScenarioSet.Standard;
            if(!m_should_do_unlocks) {
                m_challenge_unlock_bar.SetActive(false);
            }

            m_challengesCompletedCount = 0;
            m_challengesTotalCount = 0;


            // Only unlocked scenarios get an entry and count toward the total; completion is
            // checked for every index.
            for (int i = 0; i < pack.GetNumberOfScenarios(); i++)
            {
                if (pack.IsScenarioUnlocked(i))
                {

                    m_challengesTotalCount++;
                    // Event info and persona are looked up across all leagues using ids from the
                    // scenario.
                    IEventInfo eventInfo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetEventInfoFromAnyLeagueByEventId(pack.GetScenario(i).GetEventId());

                    string message = pack.GetScenario(i).m_display.introductoryMessage;
                    // The literal Player_1 in the intro message is replaced with player 0's name.
                    message = message.Replace("Player_1", DORNEMEX.GameState.GSProxy.GetPlayerName(0));

                    PersonaId persona_id = pack.GetScenario(i).m_challengingDriver;
                    IPersona persona = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(persona_id);              
                    // The opponent line is the challenging driver's name in upper case followed by
                    // CHALLENGES YOU.
                    string opponent_name = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(pack.GetScenario(i).m_challengingDriver).driverName.ToUpper() + " CHALLENGES YOU";

                    challenge_menu_data_list.Add(
                        make_data_element(
                    //                      label
                            m_challengesTotalCount.ToString(),
                    //                      title
                            pack.GetScenario(i).m_display.friendlyName,
                    //                      challenges
                            opponent_name,
                    //                      body text
                            message,
                    //                      headshot
                            PersonaAssetWarehouse.GetHeadshotImageByPersonaId(pack.GetScenario(i).m_challengingDriver),
                    //                      track_logo
                            eventInfo.track.logoTexture, 
                    //                      is sponsored
                            pack.isSponsored,
                    //                      is_completed
                            DORNEMEX.GameState.GSProxy.gameState.GetScenarioManager().IsScenarioCompleted(pack.id, i),
                    //                      payload
                            i));
                }

                if (DORNEMEX.GameState.GSProxy.gameState.GetScenarioManager().IsScenarioCompleted(pack.id, i))
                {
                    m_challengesCompletedCount++;
                }
            }


            // push visibile menu list to the top, creates smooth transitions from top;
            for (var i = m_challengesTotalCount; i < m_vert_menu.GetVisibleListSize(); i++) {
                challenge_menu_data_list.Add(make_blank_data_element());
            }
        
            // With no unlocked scenarios, the menu is not initialised here, the popup flag stays
            // false and the count text keeps its previous content.
            if (m_challengesTotalCount > 0) {

                m_show_popup_on_transition_on = true;

                if( m_challengesCompletedCount != 0 ) {
                    m_challenges_total_prev_start = Mathf.Max(0, m_challengesCompletedCount - 1);
                } else {
                    m_challenges_total_prev_start = 0;
                }

                m_challenges_total_prev_end = m_challengesCompletedCount;

                m_completed_text.text = MachStyleSupplier.challengePackCompleteNumberFont + m_challengesCompletedCount + MachStyleSupplier.challengePackTotalNumberFont + " / " + m_challengesTotalCount;
            
                m_challenge_pack_fillbar.SetFillBar(m_challengesCompletedCount, m_challengesTotalCount);

                // The first entry becomes the initial selection.
                IMachMenuButtonDisplayable first_item = challenge_menu_data_list[0];
                var first_id = first_item.GetId();

                m_vert_menu.Initialize(challenge_menu_data_list, m_visual_els, first_id, m_anim_system);
            }

            // Fills the card for the current selection without animation.
            update_challenge_card(false);
        }


        /// <summary>
        /// Looks the entry up by its id (the payload as text), changes its completion and writes it
        /// back through UpdateDataElement.
        /// </summary>
        void set_selected_completion(bool is_completed) {
            // Update element
            var payload = get_selected_payload ();
            var data_element = m_vert_menu.GetDataElement (payload.ToString());
            data_element.SetCompletion (is_completed);
            m_vert_menu.UpdateDataElement (payload.ToString(), data_element);
        }
            

        void update_challenge_card(bool animate) {
            // The payload, the scenario index set in mach_init, is used directly as a position in
            // challenge_menu_data_list.
            int payload = get_selected_payload();

            // Update sprites
            m_track_logo_image.SetNewImage(challenge_menu_data_list[payload].GetImage(), animate);
            m_challenge_image.SetNewImage(challenge_menu_data_list[payload].GetImage2(), animate);

            // Update Text
            m_challenge_title_text.text = challenge_menu_data_list[payload].GetLabel5();
            m_challenge_body_text.text = challenge_menu_data_list[payload].GetLabel4();

            if(m_should_do_unlocks) {

                // Paint-job names come from the challenge unlock table at the same index; an index
                // past its end shows Unlocked, and entries that fail this check show Locked.
                if(challenge_menu_data_list[payload].GetBool()) {
                    m_challenge_lock_animator.Play("LockImage_Unlocked");
                    m_challenge_paintscheme_name_animator.Play("UnlockChallengeFader_On");

                    if (payload < BaseSingleton<GameDataManager>.Instance.challengeUnlocks.GetTotalLocks()) {
                        m_challenge_reward_paint_job_name.text = BaseSingleton<GameDataManager>.Instance.challengeUnlocks.GetUnlocks() [payload].PaintJobName;
                    } else {
                        m_challenge_reward_paint_job_name.text = "Unlocked";
                    }
                } else {
                    m_challenge_reward_paint_job_name.text = "Locked";
                    m_challenge_lock_animator.Play("LockImage_Locked");
                    m_challenge_paintscheme_name_animator.Play("UnlockChallengeFader_On");
                }
            }
        }
    }


    /// <summary>
    /// Result type carrying the next state, NONE or RACE, and a reward video name.
    /// </summary>
    public class Challenge_MachSelectionReturn : DORNEMEX.UI.MachUI.HandlerReturn {
        public enum STATE : int{
            NONE = 0,

            RACE,
        }


        public STATE next_state;
        public string rewardVideoName;


        public Challenge_MachSelectionReturn(DORNEMEX.UI.MachUI.HandlerAction action_to_exit) : base (action_to_exit) {}
    }

}

/*
 * Two-stage picker for a league (series) and a car make, built on two ScrollingTripleVList
 * instances and an Animator. Init builds one data element per valid league and one per make logo,
 * with ids "0", "1", … and the league type or car model as payload, and records the current league
 * as the starting series. Show positions the slide-to objects, shows both lists and plays the
 * reveal transition. SelectUp and SelectDown forward to the list for the current m_state, asking
 * the matching large picker whether this move wraps so a full-list scroll is played. Accept and
 * Back change m_state, which callers poll through DonePicking, and Resume returns it to series
 * selection.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class SeriesMakePicker : MonoBehaviour
    {
        const bool ALLOW_MAKE_SELECT = false;

        /// <summary>
        /// Queried for wrap prediction before a move and for the current id and payload afterwards.
        /// </summary>
        [SerializeField] BasicScrollingPickerVerticalMenuController m_large_series_picker_controller;
        [SerializeField] BasicScrollingPickerVerticalMenuController m_large_make_picker_controller;
        /// <summary>
        /// Objects whose world y is set to the Show offset.
        /// </summary>
        [SerializeField] GameObject[] m_things_that_slide_to_selected_item;

        [SerializeField] Image[] m_things_that_need_background_texture;

        [SerializeField] Animator m_anim;

        [SerializeField] ScrollingTripleVList m_series_lists;
        [SerializeField] ScrollingTripleVList m_makes_lists;

        [SerializeField] Sprite[] make_logos;

        const bool NOT_SKIPPABLE = false;
        const bool NOT_LOOPING = false;
        /// <summary>
        /// State names passed to DORNEMEXAnimator; they must match states in m_anim's controller.
        /// </summary>
        const string ANIM_STATE_REVEAL_SERIES = "SeriesMakePicker_Show";
        const string ANIM_STATE_HIDE_SERIES = "SeriesMakePicker_Hide";
        const string ANIM_STATE_REVEAL_MAKES = "SeriesMakePicker_ShowMake";
        const string ANIM_STATE_HIDE_MAKES = "SeriesMakePicker_HideMake";

        DORNEMEXAnimationSystem m_anim_system;


        enum SMPState { SERIES_SELECT, MAKE_SELECT, DONE }
        /// <summary>
        /// DONE is what DonePicking reports; the press methods move between the states.
        /// </summary>
        SMPState m_state;

        float m_initial_offset;

        /// <summary>
        /// Position, in valid-league order, of the league matching the current league; 0 if none
        /// matches.
        /// </summary>
        int start_selected_series;



        List<MachBasicMenuDataElement> m_our_series_selections = new List<MachBasicMenuDataElement>();
        List<MachBasicMenuDataElement> m_our_make_selections = new List<MachBasicMenuDataElement>();

        public void Init(DORNEMEXAnimationSystem anim_system)
        {
            m_anim_system = anim_system;

            // Cleared so a repeated Init does not append duplicate series entries.
            m_our_series_selections.Clear();

            start_selected_series = 0;
            int count = 0;
            var valid_leagues = LeagueManager.GetValidLeagues();
            foreach(LeagueType type in valid_leagues)
            {
                ILeagueInfo info = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(type);

                if(DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.CurrentLeagueMatches(type))
                {
                    // If several leagues match, the last one wins.
                    start_selected_series = count;
                }

                // The id is the element's list position as text; GetSelectedPayload parses it back
                // to index m_our_series_selections, so ids must stay 0..n-1 in order.
                var el = new MachBasicMenuDataElement(count.ToString(), info.logo);
                el.SetPayload<LeagueType>(type);
                m_our_series_selections.Add(el);
                count++;
            }

            m_our_make_selections.Clear();
            int num_makes = make_logos.Length;
            for(int i = 0; i < num_makes; i++)
            {
                var el = new MachBasicMenuDataElement(i.ToString(), make_logos[i]);
                // The model is cast from the logo index, so the i-th logo must correspond to the
                // CarModel whose value is i.
                el.SetPayload<CarManager.CarModel>((CarManager.CarModel)i);
                m_our_make_selections.Add(el);
            }

            m_series_lists.Init(m_anim_system, m_our_series_selections);
            m_makes_lists.Init(m_anim_system, m_our_make_selections);

            // Every listed Image gets the shared selected-item background sprite.
            for(int i = 0; i < m_things_that_need_background_texture.Length; i++)
            {
                m_things_that_need_background_texture[i].sprite = MachStyleSupplier.verticalListWrapperSelectedBg;
            }
		}

        /// <summary>
        /// Only the world y of each slide-to object changes; x and z are kept.
        /// </summary>
        void init_lists(float offset_y, DORNEMEXAnimationSystem anim_system)
        {
            for (int i = 0; i < m_things_that_slide_to_selected_item.Length; i++)
            {
                Vector3 position = m_things_that_slide_to_selected_item[i].transform.position;
                position.y = offset_y;
                m_things_that_slide_to_selected_item[i].transform.position = position;
            }
        }
        /// <summary>
        /// Coroutine: the caller must yield it to wait for the reveal transition. Init must run
        /// first, because the series list starts at the index Init recorded while the makes list
        /// starts at car_model_idx.
        /// </summary>
        public IEnumerator Show(float offset_y, int car_model_idx)
        {
            m_state = SMPState.SERIES_SELECT;
            init_lists(offset_y, m_anim_system);
            m_initial_offset = offset_y;
            m_series_lists.Show(offset_y, start_selected_series);
            m_makes_lists.Show(offset_y, car_model_idx);
            
            AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Action);
            AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.PopupPresent);
            DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_STATE_REVEAL_SERIES, NOT_SKIPPABLE);
            yield return m_anim_system.PlayTransition(anim, false);
        }

        /// <summary>
        /// Plays the hide transition without changing m_state.
        /// </summary>
        public IEnumerator HideSeries()
        {
            AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.PopupUnpresent);

            DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_STATE_HIDE_SERIES, NOT_SKIPPABLE);
            yield return m_anim_system.PlayTransition(anim, false);
        }

        /// <summary>
        /// From SERIES_SELECT or MAKE_SELECT this plays Action sounds and sets DONE; in DONE it
        /// only yields once.
        /// </summary>
        public IEnumerator AcceptButtonPressed()
        {

            if(m_state == SMPState.SERIES_SELECT )
            {

                AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Action);
                AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Action);
                m_state = SMPState.DONE;
                
            } else if(m_state == SMPState.MAKE_SELECT){
                AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Action);
                m_state = SMPState.DONE;
            }

            yield return null;
        }

        /// <summary>
        /// From SERIES_SELECT this also sets DONE, so DonePicking alone does not tell the caller
        /// whether the user accepted or backed out.
        /// </summary>
        public IEnumerator BackButtonPressed()
        {
            if(m_state == SMPState.SERIES_SELECT)
            {
                AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Back);
                m_state = SMPState.DONE;
            }
            else if(m_state == SMPState.MAKE_SELECT)
            {
                AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.Back);
                AudioSystem.DORNEMEXAudio.PlayUISound(AudioSystem.UISound.PopupUnpresent);

                DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_STATE_HIDE_MAKES, NOT_SKIPPABLE);
                // m_state changes only after the hide-makes transition finishes, so selection
                // input during it still goes to the makes list.
                yield return m_anim_system.PlayTransition(anim, false);

                m_state = SMPState.SERIES_SELECT;
            }

            yield return null;
        }

        void stop_if_playing_anim(DORNEMEXAnimSequence anim)
        {
            if (m_anim_system.IsDecorationPlaying(anim))
            {
                m_anim_system.StopDecoration(anim);
            }
        }

        /// <summary>
        /// The wrap check is made before the move so it describes the value being left; in DONE
        /// nothing happens.
        /// </summary>
        public void SelectUp()
        {
            if (m_state == SMPState.SERIES_SELECT)
            {
                bool shouldDoBigScroll = m_large_series_picker_controller.WillWrapOnUpAtThisValue();
                m_series_lists.SelectUp(shouldDoBigScroll);
            }
            else if(m_state == SMPState.MAKE_SELECT )
            {
                bool shouldDoBigScroll = m_large_make_picker_controller.WillWrapOnUpAtThisValue();
                m_makes_lists.SelectUp(shouldDoBigScroll);
            }
        }

        public void SelectDown()
        {
            if (m_state == SMPState.SERIES_SELECT)
            {
                bool shouldDoBigScroll = m_large_series_picker_controller.WillWrapOnDownAtThisValue();
                m_series_lists.SelectDown(shouldDoBigScroll);
            }
            else if(m_state == SMPState.MAKE_SELECT)
            {
                bool shouldDoBigScroll = m_large_make_picker_controller.WillWrapOnDownAtThisValue();
                m_makes_lists.SelectDown(shouldDoBigScroll);
            }
        }
        /// <summary>
        /// Returns the large series picker's id, one of "0".."n-1" as built in Init.
        /// </summary>
        public string GetSelected()
        {
            return m_large_series_picker_controller.GetCurrentSelectedID();
        }
        public MachBasicMenuDataElement GetSelectedPayload()
        {
            // Works only because each series id equals its position in m_our_series_selections.
            int id = int.Parse(GetSelected());
            return m_our_series_selections[id];
        }

        public bool DonePicking()
        {
            return m_state == SMPState.DONE;
        }

        /// <summary>
        /// Puts the picker back into series selection after DONE without replaying Show.
        /// </summary>
        public void Resume()
        {
            m_state = SMPState.SERIES_SELECT;
        }

        public LeagueType GetSelectedLeague()
        {
            // Returns the LeagueType payload attached in Init.
            return m_large_series_picker_controller.GetSelectedPayload<LeagueType>();
        }

        public CarManager.CarModel GetSelectedMake()
        {
            return m_large_make_picker_controller.GetSelectedPayload<CarManager.CarModel>();
        }
    }
}

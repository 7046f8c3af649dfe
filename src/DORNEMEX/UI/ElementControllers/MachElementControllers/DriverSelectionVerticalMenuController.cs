/*
 * Vertical driver list whose entries carry a PersonaAppearanceCombo payload. Each selection shows
 * the driver's name, with an optional player prefix, and applies the car appearance to UICar,
 * showing the lock object when that appearance is locked. Initialize resets the prefix state and
 * waits for the full appearance load. The up and down moves start a quick appearance load without
 * waiting for it.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    using Screens = DORNEMEX.UI.Screens.Common_MachDriverSelection.Common_MachDriverSelection;

    public class DriverSelectionVerticalMenuController : MachVerticalMenuController<AMachListDataElement, DriverSelectionMenuButton>
    {
        [SerializeField]
        private TextMeshProUGUI m_driver_name_text;

        [SerializeField]
        private RectTransform m_driver_name_box;

        [SerializeField]
        private GameObject m_lock_obj;

        /// <summary>
        /// -1 means no player prefix is shown; SetPlayerNum sets it only for splitscreen.
        /// </summary>
        private int player_idx = -1;

        private string player_name_prefix = string.Empty;

        private Screens.PersonaAppearanceCombo get_selected_data()
        {
             var pac = GetSelectedPayload<Screens.PersonaAppearanceCombo>();
             return pac;
        }

        /// <summary>
        /// Coroutine; the first car appearance is applied only once the caller has run it to
        /// completion.
        /// </summary>
        public IEnumerator Initialize(List<AMachListDataElement> data_els, List<DriverSelectionMenuButton> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys)
        {
            //Reset
            player_idx = -1;
            player_name_prefix = string.Empty;
            if (m_lock_obj != null)
            {
                m_lock_obj.SetActive(false);
            }

            init_list_controller(data_els, display_btns, starting_id, anim_sys);

            var initial_pac = get_selected_data();

            yield return select_driver(initial_pac, true);
        }

        /// <summary>
        /// The name updates at once. The wait flag decides whether the car appearance is awaited or
        /// started on DORNEMEXCoroutine, so that navigation does not block on the car load.
        /// </summary>
        private IEnumerator select_driver(Screens.PersonaAppearanceCombo pac,bool wait_for_car_appearance)
        {
            var persona = pac.persona;
            m_driver_name_text.text = player_name_prefix + persona.driverName;

            if(wait_for_car_appearance)
            {
                yield return set_car_appearance(pac, wait_for_car_appearance);
            }
            else
            {
                DORNEMEXCoroutine.StartCoroutine(set_car_appearance(pac, wait_for_car_appearance));
            }
        }

        /// <summary>
        /// must_wait picks the full or quick appearance setter. The lock object is updated only
        /// after the appearance call finishes.
        /// </summary>
        private IEnumerator set_car_appearance(Screens.PersonaAppearanceCombo pac,bool must_wait)
        {
            var cid = pac.carAppearance;

            if (must_wait)
            {
                yield return UICar.SetCarAppearance(cid);
            }
            else
            {
                yield return UICar.SetCarAppearanceQuick(cid);
            }

            if (m_lock_obj != null)
            {
                var is_locked = CarAppearanceManager.IsCarAppearanceLocked(cid);
                m_lock_obj.SetActive(is_locked);
            }
        }

        private IEnumerator select_current_driver()
        {
            var pac = get_selected_data();
            yield return select_driver(pac, false);
        }

        /// <summary>
        /// The move must come first, because select_current_driver reads the payload of the newly
        /// selected entry.
        /// </summary>
        public IEnumerator DriverSelectDown()
        {
            SelectDown();
            yield return select_current_driver();
        }

        public IEnumerator DriverSelectUp()
        {
            SelectUp();
            yield return select_current_driver();
        }

        /// <summary>
        /// Acts only when splitscreen options are shown and player_num is 0 or above. Each call
        /// widens the name box by another 200. For player_num 0 the prefix reads "Player 1 - "
        /// between the two style colour strings, and the name text is rewritten immediately.
        /// </summary>
        public void SetPlayerNum(int player_num, bool show_splitscreen_options)
        {
            if (show_splitscreen_options)
            {
                player_idx = player_num;
                //If it's -1, splitscreen isn't active or isn't showing splitscreen options.  Don't worry about player_idx.  This is usually in a flow where the client doesn't care
                if (player_idx >= 0)
                {
                    var d = m_driver_name_box.sizeDelta;
                    d.x += 200;
                    m_driver_name_box.sizeDelta = d;

                    player_name_prefix = MachStyleSupplier.titlebarAltTextColor + "Player " + (player_idx + 1) + " - "
                        + MachStyleSupplier.titlebarTextColor;

                    var pac = get_selected_data();
                    m_driver_name_text.text = player_name_prefix + pac.persona.driverName;

                }
            }
        }
    }
}

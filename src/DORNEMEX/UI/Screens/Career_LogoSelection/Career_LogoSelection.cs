/*
 * Lets the player pick a custom team logo from a horizontal tile list. Career_LogoSelectionHandler
 * fetches the logo list from career progress and sends it to Career_LogoSelection as
 * "CreateDisplay". The screen wraps each logo in a title-and-image tile that carries the logo as
 * its payload. The handler then polls input each frame and moves the selection with "SelectLeft"
 * and "SelectRight". On accept it reads the selected logo back through "GetSelectedPayload" to
 * fill its return value, while cancel returns HA_BACK_ALT with no logo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;

using Input = UnityEngine.Input;
using KeyCode = UnityEngine.KeyCode;

namespace DORNEMEX.UI.Screens.Career_LogoSelection
{
    public class Career_LogoSelection : AMachScreen
    {
        [SerializeField] private LogoHorizontalListController m_tile_controller = null;
        [SerializeField] private Transform m_button_attach_point = null;

        [SerializeField] private Elements.MachElements.LogoCard m_visual_prefab = null;
        [SerializeField] private GameObject[] m_visual_els = null;

        #region MachScreen
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<ICustomTeamLogoList>("CreateDisplay", create_logo_tiles);

            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);

            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterRequest<ICustomTeamLogo>("GetSelectedPayload", get_selected_payload);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
        }

        IEnumerator on_interact()
        {
            yield return m_tile_controller.Interact();
        }

        /// <summary>
        /// The tile title is the logo's teamName, and the logo object itself becomes the payload,
        /// so selecting a tile yields the full ICustomTeamLogo.
        /// </summary>
        BasicTitleImageDataElement make_logo_data(ICustomTeamLogo display)
        {
            string name = display.teamName;
            var newInstance = new BasicTitleImageDataElement(name, display.sprite);
            newInstance.SetPayload(display);
            return newInstance;
        }

        void create_logo_tiles(ICustomTeamLogoList display_list)
        {
            var data_els = new List<BasicTitleImageDataElement>();
            for (int i = 0; i < display_list.Count; i++)
            {
                BasicTitleImageDataElement new_logo_display = make_logo_data(display_list[i]);
                data_els.Add(new_logo_display);
            }

            // The first tile is preselected; an empty list passes an empty id instead of indexing
            // into it.
            string selected_id = (data_els.Count > 0) ? data_els[0].GetId() : string.Empty;
            m_tile_controller.Initialize(data_els, m_visual_els, selected_id, m_anim_system);
        }

        ICustomTeamLogo get_selected_payload()
        {
            return m_tile_controller.GetSelectedPayload<ICustomTeamLogo>();
        }

        void set_title(string title_text)
        {
            m_tile_controller.SetTitle(title_text);
        }

        void select_left()
        {
            m_tile_controller.SelectLeft();
        }

        void select_right()
        {
            m_tile_controller.SelectRight();
        }
        #endregion // MachScreen

    }

    /// <summary>
    /// accept, selectedLogo and teamName are filled only when the player accepts; other exits leave
    /// them at their defaults.
    /// </summary>
    public class Career_LogoSelectionReturn : HandlerReturn
    {
        public bool accept;
        public CustomTeamLogoId selectedLogo;
        public string teamName;

        public Career_LogoSelectionReturn(HandlerAction action_to_exit)
            : base(action_to_exit) { }
    }

    public class Career_LogoSelectionHandler : AMachScreenHandler<Career_LogoSelectionReturn>
    {
        private bool m_should_exit;

        /// <summary>
        /// The screen is looked up by the full type name of Career_LogoSelection, including its
        /// namespace.
        /// </summary>
        public Career_LogoSelectionHandler(string name = null)
            : base(typeof(Career_LogoSelection).ToString(), HandlerAction.HA_PRESENT) { }

        #region AMachScreenHandler
        protected override void mach_init()
        {
            var league_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo();
            init_logo_list(league_info.leagueType);
        }

        /// <summary>
        /// Cancel is checked before accept, so pressing both in one frame backs out. The loop still
        /// yields once after setting m_should_exit, so it ends on the following frame.
        /// </summary>
        protected override IEnumerator mach_update()
        {
            while (!m_should_exit)
            {
                if (m_input_state.CANCEL_BTN)
                {
                    SetReturnValue(new Career_LogoSelectionReturn(HandlerAction.HA_BACK_ALT));
                    m_should_exit = true;
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    var logoSelectionReturn = new Career_LogoSelectionReturn(HandlerAction.HA_ACCEPT);
                    // This is the payload set in make_logo_data; its id and teamName are copied
                    // into the return value.
                    var selectedLogo = m_screen.GetValue<ICustomTeamLogo>("GetSelectedPayload");
                    logoSelectionReturn.selectedLogo = selectedLogo.id;
                    logoSelectionReturn.teamName = selectedLogo.teamName;
                    logoSelectionReturn.accept = true;
                    SetReturnValue(logoSelectionReturn);
                    m_should_exit = true;
                }
                else if (m_input_state.LEFT)
                {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if (m_input_state.RIGHT)
                {
                    m_screen.DoImmediateAction("SelectRight");
                }

                yield return null;
            }
        }

        public override Career_LogoSelectionReturn GetExitValue()
        {
            return new Career_LogoSelectionReturn(HandlerAction.HA_EXIT);
        }
        #endregion // AMachScreenHandler

        /// <summary>
        /// Sends the career's whole custom logo list to the screen, which builds one tile per logo.
        /// </summary>
        void init_logo_list(LeagueType series)
        {
            var cp = get_career_progress();
            ICustomTeamLogoList logoList = cp.GetCustomTeamLogoList();
            m_screen.DoImmediateAction("CreateDisplay", logoList);
        }

        ICareerProgress get_career_progress()
        {
            var cp = GSProxy.gameState.GetCareerProgress();
            return cp;
        }
    }
}

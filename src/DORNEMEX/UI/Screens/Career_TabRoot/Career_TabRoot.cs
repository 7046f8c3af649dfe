/*
 * Acts as the root of the career tab menu. It forwards most of its named messages directly to a
 * TabHorizontalMenuController, which loads, shows, switches, updates, saves and unloads the
 * sub-screens. A few messages are handled locally. "FadeScreenOut" plays the root's off animation,
 * "EnableSubScreen" shows or hides one tab, and "InitializeCareerStatusBar" fills the status
 * display. The tab menu is initialized with the animation system before any message can reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.AudioSystem;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Career_TabRoot
{
    public class Career_TabRoot : AMachScreen
    {    
        [SerializeField]
        TabHorizontalMenuController m_tab_menu = null;

        [SerializeField]
        Mach_CareerStatusDisplay m_career_status = null;

        #region Animations

        [SerializeField]
        Animator m_anim = null;

        const string ANIM_TRANSITION_ON = "TransitionOn";
        const string ANIM_TRANSITION_OFF = "TransitionOff";
        #endregion

        /// <summary>
        /// The method-group delegates are bound to m_tab_menu and m_career_status when they are
        /// registered, so both serialized fields must be set before mach_init runs.
        /// </summary>
        protected override void mach_init()
        {
            m_tab_menu.Initialize(m_anim_system);
            m_msg_handler_registry.RegisterImmediateAction("FadeScreenOut", fade_screen_out);
            m_msg_handler_registry.RegisterAction<List<IMachScreenHandler>>("LoadSubScreens", m_tab_menu.LoadSubScreens);
            m_msg_handler_registry.RegisterImmediateAction("CreateTabs", m_tab_menu.CreateTabs);
            m_msg_handler_registry.RegisterAction("UnloadScreens", m_tab_menu.UnloadScreens);
            m_msg_handler_registry.RegisterAction<bool>("SaveChanges", m_tab_menu.SaveChanges);
            m_msg_handler_registry.RegisterAction<bool>("CancelChanges", m_tab_menu.CancelChanges);
            m_msg_handler_registry.RegisterRequest<bool>("ChangesWereMade", m_tab_menu.ChangesWereMade);
            m_msg_handler_registry.RegisterRequest<bool>("SubscreenPopupIsUp", m_tab_menu.SubscreenPopupIsUp);
            m_msg_handler_registry.RegisterImmediateAction<MachUIInputState>("UpdateSubScreen", m_tab_menu.UpdateSubScreen);
            m_msg_handler_registry.RegisterImmediateAction("RightBumper", m_tab_menu.TabRight);
            m_msg_handler_registry.RegisterImmediateAction("LeftBumper", m_tab_menu.TabLeft);
            m_msg_handler_registry.RegisterImmediateAction("UpdateButtonBar", m_tab_menu.UpdateButtonBar);
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedTab", m_tab_menu.GetSelectedPayload<int>);
            m_msg_handler_registry.RegisterImmediateAction("ActivateCurrentSubscreen", m_tab_menu.ActivateCurrentSubScreen);
            m_msg_handler_registry.RegisterImmediateAction<string>("SelectSubScreen", m_tab_menu.SelectSubScreenById);
            m_msg_handler_registry.RegisterImmediateAction<Mach_CareerStatusDisplay.StatusBarDisplayInfo>("InitializeCareerStatusBar", m_career_status.SetData);
            m_msg_handler_registry.RegisterImmediateAction<SubscreenBasicInfo>("EnableSubScreen", enable_sub_screen);
            // The "ScreensDoingAnimations" request is answered by the tab menu's
            // ScreensDoingNetCommunications.
            m_msg_handler_registry.RegisterRequest<bool>("ScreensDoingAnimations", m_tab_menu.ScreensDoingNetCommunications);

        }

        /// <summary>
        /// The base transition runs first, and only then is the root's "TransitionOn" animation
        /// played and awaited.
        /// </summary>
        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();

            DORNEMEXAnimator transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON, false);
            yield return m_anim_system.PlayTransition(transition_on, false);
        }

        protected override IEnumerator mach_transition_off()
        {
            yield return base.mach_transition_off();
        }

        /// <summary>
        /// The off animation is started with PlayDecoration, not PlayTransition, and nothing waits
        /// for it, so the message returns at once.
        /// </summary>
        public void fade_screen_out()
        {
            DORNEMEXAnimator outsies = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF, false);
            m_anim_system.PlayDecoration(outsies);
        }

        public Mach_CareerStatusDisplay GetCareerStatusDisplay()
        {
            return m_career_status;
        }

        /// <summary>
        /// The same flag sets both visibility and selectability, so a hidden tab also cannot be
        /// selected.
        /// </summary>
        void enable_sub_screen(SubscreenBasicInfo screen_info)
        {
            m_tab_menu.SetIsVisibleById(screen_info.screenId, screen_info.enable);
            m_tab_menu.SetIsSelectableById(screen_info.screenId, screen_info.enable);
        }
    }

    /// <summary>
    /// This is the payload for "EnableSubScreen": the sub-screen id and whether its tab is shown
    /// and selectable.
    /// </summary>
    public struct SubscreenBasicInfo
    {
        public string screenId;
        public bool enable;
        public SubscreenBasicInfo(string screen_id, bool _enable)
        {
            screenId = screen_id;
            enable = _enable;
        }
    }
}

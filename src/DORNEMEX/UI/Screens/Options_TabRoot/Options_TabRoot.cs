using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Options_TabRoot
{
    /// <summary>
    /// The options: a tab bar over the option screens. Each message registered here is sent by
    /// Options_TabRootHandler.
    /// </summary>
    public class Options_TabRoot : AMachScreen
    {
        [SerializeField]
        private Animator m_anim = null;

        private const string ANIM_TRANSITION_ON = "TransitionOn";
        private const string ANIM_TRANSITION_OFF = "TransitionOff";

        [SerializeField]
        private TabHorizontalMenuController m_tab_menu = null;

        protected override void mach_init()
        {
            // The tab menu needs the animation system before any message reaches it.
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
            m_msg_handler_registry.RegisterImmediateAction("ActivateCurrentSubscreen", m_tab_menu.ActivateCurrentSubScreen);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();

            var transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON);
            yield return m_anim_system.PlayTransition(transition_on);
        }

        /// <summary>
        /// Nothing extra plays here; the handler fades the screen out through FadeScreenOut before
        /// the tabs unload.
        /// </summary>
        protected override IEnumerator mach_transition_off()
        {
            yield return base.mach_transition_off();
        }

        /// <summary>
        /// Played as a decoration, so the call returns without waiting for the fade.
        /// </summary>
        private void fade_screen_out()
        {
            var transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF);
            m_anim_system.PlayDecoration(transition_off);
        }
    }
}

/*
 * Screen side of the multiplayer tab menu: it turns the handler's named messages into calls on its
 * horizontal tab controller, which owns the sub-screens, tab switching and their state queries.
 * Immediate actions run at once, actions registered with RegisterAction are coroutines the handler
 * yields on through DoAction, and requests answer GetValue. Transition-on plays the TransitionOn
 * animator state after the base transition; the matching fade-out runs only when the handler sends
 * FadeScreenOut.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

using TMPro;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_TabRoot
{
    public class Multiplayer_TabRoot : AMachScreen
    {
        [SerializeField]
        private Animator m_anim;

        private readonly string ANIM_TRANSITION_ON = "TransitionOn";
        private readonly string ANIM_TRANSITION_OFF = "TransitionOff";
        [SerializeField]
        private TabHorizontalMenuController m_tab_menu;

        #region MACH_OVERRIDES

        protected override void mach_init()
        {
            // The controller gets the animation system before any message can reach it.
            m_tab_menu.Initialize(m_anim_system);

            m_msg_handler_registry.RegisterImmediateAction("FadeScreenOut", fade_screen_out); 

            // Registered as an action so the handler can yield until every sub-screen has loaded.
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
            // Answers with the selected tab's payload read as an int.
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedTab", m_tab_menu.GetSelectedPayload<int>);
            m_msg_handler_registry.RegisterImmediateAction("ActivateCurrentSubscreen", m_tab_menu.ActivateCurrentSubScreen);
            m_msg_handler_registry.RegisterRequest<bool>("CurrentScreenCanQuit", m_tab_menu.CurrentScreenCanQuit);
            m_msg_handler_registry.RegisterRequest<bool>("ScreensDoingNetCommunications", m_tab_menu.ScreensDoingNetCommunications);
        }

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
        #endregion

        /// <summary>
        /// Played as a decoration rather than a transition, so nothing waits on it and the handler
        /// can go on to unload the sub-screens while it fades.
        /// </summary>
        public void fade_screen_out()
        {
            DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF, false);
            m_anim_system.PlayDecoration(transition_off);
        }
    }
}

using System.Collections;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// Drives one screen and hands back a T when it closes. The run: the view is made, the
    /// screen's mach_init, the handler's mach_init, the child screens and their tabs, the
    /// transition on, mach_update (one step a frame, with this frame's input in m_input_state)
    /// until it ends, then the transition off and the view is closed.
    /// </summary>
    public abstract class AMachScreenHandler<T> : IMachScreenHandler where T : HandlerReturn
    {
        protected AMachScreen m_screen;
        protected MachUIInputState m_input_state = new MachUIInputState();

        /// <summary>
        /// A screen that ends with nothing below it keeps its view until the next screen opens,
        /// unless this is cleared (the game leaves the menus, or the screen should close at once).
        /// </summary>
        protected bool m_trans_off_waits_for_next_screen = true;

        /// <summary>
        /// When cleared, the screen's run ends as its transition off starts; the view closes once
        /// the transition has played.
        /// </summary>
        protected bool m_should_block_on_transtion_off = true;

        /// <summary>
        /// Cleared while the screen must not be taken from the user (a tab root still waiting on
        /// its tabs' network calls).
        /// </summary>
        protected bool m_interruptible = true;

        private readonly string m_screen_id;
        private readonly HandlerAction m_action_to_enter;
        private T m_return_value;
        private MachUIWindowManager.CoroutineStepper m_child_update;
        private bool m_view_close_started;

        protected AMachScreenHandler(string screen_id, HandlerAction action_to_enter)
        {
            m_screen_id = screen_id;
            m_action_to_enter = action_to_enter;
        }

        /// <summary>
        /// A screen that uses the screen history gets back its last selection when it is entered
        /// other than going forward (HA_PRESENT).
        /// </summary>
        protected virtual bool m_uses_screen_history_system
        {
            get { return true; }
        }

        public string GetScreenId()
        {
            return m_screen_id;
        }

        public T GetReturnValue()
        {
            return m_return_value;
        }

        protected void SetReturnValue(T return_value)
        {
            m_return_value = return_value;
        }

        /// <summary>
        /// What the screen hands back when it ends without a choice of its own.
        /// </summary>
        public abstract T GetExitValue();

        /// <summary>
        /// Forgets this frame's input, here and for every screen: the press is taken.
        /// </summary>
        protected void ClearInput()
        {
            m_input_state.Clear();
            MachUIWindowManager.GetFocusControls().ClearButtonHits();
        }

        /// <summary>
        /// Runs the action with the menus taking no input until it has ended.
        /// </summary>
        protected IEnumerator DoBlockingAction(IEnumerator action)
        {
            bool was_enabled = InputSys.Global().IsUIEnabled();
            InputSys.Global().SetUIEnabled(false);
            yield return action;
            InputSys.Global().SetUIEnabled(was_enabled);
        }

        /// <summary>
        /// Plays the menu sound of a choice: accepting, going back, or an alternative option.
        /// </summary>
        protected void play_sound(HandlerAction action)
        {
            switch (action)
            {
                case HandlerAction.HA_ACCEPT:
                case HandlerAction.HA_ACCEPT_NO_ANIM:
                case HandlerAction.HA_CONFIRM:
                    DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Action);
                    break;
                case HandlerAction.HA_BACK:
                case HandlerAction.HA_BACK_ALT:
                    DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Back);
                    break;
                case HandlerAction.HA_OPTION:
                    DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.AltAction);
                    break;
            }
        }

        /// <summary>
        /// Hands back routine for the caller to yield, noting in did_yield that this pass of the
        /// update has waited, so it does not wait a frame more at its end.
        /// </summary>
        protected IEnumerator update_yield(IEnumerator routine, ref bool did_yield)
        {
            did_yield = true;
            return routine;
        }

        #region Overridables

        protected virtual void mach_init()
        {
        }

        protected virtual IEnumerator mach_update()
        {
            yield break;
        }

        protected virtual IEnumerator mach_transition_on()
        {
            yield return m_screen.DoAction(AMachScreen.TRANSITION_ON);
        }

        protected virtual IEnumerator mach_transition_off()
        {
            if (m_should_block_on_transtion_off)
            {
                yield return m_screen.DoAction(AMachScreen.TRANSITION_OFF);
            }
            else
            {
                m_view_close_started = true;
                DORNEMEXCoroutine.StartCoroutine(transition_off_and_close(m_screen));
            }
        }

        protected virtual bool has_child_screens()
        {
            return false;
        }

        protected virtual IEnumerator load_child_screens()
        {
            yield break;
        }

        protected virtual void create_tabs()
        {
        }

        /// <summary>
        /// null: a popup when opened over another screen; true or false decides it.
        /// </summary>
        protected virtual bool? override_as_popup()
        {
            return null;
        }

        protected virtual string get_tab_name()
        {
            return m_screen_id.Substring(m_screen_id.LastIndexOf('.') + 1);
        }

        protected virtual void child_screen_activated()
        {
        }

        protected virtual void child_screen_deactivated()
        {
        }

        protected virtual bool subscreen_popup_is_up()
        {
            return false;
        }

        protected virtual bool changes_were_made()
        {
            return false;
        }

        protected virtual IEnumerator cancel_changes(bool save)
        {
            yield break;
        }

        protected virtual bool doing_network_communication()
        {
            return false;
        }

        #endregion

        #region Screen run

        IEnumerator IScreenHandler.RunScreen(IEnumerator transition)
        {
            bool? as_popup = override_as_popup();
            bool is_popup = as_popup.HasValue ? as_popup.Value : MachUIWindowManager.HasOpenScreens();
            if (!is_popup)
            {
                yield return MachUIWindowManager.CloseKeptScreen();
            }

            m_return_value = null;
            m_view_close_started = false;
            m_screen = MachUIWindowManager.LoadScreen(m_screen_id, is_popup);
            MachUIWindowManager.PushScreen(this);
            MachUIWindowManager.AddLive(this);
            if (m_uses_screen_history_system)
            {
                UIScreenHistory.Instance.EnterScreen(m_screen_id, m_action_to_enter == HandlerAction.HA_PRESENT);
            }

            yield return init_screen();

            // The caller's transition runs beside the screen's own; input waits for both.
            bool transition_done = transition == null;
            if (transition != null)
            {
                DORNEMEXCoroutine.StartCoroutine(run_then(transition, () => transition_done = true));
            }
            yield return mach_transition_on();
            while (!transition_done)
            {
                yield return null;
            }

            MachUIWindowManager.CoroutineStepper update = new MachUIWindowManager.CoroutineStepper(mach_update(), true);
            while (true)
            {
                if (MachUIWindowManager.IsTopScreen(this))
                {
                    m_input_state.Read(MachUIWindowManager.GetFocusControls());
                }
                if (!update.Step())
                {
                    break;
                }
                yield return null;
            }
            if (m_return_value == null)
            {
                m_return_value = GetExitValue();
            }

            MachUIWindowManager.PopScreen(this);
            if (m_uses_screen_history_system)
            {
                UIScreenHistory.Instance.LeaveScreen(m_screen_id);
            }
            if (!is_popup && m_trans_off_waits_for_next_screen && !MachUIWindowManager.HasOpenScreens())
            {
                MachUIWindowManager.KeepScreen(this);
                yield break;
            }
            yield return close_view();
        }

        IEnumerator IScreenHandler.CloseKeptScreen()
        {
            yield return close_view();
        }

        void IScreenHandler.ClearInputState()
        {
            m_input_state.Clear();
        }

        #endregion

        #region Child screen

        string IMachScreenHandler.GetTabName()
        {
            return get_tab_name();
        }

        IEnumerator IMachScreenHandler.LoadChildScreen(Transform parent)
        {
            m_return_value = null;
            m_screen = MachUIWindowManager.LoadScreen(m_screen_id, parent);
            MachUIWindowManager.AddLive(this);
            m_screen.gameObject.SetActive(false);
            yield return init_screen();
        }

        void IMachScreenHandler.ActivateChildScreen()
        {
            m_screen.gameObject.SetActive(true);
            if (m_child_update == null)
            {
                m_child_update = new MachUIWindowManager.CoroutineStepper(mach_update(), true);
            }
            child_screen_activated();
        }

        void IMachScreenHandler.DeactivateChildScreen()
        {
            child_screen_deactivated();
            m_screen.gameObject.SetActive(false);
        }

        void IMachScreenHandler.UpdateChildScreen(MachUIInputState input_state)
        {
            m_input_state.CopyFrom(input_state);
            if (m_child_update != null && !m_child_update.Step())
            {
                m_child_update = null;
            }
        }

        IEnumerator IMachScreenHandler.ChildTransitionOn()
        {
            return mach_transition_on();
        }

        IEnumerator IMachScreenHandler.ChildTransitionOff()
        {
            return mach_transition_off();
        }

        IEnumerator IMachScreenHandler.UnloadChildScreen()
        {
            m_child_update = null;
            MachUIWindowManager.RemoveLive(this);
            MachUIWindowManager.CloseScreen(m_screen);
            yield break;
        }

        bool IMachScreenHandler.SubscreenPopupIsUp()
        {
            return subscreen_popup_is_up();
        }

        bool IMachScreenHandler.ChangesWereMade()
        {
            return changes_were_made();
        }

        IEnumerator IMachScreenHandler.CancelChanges(bool save)
        {
            return cancel_changes(save);
        }

        bool IMachScreenHandler.DoingNetworkCommunication()
        {
            return doing_network_communication();
        }

        AMachScreen IMachScreenHandler.GetScreen()
        {
            return m_screen;
        }

        #endregion

        /// <summary>
        /// The screen's mach_init, the handler's, then the child screens and their tabs.
        /// </summary>
        private IEnumerator init_screen()
        {
            m_screen.MachInit();
            mach_init();
            if (has_child_screens())
            {
                yield return load_child_screens();
                create_tabs();
            }
        }

        private IEnumerator close_view()
        {
            yield return mach_transition_off();
            MachUIWindowManager.RemoveLive(this);
            if (!m_view_close_started)
            {
                MachUIWindowManager.CloseScreen(m_screen);
            }
        }

        private static IEnumerator transition_off_and_close(AMachScreen screen)
        {
            yield return screen.DoAction(AMachScreen.TRANSITION_OFF);
            MachUIWindowManager.CloseScreen(screen);
        }

        private static IEnumerator run_then(IEnumerator routine, System.Action then)
        {
            yield return routine;
            then();
        }
    }
}

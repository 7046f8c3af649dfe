/*
 * Drives a general choice popup with up to three options and returns which one was picked. Every
 * constructor goes through constructor_helper, which hides any option whose text equals the empty
 * string. mach_init sends the display parameters to the MachPopup screen and counts the options it
 * created. The update loop moves the selection, accepts the selected option, or cancels with
 * OPTION3. PopupDisplayParams is the struct passed between this handler and the screen.
 */
using System.Collections;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI;
using DORNEMEX.Input;

namespace DORNEMEX.UI.Screens.Popups.MachPopup
{
    public class MachPopupReturn : HandlerReturn
    {
        public OptionChosen option;
        public MachPopupReturn(HandlerAction action_on_exit) : base(action_on_exit) { }

        /// <summary>
        /// Only OPTION1 counts as accepted, so OPTION2 makes both Accepted and Canceled return
        /// false.
        /// </summary>
        public bool Accepted()
        {
            return option == OptionChosen.OPTION1;
        }

        public bool Canceled()
        {
            // OPTION3 is returned both by the cancel path and by accepting the third button, so
            // the two cases look the same here.
            return option == OptionChosen.OPTION3;
        }
    }

    public class MachPopupHandler : AMachScreenHandler<MachPopupReturn>
    {
        /// <summary>
        /// Holds the last result and stays null until the player accepts or cancels.
        /// </summary>
        public MachPopupReturn retval;
        private const string DEFAULT_TITLE = "Save Changes";
        private const string DEFAULT_MESSAGE = "Would you like to save your changes?";
        private const string DEFAULT_OPTION1 = "Save";
        private const string DEFAULT_OPTION2 = "Don't Save";
        private const string DEFAULT_OPTION3 = "Cancel";

        private string m_title;
        private string m_message;
        private PopupButtonState m_option1_state;
        private PopupButtonState m_option2_state;
        private PopupButtonState m_option3_state = PopupButtonState.HIDE;

        private string m_option1_text;
        private string m_option2_text;
        private string m_option3_text;
        private bool   is_alert;
        private bool   is_question;

        /// <summary>
        /// Copied from is_last_popup and applied to the transition-off blocking flag when the popup
        /// closes.
        /// </summary>
        private bool m_close_darkener = true;

        private bool m_auto_cancel;
        private bool m_allow_back_button_to_leave;

        protected override bool m_uses_screen_history_system
        {
            // Returning false opts this popup out of the base handler's screen history handling.
            get { return false; }
        }

        public MachPopupHandler(HandlerAction action_to_enter) :
            base(typeof(MachPopup).ToString(), action_to_enter)
        {
            // The default popup shows Save, Don't Save and Cancel, and flags the question icon.
            constructor_helper(DEFAULT_TITLE, DEFAULT_MESSAGE, DEFAULT_OPTION1, DEFAULT_OPTION2, DEFAULT_OPTION3, false, true);
        }

        public MachPopupHandler(HandlerAction action_to_enter, string title, string message, string accept_text, string alternate_accept_text, string cancel_text) : 
            base(typeof(MachPopup).ToString(), action_to_enter)
        {
            constructor_helper(title, message, accept_text, alternate_accept_text, cancel_text, false, false);
        }

        public MachPopupHandler(HandlerAction action_to_enter, string title, string message, bool is_last_popup=true) :
            base(typeof(MachPopup).ToString(), action_to_enter)
        {
            // The empty alternate text hides option 2, leaving Accept and Cancel.
            constructor_helper(title, message, "Accept", string.Empty, DEFAULT_OPTION3, false, false, is_last_popup);
        }

        public MachPopupHandler(HandlerAction action_to_enter, string title, string message, string accept_text, bool is_last_popup = true) :
            base(typeof(MachPopup).ToString(), action_to_enter)
        {
            constructor_helper(title, message, accept_text, string.Empty, DEFAULT_OPTION3, false, false, is_last_popup);
        }

        public MachPopupHandler(HandlerAction action_to_enter, string title, string message, string accept_text, string cancel_text, bool is_last_popup = true) :
            base(typeof(MachPopup).ToString(), action_to_enter)
        {
            constructor_helper(title, message, accept_text, string.Empty, cancel_text, false, false, is_last_popup);
        }

        public MachPopupHandler(HandlerAction action_to_enter, string title, string message, string accept_text, string alternate_accept_text, string cancel_text, bool _is_alert, bool _is_question, bool is_last_popup = true)
            : base(typeof(MachPopup).ToString(), action_to_enter)
        {
            constructor_helper(title, message, accept_text, alternate_accept_text, cancel_text, _is_alert, _is_question, is_last_popup);
        }

        private void constructor_helper(string title, string message, string accept_text, string alternate_accept_text, string cancel_text, bool _is_alert, bool _is_question, bool is_last_popup = true)
        {
            m_title = title;
            m_message = message;

            // The check is an exact comparison with string.Empty, so a null text still counts as
            // VALUE and its button is created.
            m_option1_state = accept_text == string.Empty ? PopupButtonState.HIDE : PopupButtonState.VALUE;
            m_option1_text = accept_text;

            m_option2_state = alternate_accept_text == string.Empty ? PopupButtonState.HIDE : PopupButtonState.VALUE;
            m_option2_text = alternate_accept_text;

            m_option3_state = cancel_text == string.Empty ? PopupButtonState.HIDE : PopupButtonState.VALUE;
            m_option3_text = cancel_text;

            is_alert    = _is_alert;
            is_question = _is_question;

            m_close_darkener = is_last_popup;
        }

        /// <summary>
        /// The flag is read on later loop passes but only cancels when option 3 is visible or the
        /// popup has a single option. Up, down and accept input are checked first.
        /// </summary>
        public void ForceCancel()
        {
            m_auto_cancel = true;
        }

        protected override void mach_init()
        {
            PopupDisplayParams paramsMessage = new PopupDisplayParams(m_title, m_message, 
                m_option1_state, m_option1_text, m_option2_state, m_option2_text, m_option3_state, m_option3_text, is_alert, is_question);
            m_screen.DoImmediateAction("SetDisplay", paramsMessage);
            
            // For single option, we want to enforce a binary style menu.
            m_allow_back_button_to_leave = m_screen.GetValue<int>("HowManyOptions") == 1;
        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                // The checks run in a fixed order: up, down, accept, then cancel. Only one action
                // happens per pass.
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                    yield return null;
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                    yield return null;
                }
                else if (m_input_state.ACCEPT_BTN && m_option1_state == PopupButtonState.VALUE)
                {
                    // Input is cleared before closing so the same press does not reach the screen
                    // that runs next.
                    ClearInput();
                    retval = new MachPopupReturn(HandlerAction.HA_ACCEPT);
                    retval.option = m_screen.GetValue<OptionChosen>("GetSelectedOption");
                    should_exit = true;
                    SetReturnValue(retval);
                }
                else if ((m_auto_cancel || m_input_state.CANCEL_BTN) 
                         && (m_option3_state == PopupButtonState.VALUE || m_allow_back_button_to_leave))
                {
                    ClearInput();
                    // Cancel always reports OPTION3, regardless of which button is highlighted.
                    retval = new MachPopupReturn(HandlerAction.HA_BACK);
                    retval.option = OptionChosen.OPTION3;
                    // The accept and cancel branches do not yield, so the loop ends during the
                    // same frame.
                    should_exit = true;
                    SetReturnValue(retval);
                }
                else
                {
                    // Idle passes wait one frame before polling again.
                    yield return null;
                }
            }
        }
        
        protected override IEnumerator mach_transition_off()
        {
            // The flag is set just before the base transition runs, so a popup made with
            // is_last_popup false does not block when it closes.
            m_should_block_on_transtion_off = m_close_darkener;
            yield return base.mach_transition_off();
        }

        public override MachPopupReturn GetExitValue()
        {
            var val = new MachPopupReturn(HandlerAction.HA_EXIT);
            return val;
        }
    }

    /// <summary>
    /// MachPopup.set_display reads each state to decide whether a button is created and uses the
    /// matching text as its label. The two flags toggle the alert and question icons.
    /// </summary>
    public struct PopupDisplayParams
    {
        public string titleText;
        public string messageText;

        public PopupButtonState option1State;
        public PopupButtonState option2State;
        public PopupButtonState option3State;

        public string option1Text;
        public string option2Text;
        public string option3Text;

        public bool   is_alert;
        public bool   is_question;

        public PopupDisplayParams(string title_text, string message_text,
                                  PopupButtonState option1_state, string option1_text,
                                  PopupButtonState option2_state, string option2_text,
                                  PopupButtonState option3_state, string option3_text,
                                  bool _is_alert, bool _is_question)
        {
            titleText = title_text;
            messageText = message_text;

            option1State = option1_state;
            option2State = option2_state;
            option3State = option3_state;

            option1Text = option1_text;
            option2Text = option2_text;
            option3Text = option3_text;

            is_alert    = _is_alert;
            is_question = _is_question;
        }
    }
}

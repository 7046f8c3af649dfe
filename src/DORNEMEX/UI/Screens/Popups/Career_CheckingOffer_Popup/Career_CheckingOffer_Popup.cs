/*
 * Shows the two stages of the offer call. The calling stage shows the week number and hides the
 * prompt. The result stage sets a title and a quote that depend on whether an offer came, then
 * shows the continue prompt. The handler sends "ShowCalling" and then "ShowResult". Nothing here
 * resets the prompt between calls, so the order of the messages sets what the player sees.
 */
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Popups.Career_CheckingOffer_Popup
{
    /// <summary>
    /// The phone call to the teams for a ride this week: first the call, then what came of it.
    /// The continue prompt shows only with the answer.
    /// </summary>
    public class Career_CheckingOffer_Popup : AMachScreen
    {
        [SerializeField] private TextMeshProUGUI m_title_text;
        [SerializeField] private TextMeshProUGUI m_body_text;
        [SerializeField] private MUI_ButtonPrompt m_a_button;

        private const string CALLING_TITLE = "CHECK OFFER";
        private const string OFFER_SUCCESS_TITLE = "OFFER RECEIVED";
        private const string OFFER_FAIL_TITLE = "NO OFFER";
        private const string A_BUTTON = "Continue";

        protected override void mach_init()
        {
            // The int payload is the week number that goes into the calling text.
            m_msg_handler_registry.RegisterImmediateAction<int>("ShowCalling", show_calling);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowResult", show_result);
        }

        private void show_calling(int week_number)
        {
            m_title_text.text = CALLING_TITLE;
            // The number is joined as text, so week 3 reads "Calling around the teams for a ride
            // in week 3...".
            m_body_text.text = "Calling around the teams for a ride in week " + week_number + "...";
            // The prompt stays hidden until show_result turns it on, so nothing invites a press
            // during the call.
            m_a_button.gameObject.SetActive(false);
        }

        private void show_result(bool has_offer)
        {
            m_title_text.text = has_offer ? OFFER_SUCCESS_TITLE : OFFER_FAIL_TITLE;
            m_body_text.text = has_offer
                ? "\"A team needs a driver this week and they want you. Hear them out.\""
                : "\"Nobody needs a driver this week. Keep at it and the calls will come.\"";
            // The label is set each time a result is shown, just before the prompt is turned back
            // on.
            m_a_button.SetButtonPromptText(A_BUTTON);
            m_a_button.gameObject.SetActive(true);
        }
    }
}

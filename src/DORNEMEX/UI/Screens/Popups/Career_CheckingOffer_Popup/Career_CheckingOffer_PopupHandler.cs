/*
 * Plays the offer call as a timed sequence. At init the screen gets the week number. Then
 * mach_update rings the phone, waits a fixed time, plays a sound that depends on the offer and
 * shows the answer. After that it waits for accept or cancel. Either button ends the popup with an
 * accept return that carries whether an offer came. A forced exit gets an exit return without that
 * flag.
 */
using System.Collections;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Popups.Career_CheckingOffer_Popup
{
    /// <summary>
    /// Plays the call for this week's offer, then shows its answer until the player goes on.
    /// </summary>
    public class Career_CheckingOffer_PopupHandler : AMachScreenHandler<Career_CheckingOffer_PopupReturn>
    {
        /// <summary>
        /// Seconds of real time, since WaitForSecondsRealtime ignores Time.timeScale. A paused or
        /// slowed game does not stretch the call.
        /// </summary>
        private const float CALL_TIME = 1.5f;

        private OfferDisplay m_offer;

        public Career_CheckingOffer_PopupHandler(HandlerAction action_to_enter, OfferDisplay offer)
            : base(typeof(Career_CheckingOffer_Popup).ToString(), action_to_enter)
        {
            // The offer is read at init and in mach_update; a null offer would throw at the first
            // read.
            m_offer = offer;
        }

        /// <summary>
        /// Kept out of the screen history, as the other popups are.
        /// </summary>
        protected override bool m_uses_screen_history_system
        {
            get { return false; }
        }

        protected override void mach_init()
        {
            // The calling text is set here, before the ring, so the week shows while the phone
            // rings.
            m_screen.DoImmediateAction("ShowCalling", m_offer.weekNumber);
        }

        protected override IEnumerator mach_update()
        {
            DORNEMEXAudio.PlayUISound(UISound.PhoneRing);
            yield return new WaitForSecondsRealtime(CALL_TIME);

            // A found offer gets its own sound; no offer gets the generic popup sound.
            DORNEMEXAudio.PlayUISound(m_offer.hasOffer ? UISound.OfferReceived : UISound.PopupPresent);
            m_screen.DoImmediateAction("ShowResult", m_offer.hasOffer);
            // Clears presses made during the call, so a button hit while the phone rang cannot
            // dismiss the answer at once.
            ClearInput();

            while (!(m_input_state.ACCEPT_BTN || m_input_state.CANCEL_BTN))
            {
                yield return null;
            }
            ClearInput();

            // Cancel also returns HA_ACCEPT; the caller tells the outcomes apart by hasOffer, not
            // by the action.
            var ret = new Career_CheckingOffer_PopupReturn(HandlerAction.HA_ACCEPT);
            ret.hasOffer = m_offer.hasOffer;
            SetReturnValue(ret);
        }

        public override Career_CheckingOffer_PopupReturn GetExitValue()
        {
            return new Career_CheckingOffer_PopupReturn(HandlerAction.HA_EXIT);
        }
    }
}

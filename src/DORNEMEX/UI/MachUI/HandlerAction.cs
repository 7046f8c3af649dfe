namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// How a screen is entered (the action a handler is made with) or how it was left (the action
    /// of its HandlerReturn).
    /// </summary>
    public enum HandlerAction
    {
        /// <summary>Entered going forward.</summary>
        HA_PRESENT,
        /// <summary>Left without a choice, as the screen below comes back.</summary>
        HA_UNPRESENT,
        HA_ACCEPT,
        /// <summary>Accepted; the screen leaves without its exit animation.</summary>
        HA_ACCEPT_NO_ANIM,
        HA_CONFIRM,
        HA_OPTION,
        /// <summary>Backed out; as an enter action, entered by backing out of the next screen.</summary>
        HA_BACK,
        HA_BACK_ALT,
        /// <summary>Closed from outside, not by the player (see GetExitValue).</summary>
        HA_EXIT,
        HA_ERROR
    }
}

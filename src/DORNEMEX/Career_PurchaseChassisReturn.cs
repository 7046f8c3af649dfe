/*
 * Carries the result of the chassis purchase flow. Beyond the exit action inherited from
 * HandlerReturn, it holds whether the purchase was accepted and which chassis type was chosen. The
 * constructor only forwards the exit action, so accept starts false and desired_chassis at its
 * default value until a caller assigns them.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414

namespace DORNEMEX
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.ElementControllers.MachElementControllers;
    using DORNEMEX.Utility;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;
}

namespace DORNEMEX.UI.Screens.Career_PurchaseChassis
{
    using DORNEMEX.Game.Logic.Misc;
    using DORNEMEX.GameState;
    using DORNEMEX.UI.MachUI;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.ElementControllers.MachElementControllers;
    using DORNEMEX.Utility;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using TMPro;

    public class Career_PurchaseChassisReturn : HandlerReturn
    {
        public bool accept;
        public TeamChassisType desired_chassis;

        public Career_PurchaseChassisReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}

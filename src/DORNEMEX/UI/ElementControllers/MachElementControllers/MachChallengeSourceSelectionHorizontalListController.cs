/*
 * Pairs challenge source data elements with challenge pack status buttons in the horizontal list
 * controller, adding nothing of its own.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class MachChallengeSourceSelectionHorizontalListController : MachHorizontalListController<ChallengeSourceDataElement, Mach_ChallengePackStatusButton>
    {
    }
}

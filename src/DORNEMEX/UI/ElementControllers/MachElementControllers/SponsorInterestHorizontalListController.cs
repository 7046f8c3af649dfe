/*
 * Binds SponsorInterestCardDataElement data to SponsorInterestCard displays through the base
 * horizontal list controller, unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class SponsorInterestHorizontalListController : MachHorizontalListController<SponsorInterestCardDataElement, SponsorInterestCard> {

    }
}

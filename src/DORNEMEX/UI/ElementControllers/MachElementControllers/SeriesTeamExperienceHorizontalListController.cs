/*
 * Horizontal list controller that binds BasicTitleSubTitleImageDataElement data to
 * SeriesTeamExperienceListDisplayElement displays, adding nothing to the base controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {
    public class SeriesTeamExperienceHorizontalListController : MachHorizontalListController<BasicTitleSubTitleImageDataElement, SeriesTeamExperienceListDisplayElement> {
    }
}

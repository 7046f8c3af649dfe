/*
 * Pairs title-and-image data elements with input list display visuals in the horizontal list
 * controller, adding nothing of its own.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class InputHorizontalListController : MachHorizontalListController<BasicTitleImageDataElement, InputListDisplayElement>
    {
    }
}

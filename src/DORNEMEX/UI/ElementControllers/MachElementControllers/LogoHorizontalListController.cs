/*
 * Pairs title-and-image data elements with logo card visuals in the horizontal list controller.
 */
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class LogoHorizontalListController : MachHorizontalListController<BasicTitleImageDataElement, Elements.MachElements.LogoCard>
    {
    }
}

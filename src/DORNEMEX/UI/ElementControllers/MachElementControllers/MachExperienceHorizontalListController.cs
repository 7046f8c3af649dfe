/*
 * Horizontal list controller for experience entries, with all behaviour inherited.
 */
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class MachExperienceHorizontalListController : MachHorizontalListController<MachExperienceListDataElement, MachExperienceListDisplayElement>
	{

	}
}

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// The value control inside a list row (toggle, slider, picker...): the row's wrapper hands it
	/// the row's data, selection and value steps.
	/// </summary>
	public abstract class AMachVListSwitchable : AMachVerticalListBase
	{
	}
}

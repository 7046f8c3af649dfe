namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A control inside a list entry that shows when its entry is selected.
	/// </summary>
	public interface IVerticalListToggle
	{
		void OnSelect();

		void OnDeselect();
	}
}

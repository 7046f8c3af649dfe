namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// An entry of a menu list.
	/// </summary>
	public interface IListElement : IElement
	{
		bool IsSelectable();
	}
}

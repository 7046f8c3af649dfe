namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// The popup menu entry the popups use: a PopupMenuDataElement under its menu's name.
	/// </summary>
	public class PopupMenuDataElement_N19 : PopupMenuDataElement
	{
		public PopupMenuDataElement_N19(string label) : base(label)
		{
		}

		public PopupMenuDataElement_N19(string id, string label) : base(id, label)
		{
		}

		public PopupMenuDataElement_N19(string id, string label, string label2) : base(id, label, label2)
		{
		}
	}
}

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A menu element that is a button; its value names it and is its selection id.
	/// </summary>
	public abstract class AButtonElement : AValueElement<string>
	{
		protected void SetElementValueExplicitly(string value)
		{
			SetElementValue(value);
		}

		public string GetSelectionID()
		{
			return GetElementValue();
		}
	}
}

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A button prompt (an icon and its text) on a prompt bar.
	/// </summary>
	public interface IButtonPromptElement : IElement
	{
	}
}

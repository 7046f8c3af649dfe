namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A menu element that holds no value (an image, a text, a fader).
	/// </summary>
	public abstract class AValuelessElement : AElement
	{
	}
}

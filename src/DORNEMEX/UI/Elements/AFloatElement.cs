namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A menu element holding a number (a slider).
	/// </summary>
	public abstract class AFloatElement : AValueElement<float>
	{
	}
}

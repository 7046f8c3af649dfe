namespace DORNEMEX.Input
{
	/// <summary>
	/// The menu buttons a button prompt can show; the value indexes the prompt icons.
	/// </summary>
	public enum CONTROLLER_BUTTONS
	{
		ACCEPT,
		CANCEL,
		ALT1,
		ALT2
	}
}

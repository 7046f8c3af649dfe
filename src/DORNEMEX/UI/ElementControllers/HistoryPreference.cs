namespace DORNEMEX.UI.ElementControllers
{
	/// <summary>
	/// Whether a list starts on the selection the screen history kept for the screen, or on the
	/// id it is given.
	/// </summary>
	public enum HistoryPreference
	{
		UseHistory,
		DontUseHistory
	}
}

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// The departments a team display card shows.
	/// </summary>
	public enum TeamDepartmentDisplayType
	{
		TDT_ENGINE,
		TDT_AERODYNAMICS,
		TDT_SUSPENSION,
		TDT_PIT_SPEED,
		TDT_PIT_ACCURACY
	}
}

namespace DORNEMEX.CarManager {

	// order matters, used to find the next (less detail) lod
	public enum CarLOD {
		LOD0,
		LOD1,
		LOD2,
		/// <summary>
		/// SHADOW is the least detailed step; the step after it is MAX, which is a sentinel.
		/// </summary>
		SHADOW,
		MAX

	}
}

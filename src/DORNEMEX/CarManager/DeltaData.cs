/*
 * Serializable record of three 16-bit unsigned deltas and two byte fields.
 */
namespace DORNEMEX.CarManager {
	using UnityEngine;
	[System.Serializable]
	public struct DeltaData {
		[SerializeField]
		public ushort delta_x;
		[SerializeField]
		public ushort delta_y;
		[SerializeField]
		public ushort delta_z;
		/// <summary>
		/// Byte width, matching the underlying type of CarBlendShape.
		/// </summary>
		[SerializeField]
		public byte shape1;
		[SerializeField]
		public byte shape2;
	}
}

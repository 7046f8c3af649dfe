namespace DORNEMEX.AudioSystem.SerializableTypes {
	using UnityEngine;
	/// <summary>
	/// One bus entry with the volume it starts at.
	/// </summary>
	[System.Serializable]
	public struct MixerInfo {
		// Bus for mixing and volume sliders
		public string FMOD_Bus;
		// Default Volume of the bus
		[Delayed]
		public float default_volume;
	}
}

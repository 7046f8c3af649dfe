namespace DORNEMEX.AudioSystem {
	/// <summary>
	/// The values index per-mixer state, so MAX must stay last as the count.
	/// </summary>
	public enum Mixer { // A mixer is a collection of mixgroups eg. (Radio, Racenews, Commentary) would be the Music Mixer.
		// Music can be ducked in the above order, to only play one shot from a radio, news, and commentary mix.
		MUSIC, 
		EFFECTS, 
		SPOTTER,
		JINGLE,						// If jingle is playing, spotter is ducked.

		MAX
	}
}

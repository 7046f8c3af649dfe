namespace DORNEMEX.AudioSystem {
	/// <summary>
	/// MAX gives the loop count.
	/// </summary>
	public enum UILoop { // Future event driven menu loops that are placed computationally. MAX is called.
		Typing,
		
		MAX
	}
}

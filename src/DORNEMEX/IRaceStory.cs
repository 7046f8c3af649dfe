namespace DORNEMEX
{
	/// <summary>
	/// Effect that is applied to a driver either at the practice or race level. The calling process should interpret this to do something.
	/// </summary>
	public enum RaceStoryEffect
	{
		NONE,
		FAST_CAR,
		SLOW_CAR,
		POLE_POSITION,
		START_AT_BACK,
		RIVAL,
		FRIEND		
	}



	/// <summary>
	/// Race story is the interfaces for a story.  It has an effect, category and title.  Maybe dialog will be
	/// added because it might need to be sent to a UI system. This interface exists so that CRaceStoryManager
	/// can provide target car.  Actually saving that to the results table might be a bit odd, but reusing the table
	/// does work well.  The year has already been provided from RacesResult, so we can count on it being filled.
	/// Title is really the name of this particular background event.
	/// </summary>
	public interface IRaceStory
	{
		/// <summary>
		/// Index of the car the story's effect applies to.
		/// </summary>
		int GetTargetCar();
		string GetCategory();
		string GetTitle();
		string GetEffectText();
		RaceStoryEffect GetEffect();
	};
	

}

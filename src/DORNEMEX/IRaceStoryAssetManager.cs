using System;
using System.Collections.Generic;

namespace DORNEMEX {
	/// <summary>
	/// Flags that defines which categories can be chosen for any given event.
	/// </summary>
	[FlagsAttribute]
	public enum RaceStoryCategoryFlags
	{
		/// <summary>
		/// None.
		/// </summary>
		NONE =   0,
		/// <summary>
		/// This type can apply only to races there is at least one other participant yourself.
		/// </summary>
		REQ_RIVAL = (1<<0),
		/// <summary>
		/// This type can apply only to races which are official league races.
		/// </summary>
		REQ_OFFICIAL_LEAGUE = (1<<1),
		/// <summary>
		/// This type can apply only to races which are championship races.
		/// </summary>
		EXCLUSIVE = (1<<2),
		/// <summary>
		/// This type can apply only to racs who there is at least one other participants who are considered you "friend"
		/// </summary>
		REQ_FRIEND = (1<<3)
	};

	/// <summary>
	/// Enumeration that describes when this story can be applied (used for automation).  Choice if of no consequence if category flags are set in a manner that won't ever allow "random" chosen.
	/// </summary>
	public enum RaceStoryApplyTime
	{
		/// <summary>
		/// Stage at which an automatically chosen story is applied.
		/// </summary>
		BEFORE_PRACTICE,
		BEFORE_RACE
	}
		
	public interface IRaceStoryCategory
	{
		string GetName();
		/// <summary>
		/// Relative weight for random choice; GetMaximumInstances caps how many stories of this
		/// category can be picked.
		/// </summary>
		int GetChance();
		bool HasFlag(RaceStoryCategoryFlags f);
		int GetMaximumInstances();
		RaceStoryApplyTime GetApplyTime();
		IList<IRaceStoryDefinition> GetStoryDefs();
	}

	public interface IRaceStoryDefinition
	{
		string GetTitle();
		/// <summary>
		/// Weight of this story within its category.
		/// </summary>
		int GetChance();
		string GetDesc();
		RaceStoryEffect GetEffect();
		/// <summary>
		/// Scalar for the effect, read according to the RaceStoryEffect type.
		/// </summary>
		float GetParam();
		IRaceStoryCategory GetCategory();
	}

	public interface IRaceStoryAssetManager
    {
	    /// <summary>
	    /// Returns all story definitions as well as the categories that group them.
	    /// </summary>
	    IList<IRaceStoryDefinition> GetStoryDefs();
	    IList<IRaceStoryCategory> GetCategories();
	}

}

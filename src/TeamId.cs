using System;

/*
 * Type-safe Id to encapsulate hash derived from string backing.
 */

[Serializable]
public class TeamId : BaseIdType<string, TeamId>
{
	/// <summary>
	/// Sentinel for "no team"; compare against this instance rather than building another id from
	/// the same string.
	/// </summary>
	public static readonly TeamId NONE_TEAM_ID = new TeamId("NONE");

	// Used when a player chooses to create a custom team
	public static readonly TeamId CUP_CUSTOM_TEAM_ID    = new TeamId("CUP_CUSTOM_TEAM_ID");
	/// <summary>
	/// One custom team id per league, so the game can tell which league a custom team belongs to.
	/// </summary>
	public static readonly TeamId XFINITY_CUSTOM_TEAM_ID= new TeamId("XFINITY_CUSTOM_TEAM_ID");
	public static readonly TeamId TRUCK_CUSTOM_TEAM_ID  = new TeamId("TRUCK_CUSTOM_TEAM_ID");
	public static readonly TeamId DIRT_CUSTOM_TEAM_ID   = new TeamId("DIRT_CUSTOM_TEAM_ID");

	// Serialization constructor
	public TeamId() {}
	
	// Private constructor because this class handles instantiating the pre-built Ids
	private TeamId(string val) : base(val) {}
}

/// <summary>
/// Asset wrapper so a TeamId can be picked and serialized in the Unity editor.
/// </summary>
public class TeamIdAsset : BaseIdAsset<string, TeamId>
{
}

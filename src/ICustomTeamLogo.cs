/*
 * An id-keyed resource that pairs a team name with a logo sprite.
 */
using UnityEngine;

public interface ICustomTeamLogo : IIdResourceType<CustomTeamLogoId>
{
	string teamName { get; }
	Sprite sprite { get; }
}

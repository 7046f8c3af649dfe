/*
 * An id-keyed team with a name, description, league and incentive rating, and requirements for
 * reputation, rivals and invited friends. It also gives a ranking, an unlock finish position,
 * salary per race, a logo, a sponsor id, member personas and a hot seat flag.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.CarManager;
using System.Collections.Generic;

public interface ITeamInfo: IIdResourceType<TeamId>
{	
	string teamName { get; }
	string description { get; }
	LeagueType league { get; }
	int incentiveRating { get; }
	int reputationReq { get; }
	bool noRivalsOnTeamReq { get; }
	int inviteFriendReq { get; }
	int ranking { get; }
	int unlockFinishPos { get; }
	int salaryPerRace { get; }
	Sprite logo { get; }
	SponsorId sponsorId { get; }
	List<Persona> members { get; }
   bool useForHotSeat { get; }
}

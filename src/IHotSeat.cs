/*
 * An id-keyed hot seat resource: required finish, payout, ranking, persona to replace, team,
 * chassis list and a displayed flag.
 */
using DORNEMEX;

public interface IHotSeat: IIdResourceType<HotSeatId> {

   int finishPosRequired { get; }
   int payout { get; }
   int ranking { get; }
   IPersona personaToReplace { get; }
   ITeamInfo team { get; }
   TeamChassis[]  allChassis { get; }
   bool wasOfferDisplayed { get; }
}

/*
 * An id-keyed season with a name, logo, chase flag, sort order, target finish position and count,
 * trophy, league, brackets and events. Its methods map a bracket index to event indices. They also
 * find the first or last playoff bracket index, or the bracket index that matches a participant
 * count.
 */
using UnityEngine;
using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.GameState;

public interface ISeasonInfo: IIdResourceType<SeasonId>
{
	string seasonName { get; }
	
	Sprite seasonLogo { get; }
	
	bool hasChase { get; }
	
	int sortOrder { get; }
	
	int targetFinishPosition { get; }
	
	int numberOfTargetFinishes { get; }
	
	ITrophyInfo trophy { get; }
	
	LeagueType leagueType { get; }
	
	List<ISeasonBracket> seasonBracketList { get; }
	
	List<SeasonEvent> seasonEventList { get; }

   int[] GetEventIndicesForBracketIdx( int bracket_idx);
   int FindFirstPlayoffBracketIdx();
   int FindLastPlayoffBracketIdx();
   int FindPlayoffBracketIdxByParticipants( int num_participants);
}

/*
 * Exposes a simulated race's outcome: participant results, incidents involving one persona, and
 * the results handler.
 */
namespace DORNEMEX.Game {

	using System.Collections.Generic;
	using DORNEMEX.GameState;
	using DORNEMEX.EventData;

	public interface ISimRaceModel {
		ISPParticipantRaceResults[]	GetResults();
		List<IncidentPacket>		GetIncidentsWithPersona( PersonaId persona_id );
		RaceResultsHandler			GetRaceResultsHandler();
	}
}

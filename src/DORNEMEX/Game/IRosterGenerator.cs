/*
 * Builds season CarEntry lists three ways: without players, with players, or with players while
 * the given PersonaProxy pairs swap listed personas.
 */
namespace DORNEMEX.Game {

	using System.Collections.Generic;
	using DORNEMEX.GameState;

	public interface IRosterGenerator {
		List<CarEntry> CreateRosterWithoutPlayers(ISeasonProgress season_progress);
		List<CarEntry> CreateRosterWithPlayers(ISeasonProgress season_progress);
		List<CarEntry> CreateRosterWithPlayersReplacingPersonas(ISeasonProgress season_progress, List<PersonaProxy> proxies);
	}
}

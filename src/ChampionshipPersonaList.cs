/*
 * Builds the championship driver list with the selected player drivers first and the remaining
 * league personas after them. UpdatePlayerSelection builds a fresh list from the league persona
 * list in GameDataManager and swaps it into the SimplePersonaList base. Each selected slot is
 * wrapped in a PlayerPersona whose id comes from PersonaId.CustomPersonaIds, taken by slot index.
 * The parameterless constructor leaves the list unset until UpdatePlayerSelection supplies one.
 */
using System.Collections.Generic;

public class ChampionshipPersonaList : SimplePersonaList {
	public ChampionshipPersonaList() : base( null ) {
	}

	/// <summary>
	/// Single-driver form: the given persona fills slot 0.
	/// </summary>
	public ChampionshipPersonaList( PersonaId base_persona_id ) : base( null ) {
		UpdatePlayerSelection( new PersonaId[] {base_persona_id} );
	}

	private static int find_persona_id( PersonaId [] l, PersonaId id ) {
		for ( int i = 0 ; i < l.Length ; ++i ) {
			if ( l[i] == id ) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// For a selection of [CUSTOM_PLAYER_ID, X] and a league of [A, X, B], the result is [slot 0
	/// custom, slot 1 X, A, B]. X is not repeated because the padding loop skips selected ids.
	/// </summary>
	private static void update_persona_list( List<IPersona> dst, PersonaId [] base_persona_id ) {
		dst.Clear();
		DORNEMEX.IPersonaList rpl = DORNEMEX.GameDataManager.GetLeagueData().personaList;

		// We need custom personas to be at the top of the list
		for ( int pIdx = 0 ; pIdx < base_persona_id.Length ; pIdx++ ) {
			PersonaId personaId = base_persona_id[pIdx];

			IPersona player_persona = null;
			if ( personaId == PersonaId.CUSTOM_PLAYER_ID ) {
				player_persona = new CustomPlayerPersona();
			} else {
				player_persona = rpl.GetById( personaId );
			}

			dst.Add( new PlayerPersona( GetPlayerPersonaId( pIdx ), pIdx, player_persona ) );
		}

		// Pad the player personas
		for ( int i = 0 ; i < rpl.Count ; ++i ) {
			IPersona p = rpl[i];

			int dst_idx = find_persona_id( base_persona_id, p.id );
			if ( dst_idx != -1 ) {
				continue;
			}

			dst.Add( p );
		}
	}

	private static List<IPersona> make_persona_list( PersonaId [] base_persona_ids ) {
		List<IPersona> l = new List<IPersona>();
		update_persona_list( l, base_persona_ids );
		return l;
	}

	public void UpdatePlayerSelection( PersonaId [] base_persona_ids ) {
		this.SetList( make_persona_list( base_persona_ids ) );
	}

	private void on_league_change( PersonaId [] base_persona_ids ) {
		this.SetList( make_persona_list( base_persona_ids ) );
	}

	/// <summary>
	/// player_idx must be within CustomPersonaIds, so no more slots than that array holds can be
	/// selected.
	/// </summary>
	static public PersonaId GetPlayerPersonaId( int player_idx ) {
		return PersonaId.CustomPersonaIds[player_idx];
	}
}

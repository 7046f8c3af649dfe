/*
 * Builds race rosters from the season's participant list by passing every car entry through a
 * filter and keeping the entries it accepts, in their original order. One roster keeps every
 * entry. The other drops any entry whose participant id value equals the player's.
 */
using DORNEMEX.GameState;
using System.Collections.Generic;

namespace DORNEMEX.Game {
  public class SimpleRosterGenerator : IRosterGenerator {
    /// <summary>
    /// Decides whether a participant stays; the list holds the ids the filter compares against and
    /// may be ignored.
    /// </summary>
    delegate bool f_Filter(ParticipantId participant, List<ParticipantId> target_participants);

    public SimpleRosterGenerator() { }

    private List<CarEntry> create_default_roster(ISeasonProgress season_progress, f_Filter filter, List<ParticipantId> filter_personas) {
      var partition_participants = season_progress.MakeParticipantList();
      var partition_filtered_participants = new List<CarEntry>();

      for (int i = 0; i < partition_participants.Count; ++i) {
        if (filter(partition_participants[i].passport.participant_id, filter_personas)) {
          partition_filtered_participants.Add(partition_participants[i]);
        }
      }

      return partition_filtered_participants;
    }
    /// <summary>
    /// Ignores both arguments, which is why CreateRosterWithPlayers can pass a null target list.
    /// </summary>
    private bool filter_include_all_personas(ParticipantId participant, List<ParticipantId> target_participants) {
      return true;
    }
    /// <summary>
    /// Compares by value, so a participant is excluded when its value matches any target.
    /// </summary>
    private bool filter_exclude_personas(ParticipantId participant, List<ParticipantId> target_participants) {
      for (int i = 0; i < target_participants.Count; ++i) {
        if (participant.value == target_participants[i].value) {
          return false;
        }
      }

      return true;
    }

    List<CarEntry> IRosterGenerator.CreateRosterWithoutPlayers(ISeasonProgress season_progress) {
      // The player's own id is the only one excluded.
      var target_participants = new List<ParticipantId> { season_progress.GetPlayerParticipantId() };
      return create_default_roster(season_progress, filter_exclude_personas, target_participants);
    }

    List<CarEntry> IRosterGenerator.CreateRosterWithPlayers(ISeasonProgress season_progress) {
      return create_default_roster(season_progress, filter_include_all_personas, null);
    }

    List<CarEntry> IRosterGenerator.CreateRosterWithPlayersReplacingPersonas(ISeasonProgress season_progress, List<PersonaProxy> proxies) {
      return null;
    }
  }
} // End of namespace

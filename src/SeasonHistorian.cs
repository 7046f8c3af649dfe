/*
 * Sums one per-season figure for a participant across past seasons. Each public total hands sum a
 * small function that reads one field from a season's record (or yields 1, or yields 1 only for a
 * champion). Sum walks the seasons by index and adds that value for each season that exists and
 * returns a record for the participant. Nothing is cached, so each call walks every season again.
 */
using DORNEMEX;

/// <summary>
/// A participant's totals over past seasons. Seasons kept as null, and seasons the participant
/// has no record in, add nothing.
/// </summary>
public static class SeasonHistorian
{
    /// <summary>
    /// Picks one number out of a record, so every total shares the same loop in sum.
    /// </summary>
    private delegate int RecordValue(HistoricSeasonData.ParticipantRecord record);

    private static int sum(IHistoricSeasons seasons, ParticipantId participant_id, RecordValue value)
    {
        int total = 0;
        for (int i = 0; i < seasons.Count(); ++i)
        {
            HistoricSeasonData season = seasons.GetPastSeason(i);
            // A null season is skipped before the lookup, and a season that returns no record for
            // this participant adds nothing.
            HistoricSeasonData.ParticipantRecord record = season != null ? season.GetParticipantRecord(participant_id) : null;
            if (record != null)
            {
                total += value(record);
            }
        }

        // With no seasons, or none holding the participant, the total stays 0.
        return total;
    }

    /// <summary>
    /// Seasons the participant has a record in.
    /// </summary>
    public static int GetTotalSeasons(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        // Counting 1 per record gives the seasons raced: three past seasons with a record in two
        // gives 2.
        return sum(seasons, participant_id, (r) => { return 1; });
    }

    public static int GetTotalRaces(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.races; });
    }

    public static int GetTotalWins(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.wins; });
    }

    public static int GetTotalTop5s(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.top5s; });
    }

    public static int GetTotalTop10s(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.top10s; });
    }

    public static int GetTotalTop20s(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.top20s; });
    }

    public static int GetTotalPoleQualifies(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.poleQualifies; });
    }

    public static int GetTotalLapsCompleted(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.lapsCompleted; });
    }

    public static int GetTotalLapsLed(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        return sum(seasons, participant_id, (r) => { return r.lapsLed; });
    }

    /// <summary>
    /// Seasons the participant finished as champion (bracket position 0).
    /// </summary>
    public static int CalcChampionshipWins(IHistoricSeasons seasons, ParticipantId participant_id)
    {
        // Bracket positions 0, 3 and 0 over three seasons give 2 championships.
        return sum(seasons, participant_id, (r) => { return r.bracketPos == 0 ? 1 : 0; });
    }
}

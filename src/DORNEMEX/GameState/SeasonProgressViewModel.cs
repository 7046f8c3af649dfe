/*
 * Turns the connected season's race results and standings into display rows, each copying the
 * season's values and adding the driver's name, number and number image. Every public read checks
 * the connection first and, while disconnected, gives an empty array, null, false or 0 without
 * touching the season. The result and standings row builders share fill_driver, which looks up the
 * persona and, when the car appearance manager exists, the car's number sprite. Connect and
 * Disconnect only swap the season reference, so rows built earlier keep the values they were built
 * with.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The season's standings and results as display rows. It reads the season it is connected
    /// to; while disconnected it shows an empty season (no rows, no chase).
    /// </summary>
    public class SeasonProgressViewModel : ISeasonProgressViewModel
    {
        /// <summary>
        /// Null means disconnected; fill_driver and the row builders use it without a check, so
        /// they must only be reached after a public method has found it set.
        /// </summary>
        private SeasonProgress m_season_progress;

        public void Connect(SeasonProgress season_progress)
        {
            m_season_progress = season_progress;
        }

        public void Disconnect()
        {
            m_season_progress = null;
        }

        public bool IsConnected()
        {
            return m_season_progress != null;
        }

        public SPParticipantResultDisplayRow[] GetEventResults(int event_idx)
        {
            if (m_season_progress == null)
            {
                return new SPParticipantResultDisplayRow[0];
            }

            ISPParticipantRaceResults[] results = m_season_progress.GetEventResults(event_idx);
            // One row per result, in the order the season returns them.
            SPParticipantResultDisplayRow[] rows = new SPParticipantResultDisplayRow[results.Length];
            for (int i = 0; i < results.Length; ++i)
            {
                rows[i] = make_result_row(results[i]);
            }

            return rows;
        }

        /// <summary>
        /// Null when nobody finished the event at that position.
        /// </summary>
        public SPParticipantResultDisplayRow GetResultsForEventAtPosition(int event_idx, int position)
        {
            if (m_season_progress == null)
            {
                return null;
            }

            // A linear scan that returns the first result whose finishPos equals position,
            // compared as stored, so 0 asks for the winner, as the player view model's win streak
            // counts it.
            ISPParticipantRaceResults[] results = m_season_progress.GetEventResults(event_idx);
            for (int i = 0; i < results.Length; ++i)
            {
                if (results[i].finishPos == position)
                {
                    return make_result_row(results[i]);
                }
            }

            return null;
        }

        public SPParticipantStandingsDisplayRow[] GetPointsSortedStandings()
        {
            // A fresh empty array on each disconnected call, so callers can loop over the result
            // without a null check.
            return m_season_progress == null ? new SPParticipantStandingsDisplayRow[0] : make_standings_rows(m_season_progress.GetPointsSortedStandings());
        }

        public SPParticipantStandingsDisplayRow[] GetBracketSortedStandings()
        {
            return m_season_progress == null ? new SPParticipantStandingsDisplayRow[0] : make_standings_rows(m_season_progress.GetBracketSortedStandings());
        }

        public bool IsChaseActive()
        {
            return m_season_progress != null && m_season_progress.IsChaseActive();
        }

        public int GetCurrentBracketParticipantCount()
        {
            return m_season_progress == null ? 0 : m_season_progress.GetCurrentBracketParticipantCount();
        }

        public int GetEliminationCount()
        {
            return m_season_progress == null ? 0 : m_season_progress.GetEliminationCount();
        }

        private SPParticipantResultDisplayRow make_result_row(ISPParticipantRaceResults r)
        {
            SPParticipantResultDisplayRow row = new SPParticipantResultDisplayRow();
            row.participantId = r.participantId;
            row.personaId = r.personaId;
            fill_driver(r.participantId, r.personaId, out row.driverName, out row.driverNumber, out row.driverNumberImg);
            row.finishPos = r.finishPos;
            row.startPos = r.startPos;
            row.lapsLed = r.lapsLed;
            // A classified finish scores the schedule points for its position plus its stage
            // points; a negative finishPos scores 0 and drops the stage points too, so finishPos
            // -1 with 7 stage points shows 0.
            row.points = r.finishPos < 0 ? 0 : SeasonProgress.GetSchedulePointsForPosition(r.finishPos) + r.stagePoints;
            return row;
        }

        private SPParticipantStandingsDisplayRow[] make_standings_rows(ISPParticipantStandingsInfo[] standings)
        {
            // Rows keep the order of the array passed in, so the points-sorted or bracket-sorted
            // order of the season carries through to the display.
            SPParticipantStandingsDisplayRow[] rows = new SPParticipantStandingsDisplayRow[standings.Length];
            for (int i = 0; i < standings.Length; ++i)
            {
                ISPParticipantStandingsInfo s = standings[i];
                SPParticipantStandingsDisplayRow row = new SPParticipantStandingsDisplayRow();
                row.participantId = s.participantId;
                row.personaId = s.personaId;
                fill_driver(s.participantId, s.personaId, out row.driverName, out row.driverNumber, out row.driverNumberImg);
                row.pointsPos = s.pointsPos;
                row.bracketPos = s.bracketPos;
                row.championshipPoints = s.championshipPoints;
                row.winTotal = s.winTotal;
                row.winsInCurrentBracket = s.winsInCurrentBracket;
                row.playoffPoints = s.playoffPoints;
                row.unappliedPlayoffPoints = s.unappliedPlayoffPoints;
                row.playoffPointEligible = s.playoffPointEligible;
                row.plusMinus = s.plusMinus;
                row.advancing = s.advancing;
                rows[i] = row;
            }

            return rows;
        }

        /// <summary>
        /// Name and number come from the persona; the number image from the participant's car,
        /// when that car is loaded.
        /// </summary>
        private void fill_driver(ParticipantId participant_id, PersonaId persona_id, out string driver_name, out string driver_number, out Sprite driver_number_img)
        {
            IPersona persona = m_season_progress.FindPersona(persona_id);
            // An unknown persona gives empty strings rather than null, so the row's text fields
            // are always set.
            driver_name = persona != null ? persona.driverName : string.Empty;
            driver_number = persona != null ? persona.carNumberString : string.Empty;
            // Starts null and is only replaced when both the participant and its car appearance
            // are found.
            driver_number_img = null;

            ISPParticipantSeasonInfo participant = m_season_progress.GetParticipantSeasonInfo(participant_id);
            // The sprite lookup is skipped when the participant has no season info or the car
            // appearance manager has not been instantiated; name and number are still filled.
            if (participant != null && CarAppearanceManager.isInstantiated)
            {
                ICarAppearance appearance = CarAppearanceManager.GetCarAppearance(m_season_progress.GetParticipantCarAppearanceId(participant));
                driver_number_img = appearance != null ? appearance.car_number_sprite : null;
            }
        }
    }
}

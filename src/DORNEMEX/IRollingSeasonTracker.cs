/*
 * Collects race results for each participant into point totals and event lists, which can be
 * removed one participant at a time or cleared.
 */
using System.Collections.Generic;

namespace DORNEMEX
{
    public interface IRollingSeasonTracker
    {
        /// <summary>
        /// Results come in through AddResult calls, bracketed by StartAddingResults and
        /// FinishAddingResults.
        /// </summary>
        void StartAddingResults();
        void AddResult( ParticipantId id, TrackId track_id, int place, IStageResultHandler srh );
        void FinishAddingResults();
        int GetTotalPoints( ParticipantId id );
        IList<RollingSeasonEvent> GetList( ParticipantId id );
        void Remove( ParticipantId id );
        void Clear();
    }
}

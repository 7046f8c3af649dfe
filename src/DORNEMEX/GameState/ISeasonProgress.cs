using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The running state of one season: its schedule, where it stands, and who takes part.
    /// </summary>
    public interface ISeasonProgress
    {
        ISeasonInfo GetSeasonInfo();

        /// <summary>
        /// Index into the season's event list of the next event to run. Once the season is
        /// finished it no longer names an event; check IsSeasonFinished first.
        /// </summary>
        int GetCurrentEventIdx();
        bool IsSeasonFinished();

        ParticipantId GetPlayerParticipantId();
        CarAppearanceId GetPlayerCarAppearanceId();
        void SetPlayerCarAppearanceId(CarAppearanceId car_appearance_id);

        ISPParticipantSeasonInfo GetParticipantSeasonInfo(ParticipantId participant_id);
        ISPParticipantSeasonInfo[] GetAllParticipantSeasonInfo();

        /// <summary>
        /// One car entry per participant, in the season's participant order.
        /// </summary>
        List<CarEntry> MakeParticipantList();
    }
}

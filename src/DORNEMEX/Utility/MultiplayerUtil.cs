using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;

namespace DORNEMEX.Utility
{
    /// <summary>
    /// Helpers for the multiplayer screens and runner: the lobby's users, its event set and laps,
    /// and the damage setting as the lobby screens show it.
    /// </summary>
    public static class MultiplayerUtil
    {
        /// <summary>
        /// Damage off and on, in that order.
        /// </summary>
        public static readonly string[] DAMAGE_LABELS = { "Off", "On" };

        public static INetUser FindLocalUser(IList<INetUser> users)
        {
            for (int i = 0; i < users.Count; ++i)
            {
                if (users[i].isLocalUser)
                {
                    return users[i];
                }
            }

            return null;
        }

        public static bool IsLocalUserAlsoHost(IList<INetUser> users)
        {
            INetUser local = FindLocalUser(users);
            return local != null && local.isHost;
        }

        /// <summary>
        /// The lobby's event set, from its own series: every series has sets of the same ids.
        /// </summary>
        public static IEventSet FindEventSetGivenId(LeagueType league, EventSetId id)
        {
            foreach (IEventSet set in InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(league).multiplayerEventSets)
            {
                if (set.id == id)
                {
                    return set;
                }
            }

            return null;
        }

        /// <summary>
        /// The main race's laps at the race length, unless the command line sets the laps of
        /// every multiplayer race.
        /// </summary>
        public static int GetLapCount(IEventInfo event_info, TrackSettingsConfig.RaceLengthType race_length)
        {
            int laps_override = PlatformProxy.platformFeatures.GetCommandLineParams().GetMultiplayerRaceLapsOverride();
            if (laps_override > 0)
            {
                return laps_override;
            }

            return TrackSettingsConfig.GetRaceLengthInfo(race_length).GetLapCountForEvent(event_info).aMain;
        }

        public static bool IsDamageEnabled(TrackSettingsConfig.DamageSettings damage)
        {
            return damage != TrackSettingsConfig.DamageSettings.NO_DAMAGE;
        }

        public static bool IsTournament(INetLobby lobby)
        {
            return lobby.tournamentClass != TournamentClass.Invalid && lobby.tournamentClass != TournamentClass._Delimiter;
        }

        /// <summary>
        /// Coroutine: before a tournament lobby is entered, tells the user that its races count
        /// for the tournament; other lobbies show nothing.
        /// </summary>
        public static IEnumerator MaybeShowTournamentDisclaimer(INetLobby lobby)
        {
            if (!IsTournament(lobby))
            {
                yield break;
            }

            string text = string.Format("This is a {0} class tournament lobby. Your race results in it count toward the tournament standings.", lobby.tournamentClass);
            MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, "Tournament", text, true);
            yield return MachUIWindowManager.DoScreen(popup);
        }
    }
}

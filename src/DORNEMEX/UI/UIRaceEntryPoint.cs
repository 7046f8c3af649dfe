using System.Collections;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DORNEMEX.UI
{
    /// <summary>
    /// Where every mode's front end enters a race. DoRace sets up what the race day reads (the
    /// options hub for the event, the scenario of a challenge, the results handler and the field
    /// of the current game state), puts the front end away, loads the track's race scene and waits
    /// until the race day says the track is left. The race day writes its results into the
    /// handler it was given, which the caller finds in its SimpleUIRaceEntryHandler.
    /// </summary>
    public static class UIRaceEntryPoint
    {
        /// <summary>
        /// The fader the screens push as they leave for a race; the race takes it off once its
        /// scene is in, and it is off again when the front end comes back.
        /// </summary>
        private const string PRE_RACE_FADE = "PreRace_Fade";

        public static IEnumerator DoRace(SimpleUIRaceEntryHandler handler, IEventInfo event_info)
        {
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;

            DORNEMEXOptionsHub.Create(event_info);
            DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
            hub.SetLeague(league);
            set_race_options(hub, event_info);

            // A challenge races its scenario, which also sets the rules to black flags only.
            if (GSProxy.GetCurrentGameMode() == GSProxy.GameMode.CHALLENGES)
            {
                hub.SetScenario(GSProxy.gameState.GetScenarioManager().GetCurrentScenario());
            }

            TrackRecord track_record = GSProxy.playerState.GetTrackRecord(league, event_info.track.id, 0);
            handler.results = new RaceResultsHandler(event_info.track.id, event_info.id, track_record);
            hub.SetRaceResultsHandler(handler.results);

            CarList.GetGlobal().SetParticipants(GSProxy.gameState.MakeCarList());
            yield return load_car_appearances();

            UISceneWrangler.Instance.DisableScene();
            RaceDayExit.Reset();

            // Without its scene no race runs: the results stay as made above, with no place.
            string scene_name = get_scene_name(event_info);
            AsyncOperation load = SceneManager.LoadSceneAsync(scene_name, LoadSceneMode.Additive);
            if (load != null)
            {
                yield return load;
                pop_pre_race_fade();

                while (!RaceDayExit.HasLeftTrack)
                {
                    yield return null;
                }

                yield return SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName(scene_name));
            }

            UISceneWrangler.Instance.EnableScene();
            pop_pre_race_fade();
        }

        /// <summary>
        /// The race day builds each car from its appearance, and the pit boxes dress their crews
        /// from it: every racing car has its appearance loaded, with the pit crew's assets (the pace
        /// car's is made when asked for).
        /// </summary>
        private static IEnumerator load_car_appearances()
        {
            CarList cars = CarList.GetGlobal();
            for (int i = 0; i < cars.GetRacingCarCount(); ++i)
            {
                yield return CarAppearanceManager.LoadCarAppearance(cars[i].passport.appearance_id, true);
            }
        }

        /// <summary>
        /// The lighting variant of the track that the event runs in.
        /// </summary>
        private static string get_scene_name(IEventInfo event_info)
        {
            bool is_night = event_info.timeOfDay == EventData.TimeOfDay.NIGHT;
            return is_night ? event_info.track.nightAssets.sceneName : event_info.track.dayAssets.sceneName;
        }

        /// <summary>
        /// Laps, stages, wear, flags and damage: from the lobby in multiplayer, else from the
        /// mode's track settings. A mode without track settings (a challenge) keeps the hub's
        /// defaults; its scenario gives the laps and rules.
        /// </summary>
        private static void set_race_options(DORNEMEXOptionsHub hub, IEventInfo event_info)
        {
            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            INetLobby lobby = ngm != null ? ngm.GetCachedGameInfo() : null;
            if (lobby != null)
            {
                LapCounts mp_laps = TrackSettingsConfig.GetRaceLengthInfo(lobby.raceLength).GetLapCountForEvent(event_info);
                mp_laps.aMain = MultiplayerUtil.GetLapCount(event_info, lobby.raceLength);
                hub.SetRaceLaps(mp_laps);
                hub.SetStageConfiguration(lobby.stageCfg);
                hub.SetWearFactor(lobby.wearFactor);
                hub.SetRules(get_rules(lobby.flagSetting));
                hub.SetDamageMode(get_damage_mode(lobby.damageMode));
                hub.SetMPTournament(MultiplayerUtil.IsTournament(lobby));
                return;
            }

            TrackSettings.Data settings = GSProxy.gameState.GetTrackSettingsData();
            if (settings == null)
            {
                return;
            }

            LapCounts laps = TrackSettingsConfig.GetRaceLengthInfo(settings.raceLength).GetLapCountForEvent(event_info);
            hub.SetRaceLaps(laps);
            hub.SetStageConfiguration(settings.enableStages == TrackSettingsConfig.EnableStagesType.ENABLED
                ? PhysType.StageConfiguration.CreateFromEventInfo(event_info, laps.aMain)
                : PhysType.StageConfiguration.CreateEmpty());
            hub.SetWearFactor(settings.wearFactor);
            hub.SetPlayerTireWear(settings.playerTireWear);
            hub.SetPlayerTireWearGripFalloff(settings.playerTireWearGripFalloff);
            hub.SetRules(get_rules(settings.flag));
            hub.SetDamageMode(get_damage_mode(settings.damage));
        }

        private static PhysType.Rules get_rules(TrackSettingsConfig.FlagSettingsType flags)
        {
            switch (flags)
            {
                case TrackSettingsConfig.FlagSettingsType.BLACK_FLAGS: return PhysType.Rules.FLAGS_BLACK_ONLY;
                case TrackSettingsConfig.FlagSettingsType.ALL_FLAGS: return PhysType.Rules.FLAGS_ALL;
                case TrackSettingsConfig.FlagSettingsType.ALL_FLAGS_STRICT_YELLOWS: return PhysType.Rules.FLAGS_ALL_STRICT_YELLOWS;
                case TrackSettingsConfig.FlagSettingsType.ALL_FLAGS_MANUAL: return PhysType.Rules.FLAGS_ALL_MANUAL;
                default: return PhysType.Rules.FLAGS_NONE;
            }
        }

        private static PhysType.DamageMode get_damage_mode(TrackSettingsConfig.DamageSettings damage)
        {
            switch (damage)
            {
                case TrackSettingsConfig.DamageSettings.LIGHT_DAMAGE: return PhysType.DamageMode.DM_LIGHT;
                case TrackSettingsConfig.DamageSettings.FULL_DAMAGE: return PhysType.DamageMode.DM_FULL;
                default: return PhysType.DamageMode.DM_DISABLED;
            }
        }

        private static void pop_pre_race_fade()
        {
            MUI_ScreenFader fader = UI_Attach.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();
            fader.PopFader(PRE_RACE_FADE);
        }
    }
}

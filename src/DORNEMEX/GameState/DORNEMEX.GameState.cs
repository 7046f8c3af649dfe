/*
 * Keeps per-player progress and settings for the memory card, and supplies the selected drivers
 * and car list for a quick race. PlayerState keeps live dictionaries of track records and setup
 * selections. It copies them into a serializable block only when the memory-card system asks for
 * save data, and rebuilds them from that block on load; settings, garage and unlocks travel in a
 * separate game-year-agnostic block. SaveDataPlayerDrivers reads and writes preferred drivers
 * through the save-data interface and fills in a default driver when none is stored.
 * QuickRacePersonaList writes choices through to save data, while
 * DriverSelectionInitializedFromSaveData keeps its own copy. QuickRaceState ties the persona list,
 * policy and track settings together for a one-player or multi-player race.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORNEMEX.Types;
using DORNEMEX.Input;
using DORNEMEX.UI.PaintKitTextureBuilder;
using MemCard = DORNEMEX.Utility.MemCard;

// Begin DORNEMEX.GameState namespace

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Holds player record data that must be saved/copied in and out of memcard.
    /// </summary>
    public class PlayerState : MemCard.IMemCardSavable, IPreferredDriverSaveData
    {
        // NOTE: IncreaseMemCardVersion by one when the tied class *in any way* gets changed
        private const int MEMCARD_VERSION = 67;

        /// <summary>
        /// Custom garage setups. Their data is pulled into the agnostic block at save time and
        /// handed back through NotifyGarageLoad on load.
        /// </summary>
        private GarageSetupWarehouse m_garage_warehouse;

        /// <summary>
        /// Live track statistics keyed by league, track and player index. Entries are created
        /// lazily by ensure_track_records_for_track_exists and copied into m_save.track_records
        /// only when save data is requested.
        /// </summary>
        private Dictionary<TrackKey, TrackRecord> m_track_records;

        /// <summary>
        /// track_setup_selections is a bit ugly as saved data.  it is
        /// tightly intwined with the setup selection game state. thus, this method of
        /// storage is out of consistency with everything else.  one may want
        /// to refactor it heavily depending on how you are able to do this.  the
        /// savedata class is unchanged to avoid creating a new memcard block every
        /// time there's a new way to store this darned option as it crawls through
        /// development...
        /// </summary>

        Dictionary<TrackKey, int> m_track_setup_selection;

        /// <summary>
        /// Wraps the same list object stored in m_save_gy_agnostic.unlocks, so added unlocks reach
        /// the save block without a copy step. It is rebuilt whenever that block is replaced.
        /// </summary>
        UnlockList m_unlock_list;

        /// <summary>
        /// Owns the settings whose save data is written into the agnostic block. It also holds
        /// per-player values such as the camera type.
        /// </summary>
        Settings m_settings;

        /// <summary>
        /// Created only in the constructor, so neither reset method nor a load replaces it. It
        /// belongs to neither save block.
        /// </summary>
        SettingsAddenda m_settings_addenda;

        /// <summary>
        /// Per-player save entry holding preferred driver choices. At construction it is sized with
        /// one slot per valid league.
        /// </summary>
        [Serializable]
        class PerPlayerData
        {
            public PreferredDriverInfoForPlayer preferred_di;

            public PerPlayerData()
            {
                preferred_di = new PreferredDriverInfoForPlayer(LeagueManager.GetValidLeagues().Count());
            }
        }

        /// <summary>
        /// Save block that survives a change of game year: settings, garage, stats and unlocks. The
        /// settings and garage fields are typed as object and are filled from those components' own
        /// save data just before saving.
        /// </summary>
        [Serializable]
        class PlayerStateGameYearAgnosticMemcardBlock
        {
            public object settings_data;
            public object garage_warehouse;
            public GameYearAgnosticStats gy_agnostic_stats;
            public List<string> unlocks;
        }

        /// <summary>
        /// Save block tied to the game year. The two list fields mirror the live dictionaries and
        /// are current only after GetSaveDataGameYearDependent refills them; the other fields are
        /// read and written directly by PlayerState's accessors.
        /// </summary>
        [Serializable]
        class PlayerStateMemcardBlock
        {           
            public List<TrackRecordKeyValuePair> track_records;
            public List<TrackSetupSelectionKeyValuePair> track_setup_selections;
            public int trophy_count;
            public int sprint_cup_count;
            public bool has_shown_intro;
            public float challenge_completion;
            public float career_completion;
            public MyDriverState my_driver_state;

            public PlayerState.PerPlayerData[] per_player_data;

            public PaintKitCarTextureBuilder.PaintKitDefinition[] custom_paint_kit_definition, career_paint_kit_definition;
            public PlayerStateMemcardBlock()
            {
                track_records = new List<TrackRecordKeyValuePair>();
                track_setup_selections = new List<TrackSetupSelectionKeyValuePair>();
                challenge_completion = 0.0f;
                career_completion = 0.0f;
                my_driver_state = MyDriverState.CreateDefault();

                // Two entries, so the IPreferredDriverSaveData methods accept player indices 0 and
                // 1 only; any other index throws when the array is indexed.
                per_player_data = new PerPlayerData[2];
                for (int i = 0; i < per_player_data.Length; ++i)
                {
                    per_player_data[i] = new PerPlayerData();
                }

                {
                    // Both paint kit tables get one Ford definition per valid league, in the order
                    // GetValidLeagues yields them. find_slot_matching_league later searches these
                    // tables by league, not by position.
                    var valid_leagues = LeagueManager.GetValidLeagues();
                    custom_paint_kit_definition = new PaintKitCarTextureBuilder.PaintKitDefinition[valid_leagues.Count()];
                    career_paint_kit_definition = new PaintKitCarTextureBuilder.PaintKitDefinition[valid_leagues.Count()];
                    for (int i = 0; i < valid_leagues.Count(); ++i)
                    {
                        LeagueType valid_league = valid_leagues.ElementAt(i);
                        custom_paint_kit_definition[i] = new PaintKitCarTextureBuilder.PaintKitDefinition(CarManager.CarModel.FORD, valid_league);
                        career_paint_kit_definition[i] = new PaintKitCarTextureBuilder.PaintKitDefinition(CarManager.CarModel.FORD, valid_league);
                    }
                }
            }
        }

        /// <summary>
        /// Replaced wholesale by a successful game-year-dependent load. For that reason accessors
        /// read through this field each time rather than keeping its members.
        /// </summary>
        PlayerStateMemcardBlock m_save;
        PlayerStateGameYearAgnosticMemcardBlock m_save_gy_agnostic;

        /// <summary>
        /// Builds both save blocks with defaults before registering, so the memory-card system
        /// finds complete data if it asks for it straight away.
        /// </summary>
        public PlayerState()
        {
            init_game_year_dependent();
            init_game_year_agnostic();

            m_settings_addenda = new SettingsAddenda();

            MemCard.MemCardSystem.RegisterSavable("PlayerState", MEMCARD_VERSION, 0, this);
        }

        /// <summary>
        /// Discards track records, setup selections and the whole game-year block, including the
        /// intro flag, completions, driver choices and paint kits.
        /// </summary>
        void init_game_year_dependent()
        {
            m_track_records = new Dictionary<TrackKey, TrackRecord>();
            m_track_setup_selection = new Dictionary<TrackKey, int>();
            m_save = new PlayerStateMemcardBlock();
        }

        /// <summary>
        /// Rebuilds settings, garage and the agnostic block. The unlock list is created around the
        /// block's new empty list so the two share it.
        /// </summary>
        void init_game_year_agnostic()
        {
            m_settings = new Settings();
            m_garage_warehouse = new GarageSetupWarehouse("Custom");

            m_save_gy_agnostic = new PlayerStateGameYearAgnosticMemcardBlock();
            m_save_gy_agnostic.gy_agnostic_stats = new GameYearAgnosticStats();
            m_save_gy_agnostic.unlocks = new List<string>();
            m_unlock_list = new UnlockList(m_save_gy_agnostic.unlocks);
        }

        /// <summary>
        /// Adds an empty TrackRecord the first time a league, track and player combination is seen.
        /// GetTrackRecord relies on this so its dictionary lookup always finds a key.
        /// </summary>
        void ensure_track_records_for_track_exists(LeagueType league, TrackId track_id, int player_idx)
        {
            TrackKey t_key = new TrackKey(league, track_id, player_idx);
            if (!m_track_records.ContainsKey(t_key))
            {
                m_track_records.Add(t_key, new TrackRecord());
            }

        }

        /// <summary>
        /// Setup index given to a track and player that have no stored selection.
        /// </summary>
        int get_default_setup_idx()
        {
            return 4;
        }

        /// <summary>
        /// Same lazy creation as for track records, seeded with get_default_setup_idx, so reads and
        /// writes by key never miss.
        /// </summary>
        void ensure_setup_selection_for_track_exists(LeagueType league, TrackId track_id, int player_idx)
        {
            TrackKey t_key = new TrackKey(league, track_id, player_idx);
            if (!m_track_setup_selection.ContainsKey(t_key))
            {
                int new_val = get_default_setup_idx();
                m_track_setup_selection.Add(t_key, new_val);
            }
        }

        /// <summary>
        /// Reads from m_save, so the result follows whichever game-year block is currently loaded.
        /// </summary>
        PreferredDriverInfo IPreferredDriverSaveData.Get(LeagueType lt, int player_idx)
        {
            var persona_info = m_save.per_player_data[player_idx].preferred_di;
            return persona_info.GetForLeague(lt);
        }

        /// <summary>
        /// Writes into m_save's per-player data, so the choice is saved with the game-year block on
        /// the next save.
        /// </summary>
        void IPreferredDriverSaveData.Set(LeagueType lt, int player_idx, PreferredDriverInfo di)
        {
            var persona_info = m_save.per_player_data[player_idx].preferred_di;
            persona_info.SetForLeague(lt, di);
        }

        /// <summary>
        /// The camera lives in the per-player settings, so it is kept in the agnostic block rather
        /// than in the game-year block.
        /// </summary>
        public PhysType.CameraTypeEnum GetCameraForPlayer(int player_idx)
        {
            var p_settings = GetPerPlayerSettingsData(player_idx);
            return p_settings.cameraType;
        }

        public void SetCameraForPlayer(int player_idx, PhysType.CameraTypeEnum ct)
        {
            var p_settings = GetPerPlayerSettingsData(player_idx);
            p_settings.cameraType = ct;
        }

        /// <summary>
        /// Career mode and custom play keep separate paint kit tables, so the same league can have
        /// two different definitions.
        /// </summary>
        PaintKitCarTextureBuilder.PaintKitDefinition[] get_pkdef_table(bool is_career_mode)
        {
            if (is_career_mode)
            {
                return m_save.career_paint_kit_definition;
            }

            return m_save.custom_paint_kit_definition;
        }

        /// <summary>
        /// Linear search by league. It returns -1 when no entry matches, and both callers then
        /// treat the request as having nothing to set or get.
        /// </summary>
        static int find_slot_matching_league(PaintKitCarTextureBuilder.PaintKitDefinition[] src, LeagueType lt)
        {
            for (int i = 0; i < src.Length; ++i)
            {
                if (src[i].league == lt)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Replaces the definition for src's league in whichever table the paint kit builder's
        /// current mode selects. A league absent from that table is ignored without any signal.
        /// </summary>
        public void SetPaintKitDefinition(PaintKitCarTextureBuilder.PaintKitDefinition src)
        {
            var pkdef_table = get_pkdef_table(PaintKitCarTextureBuilder.Instance.IsInCareerMode());
            int slot = find_slot_matching_league(pkdef_table, src.league);
            if (slot < 0)
            {
                return;
            }

            pkdef_table[slot] = src;
        }
        
        /// <summary>
        /// Returns null when the active table has no entry for the league.
        /// </summary>
        public PaintKitCarTextureBuilder.PaintKitDefinition GetPaintKitDefinition(LeagueType t)
        {
            var pkdef_table = get_pkdef_table(PaintKitCarTextureBuilder.Instance.IsInCareerMode());
            int slot = find_slot_matching_league(pkdef_table, t);
            if (slot < 0)
            {
                return null;
            }

            return pkdef_table[slot];
        }

        /// <summary>
        /// Precondition: t must have an entry in the active paint kit table, because the model is
        /// read straight from GetPaintKitDefinition's result.
        /// </summary>
        public CarManager.CarModel GetCarModelForLeague(LeagueType t)
        {
            var pkd = GetPaintKitDefinition(t);
            return pkd.model;
        }

        /// <summary>
        /// Like the other per-player totals below, this walks every stored record and skips keys of
        /// other players. Records added only by a GetTrackRecord lookup are also included.
        /// </summary>
        public int GetPlayerTotalRacesAcrossLeagues(int player_idx)
        {
            int sum = 0;
            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if(player_idx != kvp.Key.player_idx)
                {
                    continue;
                }
                sum += kvp.Value.races;
            }
            
            return sum;
        }

        /// <summary>
        /// Sums mp_races over this player's records.
        /// </summary>
        public int GetPlayerTotalMultiplayerRaces(int player_idx)
        {
            int sum = 0;
            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if (player_idx != kvp.Key.player_idx)
                {
                    continue;
                }
                sum += kvp.Value.mp_races;
            }

            return sum;
        }

        /// <summary>
        /// Sums wins over this player's records.
        /// </summary>
        public int GetPlayerTotalWinsAcrossLeagues(int player_idx)
        {
            int sum = 0;
            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if (player_idx != kvp.Key.player_idx)
                {
                    continue;
                }
                sum += kvp.Value.wins;
            }
            return sum;
        }

        /// <summary>
        /// Scores one track record. Practice goal, qualify goal and race win each add one plus the
        /// highest per_difficulty index at which they were achieved, so each adds 1 to 5. One more
        /// is added when tr.wins exceeds the summed per-difficulty wins. Example: practice beaten
        /// at 0 and 2, qualify at 1, two wins only at index 3, and tr.wins 3 gives 3 + 2 + 4 + 1 =
        /// 10.
        /// </summary>
        public int GetTotalMedalsAtTrackRecord(TrackRecord tr)
        {
            int curr_sum = 0;

            int difficulty_total_wins = 0;
            int best_practice_idx = -1;
            int best_qualify_idx = -1;
            int best_winning_idx = -1;

            // Indices 0 to 4 inclusive, so per_difficulty must have at least five entries. Later
            // indices overwrite earlier ones, which leaves the highest achieved index.
            for (int j = 0; j <= 4; ++j)
            {
                difficulty_total_wins += tr.per_difficulty[j].wins;
                if (tr.per_difficulty[j].wins > 0)
                {
                    best_winning_idx = j;
                }

                if (tr.per_difficulty[j].practice_goal_beaten)
                {
                    best_practice_idx = j;
                }

                if (tr.per_difficulty[j].qualify_goal_beaten)
                {
                    best_qualify_idx = j;
                }
            }

            // An index still at -1 means the goal was never met at any index, and it adds nothing.
            if (best_practice_idx >= 0)
            {
                curr_sum += best_practice_idx + 1;
            }
            if (best_qualify_idx >= 0)
            {
                curr_sum += best_qualify_idx + 1;
            }
            if (best_winning_idx >= 0)
            {
                curr_sum += best_winning_idx + 1;
            }

            // medal for winning a race while playing more than one race weekend type
            if (difficulty_total_wins < tr.wins)
            {
                curr_sum++;
            }

            return curr_sum;
        }

        /// <summary>
        /// Adds GetTotalMedalsAtTrackRecord over every record belonging to this player.
        /// </summary>
        public int GetPlayerTotalMedalsAcrossLeagues(int player_idx)
        {
            int curr_sum = 0;
            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if (player_idx != kvp.Key.player_idx)
                {
                    continue;
                }
                curr_sum += GetTotalMedalsAtTrackRecord(kvp.Value);
            }

            return curr_sum;
        }

        /// <summary>
        /// Sums mp_wins over this player's records.
        /// </summary>
        public int GetPlayerTotalMultiplayerWins(int player_idx)
        {
            int sum = 0;
            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if (player_idx != kvp.Key.player_idx)
                {
                    continue;
                }

                sum += kvp.Value.mp_wins;
            }
            return sum;
        }

        /// <summary>
        /// Sums top_tens over this player's records.
        /// </summary>
        public int GetPlayerTotalTopTensAcrossLeagues(int player_idx)
        {
            int sum = 0;
            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if (player_idx != kvp.Key.player_idx)
                {
                    continue;
                }
                sum += kvp.Value.top_tens;
            }
            return sum;
        }

        /// <summary>
        /// Averages only records with a positive rating, using integer division. Example: ratings
        /// 70, 85 and 0 give count 2 and (70 + 85) / 2 = 77. Returns 0 when no rated record exists.
        /// </summary>
        public int GetAverageRatingAtAllTracksAcrossLeagues(int player_idx)
        {
            int count = 0;
            int rating_sum = 0;

            foreach (KeyValuePair<TrackKey, TrackRecord> kvp in m_track_records)
            {
                if (player_idx != kvp.Key.player_idx)
                {
                    continue;
                }
                if (kvp.Value.rating <= 0)
                {
                    continue;
                }
                ++count;
                rating_sum += kvp.Value.rating;
            }

            if (count > 0)
            {
                return rating_sum / count;
            }

            return 0;
        }

        /// <summary>
        /// Creates the record when it is missing. Merely reading a track's record therefore adds an
        /// entry that is saved and walked by the totals above.
        /// </summary>
        public TrackRecord GetTrackRecord(LeagueType league, TrackId track_id, int player_idx)
        {
            ensure_track_records_for_track_exists(league, track_id, player_idx);

            return m_track_records[new TrackKey(league, track_id, player_idx)];
        }

        /// <summary>
        /// Creates the default selection on first read, so it is stored and saved from then on.
        /// </summary>
        public int GetTrackSetupSelection(LeagueType league, TrackId track_id, int player_idx)
        {
            ensure_setup_selection_for_track_exists(league, track_id, player_idx);
            return m_track_setup_selection[new TrackKey(league, track_id, player_idx)];
        }

        /// <summary>
        /// The ensure call adds the key first, and the indexer then overwrites its default with
        /// setup_idx.
        /// </summary>
        public void SetTrackSetupSelection(LeagueType league, TrackId track_id, int player_idx, int setup_idx)
        {
            ensure_setup_selection_for_track_exists(league, track_id, player_idx);
            m_track_setup_selection[new TrackKey(league, track_id, player_idx)] = setup_idx;
        }

        public Settings.Data GetSettingsData()
        {
            return m_settings.Get();
        }

        /// <summary>
        /// player_idx indexes perPlayerSettings directly, with no range check here.
        /// </summary>
        public Settings.PerPlayerSettings GetPerPlayerSettingsData(int player_idx)
        {
            var s_data = m_settings.Get();
            return s_data.perPlayerSettings[player_idx];
        }

        public SettingsAddenda GetSettingsAddenda()
        {
            return m_settings_addenda;
        }

        /// <summary>
        /// Returns the object held inside m_save, so changes made through it are saved. After a
        /// load or reset a different object is in place.
        /// </summary>
        public MyDriverState GetMyDriverState()
        {
            return m_save.my_driver_state;
        }

        public GameYearAgnosticStats GetGameYearAgnosticStats()
        {
            return m_save_gy_agnostic.gy_agnostic_stats;
        }
        

        /// <summary>
        /// Callers should fetch this again after a load or an agnostic reset, because both build a
        /// new UnlockList.
        /// </summary>
        public UnlockList GetUnlockList()
        {
            return m_unlock_list;
        }

        public bool GetHasShownIntro()
        {
            return m_save.has_shown_intro;
        }

        public void SetHasShownIntro(bool shown)
        {
            m_save.has_shown_intro = shown;
        }

        /// <summary>
        /// returns 0.0 to 100.0, the player's percentage complete
        /// on the challenge
        /// </summary>
        /// <returns></returns>
        public float GetChallengeCompletion()
        {
            return m_save.challenge_completion;
        }

        /// <summary>
        /// The new value is combined with the stored one through DORNEMEXMath.Max and not simply
        /// assigned. SetCareerCompletion below works the same way.
        /// </summary>
        public void SetChallengeCompletion(float new_value)
        {
            m_save.challenge_completion = DORNEMEXMath.Max(m_save.challenge_completion, new_value);
        }

        public float GetCareerCompletion()
        {
            return m_save.career_completion;
        }

        public void SetCareerCompletion(float new_value)
        {
            m_save.career_completion = DORNEMEXMath.Max(m_save.career_completion, new_value);
        }

        public void SetTrophyCount(int trophy_cnt)
        {
            m_save.trophy_count = trophy_cnt;
        }

        public int GetTrophyCount()
        {
            return m_save.trophy_count;
        }
        public void SetSprintCupCount(int trophy_cnt)
        {
            m_save.sprint_cup_count = trophy_cnt;
        }
        public int GetSprintCupCount()
        {
            return m_save.sprint_cup_count;
        }
        public GarageSetupWarehouse GetGarageSetupWarehouse()
        {
            return m_garage_warehouse;
        }

        /// <summary>
        /// Demo builds always pass. Otherwise nothing counts as verified until a platform user has
        /// begun. After that, the platform's own age gate decides when it has one, and the stored
        /// settings flag decides when it does not.
        /// </summary>
        public bool IsAgeVerified()
        {
            if (Policy.IsDemoBuild())
            {
                return true;
            }

            if (PlatformProxy.hasUserBegun)
            {
                IPlatformAgeGate gate = PlatformProxy.platformUserFeatures.GetAgeGate();

                if (gate.PlatformHasAgeGate())
                {
                    return gate.PlayerAgeIsVerified();
                }
                else
                {
                    return m_settings.Get().playerAgeIsVerified;
                }
            }

            return false;
        }

        // IMemCardSavable
        //
        void MemCard.IMemCardSavable.ResetSaveDataGameYearAgnostic()
        {
            // Returns agnostic data to defaults by replacing the settings, garage, block and
            // unlock list objects. Any references callers held to the old ones go stale.
            init_game_year_agnostic();
        }

        void MemCard.IMemCardSavable.ResetSaveDataGameYearDependent()
        {
            // Replaces the track dictionaries and the game-year block with fresh defaults.
            init_game_year_dependent();
        }

        /// <summary>
        /// Refreshes the settings and garage fields from their owners just before handing over the
        /// block. Unlocks need no refresh because m_unlock_list already shares the block's list.
        /// </summary>
        object MemCard.IMemCardSavable.GetSaveDataGameYearAgnostic()
        {
            m_save_gy_agnostic.garage_warehouse = m_garage_warehouse.GetGarageSaveData();
            m_save_gy_agnostic.settings_data = m_settings.GetSaveData();

            return m_save_gy_agnostic;
        }

        /// <summary>
        /// Clears and then rebuilds both key/value lists from the live dictionaries on every call,
        /// so no stale or repeated pairs remain. It returns m_save itself rather than a copy.
        /// </summary>
        object MemCard.IMemCardSavable.GetSaveDataGameYearDependent()
        {
            m_save.track_records.Clear();

            foreach (var rec in m_track_records)
            {
                m_save.track_records.Add(new TrackRecordKeyValuePair(rec.Key, rec.Value));
            }

            m_save.track_setup_selections.Clear();
            foreach (var sel in m_track_setup_selection)
            {
                m_save.track_setup_selections.Add(new TrackSetupSelectionKeyValuePair(sel.Key, sel.Value));
            }

            return m_save;
        }

        /// <summary>
        /// Hands the loaded data to each component in order: garage, then settings, then the unlock
        /// list. The first one to refuse makes the method return false. The block becomes
        /// m_save_gy_agnostic only when all three succeed, and the new unlock list then shares the
        /// block's list.
        /// </summary>
        bool MemCard.IMemCardSavable.NotifyLoadGameYearAgnostic(object o)
        {
            if (o == null)
            {
                return false;
            }

            PlayerStateGameYearAgnosticMemcardBlock temp_block = o as PlayerStateGameYearAgnosticMemcardBlock;
            if( !m_garage_warehouse.NotifyGarageLoad(temp_block.garage_warehouse) )
            {
                return false;
            }

            if (!m_settings.NotifyLoad(temp_block.settings_data))
            {
                return false;
            }

            if (temp_block.unlocks == null)
            {
                return false;
            }
            m_unlock_list = new UnlockList(temp_block.unlocks);

            m_save_gy_agnostic = temp_block;
            return true;
        }

        /// <summary>
        /// Clears each live dictionary and refills it from the block, returning false at the first
        /// key whose track_id is null. m_save is replaced only after both lists have been read. A
        /// repeated key overwrites the earlier entry because the indexer assigns instead of adding.
        /// </summary>
        bool MemCard.IMemCardSavable.NotifyLoadGameYearDependent(object o)
        {
            if (o == null)
            {
                return false;
            }


            PlayerStateMemcardBlock temp_block = o as PlayerStateMemcardBlock;
            m_track_records.Clear();
            for (int i = 0; i < temp_block.track_records.Count; ++i)
            {
                TrackRecordKeyValuePair cur_rec = temp_block.track_records[i];

                if (cur_rec.key.track_id == null)
                {
                    return false;
                }
                m_track_records[cur_rec.key] = cur_rec.value;
            }

            m_track_setup_selection.Clear();
            for (int i = 0; i < temp_block.track_setup_selections.Count; ++i)
            {
                TrackSetupSelectionKeyValuePair cur_rec = temp_block.track_setup_selections[i];
                if (cur_rec.key.track_id == null)
                {
                    return false;
                }
                m_track_setup_selection[cur_rec.key] = cur_rec.value;
            }

            m_save = temp_block;
            return true;
        }

        /// <summary>
        /// Unlock names kept in a list. The caller's list is shared rather than copied, so changes
        /// appear in whichever save block owns that list.
        /// </summary>
        public class UnlockList
        {
            List<string> m_unlocks;

            public UnlockList(List<string> ul)
            {
                set_list(ul);
            }

            /// <summary>
            /// A null list is not stored, and m_unlocks keeps its previous value.
            /// </summary>
            bool set_list(List<string> ul)
            {
                if (ul == null)
                {
                    return false;
                }

                m_unlocks = ul;
                return true;
            }

            /// <summary>
            /// List.Contains performs a linear search using ordinal string equality.
            /// </summary>
            public bool HasUnlock(string u)
            {
                return m_unlocks.Contains(u);
            }

            /// <summary>
            /// Adds a name only when it is absent, so a list grown only through this method holds
            /// no duplicates.
            /// </summary>
            public void AddUnlock(string u)
            {
                if (!HasUnlock(u))
                {
                    m_unlocks.Add(u);
                }
            }
        }
    }

    // Returns the selected drivers out of savedata. Never updates.
    public class SaveDataPlayerDrivers : ISelectedDrivers
    {
        /// <summary>
        /// Obtained from GSProxy once, at construction.
        /// </summary>
        IPreferredDriverSaveData m_sd;

        public SaveDataPlayerDrivers()
        {
            m_sd = GSProxy.GetPreferredDriverSaveData();
        }

        /// <summary>
        /// League currently chosen in the league manager. The indexer and the Set methods act on
        /// this league only.
        /// </summary>
        static LeagueType get_current_league()
        {
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
        }

        /// <summary>
        /// Stores the custom player persona with that persona's default appearance for the given
        /// league and player.
        /// </summary>
        void set_default_driver(LeagueType lt, int player_idx)
        {
            PersonaId p = PersonaId.CUSTOM_PLAYER_ID;
            CarAppearanceId c = CarAppearanceManager.GetDefaultCarAppearanceForPersona(p);
            m_sd.Set(lt, player_idx, new PreferredDriverInfo(p, c, lt));
        }

        /// <summary>
        /// Reads the choice for the current league, creating the default when none is stored.
        /// </summary>
        public ISelectedDriverInfo this[int player_idx]
        {
            get
            {
                return GetForLeague(get_current_league(), player_idx);
            }
        }

        /// <summary>
        /// When save data has nothing for this league and player, the default driver is written
        /// first and then read back, so the returned object is the stored one.
        /// </summary>
        public ISelectedDriverInfo GetForLeague(LeagueType lt, int player_idx)
        {
            var save_info = m_sd.Get(lt, player_idx);
            if (save_info == null)
            {
                set_default_driver(lt, player_idx);
                save_info = m_sd.Get(lt, player_idx);
            }

            return save_info;
        }

        /// <summary>
        /// Writes the choice for the current league only. Choices for other leagues are left as
        /// they were.
        /// </summary>
        public void Set(int player_idx, PersonaId persona, CarAppearanceId appearance)
        {
            LeagueType lt = get_current_league();

            m_sd.Set(lt, player_idx, new PreferredDriverInfo(persona, appearance, lt));
        }

        public void SetDefaultDriver(int player_idx)
        {
            set_default_driver(get_current_league(), player_idx);
        }

        /// <summary>
        /// Has the same effect as SetDefaultDriver. QuickRacePersonaList calls it when the saved
        /// persona is not valid in the current league data.
        /// </summary>
        public void InvalidatePlayerChoice(int player_idx)
        {
            set_default_driver(get_current_league(), player_idx);
        }
    }

    /// <summary>
    /// Quick race driver selection that writes through to save data. It keeps the array of base
    /// persona ids given to UpdatePlayerSelection in step with those choices.
    /// </summary>
    public class QuickRacePersonaList : ChampionshipPersonaList, ISelectedDrivers
    {
        SaveDataPlayerDrivers m_savedata_players;
        /// <summary>
        /// One base persona id per player, indexed by player index and refreshed by
        /// update_player_persona.
        /// </summary>
        PersonaId[] m_base_persona_id;

        public QuickRacePersonaList(int player_count)
        {
            m_savedata_players = new SaveDataPlayerDrivers();

            m_base_persona_id = new PersonaId[player_count];

            update_player_personas();
        }

        // Is the persona a valid driver in the current context?
        static bool is_valid_base_persona(PersonaId base_persona)
        {
            // The custom player persona is accepted without a lookup. Any other id must be found
            // in the current league's persona list.
            if (base_persona == PersonaId.CUSTOM_PLAYER_ID)
            {
                return true;
            }

            var persona = GameDataManager.GetLeagueData().personaList.GetById(base_persona);
            return persona != null;
        }

        /// <summary>
        /// Reads through the indexer, which uses the current league. An invalid choice is replaced
        /// in save data by the default, which is built from the custom player persona that
        /// is_valid_base_persona accepts, and is then read again.
        /// </summary>
        void update_player_persona(int player_idx)
        {
            var di = m_savedata_players[player_idx];

            if (!is_valid_base_persona(di.base_persona_id))
            {
                // We're in a context where this driver is invalid, or they never selected one.
                // Set up a default, store it to savedata and run again
                m_savedata_players.InvalidatePlayerChoice(player_idx);

                di = m_savedata_players[player_idx];
            }

            var cur_id = di.base_persona_id;
            m_base_persona_id[player_idx] = cur_id;
        }
            
        /// <summary>
        /// Refreshes every player's entry before a single call to UpdatePlayerSelection, so the
        /// base class receives the whole array at once.
        /// </summary>
        void update_player_personas()
        {
            for (int i = 0; i < m_base_persona_id.Length; ++i)
            {
                update_player_persona(i);
            }

            UpdatePlayerSelection(m_base_persona_id);
        }

        /// <summary>
        /// Reads straight from save data rather than from m_base_persona_id, so it returns the
        /// stored appearance as well.
        /// </summary>
        ISelectedDriverInfo ISelectedDrivers.this[int player_idx]
        {
            get
            {
                return m_savedata_players[player_idx];
            }
        }

        ISelectedDriverInfo ISelectedDrivers.GetForLeague(LeagueType t, int player_idx)
        {
            return m_savedata_players.GetForLeague(t, player_idx);
        }

        /// <summary>
        /// Writes to save data first, then revalidates only this player and passes the full array
        /// to UpdatePlayerSelection again.
        /// </summary>
        void ISelectedDrivers.Set(int player_idx, PersonaId base_persona_id, CarAppearanceId appearance)
        {
            m_savedata_players.Set(player_idx, base_persona_id, appearance);
            update_player_persona(player_idx);
            UpdatePlayerSelection(m_base_persona_id);
        }

        public void OnLeagueChanged()
        {
            // Someone could've unlocked a new driver
            update_player_personas();
        }
    }

    // This maintains its own view of selected drivers per league, initialized from previous
    // save data. 
    public class DriverSelectionInitializedFromSaveData : ISelectedDrivers
    {
        /// <summary>
        /// Private copy of per-league selections for two players. Set changes only this copy, never
        /// the save data.
        /// </summary>
        PreferredDriverInfoForPlayer[] m_player_driver;

        public DriverSelectionInitializedFromSaveData()
        {
            m_player_driver = new PreferredDriverInfoForPlayer[2];
            init_from_savedata();
        }

        static LeagueType get_current_league()
        {
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
        }

        /// <summary>
        /// Builds fresh entries for every valid league from SaveDataPlayerDrivers, whose
        /// GetForLeague writes a default into save data for any league without a choice. Persona
        /// and appearance are copied into new PreferredDriverInfo objects, so later Set calls leave
        /// the saved ones alone.
        /// </summary>
        void init_from_savedata()
        {
            var leagues = LeagueManager.GetValidLeagues();

            var sd_driver = new SaveDataPlayerDrivers();

            for (int i = 0; i < m_player_driver.Length; ++i)
            {
                var pdi = new PreferredDriverInfoForPlayer(leagues.Count());
                for (int j = 0; j < leagues.Count(); ++j)
                {
                    LeagueType lt = leagues.ElementAt(j);
                    var sdi = sd_driver.GetForLeague(lt, i);
                    pdi.SetForLeague(lt, new PreferredDriverInfo(sdi.base_persona_id, sdi.appearance_id, lt));
                }

                m_player_driver[i] = pdi;
            }
        }


        /// <summary>
        /// Discards any selections made through Set and reloads them from save data.
        /// </summary>
        public void OnLeagueChanged()
        {
            init_from_savedata();
        }

        /// <summary>
        /// Goes through an interface-typed reference because GetForLeague is implemented explicitly
        /// and is only reachable through the interface.
        /// </summary>
        ISelectedDriverInfo ISelectedDrivers.this[int i]
        {
            get
            {
                ISelectedDrivers t = this;
                return t.GetForLeague(get_current_league(), i);
            }
        }

        /// <summary>
        /// player_idx must be 0 or 1, matching the two-entry array.
        /// </summary>
        ISelectedDriverInfo ISelectedDrivers.GetForLeague(LeagueType lt, int player_idx)
        {
            return m_player_driver[player_idx].GetForLeague(lt);
        }

        /// <summary>
        /// Records the choice for the current league in the private copy.
        /// </summary>
        void ISelectedDrivers.Set(int player_idx, PersonaId p, CarAppearanceId c)
        {
            var league = get_current_league();

            m_player_driver[player_idx].SetForLeague(league, new PreferredDriverInfo(p, c, league));
        }
    }

    /// <summary>
    /// QRS: A "Generic Quickrace" GameState instance.
    /// </summary>   
	public class QuickRaceState : BaseGameState, MemCard.IMemCardSavable, IQuickRace
    {
        // NOTE: IncreaseMemCardVersion by one when the tied class *in any way* gets changed
        private const int MEMCARD_VERSION = 0;

        /// <summary>
        /// Rebuilt together with m_game_data_provider whenever the player count changes, so the
        /// provider wraps the current list.
        /// </summary>
        private QuickRacePersonaList m_persona_list;
        private IGameDataProvider m_game_data_provider;
        private IStageResultHandler m_stage_result_handler;
        private int m_player_cnt;
        private GameStatePolicy m_policy;
        private SelectedEventMemory m_event_mem = new SelectedEventMemory();
        private BasicSpeedRatingRetriever m_speed_rating_retriever = new BasicSpeedRatingRetriever();
        private TrackSettings m_track_settings = new TrackSettings();
        private IRollingSeasonTracker m_rst = new RollingSeasonTracker();

        /// <summary>
        /// The policy and result handler are set before set_player_cnt builds the persona list.
        /// Registration comes last, once the state is complete.
        /// </summary>
        public QuickRaceState(int player_cnt)
        {
            m_policy = make_default_policy();
            m_stage_result_handler = new SimpleStageResultHandler();

            set_player_cnt(player_cnt);

            MemCard.MemCardSystem.RegisterSavable("QuickRaceState", MEMCARD_VERSION, 0, this);
        }

        public IGameState gameState
        {
            get { return this; }
        }

        /// <summary>
        /// The policy is recomputed from the current settings on every call. With more than one
        /// player, PRACTICE_QUALIFY becomes PRACTICE_QUICK_QUALIFY, QUALIFY becomes QUICK_QUALIFY
        /// and stage qualifying is disallowed; other values pass through unchanged. Example: two
        /// players with QUALIFY yields QUICK_QUALIFY. The same policy object is returned each time.
        /// </summary>
        public override GameStatePolicy GetGameStatePolicy()
        {
            m_policy.pqrSetting = GSProxy.playerState.GetSettingsData().racePracticeQualify;

            if (m_player_cnt > 1)
            {
                switch (m_policy.pqrSetting)
                {
                    case Settings.PQRSetting.PRACTICE_QUALIFY:
                        m_policy.pqrSetting = Settings.PQRSetting.PRACTICE_QUICK_QUALIFY;
                        break;

                    case Settings.PQRSetting.QUALIFY:
                        m_policy.pqrSetting = Settings.PQRSetting.QUICK_QUALIFY;
                        break;
                }

                m_policy.shouldAllowStageQualifying= false;
            }
            else
            {
                m_policy.shouldAllowStageQualifying = true;
            }


            return m_policy;
        }

        public override ISelectedEventMemory GetSelectedEventMemory()
        {
            return m_event_mem;
        }

        public override ISpeedRatingRetriever GetSpeedRatingRetriever()
        {
            return m_speed_rating_retriever;
        }

        public override TrackSettings.Data GetTrackSettingsData()
        {
            return m_track_settings.Get();
        }

        public override IGameDataProvider GetGameDataProvider()
        {
            return m_game_data_provider;
        }

        public override ISelectedDrivers GetSelectedDrivers()
        {
            return m_persona_list;
        }

        public override IQuickRace GetQuickRace()
        {
            return this;
        }

        public override IStageResultHandler GetStageResultHandler()
        {
            return m_stage_result_handler;
        }

        public override IRollingSeasonTracker GetRollingSeasonTracker()
        {
            return m_rst;
        }

        /// <summary>
        /// Revalidates the drivers against the new league's persona list.
        /// </summary>
        public override void OnLeagueChanged()
        {
            m_persona_list.OnLeagueChanged();
        }

        /// <summary>
        /// The car cap comes from the options for the current league and from whether more than one
        /// player races. A debug key press reduces the cap to one car per player. Each player gets
        /// a passport built from that player's persona id, the quick race participant id at that
        /// index and the appearance selected for the current league.
        /// </summary>
        public override List<CarEntry> MakeCarList()
        {
            bool b_multiple_players = m_player_cnt > 1;
            int cap = DORNEMEXOptionsHub.GetMaxRacingCars(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType, b_multiple_players);

            // DEBUG: Debug one car per player
            if (InputSys.Global().Debug_GetKeyDown(DORNEMEXKeyCode.A))
            {
                cap = m_player_cnt;
            }

            var drivers = GetSelectedDrivers();
            CarPassport[] passports = new CarPassport[m_player_cnt];
            for (int i = 0; i < m_player_cnt; ++i)
            {
                passports[i] = new CarPassport(ChampionshipPersonaList.GetPlayerPersonaId(i),
                               ParticipantId.QUICKRACE_PLAYER_ID[i],
                               drivers[i].appearance_id
                    );
            }

            // Both list builders receive the same cap, passports and persona list.
            // Policy.ForceConsistentStart chooses the profile-based one.
            if (Policy.ForceConsistentStart())
            {
                return CarListUtility.MakeProfileCarList(cap, passports, m_persona_list);
            }
            else
            {
                return CarListUtility.MakeSimpleCarList(cap, passports, m_persona_list);
            }
        }

        public override string GetAnalyticsName()
        {
            // More than one player reports as splitscreen, and a single player as quickrace.
            return m_player_cnt > 1 ? "splitscreen" : "quickrace";
        }

        /// <summary>
        /// Returns a new configuration with the same fixed values for every persona.
        /// </summary>
        public override PhysType.DraftBuddyConfiguration GetDraftBuddyConfiguration(PersonaId persona_id)
        {
            return new PhysType.DraftBuddyConfiguration() { vs_player_active_t = 1000000.0f, vs_player_inactive_t = 1.0f };
        }

        /// <summary>
        /// Replaces the persona list and data provider together. The new list reloads driver
        /// choices from save data.
        /// </summary>
        void set_player_cnt(int player_cnt)
        {
            m_player_cnt = player_cnt;
            m_persona_list = new QuickRacePersonaList(player_cnt);
            m_game_data_provider = new BaseGameDataProviderWithCustomPersonaList(m_persona_list);
        }

        int IQuickRace.GetPlayerCount()
        {
            return m_player_cnt;
        }

        void IQuickRace.SetPlayerCount(int player_cnt)
        {
            // Rebuilds the persona list and provider for the new count.
            set_player_cnt(player_cnt);
        }

        // IMemCardSavable functions

        void MemCard.IMemCardSavable.ResetSaveDataGameYearAgnostic()
        {
            // Resets track settings to the defaults for the experience level in PlayerState's
            // settings, so GSProxy.playerState must already exist when this runs.
            TrackSettingsDefaults.SetDefaultsForExperience(m_track_settings.Get(), GSProxy.playerState.GetSettingsData().experience);
        }

        /// <summary>
        /// This state keeps no game-year data, so there is nothing to reset.
        /// </summary>
        void MemCard.IMemCardSavable.ResetSaveDataGameYearDependent()
        {
            // Do nothing
        }

        /// <summary>
        /// Only track settings are saved, wrapped in a new block on each call.
        /// </summary>
        object MemCard.IMemCardSavable.GetSaveDataGameYearAgnostic()
        {
            QuickRaceStateSaveable data = new QuickRaceStateSaveable();
            data.trackSettings = m_track_settings.GetTrackSettingsSaveData();

            return data;
        }

        /// <summary>
        /// There is no game-year block for this state.
        /// </summary>
        object MemCard.IMemCardSavable.GetSaveDataGameYearDependent()
        {
            return null;
        }

        /// <summary>
        /// Rejects null or a block of another type before handing the track settings to
        /// m_track_settings. After that, the result is whatever that load reports.
        /// </summary>
        bool MemCard.IMemCardSavable.NotifyLoadGameYearAgnostic(object data)
        {
            if (data == null)
            {
                return false;
            }

            QuickRaceStateSaveable quickRaceStateSaveable = data as QuickRaceStateSaveable;
            if (quickRaceStateSaveable == null)
            {
                return false;
            }

            if (!m_track_settings.NotifyTrackSettingsLoad(quickRaceStateSaveable.trackSettings))
            {
                return false;
            }

            return true;
        }

        bool MemCard.IMemCardSavable.NotifyLoadGameYearDependent(object data)
        {
            // Accepts anything, matching the null returned when saving.
            return true;
        }

        /// <summary>
        /// Serializable wrapper that carries the track settings save data as an object field.
        /// </summary>
        [Serializable]
        private class QuickRaceStateSaveable
        {
            public object trackSettings;
        }
    }
}

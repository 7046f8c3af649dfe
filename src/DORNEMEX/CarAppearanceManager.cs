/*
 * Works out which car appearance each persona uses, filters the appearances a player may pick, and
 * caches loaded appearance objects. SetupManager must finish first: it creates the loader and
 * fills m_container_map, keyed by persona, from a master map asset in an asset bundle, and most
 * other members read that map through the singleton Instance. Lookups go through
 * get_collection_for_event_for_persona, which fills an adult slot and a non-adult slot from
 * unlocked entries, and then get_appropriate_appearance, which picks one slot by the player's age
 * verification. Unlocking is lazy: an entry's unlocked flag is set only when a lookup finds that
 * the DLC manager reports it unlocked. Loaded appearances stay in m_loaded_appearances until they
 * are unloaded or replaced.
 */
#define ENABLE_SANITY_CHECKS

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DORNEMEX.Utility.AssetBundles;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX
{
    public class CarAppearanceManager : Singleton<CarAppearanceManager>
    {
        private const string MAP_BUNDLE_NAME = "MasterCarAppearanceMap.rab";
        private const string MAP_ASSET_NAME = "MasterCarAppearanceMap.asset";
        private const string BUNDLE_FOLDER_NAME = "CarAppearances/";
        private const string UNLOCK_CATEGORY = "CarAppearance";

        public CarAppearanceManager()
            : base()
        {
        }

        private static bool age_is_verified()
        {
            return GameState.GSProxy.playerState.IsAgeVerified();
        }

        /// <summary>
        /// An appearance counts as unlocked if its own flag is set or the DLC manager reports the
        /// key pair of category "CarAppearance" and the id's string form as unlocked.
        /// </summary>
        private static bool appearance_is_unlocked( CarAppearanceManagerInfo info )
        {
            return info.unlocked || DLCUnlockManager.Instance.IsUnlocked(UNLOCK_CATEGORY, info.id.ToString());
        }

        /// <summary>
        /// Lookup result with one slot for an age-restricted appearance and one for an ordinary
        /// one; a slot left null means nothing matched.
        /// </summary>
        private struct CarAppearanceCollection
        {
            internal CarAppearanceId age_restricted_appearance_id;
            internal CarAppearanceId appearance_id;
        }

        /// <summary>
        /// Cache record for one loaded appearance; is_valid starts true and is cleared by
        /// InvalidateCarAppearance, and loaded_pit_crew_assets records whether the load included
        /// pit crew assets.
        /// </summary>
        private class AppearanceCacheEntry
        {
            public bool is_valid;
            public bool loaded_pit_crew_assets;
            public ICarAppearance appearance;

            public AppearanceCacheEntry( ICarAppearance appearance, bool loaded_pit_crew_assets )
            {
                is_valid = true;
                this.appearance = appearance;
                this.loaded_pit_crew_assets = loaded_pit_crew_assets;
            }
        }

        /// <summary>
        /// Prefers the age-restricted slot only when the player is age verified and that slot is
        /// filled; otherwise it returns the ordinary slot, which may itself be null.
        /// </summary>
        private static CarAppearanceId get_appropriate_appearance( CarAppearanceCollection coll )
        {
            return age_is_verified() && coll.age_restricted_appearance_id != null ?
                coll.age_restricted_appearance_id : coll.appearance_id;
        }

        /// <summary>
        /// Copies a DLC unlock into the entry through Unlock(), and only when the entry's own flag
        /// is still false, so entries already unlocked are left alone.
        /// </summary>
        private static void maybe_unlock_appearance( CarAppearanceManagerInfo info )
        {
            if( !info.unlocked && appearance_is_unlocked( info ) )
                info.Unlock();
        }

        /// <summary>
        /// Has a side effect: it may unlock the entry before reporting the entry's unlocked flag.
        /// </summary>
        private static bool check_and_maybe_unlock_appearance( CarAppearanceManagerInfo info )
        {
            maybe_unlock_appearance( info );
            return info.unlocked;
        }

        private static bool is_appearance_available_to_purchase( CarAppearanceManagerInfo info )
        {
            return DLCUnlockManager.Instance.IsAvailable( UNLOCK_CATEGORY, info.id.ToString() );
        }

        /// <summary>
        /// Uses the Dictionary indexer, so a persona that is not in the map throws
        /// KeyNotFoundException.
        /// </summary>
        private CarAppearanceMappingContainer get_container_for_persona( PersonaId persona_id )
        {
            return Instance.m_container_map[persona_id];
        }

        /// <summary>
        /// Scans a persona's entries and skips any entry that is still locked after the DLC check.
        /// An entry listing event_id fills its slot without condition, while a default entry fills
        /// its slot only if that slot is still empty, so an event match wins in either order.
        /// Example: a default non-adult entry A comes before an entry B that lists the event; A
        /// fills the slot first and B then overwrites it. With B first, A finds the slot taken and
        /// leaves it.
        /// </summary>
        private CarAppearanceCollection get_collection_for_event_for_persona(EventId event_id, PersonaId persona_id, bool search_car_appearances_for_custom_player )
        {
            var coll = new CarAppearanceCollection();

            // The custom player normally gets the local custom appearance of the current league in
            // the ordinary slot and no age-restricted appearance; passing true skips this so the
            // custom player's own map entries are searched.
            if (!search_car_appearances_for_custom_player && persona_id == PersonaId.CUSTOM_PLAYER_ID)
            {
                coll.appearance_id = CarAppearanceId.GetLocalCustomAppearanceId(LeagueManager.Instance.GetCurrentLeagueInfo().leagueType);
                return coll;
            }

            CarAppearanceMappingContainer container = get_container_for_persona(persona_id);

            // search list for a match to the event id. Also remember which appearance is the default
            for (int i = 0; i < container.appearanceInfoList.Count; ++i)
            {
                CarAppearanceManagerInfo info = container.appearanceInfoList[i];

                if (check_and_maybe_unlock_appearance(info))
                {
                    for (int j = 0; j < info.events.Length; ++j)
                    {
                        if (info.events[j] == event_id)
                        {
                            if (info.ageRestricted)
                                coll.age_restricted_appearance_id = info.id;
                            else
                                coll.appearance_id = info.id;
                        }
                    }

                    if (info.isDefault)
                    {
                        if (info.ageRestricted)
                        {
                            if( coll.age_restricted_appearance_id == null )
                                coll.age_restricted_appearance_id = info.id;
                        }
                        else
                        {
                            if( coll.appearance_id == null )
                                coll.appearance_id = info.id;
                        }
                    }
                }
            }

            return coll;
        }

        private CarAppearanceId get_appearance_for_event_for_persona( EventId event_id, PersonaId persona_id )
        {
            CarAppearanceCollection coll = get_collection_for_event_for_persona( event_id, persona_id, false );
            CarAppearanceId id = get_appropriate_appearance( coll );
            return id;
        }

        /// <summary>
        /// Passes a null event id and sets the search flag to true, so even the custom player id is
        /// looked up in the map.
        /// </summary>
        private CarAppearanceCollection get_default_appearance_collection_for_persona( PersonaId persona_id )
        {
            return get_collection_for_event_for_persona( null, persona_id, true );
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only where
        /// ENABLE_SANITY_CHECKS is defined.
        /// </summary>
        [Conditional("ENABLE_SANITY_CHECKS")]
        private void sanity_check_master_map( MasterCarAppearanceMap map )
        {
            for( int i = 0; i < map.map.Count; ++i )
            {
                for( int j = i + 1; j < map.map.Count; ++j )
                {
                    if( map.map[ i ].personaId == map.map[ j ].personaId )
                    {
                    }
                }

                sanity_check_appearance_info_list( map.map[ i ].personaId, map.map[ i ].appearanceInfoList );
            }
        }

        private void check_for_unique_appearances( CarAppearanceManagerInfo a, CarAppearanceManagerInfo b )
        {
            if( a.ageRestricted != b.ageRestricted )
                return;

            for( int j = 0; j < a.events.Length; ++j )
            {
                EventId id0 = a.events[ j ];

                for( int k = 0; k < b.events.Length; ++k )
                {
                    EventId id1 = b.events[ k ];

                    if( id0 != null && id1 != null && id0 == id1 )
                    {
                    }
                }
            }
        }

        private void sanity_check_appearance_info_list( PersonaId persona_id, List<CarAppearanceManagerInfo> appearance_list )
        {
            CarAppearanceId default_adult_appearance_id = null;
            CarAppearanceId default_non_adult_appearance_id = null;

            for( int i = 0; i < appearance_list.Count; ++i )
            {
                CarAppearanceManagerInfo info = appearance_list[ i ];
                if( info.events.Length > 0 )
                {
                    for( int j = i + 1; j < appearance_list.Count; ++j )
                    {
                        CarAppearanceManagerInfo info2 = appearance_list[ j ];
                        check_for_unique_appearances( info, info2 );
                    }
                }

                if( appearance_list[ i ].isDefault )
                {
                    if( appearance_list[ i ].ageRestricted )
                    {
                        if( default_adult_appearance_id != null )
                        {
                        }
                        default_adult_appearance_id = appearance_list[ i ].id;
                    }
                    else
                    {
                        if( default_non_adult_appearance_id != null )
                        {
                        }
                        default_non_adult_appearance_id = appearance_list[ i ].id;
                    }
                }
            }
        }

        /// <summary>
        /// Does a linear search through all personas and returns the first one whose list holds the
        /// id, in dictionary enumeration order, or null if no persona holds it.
        /// </summary>
        private static PersonaId get_persona_for_car_appearance( CarAppearanceId car_appearance_id )
        {
            foreach( var pair in Instance.m_container_map )
                if( pair.Value.appearanceInfoList.Find( cami => cami.id == car_appearance_id ) != null )
                    return pair.Key;

            return null;
        }

        /// <summary>
        /// Like get_persona_for_car_appearance, but returns the matching entry instead of its
        /// persona; returns null for unknown ids.
        /// </summary>
        private static CarAppearanceManagerInfo get_info( CarAppearanceId id )
        {
            foreach(var kvp in Instance.m_container_map )
            {
                var container               = kvp.Value;
                CarAppearanceManagerInfo info = container.appearanceInfoList.Find( _info=>_info.id == id );
                if( info != null )
                    return info;
            }

            return null;
        }
        
        /// <summary>
        /// The order of steps matters: the loader is set up, the bundle is loaded, and only then is
        /// the map asset requested from it. Each persona's container is added to m_container_map,
        /// and Add throws if two containers share a persona id. After that the bundle is unloaded
        /// and unused assets are released, while the containers stay referenced by the dictionary.
        /// Any lookup that runs before this coroutine finishes finds an empty map.
        /// </summary>
        public IEnumerator SetupManager()
        {
            m_loader = new CarAppearanceLoader();
            yield return m_loader.SetupLoader();

            string bundle_name = BUNDLE_FOLDER_NAME + MAP_BUNDLE_NAME;

            // Load the bundle, THEN request the asset to this loads NOW!
            yield return AssetBundleManager.LoadBundleAsync(bundle_name);

            AssetBundleRequest abr = AssetBundleManager.GetAssetFromBundleAsync<MasterCarAppearanceMap>(bundle_name, MAP_ASSET_NAME);
            yield return abr;
            MasterCarAppearanceMap m_map = abr.asset as MasterCarAppearanceMap;

            // Map To Dictionary (for easy lookup)
            for (int i = 0; i < m_map.map.Count; ++i)
            {
                m_container_map.Add(m_map.map[i].personaId, m_map.map[i]);
            }
            AssetBundleManager.UnloadBundle(bundle_name);
            yield return Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Builds the list of appearances a persona can choose. Custom personas are redirected to
        /// the league's custom resource persona and skip the default step, and a missing resource
        /// persona returns early; for the custom player that list already holds the local custom
        /// id. Other personas start with their defaults, adult first when the player is age
        /// verified. After that, each non-default entry is added only if it is unlocked, or if
        /// include_locked is set and it can be bought. Age-restricted entries are added only for
        /// age-verified players.
        /// </summary>
        public static List<CarAppearanceId> GetCarAppearancesForPersona( PersonaId id, bool include_locked )
        {
            var app_ids = new List<CarAppearanceId>();

            LeagueType current_league_type = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;

            bool is_custom_id = false;
            if( id == PersonaId.CUSTOM_PLAYER_ID )
            {
                app_ids.Add(CarAppearanceId.GetLocalCustomAppearanceId(current_league_type));
            }
          
            if( PersonaId.IsCustomPersonaId( id ) )
            {
                is_custom_id = true;
                id = PersonaId.GetCustomPersonaResourcePersonaId( current_league_type );

                if( !Instance.m_container_map.ContainsKey( id ) )
                    return app_ids;
            }

            List<CarAppearanceManagerInfo> list = Instance.m_container_map[ id ].appearanceInfoList;

            if( !is_custom_id )
            {
                // add default
                CarAppearanceCollection coll = Instance.get_default_appearance_collection_for_persona( id );
                if( age_is_verified() && coll.age_restricted_appearance_id != null )
                    app_ids.Add( coll.age_restricted_appearance_id );
                // The ordinary default is added even when no unlocked non-adult default exists, so
                // this entry can be null.
                app_ids.Add( coll.appearance_id );
            }

            for( int i = 0; i < list.Count; ++i )
            {
                CarAppearanceManagerInfo info = list[ i ];
                if( info.isDefault ) continue;

                // Both branches run the DLC unlock check; include_locked only decides whether an
                // entry that is still locked may go on to the purchase test.
                if( include_locked )
                    maybe_unlock_appearance( info );
                else
                    if( !check_and_maybe_unlock_appearance( info ) ) continue;

                if( !info.unlocked && !is_appearance_available_to_purchase( info ) )
                    continue;
                    
                if( info.ageRestricted && !age_is_verified() ) continue;

                app_ids.Add(info.id);
            }

            return app_ids;
        }

        public static CarAppearanceId GetEventCarAppearanceForPersona( PersonaId persona_id, EventId event_id )
        {
            return Instance.get_appearance_for_event_for_persona(event_id, persona_id);
        }

        /// <summary>
        /// Returns the event appearance of the persona that owns car_appearance_id, which can be a
        /// different appearance from the one passed in; an id that no persona owns is returned
        /// unchanged.
        /// </summary>
        public static CarAppearanceId GetEventCarAppearanceForCarAppearance( CarAppearanceId car_appearance_id, EventId event_id )
        {
            PersonaId persona_id = get_persona_for_car_appearance( car_appearance_id );
            return persona_id != null ? Instance.get_appearance_for_event_for_persona( event_id, persona_id ) : car_appearance_id;
        }

        public static PersonaId GetPersonaForCarAppearance( CarAppearanceId car_appearance_id )
        {
            return get_persona_for_car_appearance( car_appearance_id );
        }

        /// <summary>
        /// Returns INVALID_ID before the singleton exists; otherwise it does the lookup with a null
        /// event, so the custom player gets the local custom appearance.
        /// </summary>
        public static CarAppearanceId GetDefaultCarAppearanceForPersona( PersonaId persona_id )
        {
            if( !isInstantiated ) return CarAppearanceId.INVALID_ID;
            return Instance.get_appearance_for_event_for_persona( null, persona_id );
        }

        /// <summary>
        /// Throws KeyNotFoundException when persona_id is not in the map.
        /// </summary>
        public static bool IsValidCarAppearanceForPersona( CarAppearanceId app_id, PersonaId persona_id )
        {
            return Instance.m_container_map[ persona_id ].GetById(app_id) != null;
        }

        public static bool IsValidCarAppearanceForAnyPersona( CarAppearanceId app_id )
        {
            return get_persona_for_car_appearance( app_id ) != null;
        }

        /// <summary>
        /// Age-verified players keep any id. For other players, unknown ids and age-restricted ids
        /// are replaced with the default for user_persona_id, which then resolves to the ordinary
        /// slot because the player is not verified.
        /// </summary>
        public static CarAppearanceId FixupAgeRestrictedCarAppearance( CarAppearanceId app_id, PersonaId user_persona_id )
        {
            if( age_is_verified() ) return app_id;

            PersonaId app_persona_id = get_persona_for_car_appearance( app_id );

            // invalid (null) is not allowed here
            if( app_persona_id == null )
                return GetDefaultCarAppearanceForPersona( user_persona_id );

            CarAppearanceManagerInfo info = Instance.m_container_map[ app_persona_id ].GetById(app_id);

            // make sure the info isn't null and the appearance isn't age restricted
            if( info == null || info.ageRestricted )
                return GetDefaultCarAppearanceForPersona( user_persona_id );

            return app_id;
        }

        /// <summary>
        /// The custom player, and personas missing from the map, keep app_id. Otherwise an id that
        /// this persona does not own, or whose stored unlocked flag is false, falls back to the
        /// persona default; the DLC manager is not queried here.
        /// </summary>
        public static CarAppearanceId FixupUnavailableCarAppearance( string whom, CarAppearanceId app_id, PersonaId persona_id )
        {
            if( persona_id == PersonaId.CUSTOM_PLAYER_ID ) return app_id;

            if( !Instance.m_container_map.ContainsKey( persona_id ) )
                return app_id;

            CarAppearanceManagerInfo info = Instance.m_container_map[ persona_id ].GetById(app_id);

            if( info != null && info.unlocked ) return app_id;

            return GetDefaultCarAppearanceForPersona( persona_id );
        }

        /// <summary>
        /// Reuses a cached entry unless it was invalidated or pit crew assets are now wanted but
        /// were not loaded before. Example: an entry cached without pit crew and requested with
        /// them is reloaded, while an entry cached with them and requested without them is kept.
        /// Before a reload the old entry is removed and destroyed, so the Add after the load does
        /// not meet a duplicate key.
        /// </summary>
        public static IEnumerator LoadCarAppearance( CarAppearanceId id, bool load_pit_crew_assets )
        {
            AppearanceCacheEntry cache_entry;
            if( Instance.m_loaded_appearances.TryGetValue( id, out cache_entry ) )
            {
                bool reload = false;

                if( !cache_entry.is_valid )
                    reload = true;

                if( load_pit_crew_assets && !cache_entry.loaded_pit_crew_assets )
                    reload = true;

                if( !reload )
                {
                    yield break;
                }

                Instance.m_loaded_appearances.Remove( id );
                CarAppearanceLoader.DestroyCarAppearance( cache_entry.appearance );
            }

            DORNEMEXCoroutine<ICarAppearance> cort = Instance.m_loader.LoadCarAppearance( id, load_pit_crew_assets );
            yield return cort.theCoroutine;
            Instance.m_loaded_appearances.Add( id, new AppearanceCacheEntry( cort.returnValue, load_pit_crew_assets ) );
        }

        /// <summary>
        /// Only flags the entry as stale: the object stays cached and is still returned by
        /// GetCarAppearance until the next LoadCarAppearance replaces it.
        /// </summary>
        public static void InvalidateCarAppearance( CarAppearanceId id )
        {
            AppearanceCacheEntry entry;
            if( Instance.m_loaded_appearances.TryGetValue( id, out entry ) )
                entry.is_valid = false;
        }

        public static void UnloadCarAppearance( CarAppearanceId id )
        {
            AppearanceCacheEntry entry;
            if( Instance.m_loaded_appearances.TryGetValue( id, out entry ) )
            {
                CarAppearanceLoader.DestroyCarAppearance( entry.appearance );
                Instance.m_loaded_appearances.Remove( id );
            }
        }

        /// <summary>
        /// An empty exception array means that every cached appearance is destroyed; the coroutine
        /// ends at once.
        /// </summary>
        public static IEnumerator UnloadAllCarAppearances()
        {
            UnloadCarAppearancesWithExceptions( new CarAppearanceId[]{} );
            yield break;
        }

        /// <summary>
        /// The ids passed in are the ones that survive. keep is true when the key is not among
        /// them, and those entries are destroyed. Keys are gathered first and removed after the
        /// loop, because changing a Dictionary while enumerating it throws.
        /// </summary>
        public static void UnloadCarAppearancesWithExceptions( CarAppearanceId[] ids )
        {
            var to_remove = new List<CarAppearanceId>();
            foreach( KeyValuePair<CarAppearanceId, AppearanceCacheEntry> pair in Instance.m_loaded_appearances )
            {
                bool keep = true;
                for( int i = 0; i < ids.Length; ++i )
                    if( ids[ i ] == pair.Key ) { keep = false; break; }

                if( keep )
                {
                    CarAppearanceLoader.DestroyCarAppearance( pair.Value.appearance );
                    to_remove.Add( pair.Key );
                }
            }
            for( int i = 0; i < to_remove.Count; ++i )
                Instance.m_loaded_appearances.Remove( to_remove[ i ] );
        }

        /// <summary>
        /// The pace car id and the invalid id both return a newly created pace car appearance on
        /// every call. Other ids come from the cache, including invalidated entries, and give null
        /// when they are not loaded.
        /// </summary>
        public static ICarAppearance GetCarAppearance( CarAppearanceId id )
        {
            if( id == CarAppearanceId.PACE_CAR_ID )
                return CarAppearance.CreatePaceCarAppearance();

            if( id == CarAppearanceId.INVALID_ID )
                return CarAppearance.CreatePaceCarAppearance();

            AppearanceCacheEntry entry;
            if( Instance.m_loaded_appearances.TryGetValue( id, out entry ) )
                return entry.appearance;
            return null;
        }

        public static CarAppearanceCachedState GetCarAppearanceCachedState( CarAppearanceId id )
        {
            AppearanceCacheEntry entry;
            if( Instance.m_loaded_appearances.TryGetValue( id, out entry ) )
                return entry.is_valid ? CarAppearanceCachedState.Valid : CarAppearanceCachedState.Invalid;
            return CarAppearanceCachedState.Unloaded;
        }

        /// <summary>
        /// Custom appearance ids, local or net, are never locked. This reads the stored unlocked
        /// flag without asking the DLC manager.
        /// </summary>
        public static bool IsCarAppearanceLocked( CarAppearanceId id )
        {
            if( CarAppearanceId.IsLocalCustomAppearanceId( id ) || CarAppearanceId.IsNetCustomAppearanceId( id ) )
                return false;

            // invalid ids will fail this test, and result in a return value of true
            CarAppearanceManagerInfo info = get_info( id );

            return info != null ? !info.unlocked : true;
        }

        public static string GetDisplayName( CarAppearanceId id )
        {
            return Instance.m_loader.GetDisplayName( id );
        }

        /// <summary>
        /// Created in SetupManager; GetDisplayName and LoadCarAppearance need it to exist.
        /// </summary>
        private CarAppearanceLoader m_loader;
        /// <summary>
        /// Filled once by SetupManager and read by every persona lookup; holds one container per
        /// persona id.
        /// </summary>
        private Dictionary<PersonaId, CarAppearanceMappingContainer> m_container_map = new Dictionary<PersonaId, CarAppearanceMappingContainer>();
        /// <summary>
        /// Cache of loaded appearance objects keyed by appearance id; entries are destroyed through
        /// CarAppearanceLoader when they are removed.
        /// </summary>
        private Dictionary<CarAppearanceId, AppearanceCacheEntry> m_loaded_appearances = new Dictionary<CarAppearanceId, AppearanceCacheEntry>();
    }
}

/*
 * Singleton that loads and owns every league's data, then tracks which league is current. Init
 * first loads a LeagueInfoWarehouse prefab for the present year and one for the future year. For
 * each valid league, it additively loads that league's data-store scene, keeps the
 * LeagueDataStore, unloads the scene and loads the league's persona assets. It then gives every
 * store one shared track list and makes CUP current. Stores live in an array indexed by
 * (int)LeagueType. Cross-league lookups scan that array in index order. Reload tears all of this
 * down and repeats the sequence.
 */
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility.Coroutines;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeagueManager : InterfaceSingleton<LeagueManager, ILeagueManager>, ILeagueManager
{
    public const LeagueType DEFAULT_LEAGUE = LeagueType.CUP;

    private ILeagueInfoWarehouse m_present_league_warehouse;
    /// <summary>
    /// Each warehouse stays null if its prefab fails to load or lacks a LeagueInfoWarehouse
    /// component.
    /// </summary>
    private ILeagueInfoWarehouse m_future_league_warehouse;
    /// <summary>
    /// Set only at the end of Init; IsReadyToBeUsed reports it, and Reload leaves it unchanged.
    /// </summary>
    private bool m_inited = false;
    /// <summary>
    /// Null until the first set_league call. While it is null, CurrentLeagueMatches returns false
    /// and set_league never takes its early exit.
    /// </summary>
    private ILeagueInfo m_cur_league_info;
    private LeagueDataStore m_cur_data_store;

    private LeagueDataStore[] m_data_stores;

    public LeagueManager()
    {
        // Four slots indexed by (int)LeagueType, so every league stored here must cast to a value
        // from 0 to 3.
        m_data_stores = new LeagueDataStore[4];
    }

    private ILeagueInfoWarehouse get_cur_warehouse()
    {
        switch (LazySingleton<GameYearManager>.Instance.GetCurrentYear())
        {
            case GameYearManager.GameYear.FUTURE:
                return m_future_league_warehouse;

            case GameYearManager.GameYear.PRESENT:
                return m_present_league_warehouse;
        }

        // Any year value other than FUTURE or PRESENT falls back to the present warehouse.
        return m_present_league_warehouse;
    }

    /// <summary>
    /// Init wraps this coroutine in a ProductiveCoroutine and keeps a warehouse only when HasValue
    /// is true. Both failure paths end with yield break and yield no component.
    /// </summary>
    private static IEnumerator load_warehouse(GameYearManager.GameYear y)
    {
        GameObject appman_go = DORNEMEX.Globals.AppManager.GetAppManagerGameObject();
        ResourceRequest req = DORNEMEXResources.LoadAsyncForGameYear("LeagueInfoWarehouse", y);
        yield return req;

        var prefab = req.asset;
        if (!prefab)
        {
            // can't load, sucks to be you
            yield break;
        }

        // The `as` cast yields null if the loaded asset is not a GameObject, which sends control
        // to the else branch.
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        if (go != null && go.GetComponent<LeagueInfoWarehouse>() != null)
        {
            // Make all saved resources children of the app manager object.
            go.transform.SetParent(appman_go.transform);

            yield return go.GetComponent<LeagueInfoWarehouse>();
        }
        else
        {
            yield break;
        }

    }

    /// <summary>
    /// If several root objects carry a LeagueDataStore, each one in turn overwrites the slot, so
    /// the last one in root order is kept.
    /// </summary>
    private IEnumerator load_league_data_store(ILeagueInfo info)
    {
        yield return SceneManager.LoadSceneAsync(info.dataStoreScene, LoadSceneMode.Additive);
        Scene s = SceneManager.GetSceneByName(info.dataStoreScene);
        var roots = s.GetRootGameObjects();
        for (int i = 0; i < roots.Length; ++i)
        {
            LeagueDataStore ds = roots[i].GetComponent<LeagueDataStore>();

            if (ds != null)
            {
                // i.e. THIS IS OUR STORE.
                // We can make this ours.
                ds.gameObject.MakePersistent();
                m_data_stores[(int)info.leagueType] = ds;
            }
        }

        // We don't need the scene anymore after this copying, as its transform
        // is no longer reachable, so there's no sense in leaving it loaded.
        yield return UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(s);

        // Run after the scene unload so that assets referenced only by that scene can be released.
        yield return Resources.UnloadUnusedAssets();
    }

    private ILeagueInfo find_league_info(LeagueType league)
    {
        // Returns the first match in the current year's warehouse, or null if none matches. That
        // warehouse must have loaded, since it is dereferenced directly.
        LeagueInfo info = this.get_cur_warehouse().GetLeagueInfos().Find(x => { return ((ILeagueInfo)x).leagueType == league; });
        return info;
    }

    private DataT find_in_any_league<DataT>(Func<ILeagueDataProvider, DataT> searcher) where DataT : class
    {
        // Slots are scanned in index order and empty ones are skipped. When two leagues both
        // resolve a value, the lower league index wins; null means no league had it.
        for (int i = 0; i < m_data_stores.Length; ++i)
        {
            if (m_data_stores[i] == null)
            {
                continue;
            }

            DataT result = searcher.Invoke(m_data_stores[i]);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    private IEventInfo get_event_info_from_any_league(EventId event_id)
    {
        return find_in_any_league((ds) => { return ds.eventList.GetById(event_id); });
    }

    private IPersona get_persona_from_any_league(PersonaId persona_id)
    {
        if (persona_id == PersonaId.CUSTOM_PLAYER_ID || persona_id == PersonaId.CAREER_PERSONA_ID)
        {
            // These two ids never reach the stores; each call returns a new CustomPlayerPersona.
            return new CustomPlayerPersona();
        }

        return find_in_any_league((ds) => { return ds.personaList.GetById(persona_id); });
    }

    private void notify_league_changed()
    {
        GSProxy.OnLeagueChanged();
    }

    private IEnumerator init_stores()
    {
        // Runs in GetValidLeagues order. Every valid league needs a LeagueInfo in the current
        // warehouse, because load_league_data_store reads info.dataStoreScene. The track list is
        // assigned only after the loop, once every store exists.
        foreach (var t in GetValidLeagues())
        {
            ILeagueInfo li = find_league_info(t);

            yield return load_league_data_store(li);
            yield return PersonaAssetWarehouse.LoadAssetsForLeague(t);
        }

        assign_global_track_list_to_all_leagues();
    }

    private void assign_global_track_list_to_all_leagues()
    {
        // Make a global track list from all the tracks in each league.
        List<ITrackInfo> tracks = new List<ITrackInfo>();
        for (int i = 0; i < m_data_stores.Length; ++i)
        {
            ILeagueDataProvider ds = m_data_stores[i];
            if (ds == null)
            {
                continue;
            }

            EventList el = ds.eventList;
            for (int j = 0; j < el.Count; ++j)
            {
                IEventInfo el_info = el[j];
                ITrackInfo el_track = el_info.track;

                // linear search, n is small.
                if (tracks.Find(o => { return o.id == el_info.track.id; }) != null)
                {
                    continue;
                }

                tracks.Add(el_track);
            }
        }

        // A single instance is shared by every store, so all leagues see the same track list.
        SimpleTrackList global_track_list = new SimpleTrackList(tracks);

        for (int i = 0; i < m_data_stores.Length; ++i)
        {
            if (m_data_stores[i] != null)
            {
                m_data_stores[i].SetTrackList(global_track_list);
            }
        }
    }

    private void destroy_stores()
    {
        for (int i = 0; i < m_data_stores.Length; ++i)
        {
            if (m_data_stores[i] != null)
            {
                // The slot is cleared as well as the object destroyed, so find_in_any_league and
                // assign_global_track_list_to_all_leagues skip it afterwards.
                UnityEngine.Object.Destroy(m_data_stores[i].gameObject);
                m_data_stores[i] = null;
            }
        }
    }

    private IEnumerator reload()
    {
        // need to nullify this so that the set function works.
        m_cur_league_info = null;

        // The steps run in order: persona assets are unloaded, stores are destroyed, then
        // init_stores rebuilds everything and init_default_league re-selects CUP.
        yield return PersonaAssetWarehouse.UnloadAssets();
        destroy_stores();
        yield return init_stores();
        yield return init_default_league();
    }

    private IEnumerator set_league(LeagueType league)
    {
        // Selecting the league that is already current changes nothing and sends no notification.
        if (m_cur_league_info != null && m_cur_league_info.leagueType == league)
        {
            yield break;
        }

        m_cur_league_info = find_league_info(league);
        // Taken straight from the array, so this is null if that league's store never loaded.
        m_cur_data_store = m_data_stores[(int)league];
        // GSProxy is told only after both the info and the store have been updated.
        notify_league_changed();
    }

    private IEnumerator init_default_league()
    {
        yield return set_league(LeagueType.CUP);
    }

    protected override void DestroyImpl()
    {
        this.destroy_stores();
    }

    // Implementation of ILeagueManager.
    public IEnumerator Init()
    {
        // first load the league warehouses.

        ProductiveCoroutine<ILeagueInfoWarehouse> ci;
        ci = new ProductiveCoroutine<ILeagueInfoWarehouse>(load_warehouse(GameYearManager.GameYear.PRESENT));
        yield return ci;
        if (ci.HasValue())
        {
            m_present_league_warehouse = ci.Value();
        }

        ci = new ProductiveCoroutine<ILeagueInfoWarehouse>(load_warehouse(GameYearManager.GameYear.FUTURE));
        yield return ci;
        if (ci.HasValue())
        {
            m_future_league_warehouse = ci.Value();
        }

        yield return init_stores();

        yield return init_default_league();

        m_inited = true;
    }

    ILeagueInfo ILeagueManager.GetCurrentLeagueInfo()
    {
        return m_cur_league_info;
    }

    ILeagueInfo ILeagueManager.GetLeagueInfo(LeagueType league)
    {
        return find_league_info(league);
    }

    ILeagueDataProvider ILeagueManager.GetCurrentLeagueDataProvider()
    {
        return m_cur_data_store;
    }

    ILeagueDataProvider ILeagueManager.GetLeagueDataProvider(LeagueType league)
    {
        // Returns null for a league whose slot was never filled.
        return m_data_stores[(int)league];
    }

    bool ILeagueManager.CurrentLeagueMatches(LeagueType league)
    {
        if (m_cur_league_info != null && m_cur_league_info.leagueType == league)
        {
            return true;
        }

        return false;
    }

    IEnumerator ILeagueManager.SetCurrentLeague(LeagueType league)
    {
        return set_league(league);
    }

    IEventInfo ILeagueManager.GetEventInfoFromAnyLeagueByEventId(EventId event_id)
    {
        return get_event_info_from_any_league(event_id);
    }

    IPersona ILeagueManager.GetPersonaFromAnyLeagueByPersonaId(PersonaId persona_id)
    {
        return get_persona_from_any_league(persona_id);
    }

    IEventSet ILeagueManager.GetEventSetFromAnyLeague(EventSetId id)
    {
        // Returns the first set with a matching id, scanning leagues in slot order and sets in
        // array order.
        return find_in_any_league((ds) =>
        {
            EventSet[] sets = ds.multiplayerEventSets;
            for (int i = 0; i < sets.Length; ++i)
            {
                if (sets[i].id == id)
                {
                    return sets[i];
                }
            }

            return null;
        });
    }

    IEnumerator ILeagueManager.Reload()
    {
        return reload();
    }

    // Static helpers belong below

    // Important - Should be lowest at "bottom" of list or the 
    // result for league will be wrong.
    public static LeagueType[] GetValidLeagues()
    {
        // A new array is built on each call, so callers may change it freely. NextHarderLeague
        // relies on this order.
        return new LeagueType[]
        {
            LeagueType.CUP,
            LeagueType.XFINITY,
            LeagueType.TRUCK
        };
    }

    public static bool IsValidLeague(LeagueType lt)
    {
        bool is_valid = false;
        // Checks every valid league without stopping early; true if any one equals lt.
        ForAllValidLeagues((valid_league) =>
        {
            if (lt == valid_league)
            {
                is_valid = true;
            }
        });

        return is_valid;
    }

    public static void ForAllValidLeagues(Action<LeagueType> f)
    {
        LeagueType[] leagues = GetValidLeagues();
        for (int i = 0; i < leagues.Length; ++i)
        {
            f(leagues[i]);
        }
    }

    public static void ForAllValidLeaguesInReverseOrder(Action<LeagueType> f)
    {
        LeagueType[] leagues = GetValidLeagues();
        for (int i = 0; i < leagues.Length; ++i)
        {
            // Visits TRUCK, then XFINITY, then CUP.
            f(leagues[leagues.Length - 1 - i]);
        }
    }

    public static LeagueType NextHarderLeague(LeagueType t)
    {
        LeagueType[] leagues = GetValidLeagues();
        for (int i = 0; i < leagues.Length; ++i)
        {
            if (leagues[i] == t)
            {
                // Steps one place toward the front of the list and stops at the front. TRUCK gives
                // XFINITY, XFINITY gives CUP, and CUP stays CUP.
                return leagues[DORNEMEXMath.iMax(0, i - 1)];
            }
        }

        // A league that is not in the list maps to CUP.
        return leagues[0];
    }

    public static LeagueType NextValidLeague(LeagueType t)
    {
        LeagueType[] leagues = GetValidLeagues();
        for (int i = 0; i < leagues.Length; ++i)
        {
            if (leagues[i] == t)
            {
                // Wraps around at the end: CUP gives XFINITY, XFINITY gives TRUCK, and TRUCK gives
                // CUP.
                return leagues[(i + 1) % leagues.Length];
            }
        }

        return leagues[0];
    }

    protected override bool IsReadyToBeUsed()
    {
        return m_inited;
    }
}

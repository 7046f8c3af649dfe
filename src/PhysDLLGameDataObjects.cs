/*
 * Holds references to the track scene objects the physics code reads: centerlines, pit stalls,
 * start/finish line, pit wall colliders, flag offset, AI exceptions, hangout zones and ghost data.
 * CompatibilityInit fills all of them by looking up scene objects by name, using the QUIET
 * verbosity setting, and takes the hangout zones from its caller. Ghost data is chosen for the
 * league currently set in the global options.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhysDLLGameDataObjects
{
    public DORNEMEXPitStalls pit_stalls;

    public DORNEMEXCenterline centerline;
    public DORNEMEXCenterline pitline1;
    public DORNEMEXCenterline pitline2;

    public MGISFLine sfline;
    public HangoutZones hangout_zones;

    public pitwall_pair pitwall_1;
    public pitwall_pair pitwall_2;

    public GameObject flag_offset;

    /// <summary>
    /// Pairs the entry and exit box colliders of one pit wall; scene names end in 1 or 2 to match
    /// pitwall_1 and pitwall_2.
    /// </summary>
    public class pitwall_pair
    {
        public pitwall_pair(BoxCollider _entry, BoxCollider _exit)
        {
            entry = _entry;
            exit = _exit;
        }

        public BoxCollider entry;
        public BoxCollider exit;
    }

    public GameObject ai_exceptions;

    public DORNEMEXGhostData ghostdata;
    /// <summary>
    /// Chooses ghost data in three steps from the child components of the provider manager's
    /// parent: an exact league match first, then the league's substitution rules tried in index
    /// order with the first match winning, and last the CUP entry, which is null if that is missing
    /// too.
    /// </summary>
    static DORNEMEXGhostData find_ghost_data_for_current_league()
    {
        DORNEMEX.LeagueType cur_league = DORNEMEXOptionsHub.GetGlobal().GetLeague();
        List<DORNEMEXGhostData> l = DORNEMEXUtil.GetChildComponents<DORNEMEXGhostData>(DORNEMEXProviderManager.GetGlobal().transform.parent);
        DORNEMEXGhostData o = l.Find(o1 => o1.GetLeague() == cur_league);
        if (o != null)
        {
            return o;
        }
        // The loop has no upper bound and ends only when GetLeagueSubstitutionRule returns null
        // for an index.
        for(int idx = 0;;idx++)
        {
            DORNEMEXGhostDataProvider.LeagueSubstitutionConversionRule lsr = DORNEMEXGhostDataProvider.GetLeagueSubstitutionRule(cur_league, idx);
            if(lsr == null)
            {
                break;
            }
            o = l.Find(o1 => o1.GetLeague() == lsr.data_league);
            if(o != null)
            {
                return o;
            }
        }
        return l.Find(o1 => o1.GetLeague() == DORNEMEX.LeagueType.CUP);
    }

    public void CompatibilityInit(HangoutZones hz)
    {
        centerline = DORNEMEXUtil.FindObjectComponent<DORNEMEXCenterline>("Centerline", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET);
        pitline1 = DORNEMEXUtil.FindObjectComponent<DORNEMEXCenterline>("PitLine1", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET);
        pitline2 = DORNEMEXUtil.FindObjectComponent<DORNEMEXCenterline>("PitLine2", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET);
        pit_stalls = DORNEMEXUtil.FindObjectComponent<DORNEMEXPitStalls>("PitStalls", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET);
        sfline = DORNEMEXUtil.FindObjectComponent<MGISFLine>("SFLine", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET);
        pitwall_1 = new pitwall_pair(DORNEMEXUtil.FindObjectComponent<BoxCollider>("WallEntry1", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET),
                                     DORNEMEXUtil.FindObjectComponent<BoxCollider>("WallExit1", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET));
        pitwall_2 = new pitwall_pair(DORNEMEXUtil.FindObjectComponent<BoxCollider>("WallEntry2", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET),
                                     DORNEMEXUtil.FindObjectComponent<BoxCollider>("WallExit2", DORNEMEXUtil.FindObjectComponentVerbosity.QUIET));
        // These two are found by hierarchy path, unlike the component lookups above;
        // GameObject.Find returns null when no active object matches.
        flag_offset = GameObject.Find("PhysDLLData/FlagOffset");
        ai_exceptions = GameObject.Find("PhysDLLData/AIExceptions");
        // Needs the global options hub and provider manager to exist when CompatibilityInit runs.
        ghostdata = find_ghost_data_for_current_league();
        hangout_zones = hz;
    }
}

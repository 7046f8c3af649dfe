/*
 * Fills an overlay library with factories keyed by name: for each of practice, qualify and race it
 * registers four session overlays under the names OverlayPolicy gives for that mode, then adds the
 * shared overlays under fixed names. Each entry is a lambda, so no overlay is built until the
 * library calls it.
 */
using Overlay;

/// <summary>
/// Builds the race day's overlays and says which features each session has.
/// </summary>
public static class OverlayFactory
{
    /// <summary>
    /// Only races have pit stops.
    /// </summary>
    public static bool ArePitTasksEnabled(PhysType.RaceMode rm)
    {
        // Practice and qualifying give false.
        return rm == PhysType.RaceMode.RM_RACE;
    }

    public static IOverlayLibrary MakeLibrary(IVisualLibrary vl)
    {
        OverlayLibrary lib = new OverlayLibrary();
        PhysType.RaceMode[] modes = { PhysType.RaceMode.RM_PRACTICE, PhysType.RaceMode.RM_QUALIFY, PhysType.RaceMode.RM_RACE };
        foreach (PhysType.RaceMode rm in modes)
        {
            // Each lambda captures m, the mode of its own pass.
            PhysType.RaceMode m = rm;
            lib.Add(OverlayPolicy.GetRaceDayMenuOverlay(m), () => new RaceDayOverlay(lib, vl, m));
            lib.Add(OverlayPolicy.GetInGameOverlay(m), () => new InGameOverlay(lib, vl, m));
            lib.Add(OverlayPolicy.GetPauseOverlay(m), () => new PauseOverlay(lib, vl, m));
            lib.Add(OverlayPolicy.GetContestResultsOverlay(m), () => new ContestResultsOverlay(lib, vl, m));
        }
        // Registered once, outside the loop, since these overlays take no mode.
        lib.Add(OverlayPolicy.RACE_INTRO_MOVIE, () => new RaceIntroMovieOverlay(lib, vl));
        lib.Add("Caution", () => new CautionOverlay(lib, vl));
        lib.Add("EventOver", () => new EventOverOverlay(lib, vl));
        lib.Add("AbandonContest", () => new AbandonContestOverlay(lib));
        lib.Add("TrackLeft", () => new EmptyOverlay("TrackLeft"));
        lib.Add("empty", () => new EmptyOverlay("empty"));
        return lib;
    }
}

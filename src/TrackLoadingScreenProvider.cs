using System.Collections;
using System.Collections.Generic;

using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.Utility.AssetBundles;
using DORNEMEX.Utility.Coroutines;

using UnityEngine;

/// <summary>
/// Loads a loading-screen sprite for an event's track from a shared asset bundle. It falls back to
/// a generic image, unloads the bundle, and wraps the sprite with the event and current league info
/// in a results object. Loading runs as a coroutine started through the singleton instance.
/// </summary>
public class TrackLoadingScreenProvider : Singleton<TrackLoadingScreenProvider>
{
    private const string            BUNDLE_NAME = "loading_screens.rab";

    /// <summary>
    /// The singleton's ToString value is passed as the coroutine's first argument, and the iterator
    /// comes from load_screen.
    /// </summary>
    public static DORNEMEXCoroutine< TrackLoadingScreenResults > LoadRandomLoadingScreenForTrack(
        IEventInfo e_info )
    {
        return DORNEMEXCoroutine< TrackLoadingScreenResults >.Start(
            Singleton< TrackLoadingScreenProvider >.Instance.ToString(),
            Singleton< TrackLoadingScreenProvider >.Instance.load_screen( e_info ) );
    }

    /// <summary>
    /// The bundle must finish loading before any asset request is made, which is why that yield
    /// comes first.
    /// </summary>
    private IEnumerator load_screen( IEventInfo e_info )
    {
        yield return AssetBundleManager.LoadBundleAsync( BUNDLE_NAME );

        // Try to get the screenshot specific for this track.

        // Loading screens are named after the track's resource id.

        string      screenshot_name = "Loading_" + e_info.track.resourceId;
        // For example, a track whose resourceId is "Oval1" looks for the sprite "Loading_Oval1".
        AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<Sprite>( BUNDLE_NAME, screenshot_name );

        yield return req;

        Sprite      screenshot = req.asset as Sprite;

        // Missing screenshot. Get the default missing image.
        if( screenshot == null )
        {
            // If the fallback sprite is also absent, screenshot stays null and is passed on as
            // null.
            req = AssetBundleManager.GetAssetFromBundleAsync<Sprite>( BUNDLE_NAME, "Loading_Missing" );
            yield return req;

            screenshot = req.asset as Sprite;
        }

        // Unloads only after both requests have finished, since they read from this bundle.
        AssetBundleManager.UnloadBundle( BUNDLE_NAME );

        // The last value yielded is the results object, which carries the current league info read
        // at this moment.
        yield return new TrackLoadingScreenResults(
            screenshot,
            e_info,
            InterfaceSingleton< LeagueManager, ILeagueManager >.Instance.GetCurrentLeagueInfo() );
    }
}

public class TrackLoadingScreenResults : ITrackLoadingScreenResults
{
    private Sprite          m_screenshot;
    private IEventInfo      m_event;
    private ILeagueInfo     m_league;

    public TrackLoadingScreenResults( Sprite screen, IEventInfo e, ILeagueInfo l )
    {
        m_screenshot = screen;
        m_event = e;
        m_league = l;
    }

    #region ITrackLoadingScreenResults impl

    public Sprite           screenshot { get { return m_screenshot; } }
    public IEventInfo       cur_event { get { return m_event; } }
    public ILeagueInfo      league { get { return m_league; } }

    #endregion  // ITrackLoadingScreenResults impl
}

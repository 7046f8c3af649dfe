using System.Collections;
using DORNEMEX;
using UnityEngine;

/// <summary>
/// A race-day visual that plays a movie (the race intro) into a render texture while its overlay
/// shows. The movie stops when the visual is disabled.
/// </summary>
public class VSMoviePlayer : MonoBehaviour
{
    [SerializeField] private string m_movie_name;
    [SerializeField] private bool m_looping = false;

    private IMovieInstance m_movie;
    private bool m_playback_started = false;

    public void StartPlaying()
    {
        stop();
        m_playback_started = false;
        m_movie = MoviePlayer.CreateRenderTextureMovie(m_movie_name, null, m_looping ? MoviePlayer.PlaybackFlags.LOOPING : MoviePlayer.PlaybackFlags.NONE);
        StartCoroutine(play(m_movie));
    }

    /// <summary>
    /// True once playback has begun; a movie that could not start counts as begun, so nothing
    /// waits on it for ever.
    /// </summary>
    public bool IsMoviePlayingOK()
    {
        return m_playback_started;
    }

    private IEnumerator play(IMovieInstance movie)
    {
        yield return movie.Play(() => { m_playback_started = true; });
        if (m_movie == movie)
        {
            stop();
        }
    }

    private void stop()
    {
        if (m_movie != null)
        {
            m_movie.Stop();
            m_movie.Dispose();
            m_movie = null;
        }
    }

    private void OnDisable()
    {
        stop();
    }
}

using System;
using System.Collections;
using DORNEMEX.Input;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Plays movies through the platform's movie player: full screen, with the menus hidden
    /// (e_on_scene_load before, e_on_pre_unload after), or into a render texture for the UI.
    /// </summary>
    public class MoviePlayer : Singleton<MoviePlayer>
    {
        [Flags]
        public enum PlaybackFlags
        {
            NONE = 0,
            /// <summary>
            /// Player 1's accept, cancel or start ends the movie.
            /// </summary>
            ALLOW_SKIP = 1,
            LOOPING = 2,
        }

        /// <summary>
        /// Raised when a full-screen movie is about to show.
        /// </summary>
        public event Action e_on_scene_load;

        /// <summary>
        /// Raised when a full-screen movie has ended, before the menus come back.
        /// </summary>
        public event Action e_on_pre_unload;

        /// <summary>
        /// One movie drawn into a render texture by a platform movie renderer.
        /// </summary>
        private class RenderTextureMovie : IMovieInstance
        {
            private readonly string m_name;
            private readonly RenderTexture m_target;
            private readonly PlaybackFlags m_flags;
            private IPlatMovieRenderer m_renderer;
            private bool m_stop_requested;

            public RenderTextureMovie(string name, RenderTexture target, PlaybackFlags flags)
            {
                m_name = name;
                m_target = target;
                m_flags = flags;
            }

            public void Create()
            {
                if (m_renderer != null)
                {
                    return;
                }
                PlatMoviePlaybackFlags pf = (m_flags & PlaybackFlags.LOOPING) != 0 ? PlatMoviePlaybackFlags.LOOP : PlatMoviePlaybackFlags.NONE;
                m_renderer = PlatformProxy.platformFeatures.GetMoviePlayer().CreateMovieRenderer(m_name, m_target, pf);
            }

            public IEnumerator Play()
            {
                return Play(null);
            }

            /// <summary>
            /// Runs until the movie ends or Stop is called.
            /// </summary>
            public IEnumerator Play(Action on_play_cb)
            {
                Create();
                m_stop_requested = false;
                yield return m_renderer.InitiatePlayback();
                if (on_play_cb != null)
                {
                    on_play_cb();
                }
                while (!m_stop_requested && m_renderer.IsPlaying())
                {
                    yield return null;
                }
                m_renderer.Stop();
            }

            public void Stop()
            {
                m_stop_requested = true;
                if (m_renderer != null)
                {
                    m_renderer.Stop();
                }
            }

            public void Pause()
            {
                if (m_renderer != null)
                {
                    m_renderer.Pause();
                }
            }

            public bool IsPlaying()
            {
                return m_renderer != null && m_renderer.IsPlaying();
            }

            public Texture GetInternalTexture()
            {
                return m_renderer == null ? null : m_renderer.GetInternalTexture();
            }

            public void Dispose()
            {
                if (m_renderer != null)
                {
                    PlatformProxy.platformFeatures.GetMoviePlayer().DestroyMovieRenderer(m_renderer);
                    m_renderer = null;
                }
            }
        }

        /// <summary>
        /// A movie made and ready to play into target (a texture of its own when null).
        /// </summary>
        public static IMovieInstance CreateRenderTextureMovie(string name, RenderTexture target, PlaybackFlags flags)
        {
            RenderTextureMovie m = new RenderTextureMovie(name, target, flags);
            m.Create();
            return m;
        }

        /// <summary>
        /// Plays a movie over the whole screen and returns when it has ended (or was skipped).
        /// </summary>
        public IEnumerator PlayFullscreenMovie(string name, PlaybackFlags flags)
        {
            UnityEngine.Debug.Log("MoviePlayer: playing " + name);
            IPlatformVsyncPolicy vsync = PlatformProxy.platformFeatures.GetVsyncPolicy();
            vsync.NotifyEnterFullscreenMovie();
            if (e_on_scene_load != null)
            {
                e_on_scene_load();
            }

            IPlayerControls pc = InputSys.Global().GetPlayerControls(0);
            // A press made before the movie does not skip it.
            pc.ClearButtonHits();

            using (IMovieInstance movie = CreateRenderTextureMovie(name, null, flags))
            {
                IEnumerator play = movie.Play();
                while (true)
                {
                    if ((flags & PlaybackFlags.ALLOW_SKIP) != 0 && skip_pressed(pc))
                    {
                        movie.Stop();
                    }
                    if (!play.MoveNext())
                    {
                        break;
                    }
                    yield return play.Current;
                }
            }

            if (e_on_pre_unload != null)
            {
                e_on_pre_unload();
            }
            vsync.NotifyLeaveFullscreenMovie();
            UnityEngine.Debug.Log("MoviePlayer: done with " + name);
        }

        private static bool skip_pressed(IPlayerControls pc)
        {
            return pc.ButtonHit(GameDigitalControlType.UI_ACCEPT)
                || pc.ButtonHit(GameDigitalControlType.UI_CANCEL)
                || pc.ButtonHit(GameDigitalControlType.UI_START);
        }
    }
}

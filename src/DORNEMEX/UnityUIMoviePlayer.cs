/*
 * Plays a movie into a render texture and exposes it through a material, falling back to a black
 * unlit material when no movie frame is available. Only one movie is held at a time: KillPlayback
 * or TerminatePlaybackImmediately must release it before PlayMovie can start another.
 */
using System.Collections;
using UnityEngine;

namespace DORNEMEX
{
	public class UnityUIMoviePlayer : MonoBehaviour, IUIMoviePlayer
	{
		private Material m_mat;
		private Material m_black_mat;
		IMovieInstance m_mov = null;

		/// <summary>
		/// The Conditional attribute removes calls to this method unless VERBOSE is defined.
		/// </summary>
		[System.Diagnostics.Conditional( "VERBOSE" )]
		private static void warn_verbose( string fmt, params object[] args )
		{
			// empty on purpose
			
		}

		private string get_movie_shader_name()
		{
			if( Application.isEditor )
			{
				return "Unlit/UnityUIMovieShader";
			}

			// Device and Editor messed up. Convert color space on Editor side, bypass on device.
			return "Unlit/Texture";
		}

		private void Start()
		{
			m_black_mat = new Material( Shader.Find( "Unlit/Texture" ) );
			m_black_mat.mainTexture = Texture2D.blackTexture;
		}

		IEnumerator IUIMoviePlayer.PlayMovie( string name, MoviePlayer.PlaybackFlags flags )
		{	
			// A second PlayMovie while a movie is held ends at once and keeps the existing movie.
			if( m_mov != null )
			{
				yield break;
			}
			
			m_mat = new Material( Shader.Find( get_movie_shader_name() ) );

			m_mov = MoviePlayer.CreateRenderTextureMovie( name, null, flags );
			m_mat.mainTexture = m_mov.GetInternalTexture();
			
			yield return m_mov.Play();
		}

		IEnumerator IUIMoviePlayer.KillPlayback()
		{
			if( m_mov == null )
			{
				yield break;
			}

			m_mov.Stop();

			// Waits frame by frame until the movie reports it has stopped, and only then disposes
			// it and destroys the material.
			while( m_mov.IsPlaying() )
			{
				yield return null;
			}

			m_mov.Dispose();
			m_mov = null;

			Destroy( m_mat );
			m_mat = null;
		}

		void IUIMoviePlayer.TerminatePlaybackImmediately()
		{
			if( m_mov != null )
			{
				if( m_mov.IsPlaying() )
				{
					m_mov.Stop();
				}

				m_mov.Dispose();
				m_mov = null;
			}

			if( m_mat != null )
			{
				Destroy( m_mat );
				m_mat = null;
			}
		}

		Material IUIMoviePlayer.GetMovieMaterial()
		{
			if( m_mat != null && m_mov != null && m_mov.IsPlaying() )
			{
				Texture mov_tex = m_mov.GetInternalTexture();
				
				if( mov_tex != null )
				{
					m_mat.mainTexture = mov_tex;
					return m_mat;
				}
			} 
			
			// Returned when the movie material is missing, the movie is not playing, or it has no
			// texture yet, so callers get black instead of a stale frame.
			return m_black_mat;
		}

		bool IUIMoviePlayer.IsPlaying()
		{
			if( m_mov != null )
			{
				return m_mov.IsPlaying();
			}

			return false;
		}
	}
}

/*
 * Keeps the front-end UI object alive across scene loads, registers it with UISceneManager as the
 * "FrontEndUI" scene, and offers enable, disable and query calls through the stored handle. It
 * hooks MoviePlayer's scene-load and pre-unload events: a movie start darkens the screen and hides
 * the movie-hidden objects, and the matching unload restores them. While a career is in progress,
 * only the darkener is pushed and popped, and the objects are left as they are. Callers can switch
 * a separate list of objects off or on for career screens.
 */
using UnityEngine;
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;

namespace DORNEMEX.UI
{
	public class UISceneWrangler : MonoPersistentLazySingleton< UISceneWrangler >
    {
        [SerializeField] private GameObject m_uiObject;
		[SerializeField] private GameObject[] m_uiObjectToHideForMovies;
        [SerializeField] private GameObject[] m_uiObjectsToHideForCareer;

		/// <summary>
		/// Handle returned by AddScene in ConnectUpSceneToUI. EnableScene, DisableScene and
		/// IsSceneEnabled all pass it back, so they rely on Start having run first.
		/// </summary>
		private UISceneManager.SceneHandle m_vlh;

		private void Start()
		{
            DontDestroyOnLoad( m_uiObject ); 
			MoviePlayer.Instance.e_on_scene_load += PreMovie;
			MoviePlayer.Instance.e_on_pre_unload += PostMovie;
			ConnectUpSceneToUI();
		}

        /// <summary>
        /// A career counts as in progress whenever the game state returns a non-null career
        /// progress object.
        /// </summary>
        private bool is_in_career()
        {
            DORNEMEX.GameState.ICareerProgress c = DORNEMEX.GameState.GSProxy.gameState.GetCareerProgress();

            return c != null;
        }

        /// <summary>
        /// Disabled the Non-Career UI for when a movie is playing
        /// </summary>
        private void PreMovie()
        {
            HideForMovies();
        }

        /// <summary>
        /// Re-Enabled the Non-Career UI for when a movie is DONE playing
        /// </summary>
        private void PostMovie()
        {
            ShowWhenDoneWithMovies();
        }

        protected override void OnDestroy()
        {
            // Unsubscribes only when a MoviePlayer exists, so teardown does not reach for
            // MoviePlayer.Instance otherwise.
            if (MoviePlayer.isInstantiated)
            {
                MoviePlayer.Instance.e_on_scene_load -= PreMovie;
                MoviePlayer.Instance.e_on_pre_unload -= PostMovie;
            }

            if (m_uiObject != null)
            {
                // The UI object was detached with DontDestroyOnLoad, so it would outlive this
                // component unless it is destroyed here.
                Destroy(m_uiObject);
            }

            base.OnDestroy();
        }

        public void ConnectUpSceneToUI()
        {
			m_vlh = UISceneManager.Instance.AddScene( "FrontEndUI", m_uiObject );
        }

		public void DisableScene()
		{
			DontDestroyOnLoad( m_uiObject );
			UISceneManager.Instance.DisableScene( m_vlh );	
		}

		public void EnableScene()
		{
			UISceneManager.Instance.EnableScene( m_vlh );
		}

		public bool IsSceneEnabled()
		{
			return UISceneManager.Instance.IsSceneActive( m_vlh );
		}

		/// <summary>
		/// Hide when the movie is Playing
		/// Based on if the user is playing career or not.
		/// </summary>
		public void HideForMovies()
		{
			MUI_ScreenDarkener dark = UI_Attach.Instance.GetScreenDarkenerAttachPoint().GetComponent<MUI_ScreenDarkener>();

			if(dark != null)
            {
				// The darkener is pushed under the "PlayingMovie" key before the career check, so
				// it also darkens career movies. ShowWhenDoneWithMovies pops the same key.
				dark.PushDarkener("PlayingMovie", true);
            }

            if(is_in_career())
            {
                return;
            }

            // Null entries in the serialized array are skipped.
            for (int i = 0; i < m_uiObjectToHideForMovies.Length; i++)
            {
                if (m_uiObjectToHideForMovies[i] != null)
                    m_uiObjectToHideForMovies[i].SetActive(false);
            }
        }

        /// <summary>
        /// Show when the movie is done.
        /// Based on if the user is playing career or not.
        /// </summary>
        public void ShowWhenDoneWithMovies()
        {
            // Restores the objects only outside a career, which mirrors the hide step in
            // HideForMovies.
            if(!is_in_career())
            {
                for (int i = 0; i < m_uiObjectToHideForMovies.Length; i++)
                {
                    if (m_uiObjectToHideForMovies[i] != null)
                        m_uiObjectToHideForMovies[i].SetActive(true);
                }
            }

			MUI_ScreenDarkener dark = UI_Attach.Instance.GetScreenDarkenerAttachPoint().GetComponent<MUI_ScreenDarkener>();
			
			if( dark != null )
            {
				dark.PopDarkener("PlayingMovie");
            }
        }

        /// <summary>
        /// Turns the Non-Career UI off
        /// </summary>
        public void TurnOffNonCareerUIObjects()
        {
            for (int i = 0; i < m_uiObjectsToHideForCareer.Length; i++)
            {
                if (m_uiObjectsToHideForCareer[i] != null)
                    m_uiObjectsToHideForCareer[i].SetActive(false);
            }
        }

        /// <summary>
        /// Turns the Non-Career UI on
        /// </summary>
        public void TurnOnNonCareerUIObjects()
        {
            for (int i = 0; i < m_uiObjectsToHideForCareer.Length; i++)
            {
                if (m_uiObjectsToHideForCareer[i] != null)
                    m_uiObjectsToHideForCareer[i].SetActive(true);
            }
        }
    }
}

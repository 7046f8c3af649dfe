using DORNEMEX.Types;
using DORNEMEX.UI.Elements;
using UnityEngine;

namespace DORNEMEX.UI.Attach
{
    /// <summary>
    /// The front end's fixed points: where screens and popups are parented, the shared screen
    /// darkener and fader, and the canvas movies play on (with its movie player). A point the scene
    /// does not give is made under this object when it wakes, as a blank view of the script it
    /// needs.
    /// </summary>
    public class UI_Attach : MonoPersistentSingleton<UI_Attach>, IUIAttachPoint
    {
        [SerializeField] private GameObject m_screen_attach_point;
        [SerializeField] private GameObject m_popup_attach_point;
        [SerializeField] private GameObject m_screen_darkener_attach_point;
        [SerializeField] private GameObject m_screen_fader_attach_point;
        [SerializeField] private UIMovieController m_video_canvas;

        protected override void Awake()
        {
            base.Awake();
            if (m_screen_attach_point == null)
            {
                m_screen_attach_point = make_point("ScreenAttachPoint");
            }
            if (m_popup_attach_point == null)
            {
                // Made after the screen point, so popups sit in front of screens.
                m_popup_attach_point = make_point("PopupAttachPoint");
            }
            if (m_screen_darkener_attach_point == null)
            {
                m_screen_darkener_attach_point = Player.BlankView(typeof(MUI_ScreenDarkener), transform).gameObject;
            }
            if (m_screen_fader_attach_point == null)
            {
                m_screen_fader_attach_point = Player.BlankView(typeof(MUI_ScreenFader), transform).gameObject;
            }
            if (m_video_canvas == null)
            {
                m_video_canvas = (UIMovieController)Player.BlankView(typeof(UIMovieController), transform);
                m_video_canvas.gameObject.AddComponent<UnityUIMoviePlayer>();
            }
            // The canvas plays its movies through the player beside it.
            m_video_canvas.SetPlayer(m_video_canvas.GetComponent<UnityUIMoviePlayer>());
        }

        private GameObject make_point(string point_name)
        {
            GameObject point = new GameObject(point_name);
            point.transform.SetParent(transform, false);
            return point;
        }

        public GameObject GetScreenAttachPoint()
        {
            return m_screen_attach_point;
        }

        public GameObject GetPopupAttachPoint()
        {
            return m_popup_attach_point;
        }

        public GameObject GetScreenDarkenerAttachPoint()
        {
            return m_screen_darkener_attach_point;
        }

        public GameObject GetScreenFaderAttachPoint()
        {
            return m_screen_fader_attach_point;
        }

        public UIMovieController GetVideoCanvasObject()
        {
            return m_video_canvas;
        }
    }
}

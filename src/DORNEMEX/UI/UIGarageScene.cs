/*
 * Holds the garage scene's cameras, turntable, anchors and lighting sets, and hands them to the
 * front end. On Awake it registers itself with UIGarage and on destroy it unregisters, so static
 * callers reach it only while the scene is loaded. Most calls check their serialized reference and
 * do nothing when it is missing. The turntable, main camera and zoom accessors have no such check.
 * The two lighting sets are exclusive: switching to one turns the other off.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace DORNEMEX.UI
{
    /// <summary>
    /// The script of the garage scene: the main camera and its animator, the car turntable, the
    /// camera anchors of the character creator, paint kit and photo booth, and the two sets of
    /// lights and effects (paint kit and character creator).
    /// </summary>
    public class UIGarageScene : MonoBehaviour
    {
        /// <summary>
        /// Trigger names passed to Animator.SetTrigger; each must match a trigger parameter in the
        /// camera animator's controller.
        /// </summary>
        private const string CAR_CHOOSER_TRIGGER = "CarChooser";
        private const string CAR_CHOOSER_WIDE_TRIGGER = "CarChooserWide";
        private const string CHAMPIONSHIP_TRIGGER = "Championship";

        /// <summary>
        /// ToggleGarage shows or hides everything under this root.
        /// </summary>
        [SerializeField] private GameObject m_garage_root;
        [SerializeField] private Camera m_main_camera;
        [SerializeField] private Animator m_camera_animator;
        /// <summary>
        /// SetupReflectionCamera moves this camera under another camera and copies that camera's
        /// lens.
        /// </summary>
        [SerializeField] private Camera m_reflection_camera;

        /// <summary>
        /// Turns with the car; its rotation is what the car rotation calls set.
        /// </summary>
        [SerializeField] private Transform m_turntable;

        /// <summary>
        /// Moves the camera along its forward axis for the user's zoom.
        /// </summary>
        [SerializeField] private Transform m_zoom_transform;

        [SerializeField] private Transform m_character_creator_camera_anchor;
        [SerializeField] private Transform m_paint_kit_camera_anchor;
        [SerializeField] private Transform m_photo_booth_camera_anchor;
        /// <summary>
        /// Returned as they are, for the character creator to place its camera and rotater from.
        /// </summary>
        [SerializeField] private GameObject m_character_creator_camera_placement;
        [SerializeField] private GameObject m_character_creator_rotater_placement;

        [SerializeField] private GameObject m_paint_kit_lighting_and_effects;
        [SerializeField] private GameObject m_character_creator_lighting_and_effects;

        /// <summary>
        /// Covers the garage camera's picture while it is faded out.
        /// </summary>
        [SerializeField] private GameObject m_camera_fader;

        /// <summary>
        /// Defaults for ApplyGarageLighting; the inspector may override them.
        /// </summary>
        [SerializeField] private Color m_ambient_sky_color = new Color(0.212f, 0.227f, 0.259f);
        [SerializeField] private Color m_ambient_equator_color = new Color(0.114f, 0.125f, 0.133f);
        [SerializeField] private Color m_ambient_ground_color = new Color(0.047f, 0.043f, 0.035f);

        private void Awake()
        {
            // A second garage scene would replace this one in UIGarage. Unregister clears the
            // reference only if it still points here, so destroying an older scene leaves a newer
            // one registered.
            UIGarage.Register(this);
        }

        private void OnDestroy()
        {
            UIGarage.Unregister(this);
        }

        public Camera GetMainCamera()
        {
            return m_main_camera;
        }

        public void ToggleGarage(bool on)
        {
            if (m_garage_root != null)
            {
                m_garage_root.SetActive(on);
            }
        }

        public void EnableGarageCameraAnimator(bool enable)
        {
            if (m_camera_animator != null)
            {
                m_camera_animator.enabled = enable;
            }
        }

        /// <summary>
        /// The reflection camera follows the given camera's place and lens.
        /// </summary>
        public void SetupReflectionCamera(Camera cam)
        {
            if (m_reflection_camera == null || cam == null)
            {
                return;
            }

            // Parenting with worldPositionStays false, then zeroing the local pose, puts the
            // reflection camera exactly at cam's pivot. From then on it follows cam's moves.
            m_reflection_camera.transform.SetParent(cam.transform, false);
            m_reflection_camera.transform.localPosition = Vector3.zero;
            m_reflection_camera.transform.localRotation = Quaternion.identity;
            // The lens values are copied once; later changes to cam's field of view or clip planes
            // are not followed.
            m_reflection_camera.fieldOfView = cam.fieldOfView;
            m_reflection_camera.nearClipPlane = cam.nearClipPlane;
            m_reflection_camera.farClipPlane = cam.farClipPlane;
        }

        private void set_lighting(bool character_creator)
        {
            if (m_paint_kit_lighting_and_effects != null)
            {
                // Only one set is active: set_lighting(true) turns paint kit off and character
                // creator on, and false does the reverse.
                m_paint_kit_lighting_and_effects.SetActive(!character_creator);
            }
            if (m_character_creator_lighting_and_effects != null)
            {
                m_character_creator_lighting_and_effects.SetActive(character_creator);
            }
        }

        public void SwitchToPaintKitLightingAndEffects()
        {
            set_lighting(false);
        }

        public void SwitchToCharacterCreatorLightingAndEffects()
        {
            set_lighting(true);
        }

        private void set_camera_trigger(string trigger)
        {
            if (m_camera_animator != null)
            {
                m_camera_animator.SetTrigger(trigger);
            }
        }

        public void SwitchToCarChooserAnim(bool wide)
        {
            // wide picks the wide car chooser shot instead of the normal one.
            set_camera_trigger(wide ? CAR_CHOOSER_WIDE_TRIGGER : CAR_CHOOSER_TRIGGER);
        }

        public void SwitchToChampionshipAnim()
        {
            set_camera_trigger(CHAMPIONSHIP_TRIGGER);
        }

        private static void attach(Transform xform, Transform anchor)
        {
            if (anchor != null)
            {
                // With worldPositionStays false, the transform keeps its local offset and takes
                // the anchor's pose. A missing anchor leaves it where it is.
                xform.SetParent(anchor, false);
            }
        }

        public void CharacterCreatorAttachCamera(Transform xform)
        {
            attach(xform, m_character_creator_camera_anchor);
        }

        public void PaintKitAttachCamera(Transform xform)
        {
            attach(xform, m_paint_kit_camera_anchor);
        }

        public void PhotoBoothAttachCamera(Transform xform)
        {
            attach(xform, m_photo_booth_camera_anchor);
        }

        public GameObject GetCharacterCreatorCameraPlacement()
        {
            return m_character_creator_camera_placement;
        }

        public GameObject GetCharacterCreatorRotaterPlacement()
        {
            return m_character_creator_rotater_placement;
        }

        public void ForceFadeGarageCamera(bool faded)
        {
            if (m_camera_fader != null)
            {
                // Active means faded: the fader object covers the garage camera's picture.
                m_camera_fader.SetActive(faded);
            }
        }

        public Vector3 GetWorldRelativeRotation()
        {
            // World-space angles, read back by Unity in the range 0 to 360; setting -90 on an axis
            // reads back as 270.
            return m_turntable.eulerAngles;
        }

        public void SetWorldRelativeRotation(Vector3 euler)
        {
            m_turntable.eulerAngles = euler;
        }

        public Vector3 GetCameraLocalRotation()
        {
            // Local to the camera's parent, so the result changes with the parent under which the
            // camera sits.
            return m_main_camera.transform.localEulerAngles;
        }

        public void SetCameraLocalRotation(Vector3 euler)
        {
            m_main_camera.transform.localEulerAngles = euler;
        }

        public Vector3 GetCameraLocalPosition()
        {
            return m_main_camera.transform.localPosition;
        }

        public void SetCameraLocalPosition(Vector3 pos)
        {
            m_main_camera.transform.localPosition = pos;
        }

        public Transform GetZoomTransform()
        {
            return m_zoom_transform;
        }

        public void SetZoomPosition(Vector3 local_pos)
        {
            // Moves only the zoom transform, leaving the camera's own local position alone.
            m_zoom_transform.localPosition = local_pos;
        }

        /// <summary>
        /// The garage's trilight ambient lighting.
        /// </summary>
        public void ApplyGarageLighting()
        {
            // Trilight blends the sky, equator and ground colours from top to bottom. In this mode
            // ambientLight is the sky colour. These are global render settings, so they stay until
            // another screen changes them; UIGarage.SetGarageLighting calls this again to put them
            // back.
            RenderSettings.ambientMode = AmbientMode.Trilight;
            RenderSettings.ambientLight = m_ambient_sky_color;
            RenderSettings.ambientEquatorColor = m_ambient_equator_color;
            RenderSettings.ambientGroundColor = m_ambient_ground_color;
        }
    }
}

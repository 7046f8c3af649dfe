/*
 * A list entry that shows a title and the controller image for the current platform, with
 * selection shown through an overlapping-button animation system. Start initialises that system,
 * and the IMachListable calls map selection, deselection and interaction onto it. SetData picks
 * the controller image, applies the state, sets visibility and writes the title at once. Update
 * then rewrites the title every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {
	using BaseType 					= AMachVisual;
	using IMachListableTypePassback = IMachListable<IMachMenuButtonDisplayable>;	
	
	public class InputListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		[SerializeField] private TMPro.TextMeshProUGUI m_title_text;
		[SerializeField] private GameObject m_ps4_Controller;
		[SerializeField] private GameObject m_xbox_Controller;
		[SerializeField] private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;

		private IMachMenuButtonDisplayable m_data;

		private void set_state_to_regular(bool instant) {
			m_overlaping_button_anim_sys.SetSelected(false, instant);
		}

		private void set_state_to_disabled(bool instant) {
			m_overlaping_button_anim_sys.SetSelected(false, instant);
		}

		private void set_state_to_selected(bool instant) {
			m_overlaping_button_anim_sys.SetSelected(true, instant);
		}

		/// <summary>
		/// Disabled and regular both clear the selection, but they are kept as separate paths. Both
		/// animate rather than snap.
		/// </summary>
		private void set_state_to_deselected() {
			if(!m_data.IsEnabled()) {
				set_state_to_disabled(false);
			} else {
				set_state_to_regular(false);
			}
		}

		private void Start() {
			m_overlaping_button_anim_sys.Init();
		}

		/// <summary>
		/// The title is refreshed each frame, so a changing GetTitle shows up without a new
		/// SetData.
		/// </summary>
		private void update_helper(string title) {
			m_title_text.text = title;
		}

		private void do_update() {
			if(m_data != null) {
				update_helper(m_data.GetTitle());
			} else {
				update_helper(string.Empty);
			}
		}

		private void Update() {
			do_update();
		}

		#region IMachListable implementation
		void IMachListableTypePassback.SetData (IMachMenuButtonDisplayable data)
		{
			m_data = data;

			// Only PS4 shows the PS4 controller. Every other platform shows the Xbox one.
			PlatformType.Platform platform = PlatformProxy.platformFeatures.GetPlatformType().platform;

			if(m_ps4_Controller != null) {
				m_ps4_Controller.SetActive(platform == PlatformType.Platform.PS4);
			}

			if(m_xbox_Controller != null) {
				m_xbox_Controller.SetActive(platform != PlatformType.Platform.PS4);
			}

			// A row the animation system still reports as selected animates back to selected.
			// Otherwise it snaps instantly to regular or disabled, so reused rows do not play a
			// transition.
			if(m_data.IsEnabled()) {
				if(m_overlaping_button_anim_sys.GetSelected()) {
					set_state_to_selected(false);
				} else {
					set_state_to_regular(true);
				}
			} else {
				set_state_to_disabled(true);
			}

			gameObject.SetActive(m_data.IsVisible());
			// Writes the title now instead of waiting for the next Update.
			do_update();
		}

		void IMachListableTypePassback.OnSelected ()
		{
			set_state_to_selected(false);
		}

		IEnumerator IMachListableTypePassback.OnInteracted ()
		{
			yield return m_overlaping_button_anim_sys.OnInteracted();
		}

		void IMachListableTypePassback.OnDeselected ()
		{
			set_state_to_deselected();
		}

		/// <summary>
		/// The query methods read m_data, so SetData must come first.
		/// </summary>
		bool IMachListableTypePassback.IsEnabled ()
		{
			return m_data.IsEnabled();
		}

		bool IMachListableTypePassback.IsSelectable ()
		{
			return m_data.IsSelectable();
		}

		bool IMachListableTypePassback.IsVisible ()
		{
			return m_data.IsVisible();
		}
		#endregion
	}
}

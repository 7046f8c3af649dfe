/*
 * A horizontal driver picker that pads the driver list with blank entries, builds its own row of
 * regular buttons plus three highlighted buttons, and hands both to the base menu controller.
 * Whenever the selected driver changes, it updates the headshot, fetches that driver's car
 * appearances and applies the first one to the UI car. NextPaintjob then cycles through the
 * remaining appearances. The paint scheme counter and name are filled in by a callback that the
 * car invokes, and the paint scheme button animates on or off only when its visibility actually
 * changes. Initialize has to run before the other public methods, because m_car_appearances is
 * only filled by select_driver.
 */
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Screens.Common_MachDriverSelection;
using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.MachUI;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	public class MachDriverIdHorizontalMenuController : MachHorizontalMenuController<MachTwoLineMenuDataElement, MachHorizontalMenuTwoLineButton>
	{
		[SerializeField] MachHorizontalMenuTwoLineButton m_button_selected_prefab;
		[SerializeField] MachHorizontalMenuTwoLineButton m_button_deselected_prefab;
		[SerializeField] MUI_DriverHeadshot m_headshot;

		[SerializeField] Animator m_paintjob_anim;
		[SerializeField] TMPro.TextMeshProUGUI m_paintjob_text;

		List<CarAppearanceId> m_car_appearances;
		CarAppearanceId m_selected_appearance;
		bool m_showing_paint_scheme_button = false;

		/// <summary>
		/// Padding entry with no persona payload and empty labels, enabled and visible but not
		/// selectable.
		/// </summary>
		MachTwoLineMenuDataElement make_blank_data_element() { return make_data_element(null, string.Empty, string.Empty, true, false, true); }

		MachTwoLineMenuDataElement make_data_element(PersonaId payload, string label, string label2, bool is_enabled, bool is_selectable, bool is_visible)
		{
			var element = new MachTwoLineMenuDataElement(label, label2, is_enabled, is_selectable, is_visible);
			element.SetPayload<PersonaId>(payload);
			return element;
		}

		/// <summary>
		/// Position is zeroed before scaling, then set on x only, so each button sits at its local
		/// x with y and z at zero.
		/// </summary>
		MachHorizontalMenuTwoLineButton make_visual_element(bool is_highlighted, Transform p_xform, float x)
		{
			// The prefab is picked by the highlight flag, and the new button is parented under the
			// given attach point.
			var b = GameObject.Instantiate(is_highlighted ? m_button_selected_prefab : m_button_deselected_prefab, p_xform);
			b.transform.localPosition = Vector3.zero;
			b.transform.localScale = Vector3.one;
			b.transform.localPosition = new Vector3(x, 0, 0);

			return b;
		}

		public IEnumerator Initialize(List<MachTwoLineMenuDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			// A window size that is unset or not positive falls back to 5.
			int window_size = m_window_size <= 0 ? 5 : m_window_size;
			// This works out to window_size + 1, so a window of 5 gives 6 regular buttons.
			int BUTTON_COUNT = window_size - 1 + 2; // always one on either side

			// For a non-looping list, one blank goes in front and window_size blanks go after, so
			// 3 drivers with a window of 5 become 9 entries. The caller's list is changed in
			// place.
			if (!m_list_loops)
			{
				data_list.Insert(0, make_blank_data_element());
				for (int i = 0; i < window_size; ++i)
				{
					data_list.Add(make_blank_data_element());
				}
			}

			// initialize the menu
			List<MachHorizontalMenuTwoLineButton> regular_btns = new List<MachHorizontalMenuTwoLineButton>();
			List<MachHorizontalMenuTwoLineButton> highlighted_btns = new List<MachHorizontalMenuTwoLineButton>();

			// NOTE: set the rest of the visual buttons off to the side.  Used to prevent flashing and force lazy aqcuisition
			for (int i = 0; i < BUTTON_COUNT; ++i)
			{
				// Regular buttons run left to right from x 0, one button width apart.
				float x = i * m_button_width;
				regular_btns.Add(make_visual_element(false, m_buttons_attach_point, x));
			}

			// The three highlighted buttons sit at x = -width, 0 and +width, and each is put in
			// its selected state immediately.
			for (int i = 0; i < 3; ++i)
			{
				float x = (i - 1) * m_button_width;
				MachHorizontalMenuTwoLineButton b = make_visual_element(true, m_highlight_buttons_attach_point, x) as MachHorizontalMenuTwoLineButton;
				var listable = b as IMachListable<IMachMenuButtonDisplayable>;
				listable.OnSelected();
				highlighted_btns.Add(b);
			}

			// initialize the menu
			init_list_controller<MachTwoLineMenuDataElement, MachHorizontalMenuTwoLineButton>(
				data_list,
				regular_btns,
				highlighted_btns,
				starting_id,
				anim_sys,
				HistoryPreference.DontUseHistory);

			// Starting the off transition at normalized time 1 jumps it to its end, so the paint
			// scheme button starts hidden, matching m_showing_paint_scheme_button being false.
			m_paintjob_anim.Play("PaintScheme_TransitionOff", 0, 1.0f);

			IPersona initial_persona = GetSelectedPayload<IPersona>();
			// The first driver waits for the full, non-quick car appearance change.
			yield return select_driver(initial_persona, true);
		}

		public IEnumerator NextPaintjob()
		{
			// With one appearance or none, nothing happens and no sound plays.
			if (m_car_appearances.Count > 1)
			{
				m_paintjob_anim.Play("PaintSchemePressed", 0, 0.0f);

				DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.AltAction);

				// The next index wraps: with 3 appearances and index 2 selected, (2 + 1) % 3 = 0.
				// An appearance that is not found gives -1, which steps to index 0.
				int old_idx = m_car_appearances.FindIndex(x => x == m_selected_appearance);
				int cur_idx = old_idx + 1;
				cur_idx %= m_car_appearances.Count;

				yield return set_car_appearance(GetSelectedPayload<IPersona>().id, cur_idx, false);
			}
		}

		IEnumerator select_driver(IPersona persona, bool wait_for_car_appearance)
		{
			// The appearance list is replaced for each driver, and NextPaintjob and
			// HasMoreThanOnePaintScheme read it afterwards.
			m_car_appearances = CarAppearanceManager.GetCarAppearancesForPersona(persona.id, true);
			m_headshot.SetPersona(persona, false, false);

			// When waiting, the caller yields until the car is updated. Otherwise the update runs
			// as a separate coroutine and this method returns at once, so a menu scroll can follow
			// without delay.
			if (wait_for_car_appearance)
			{
				yield return set_car_appearance(persona.id, 0, wait_for_car_appearance);
			}
			else
			{
				DORNEMEX.Utility.Coroutines.DORNEMEXCoroutine.StartCoroutine(set_car_appearance(persona.id, 0, wait_for_car_appearance));
			}
		}

		void adjust_car_paintscheme_display(DLCPaintSchemeStruct driver_display)
		{
			set_paintjob_visibility(driver_display.display_paintjob);

			if (driver_display.display_paintjob)
			{
				// The text reads as count then name, for example "2/4 " followed by the name, with
				// a color prefix before each part. The index arrives already one-based.
				m_paintjob_text.text = MachStyleSupplier.bonusContentPaintSchemeCountTextColor + driver_display.paint_job_idx + "/" + driver_display.paint_job_total + " " + MachStyleSupplier.bonusContentPaintSchemeTitleTextColor + driver_display.paintjob_name;
			}
		}

		void set_paintjob_visibility(bool is_visible)
		{
			// This guard stops the transition from restarting when the visibility is unchanged.
			if (m_showing_paint_scheme_button != is_visible)
			{
				m_showing_paint_scheme_button = is_visible;
				m_paintjob_anim.Play(is_visible ? "PaintScheme_TransitionOn" : "PaintScheme_TransitionOff");
			}
		}

		IEnumerator set_car_appearance(PersonaId persona_id, int appearance_idx, bool must_wait)
		{
			int cur_idx = appearance_idx;
			// A negative index is clamped to the first appearance.
			if (cur_idx < 0)
			{
				cur_idx = 0;
			}

			m_selected_appearance = m_car_appearances[cur_idx];

			// The car calls this with the applied appearance. The counter is shown only when there
			// is more than one appearance, so index 1 of 3 displays as 2/3.
			UICar.CarAppearanceOnChangeFunc update_car_paintscheme_display = x =>
			{
				DLCPaintSchemeStruct displayed_values = new DLCPaintSchemeStruct(m_car_appearances.Count > 1, x.displayName, cur_idx + 1, m_car_appearances.Count);
				adjust_car_paintscheme_display(displayed_values);
			};

			// must_wait chooses the full SetCarAppearance over SetCarAppearanceQuick.
			if (must_wait)
			{
				yield return UICar.SetCarAppearance(m_selected_appearance, update_car_paintscheme_display);
			}
			else
			{
				yield return UICar.SetCarAppearanceQuick(m_selected_appearance, update_car_paintscheme_display);
			}
		}

		public bool HasMoreThanOnePaintScheme()
		{
			return m_car_appearances.Count > 1;
		}

		public CarAppearanceId GetSelectedCarAppearance()
		{
			return m_selected_appearance;
		}

		public IEnumerator DriverSelectLeft()
		{
			// The left neighbour's persona is read before the menu scrolls, so the headshot and
			// car change begins before SelectLeft runs.
			IPersona next_driver = GetLeftPayload<IPersona>();

			yield return select_driver(next_driver, false);

			yield return SelectLeft();
		}

		public IEnumerator DriverSelectRight()
		{
			// Mirrors DriverSelectLeft with the right neighbour's persona.
			IPersona next_driver = GetRightPayload<IPersona>();

			yield return select_driver(next_driver, false);

			yield return SelectRight();
		}
	}
}

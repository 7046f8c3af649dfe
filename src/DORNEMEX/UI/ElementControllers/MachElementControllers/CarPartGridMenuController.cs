/*
 * Grid menu of car part catalog tiles. Initialize gathers the tiles from the attach point's
 * children, gives each one the animation system and calls Init on it. It then passes the tiles and
 * the data to the base grid controller. Four coroutines slide the whole grid on or off from the
 * left or right. They play named states on m_anim through the base controller's m_anim_sys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class CarPartGridMenuController : MachGridController<CarPartCatalogDataElement, CarPartGridTileVisualElement>
	{
		[SerializeField]
		private Transform m_button_attach_point;

		[SerializeField]
		private Animator m_anim;

		private const string ANIM_TRANSITION_ON_LEFT = "OnLeft";
		private const string ANIM_TRANSITION_OFF_LEFT = "OffLeft";
		private const string ANIM_TRANSITION_ON_RIGHT = "OnRight";
		private const string ANIM_TRANSITION_OFF_RIGHT = "OffRight";

		public CarPartGridMenuController() : base() { }

		public void Initialize(List<CarPartCatalogDataElement> data_list, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			List<CarPartGridTileVisualElement> part_card_tiles = new List<CarPartGridTileVisualElement>();

			for (int i = 0; i < m_button_attach_point.childCount; i++)
			{
				Transform child = m_button_attach_point.GetChild(i);
				CarPartGridTileVisualElement part_card = child.GetComponent<CarPartGridTileVisualElement>();
				part_card_tiles.Add(part_card);
				// Tiles are set up in child order, and each tile gets the animation system before
				// its Init call.
				part_card.SetAnimSystem(anim_sys);
				part_card.Init();
			}

			init_grid_controller(data_list, part_card_tiles, starting_id, anim_sys);
		}

		public IEnumerator present_grid_left()
		{
			// The false arguments mean not skippable here and non-looping in PlayTransition, so
			// the coroutine ends when the OnLeft state finishes.
			DORNEMEXAnimator transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON_LEFT, false);

			yield return m_anim_sys.PlayTransition(transition_on, false);
		}

		public IEnumerator unpresent_grid_left()
		{
			// Counterpart of present_grid_left that plays OffLeft; the right-side pair works the
			// same way with OnRight and OffRight.
			DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF_LEFT, false);
			
			yield return m_anim_sys.PlayTransition(transition_off, false);
		}

		public IEnumerator present_grid_right()
		{
			DORNEMEXAnimator transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON_RIGHT, false);

			yield return m_anim_sys.PlayTransition(transition_on, false);
		}

		public IEnumerator unpresent_grid_right()
		{
			DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF_RIGHT, false);

			yield return m_anim_sys.PlayTransition(transition_off, false);
		}
	}
}

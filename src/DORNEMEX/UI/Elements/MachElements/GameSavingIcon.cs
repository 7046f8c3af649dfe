/*
 * Plays an on and an off animation around game saves. While enabled, it subscribes to the
 * memory-card system's pre-save and post-save events, starting TransitionOn before a save and
 * TransitionOff after it. The subscriptions are removed on disable, and nothing is hooked if the
 * system isn't instantiated when the icon is enabled.
 */
using UnityEngine;

using System.Collections;

using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class GameSavingIcon : MonoBehaviour
	{
		[SerializeField]
		private Animator m_anim;

		/// <summary>
		/// Both transitions play once and can't be skipped.
		/// </summary>
		private const bool NO_LOOP = false;
		private const bool NO_SKIP = false;
		private const string ANIM_TRANSITION_ON = "TransitionOn";
		private const string ANIM_TRANSITION_OFF = "TransitionOff";

		protected DORNEMEXAnimationSystem m_anim_system = new DORNEMEXAnimationSystem();

		private IEnumerator show()
		{
			DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON, NO_LOOP);

			yield return m_anim_system.PlayTransition(anim, NO_SKIP);
		}

		private IEnumerator hide()
		{
			DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF, NO_LOOP);

			yield return m_anim_system.PlayTransition(anim, NO_SKIP);
		}

		private void do_show()
		{
			DORNEMEXCoroutine.StartCoroutine(show());
		}

		private void do_hide()
		{
			DORNEMEXCoroutine.StartCoroutine(hide());
		}

		private void OnEnable()
		{
			// Instance is read only after isInstantiated is true.
			if(MemCardSystem.isInstantiated)
			{
				MemCardSystem memcard = MemCardSystem.Instance;

				if(memcard != null)
				{
					memcard.e_OnPreSave += do_show;
					memcard.e_OnPostSave += do_hide;
				}
			}
		}

		private void OnDisable()
		{
			if(MemCardSystem.isInstantiated)
			{
				MemCardSystem memcard = MemCardSystem.Instance;

				if(memcard != null)
				{
					memcard.e_OnPreSave -= do_show;
					memcard.e_OnPostSave -= do_hide;
				}
			}
		}
	}
}

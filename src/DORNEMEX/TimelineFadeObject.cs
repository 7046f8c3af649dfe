using System.Collections;
using UnityEngine;
using DORNEMEX.Utility.Coroutines;
using Overlay;

namespace DORNEMEX
{
	public class TimelineFadeObject : MonoBehaviour
	{
		/// <summary>
		/// The black hold lasts twice this value, 0.66 * 2 = 1.32 s, and must match the gap the
		/// timeline leaves.
		/// </summary>
		private const float WAIT_T = 0.66f; // Keep in sync with timeline

		public static float GetWaitTime()
		{
			return WAIT_T;
		}
		private static IEnumerator wait_extra_black_time()
		{
			int c = 0;
			// Runs at least one frame even if the delta time is large, because the check comes
			// after the first yield.
			float t = WAIT_T * 2;
			do
			{
				yield return null;
				t -= Time.deltaTime;
				++c;
			}
			while(t > 0.0f);
		}
		private IEnumerator fade_out_in()
		{
			CutSceneOverlay cs = CutSceneOverlay.TryGlobal();
			if (cs == null)
			{
				yield break;
			}

			// Example: with a 0.5 s fade this gives 0.5 - 0.113 = 0.387 s; the result is clamped
			// at 0 for short fades.
			float fade_duration = DORNEMEXMath.Max(0.0f, VSFade.FadeDuration() - 0.033f - 0.08f); // A bit shorter to account for coroutine frame delays;
			yield return cs.FadeToBlack(fade_duration);
			yield return wait_extra_black_time();
			yield return cs.FadeFromBlack();
		}
		public void Initialize()
		{
		}
	    private void OnEnable()
	    {
			// Do not attempt this transition for the last window of the intro.
			if (RaceIntroCutScene.Instance.IntroIsMostLikelyOnFinalFade())
			{
				return;
			}
			DORNEMEXCoroutine.StartCoroutine(fade_out_in());
		}
	}
}

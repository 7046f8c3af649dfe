/*
 * Fades a CanvasGroup in and out by stepping its alpha each frame. It uses the override group when
 * one is assigned, else the group on this object, and starts fully transparent.
 */
using UnityEngine;
using System.Collections;
using DORNEMEX.Utility;


namespace DORNEMEX.UI
{
    public class FadeTransition : ATransition
    {
		[SerializeField]
		private CanvasGroup overrideCanvasGroup;

		private CanvasGroup myCanvasGroup;
		/// <summary>
		/// Alpha per second: at 10, a full fade from 0 to 1 takes about 0.1 seconds.
		/// </summary>
		private float fadeFactor = 10;

		protected override void Start()
		{
			base.Start();

			myCanvasGroup = GetComponent<CanvasGroup>();
			if (null != overrideCanvasGroup)
			{
				myCanvasGroup = overrideCanvasGroup;
			}
			myCanvasGroup.alpha = 0;
		}

		protected override IEnumerator KickoffTransitionOn()
		{
			while (myCanvasGroup.alpha < 1.0f)
			{
				myCanvasGroup.alpha += Time.deltaTime * fadeFactor;

				// Clamps so the loop ends at exactly 1.
				if (myCanvasGroup.alpha > 1.0f)
					myCanvasGroup.alpha = 1.0f;

				yield return null;
			}
		}

		protected override IEnumerator KickoffTransitionOff()
		{
			while (myCanvasGroup.alpha > 0)
			{
				myCanvasGroup.alpha -= Time.deltaTime * fadeFactor;

				yield return null;
			}

		}
	}
}

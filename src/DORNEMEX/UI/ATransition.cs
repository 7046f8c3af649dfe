using System.Collections.Generic;
using DORNEMEX.Utility;
using UnityEngine;

namespace DORNEMEX.UI
{
    [DisallowMultipleComponent]
	public abstract class ATransition : MonoBehaviour
	{
		protected virtual void Start()
		{
		}

		protected abstract System.Collections.IEnumerator KickoffTransitionOn();
		protected abstract System.Collections.IEnumerator KickoffTransitionOff();

		/// <summary>
		/// Virtual so subclasses can work around the kickoff coroutine.
		/// </summary>
		public virtual System.Collections.IEnumerator TransitionOn()
		{
			// This is the seam to do something when getting ready to transioning on.
			yield return StartCoroutine(KickoffTransitionOn());
		}

		public virtual System.Collections.IEnumerator TransitionOff()
		{
			// This is the seam to do something when getting ready to transioning off
			yield return StartCoroutine(KickoffTransitionOff());
		}
	}
}

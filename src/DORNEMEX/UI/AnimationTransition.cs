/*
 * Plays a transition by firing an Animator trigger, then waiting frame by frame until layer 0
 * reaches the target state. Going on fires "transitionOn" and waits for "Idle"; going off fires
 * "transitionOff" and waits for "End".
 */
using UnityEngine;
using System.Collections;
using DORNEMEX.UI.Elements;


namespace DORNEMEX.UI
{
	public class AnimationTransition : ATransition
    {
		public Animator m_anime;

        /// <summary>
        /// Names are hashed once here, so the per-frame check compares ints.
        /// </summary>
        private struct TransitionInfo
        {
			public int target_state_id;
			public int trigger_id;

			public TransitionInfo( string target_state, string trigger )
			{
				target_state_id = Animator.StringToHash(target_state);
				trigger_id = Animator.StringToHash(trigger);
			}
        }

        private TransitionInfo m_trans_on;
        private TransitionInfo m_trans_off;

        protected override void Start()
        {
            m_trans_on = new TransitionInfo("Idle", "transitionOn");
            m_trans_off = new TransitionInfo("End", "transitionOff");
            base.Start();
        }

        private IEnumerator do_transition(TransitionInfo ti)
        {
            m_anime.SetTrigger(ti.trigger_id);
            // Gives the Animator one update to consume the trigger before its state is checked.
            yield return null;
            // The coroutine only ends once the short name hash of the current state equals the
            // target hash.
            while (m_anime.GetCurrentAnimatorStateInfo(0).shortNameHash != ti.target_state_id)
            {
                yield return null;
            }
        }

		protected override IEnumerator KickoffTransitionOn()
		{
            yield return StartCoroutine(do_transition(m_trans_on));
        }

		protected override IEnumerator KickoffTransitionOff()
		{
            yield return StartCoroutine(do_transition(m_trans_off));
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// Plays one named state on many elements, each on the Animator of its own object.
    /// </summary>
    public static class AnimationHelper
    {
        /// <summary>
        /// Plays the state as a transition when the Animator has it; does nothing otherwise.
        /// </summary>
        public static IEnumerator MaybePlayAnimation(DORNEMEXAnimationSystem anim_system, Animator animator, string state_name)
        {
            if (animator != null && animator.HasState(0, Animator.StringToHash(state_name)))
            {
                yield return anim_system.PlayTransition(new DORNEMEXAnimator(animator, state_name));
            }
        }

        /// <summary>
        /// Plays the state on the Animator of the element's object, when it has one with that
        /// state.
        /// </summary>
        public static IEnumerator MaybePlayAnimation(DORNEMEXAnimationSystem anim_system, Component element, string state_name)
        {
            if (element != null)
            {
                yield return MaybePlayAnimation(anim_system, element.GetComponent<Animator>(), state_name);
            }
        }

        /// <summary>
        /// Starts the controller's own transition and each element's state, the elements in list
        /// order one delay_seconds after the other, and ends when all have ended.
        /// </summary>
        public static IEnumerator CascadeTransition<T>(DORNEMEXAnimationSystem anim_system, List<T> elements, Func<IEnumerator> controller_transition, string state_name, float delay_seconds) where T : Component
        {
            List<Coroutine> running = new List<Coroutine>();
            running.Add(DORNEMEXCoroutine.StartCoroutine(controller_transition()));
            for (int i = 0; i < elements.Count; ++i)
            {
                if (i > 0 && delay_seconds > 0.0f)
                {
                    yield return new WaitForSeconds(delay_seconds);
                }
                running.Add(DORNEMEXCoroutine.StartCoroutine(MaybePlayAnimation(anim_system, elements[i], state_name)));
            }
            foreach (Coroutine c in running)
            {
                yield return c;
            }
        }

        /// <summary>
        /// Starts the controller's own transition and every element's state together, and ends
        /// when all have ended.
        /// </summary>
        public static IEnumerator ParallelTransition<T>(DORNEMEXAnimationSystem anim_system, List<T> elements, Func<IEnumerator> controller_transition, string state_name) where T : Component
        {
            yield return CascadeTransition(anim_system, elements, controller_transition, state_name, 0.0f);
        }
    }
}

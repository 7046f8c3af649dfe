using System.Collections;
using UnityEngine;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// A screen's view script. It registers its messages in mach_init; its handler drives it only
    /// through them. Every screen answers "TransitionOn" and "TransitionOff" (its own
    /// transitions), which play the "TransitionOn" and "TransitionOff" states of the Animator on
    /// the screen's object when it has them.
    /// </summary>
    public abstract class AMachScreen : MonoBehaviour
    {
        public const string TRANSITION_ON = "TransitionOn";
        public const string TRANSITION_OFF = "TransitionOff";

        protected MessageHandlerRegistry m_msg_handler_registry = new MessageHandlerRegistry();
        protected DORNEMEXAnimationSystem m_anim_system = new DORNEMEXAnimationSystem();

        private bool m_skip_transition_off;

        /// <summary>
        /// Called by the handler once the view is made, before the handler's own mach_init.
        /// </summary>
        public void MachInit()
        {
            m_msg_handler_registry.RegisterAction(TRANSITION_ON, mach_transition_on);
            m_msg_handler_registry.RegisterAction(TRANSITION_OFF, transition_off);
            mach_init();
        }

        protected virtual void mach_init()
        {
        }

        protected virtual IEnumerator mach_transition_on()
        {
            yield return AnimationHelper.MaybePlayAnimation(m_anim_system, GetComponent<Animator>(), TRANSITION_ON);
        }

        protected virtual IEnumerator mach_transition_off()
        {
            yield return AnimationHelper.MaybePlayAnimation(m_anim_system, GetComponent<Animator>(), TRANSITION_OFF);
        }

        /// <summary>
        /// A skipped transition off leaves the view as it is until it closes.
        /// </summary>
        public void SetSkipTransitionOff(bool skip)
        {
            m_skip_transition_off = skip;
        }

        public IEnumerator DoAction(string name)
        {
            return m_msg_handler_registry.DoAction(name, null);
        }

        public IEnumerator DoAction<T>(string name, T arg)
        {
            return m_msg_handler_registry.DoAction(name, arg);
        }

        public void DoImmediateAction(string name)
        {
            m_msg_handler_registry.DoImmediateAction(name, null);
        }

        public void DoImmediateAction<T>(string name, T arg)
        {
            m_msg_handler_registry.DoImmediateAction(name, arg);
        }

        public T GetValue<T>(string name)
        {
            return m_msg_handler_registry.GetValue<T>(name, null);
        }

        public TResult GetValue<TArg, TResult>(string name, TArg arg)
        {
            return m_msg_handler_registry.GetValue<TResult>(name, arg);
        }

        /// <summary>
        /// Ends the screen's decorations; called as the view closes.
        /// </summary>
        public void StopAnimations()
        {
            m_anim_system.StopAllDecorations();
        }

        private IEnumerator transition_off()
        {
            if (!m_skip_transition_off)
            {
                yield return mach_transition_off();
            }
        }
    }
}

/*
 * Completes both transition directions immediately, for screens that need a transition component
 * but no visible effect.
 */
using System.Collections.Generic;

namespace DORNEMEX.UI
{
    public class NullTransition : ATransition
    {
#region ATransition
        protected override System.Collections.IEnumerator KickoffTransitionOn()
        {
            yield break;
        }

        protected override System.Collections.IEnumerator KickoffTransitionOff()
        {
            yield break;
        }
#endregion
    }
}

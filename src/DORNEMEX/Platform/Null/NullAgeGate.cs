using System.Collections;

namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms without an age gate of their own: the game asks for the player's age itself
    /// (its own age verification, 21 and over), so nothing is verified here.
    /// </summary>
    public class NullAgeGate : IPlatformAgeGate
    {
        public IEnumerator UserBegin()
        {
            yield break;
        }

        public bool PlatformHasAgeGate()
        {
            return false;
        }

        public bool PlayerAgeIsVerified()
        {
            return false;
        }
    }
}

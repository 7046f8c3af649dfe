namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// The value type of a DORNEMEXCoroutine that produces nothing.
    /// </summary>
    public class DORNEMEXCoroutineNoReturnVal
    {
    }
}

namespace DORNEMEX
{
    /// <summary>
    /// The race's pre-race animations (drivers by their cars before the start). One exists per
    /// race; the race's provider manager makes it and destroys it.
    /// </summary>
    public class PreRaceAnimations : DORNEMEX.Types.BaseSingleton<PreRaceAnimations>
    {
        public PreRaceAnimations()
        {
            s_instance = this;
        }

        protected override void DestroyImpl()
        {
            UnityEngine.GameObject root = UnityEngine.GameObject.Find(VictorySequenceManager.VictorySequenceManager.PRERACE_ROOT_NAME);
            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }
        }
    }
}

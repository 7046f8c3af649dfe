namespace PitAnim
{
    /// <summary>
    /// A pit crew animation playing at a car: the pit tasks (tires and fuel) or the damage repair.
    /// It pauses with the game, can be sped up or slowed to end with the pit stop, and calls back
    /// when it is over.
    /// </summary>
    public interface IPitAnimInstance
    {
        void Init(int idx);
        void NotifyPause(bool pause);
        void AdjustSpeed(PhysType.LCarPitStopStatus ps_status, float start_time);
        void RegisterAnimOverCallback(System.Action anim_over);
        void Terminate();
    }
}

/// <summary>
/// Tracks which session the race-day menu is for, and turns it and the heats' pending stage into a
/// RacedayRaceModeType. Mains count from the first one run: MAIN_A is the first main of the day.
/// </summary>
public static class RacedayRaceModeHelper
{
    private static PhysType.RaceMode s_rm = PhysType.RaceMode.RM_PRACTICE;

    public static void NotifyNewRacedayMode(PhysType.RaceMode rm)
    {
        s_rm = rm;
    }

    static RacedayRaceModeType clamp(RacedayRaceModeType first, int seq, RacedayRaceModeType last)
    {
        int v = (int)first + System.Math.Max(0, seq);
        return (RacedayRaceModeType)System.Math.Min(v, (int)last);
    }

    public static RacedayRaceModeType GetCurrentRacedayMode()
    {
        if (s_rm == PhysType.RaceMode.RM_PRACTICE)
        {
            return RacedayRaceModeType.PRACTICE;
        }
        if (s_rm == PhysType.RaceMode.RM_QUALIFY)
        {
            return RacedayRaceModeType.QUALIFY;
        }
        if (!PhysDLL.HMHeatsAreActive())
        {
            return RacedayRaceModeType.RACE;
        }
        int stage = System.Math.Min(PhysDLL.HMGetPendingStageIdx(), PhysDLL.HMGetStageCount() - 1);
        PhysType.HMStageType t = PhysDLL.HMGetStageType(stage);
        int seq = DORNEMEX.HeatHelper.FindStageSequenceIndex(t, stage);
        switch (t)
        {
            case PhysType.HMStageType.QUALIFY:
            case PhysType.HMStageType.HEAT:
                return clamp(RacedayRaceModeType.HEAT_A, seq, RacedayRaceModeType.HEAT_F);
            case PhysType.HMStageType.QUALIFY_DASH:
                return RacedayRaceModeType.QUALIFY_DASH;
            default:
                return clamp(RacedayRaceModeType.MAIN_A, seq, RacedayRaceModeType.MAIN_F);
        }
    }
}

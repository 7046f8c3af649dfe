// Stands in for the native physics engine's interop types: the PhysType enums the game's code uses.
namespace PhysType
{
    /// <summary>
    /// The session the physics engine is running. RM_ values are the real sessions; VRM_ values are
    /// the in-between phases the engine reports while a session starts or ends.
    /// </summary>
    public enum RaceMode
    {
        RM_PRACTICE,
        RM_QUALIFY,
        RM_RACE,
        VRM_SLEEPY_PRACTICE,
        VRM_RESTARTING_INTERACTIVE_PRACTICE_MODE,
        VRM_PLAYER_ENTERING_ACTIVE_EVENT,
        VRM_ENTERING_ACTIVE_EVENT_NONINTERACTIVE,
        VRM_RACE_LONG_INTRO,
        VRM_BURNOUT_MODE
    }

    public enum CameraTypeEnum
    {
        CAMERA_BUMPER,
        CAMERA_HOOD,
        CAMERA_ALT_HOOD,
        CAMERA_NEAR_CHASE,
        CAMERA_TV,
        CAMERA_FINISHLINE
    }

    public enum PlayerTireWear
    {
        PTW_NORMAL,
        PTW_LOW,
        PTW_HIGH
    }

    public enum PlayerTireWearGripFalloff
    {
        PTG_NORMAL,
        PTG_LOW,
        PTG_HIGH
    }

    /// <summary>
    /// How an AI driver took an interaction with another car; None when nothing happened.
    /// </summary>
    public enum AIIncidentType
    {
        None,
        Normal,
        Alert,
        Mild,
        Moderate,
        Severe,
        PleasantInteraction
    }

    /// <summary>
    /// The flag the race is under. RF_INVALID means no flag has been reported yet.
    /// </summary>
    public enum RaceFlag
    {
        RF_INVALID = -1,
        RF_GREEN,
        RF_YELLOW,
        RF_WHITE,
        RF_CHECKERED
    }

    /// <summary>
    /// The part of a staged race the engine is in. StageYellow is the caution that closes a stage
    /// before the last one.
    /// </summary>
    public enum StageState
    {
        StageInactive,
        StageGreen,
        StageYellow,
        StageFinal
    }

    /// <summary>
    /// The kinds of stage in a heats event: heat races, the qualifying dash and the mains.
    /// </summary>
    public enum HMStageType
    {
        QUALIFY,
        HEAT,
        QUALIFY_DASH,
        MAIN
    }

    public enum QualifyType
    {
        QT_CLASSIC_2002_STYLE,
        QT_NEW_STYLE
    }

    public enum QMState
    {
        Uninitialized,
        InProgress,
        Complete
    }

    public enum QMAdvanceResult
    {
        IS_COMPLETE,
        HAS_NEXT_ROUND
    }

    public enum PitStopStatus
    {
        Inactive,
        PitTasks,
        DamageRepair,
        Penalty
    }

    /// <summary>
    /// What a car chose to do under a caution.
    /// </summary>
    public enum YellowFlagCarActionSummary
    {
        Undecided,
        StayingOut,
        Pitting,
        Pitted
    }

    [System.Flags]
    public enum TVCamFlags
    {
        None = 0,
        ClassicOnly = 1
    }

    public enum SurfaceType
    {
        TERRAIN_TRACK_ASPHALT,
        TERRAIN_TRACK_DIRT,
        TERRAIN_PENALTY_GRASS
    }

    /// <summary>
    /// Bit positions in GameOptions.flags. Standard is always set.
    /// </summary>
    public enum GameOptionFlags
    {
        Standard = 0,
        AIPractices = 1,
        MPTournament = 2,
        LogAIPits = 3,
        DisableAggro = 4,
        HeatOverride = 5
    }

    public enum AIStrength
    {
        AI_EASY,
        AI_MEDIUM,
        AI_HARD,
        AI_CUSTOM
    }

    /// <summary>
    /// Who fills the field: single-player opponents, a full multiplayer field, or a scenario.
    /// </summary>
    public enum FieldType
    {
        FT_SIP_OPPS,
        FT_FULL_FIELD,
        FI_SCENARIO
    }

    /// <summary>
    /// Which flags the race is run under.
    /// </summary>
    public enum Rules
    {
        FLAGS_NONE,
        FLAGS_BLACK_ONLY,
        FLAGS_ALL,
        FLAGS_ALL_STRICT_YELLOWS,
        FLAGS_ALL_MANUAL
    }

    public enum DamageMode
    {
        DM_DISABLED,
        DM_LIGHT,
        DM_FULL
    }

    public enum BreakdownMode
    {
        BKDN_OFF,
        BKDN_ON
    }

    public enum GhostCarType
    {
        GC_NONE,
        GC_PLAYER_BEST,
        GC_GOAL
    }

    public enum AIPackSpread
    {
        AIPS_TIGHT,
        AIPS_NORMAL,
        AIPS_WIDE
    }

    public enum AITireWear
    {
        ATW_LOW,
        ATW_NORMAL,
        ATW_HIGH
    }

    public enum AIFuelConsumption
    {
        AFC_LOW,
        AFC_NORMAL,
        AFC_HIGH
    }

    public enum DraftInfluenceFactor
    {
        DIF_LOW,
        DIF_NORMAL,
        DIF_HIGH
    }

    public enum AIStability
    {
        Low,
        Normal,
        High
    }

    public enum AIRecovery
    {
        Low,
        Normal,
        High
    }

    public enum AIStartingGridSpread
    {
        Low,
        Normal,
        High
    }

    public enum AIMechanicalFailures
    {
        None,
        Low,
        Normal,
        High
    }

    public enum ABSBraking
    {
        AB_OFF,
        AB_LOW,
        AB_HIGH
    }

    public enum PlayerCollisionRecoveryAid
    {
        PCRA_NONE,
        PCRA_NORMAL,
        PCRA_MORE
    }

    /// <summary>
    /// Car slots of the local players, in viewport order.
    /// </summary>
    public static class Car
    {
        public const int Player1 = 0;
        public const int Player2 = 1;
    }
}

// Stands in for the native physics engine's interop types: the PhysType enums and structs the
// game's code uses.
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
        PTW_NORMAL
    }

    public enum PlayerTireWearGripFalloff
    {
        PTG_NORMAL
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
    /// How long an AI car keeps drafting with the player while the player is active or inactive.
    /// </summary>
    public struct DraftBuddyConfiguration
    {
        public float vs_player_active_t;
        public float vs_player_inactive_t;
    }
}

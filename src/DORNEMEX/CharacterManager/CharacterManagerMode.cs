/*
 * Selects career-character (0) or driver (1) handling for the character manager.
 */
namespace DORNEMEX.CharacterManager {

    public enum CharacterManagerMode {
        CMM_CAREER_CHARACTER,
        CMM_DRIVER,
    }
}

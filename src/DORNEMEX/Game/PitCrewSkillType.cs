/*
 * Pit crew skills Speed (0) and Accuracy (1); Max equals 2.
 */
namespace DORNEMEX.Game {

    public enum PitCrewSkillType {        
        Speed,
        Accuracy,
        Max
    }
}

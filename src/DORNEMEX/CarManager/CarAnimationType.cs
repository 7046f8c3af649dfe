/*
 * Two car animation kinds: Damage (0) and Turning (1).
 */
namespace DORNEMEX.CarManager {

    public enum CarAnimationType {
        Damage,
        Turning
    }
}

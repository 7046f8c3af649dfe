/*
 * Reports the current Experience value, a type nested in Settings.
 */
using static DORNEMEX.GameState.Settings;

public interface IDifficultyReporter {
   Experience GetExperience();
}

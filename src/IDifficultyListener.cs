/*
 * Receives Experience updates, using the nested Settings type that is imported statically.
 */
using static DORNEMEX.GameState.Settings;

public interface IDifficultyListener {
   void UpdateExperience( Experience exp);
}

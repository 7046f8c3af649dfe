using DORNEMEX.CharacterManager;
using UnityEngine;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The look of the player's own driver, kept with the player's driver in the save, and the
    /// portrait taken of it when it was last saved.
    /// </summary>
    public static class CareerCharacterState
    {
        private static Texture2D s_snapshot;

        /// <summary>
        /// True once the player's driver has a look.
        /// </summary>
        public static bool IsValid()
        {
            return GSProxy.playerState.GetMyDriverState().character != null;
        }

        /// <summary>
        /// True while the driver has no look, or one the player did not choose.
        /// </summary>
        public static bool IsDefaultCharacter()
        {
            MyDriverState driver = GSProxy.playerState.GetMyDriverState();
            return driver.character == null || driver.character_is_default;
        }

        /// <summary>
        /// A copy of the driver's look; changing it changes nothing saved.
        /// </summary>
        public static CharacterState GetCharacterState()
        {
            return GSProxy.playerState.GetMyDriverState().character.Clone();
        }

        /// <summary>
        /// Keeps a copy of the look as the driver's; is_default tells it is not the player's own
        /// choice.
        /// </summary>
        public static void SetCharacterState(CharacterState character_state, bool is_default)
        {
            MyDriverState driver = GSProxy.playerState.GetMyDriverState();
            driver.character = character_state.Clone();
            driver.character_is_default = is_default;
        }

        public static void SetCharacterSnapshot(Texture2D snapshot)
        {
            s_snapshot = snapshot;
        }
    }
}

using System;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The player's own custom driver, as saved: name, home town, car number and look.
    /// </summary>
    [Serializable]
    public class MyDriverState
    {
        public string first_name;
        public string last_name;
        public string hometown;
        public int car_number;

        /// <summary>
        /// The driver's look as the player last saved it in the driver editor; null until then.
        /// </summary>
        public CharacterManager.CharacterState character;

        /// <summary>
        /// True while the look is one the game gave the driver, not one the player chose.
        /// </summary>
        public bool character_is_default = true;

        /// <summary>
        /// The driver a new profile starts with.
        /// </summary>
        public static MyDriverState CreateDefault()
        {
            return new MyDriverState
            {
                first_name = "Race",
                last_name = "Driver",
                hometown = string.Empty,
                car_number = 1
            };
        }
    }
}

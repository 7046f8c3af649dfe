using System;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The player's own custom driver, as saved: name, home town and car number.
    /// </summary>
    [Serializable]
    public class MyDriverState
    {
        public string first_name;
        public string last_name;
        public string hometown;
        public int car_number;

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

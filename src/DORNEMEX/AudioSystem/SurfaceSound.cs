namespace DORNEMEX.AudioSystem {
	
	
	// A way of looking up a car's tire sound relative to its "mapped" contact mat, or category.
	// You can ask the car what it's skidding on, it'll give you a "contact mat" later used 
    // To pick its skid or blank sprite propper as well as what sound to play.
    // There are now more contact mats than audible responses so several of these map to the same sound.
    public enum SurfaceSound
    {
        /// <summary>
        /// Several contact materials share one entry here; MAX gives the count.
        /// </summary>
        ROLL_ASPHALT,
        ROLL_DIRT,
        SKID_ASPHALT,
        SKID_DIRT,
        ROLL_RUMBLESTRIP,
        MAX
    }
}

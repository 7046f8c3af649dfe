/*
 * Two gender values, M as 0 and F as 1; Length equals 2.
 */
namespace DORNEMEX.CharacterManager {

	[System.Flags]
	public enum Gender {       
        M,                //Male
        F,                //Female
        Length           
    } 
}

/*
 * Material categories Body (0) and Hat (1); MAX equals 2.
 */
namespace DORNEMEX.CharacterManager {

	[System.Flags]
	public enum MatCategories {        
		Body,                //Body
		Hat, 				 //Body's Decals
        MAX
    };
}

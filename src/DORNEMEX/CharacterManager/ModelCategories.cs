/*
 * Internal mesh categories from Bust (0) to Teeth (6).
 */
namespace DORNEMEX.CharacterManager {

	internal enum ModelCategories { 
		Bust, 
		Head, 
		Eye, 
		Hair, 
		Hat, 
		Body, 
		Teeth
	}
}

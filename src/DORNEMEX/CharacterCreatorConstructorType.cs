/*
 * Parts a character creator can build: hair, skin, eye and three uniforms.
 */
namespace DORNEMEX { 
	public enum CharacterCreatorConstructorType {
		Hair,
		Skin,
		Eye,

		Uniform1,
		Uniform2,
		Uniform3,
	}
}

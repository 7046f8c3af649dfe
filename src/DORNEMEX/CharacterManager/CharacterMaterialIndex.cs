/*
 * Internal material slots for body and hat; LENGTH equals 2.
 */
namespace DORNEMEX.CharacterManager {

    internal enum CharacterMaterialIndex { 
        CMI_BODY,
        CMI_HAT,
        LENGTH
    }
}

/*
 * Single material category selector, MSC_HAT_STYLE, valued 0.
 */
namespace DORNEMEX.CharacterManager {

	public enum MatMainAndSubCategory {
        MSC_HAT_STYLE
    }
}

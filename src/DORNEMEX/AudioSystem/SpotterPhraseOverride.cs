/*
 * NONE is -1, so CC_C starts at 0 and MAX equals 5.
 */
namespace DORNEMEX.AudioSystem {
	public enum SpotterPhraseOverride {
		NONE = -1,
		
		CC_C,
		CC_B,
		
		CH_WIN,
		CH_TOP5,
		CH_TOP10,
		
		MAX,
	}
}

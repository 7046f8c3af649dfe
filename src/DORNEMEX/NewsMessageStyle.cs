using DORNEMEX;

namespace DORNEMEX
{
	public enum NewsMessageStyle
	{
		/// <summary>
		/// Layout of a news panel.
		/// </summary>
		SINGLE,		// 'single panel' news message with a single photo
		DOUBLE,		// 'double panel' news message with either 2 photos or a headshot with a logo
		BIG_PHOTO	// 'big photo' news message with a single large photo and no logos
	};
}

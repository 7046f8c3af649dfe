using UnityEngine;

using DORNEMEX;

namespace DORNEMEX
{
	public enum WinMessageRequirement
	{
		// These are done as a set of flags, so don't duplicate any bit holding values
		DOESNT_MATTER = 0,
		/// <summary>
		/// Bit flags: DID_WIN and DID_NOT_WIN can be combined, giving 3 for both.
		/// </summary>
		DID_WIN = 1,
		DID_NOT_WIN = 2
	};

	public enum HotSeatMessageRequirement
	{
        /// <summary>
        /// This is an ordinary list, not flags; DOESNT_MATTER is 2.
        /// </summary>
        IS_NOT_A_HOT_SEAT = 0,
        IS_A_HOT_SEAT = 1,
        DOESNT_MATTER = 2
	};

}

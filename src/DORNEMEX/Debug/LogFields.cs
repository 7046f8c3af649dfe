using System.Collections.Generic;

namespace DORNEMEX.Debug {

	/// <summary>
	/// The named values of a structured log entry.
	/// </summary>
	public class LogFields : Dictionary<string, object> {
	}
}

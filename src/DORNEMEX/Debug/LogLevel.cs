/*
 * Report, Warning and Panic severities, each repeated with a Unity prefix.
 */
namespace DORNEMEX.Debug {

	public enum LogLevel {
		Report,
		Warning,
		Panic,
		UnityReport,
		UnityWarning,
		UnityPanic
	}
}

/*
 * Turns a log entry into a string, either structured or as format with arguments.
 */
namespace DORNEMEX.Debug {

	using UnityEngine;

	public interface ILogFormatter {
		string FormatStructured(LogLevel l, string message, LogFields fields);
		string Format(LogLevel l, Object context, string fmt, params object[] args);
	}
}

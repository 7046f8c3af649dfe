/*
 * Receives log entries in the same two shapes as ILogFormatter, plus Close.
 */
namespace DORNEMEX.Debug {

	using UnityEngine;

	public interface ILogHandler {
		void LogStructured(LogLevel l, string message, LogFields fields);
		void Log(LogLevel l, Object context, string fmt, params object[] args);
		void Close();
	}
}

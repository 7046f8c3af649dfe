using System.Collections;
using UnityEngine;

namespace DORNEMEX {
	// things the platforms need to check privileges to do
	// everything is done async, so your game will not crash
	// or hang while the platform does these checks
	public enum PlatformPrivilegeTypes {
		MULTIPLAYER,
		VOICE_CHAT,
	}

	public interface IPlatformPrivilegeChecker {
		/// <summary>
		/// Coroutine; read HasPrivilege after it finishes.
		/// </summary>
		IEnumerator CheckPrivilege(PlatformPrivilegeTypes type);
		bool HasPrivilege();
	}
}

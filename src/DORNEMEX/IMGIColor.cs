/*
 * GetColorDisplay and GetColorBasement each return a Unity Color.
 */
using UnityEngine;

namespace DORNEMEX {
	public interface IMGIColor {
		Color GetColorDisplay();
		Color GetColorBasement();
	}
}

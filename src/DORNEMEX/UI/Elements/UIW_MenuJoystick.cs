using System;
using UnityEngine;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// Tells the controls of a menu when the stick is pushed left or right.
	/// </summary>
	public class UIW_MenuJoystick : MonoBehaviour
	{
		public event Action e_onJoystickLeft;
		public event Action e_onJoystickRight;

		private void Update()
		{
			if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow) && e_onJoystickLeft != null)
			{
				e_onJoystickLeft();
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow) && e_onJoystickRight != null)
			{
				e_onJoystickRight();
			}
		}
	}
}

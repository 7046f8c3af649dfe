using System;
using UnityEngine;

namespace DORNEMEX.Input
{
	/// <summary>
	/// The button prompt icons, one per CONTROLLER_BUTTONS value in its order, loaded once from the
	/// resources "ButtonPrompts/&lt;button&gt;".
	/// </summary>
	public static class DORNEMEXButtonPromptImageLibrary
	{
		private static Sprite[] s_images;

		public static Sprite[] GetButtonPromptImages()
		{
			if (s_images == null)
			{
				Array buttons = Enum.GetValues(typeof(CONTROLLER_BUTTONS));
				s_images = new Sprite[buttons.Length];
				for (int i = 0; i < buttons.Length; i++)
				{
					s_images[i] = Resources.Load<Sprite>("ButtonPrompts/" + buttons.GetValue(i));
				}
			}
			return s_images;
		}
	}
}

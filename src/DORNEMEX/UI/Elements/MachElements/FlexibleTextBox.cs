/*
 * Shows a text box with the given string, and hides the whole object when the string is null or
 * empty.
 */
using UnityEngine;

using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class FlexibleTextBox : MonoBehaviour
	{
		[SerializeField]
		TextMeshProUGUI m_text;

		public void SetData(string text_body)
		{
			gameObject.SetActive(!string.IsNullOrEmpty(text_body));
			m_text.text = text_body;
		}
	}
}

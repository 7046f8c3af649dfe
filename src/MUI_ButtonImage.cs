/*
 * On Awake, sets this object's Image sprite to the prompt icon indexed by the serialized
 * controller button.
 */
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Input;


public class MUI_ButtonImage : MonoBehaviour
{
	[SerializeField]
    CONTROLLER_BUTTONS m_button;

	private void Awake()
	{
		var image = GetComponent<Image>();
		var icons = DORNEMEXButtonPromptImageLibrary.GetButtonPromptImages();
		image.sprite = icons[(int)m_button];
	}
}

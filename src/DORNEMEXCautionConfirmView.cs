/*
 * Exposes a confirmation dialog's root, title text and message text, and shows or hides its back
 * button, calling SetActive only when the button's own active flag differs.
 */
using UnityEngine;
using TMPro;

public class DORNEMEXCautionConfirmView : MonoBehaviour {
	[SerializeField] private GameObject m_root;
	[SerializeField] private TextMeshProUGUI m_title_text;
	[SerializeField] private TextMeshProUGUI m_msg_text;
	[SerializeField] private GameObject m_back_button;

	public void SetTitle(string title_str){
		m_title_text.text = title_str;
	}

	public void SetMsg(string msg_str){
		m_msg_text.text = msg_str;
	}

	public void DisableBackButton(){
		if (m_back_button.activeSelf == true) {
			m_back_button.SetActive (false);
		}
	}

	public void EnableBackButton(){
		if (m_back_button.activeSelf == false) {
			m_back_button.SetActive (true);
		}
	}

	public GameObject GetRoot() {
		return m_root;
	}
}

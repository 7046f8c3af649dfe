/*
 * Holds an end-of-event panel root and sets its restart label on Awake, "Restart Event" in season
 * mode and "Race Again" otherwise, until SetRestartEvent overrides it.
 */
using UnityEngine;
using TMPro;
using DORNEMEX.GameState;
public class DORNEMEXEventEndView : MonoBehaviour {
	[SerializeField] private GameObject m_root;
	[SerializeField] private TextMeshProUGUI m_restart_event_text;

	private void Awake() {
		m_restart_event_text.text = GSProxy.IsSeasonMode() ? "Restart Event" : "Race Again" ;
	}

	public void SetRestartEvent(string restart_str){
		m_restart_event_text.text = restart_str;
	}

	public GameObject GetRoot() {
		return m_root;
	}
}

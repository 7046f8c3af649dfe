/*
 * Exposes three public parameterless methods, each playing one fixed UI sound through
 * DORNEMEXAudio.PlayUISound.
 */
using DORNEMEX.AudioSystem;
using UnityEngine;

public class MachMomentumDispay : MonoBehaviour {
	public void AnimTrigPlayPresent() {
		DORNEMEXAudio.PlayUISound( UISound.Present );
	}
	public void AnimTrigPlayUnpresent() {
		DORNEMEXAudio.PlayUISound( UISound.Unpresent );
	}
	public void AnimTrigPlayTadah() {
		DORNEMEXAudio.PlayUISound( UISound.Tadah );
	}
}

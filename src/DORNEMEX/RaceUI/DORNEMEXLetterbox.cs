/*
 * Shows or hides a letterbox overlay through an Animator, raising ActiveEvent with the target
 * state first. Instant transitions toggle the GameObject directly. Animated ones step a coroutine
 * one frame at a time, firing "transitionOn" or "transitionOff" until the animator reaches "On" or
 * "Idle", and deactivate the object only once closing has finished.
 */
using UnityEngine;
using System;
using System.Collections;

namespace DORNEMEX.RaceUI {

public class DORNEMEXLetterbox : VisualComponent {
	public Animator animator;

	public event Action<bool> ActiveEvent;

	private bool is_current_state(string name) {
		return animator.GetCurrentAnimatorStateInfo(0).IsName(name);
	}

	public override IEnumerator StartTransition(Overlay.Vis v,Overlay.TransitionType tt) {
		bool should_open = (v==Overlay.Vis.On);
		bool is_instantaneous = tt==Overlay.TransitionType.Instant;

		if(ActiveEvent!=null) {
			ActiveEvent(should_open);
		}

		if(is_instantaneous) {
			gameObject.SetActive(should_open);
			yield return this;
			if(should_open) {
				animator.Play("On");
			}
		} else {	// animated
			if(should_open) {
				gameObject.SetActive(true);
			}
			yield return this;
			string desired_state_name = (should_open ? "On" : "Idle");
			// The trigger is set only from the opposite resting state and outside a blend, so it
			// is not fired again on every frame while the transition runs.
			while(!is_current_state(desired_state_name)) {
				if(should_open) {
					if(is_current_state("Idle") && !animator.IsInTransition(0)) {
						animator.SetTrigger("transitionOn");
					}
				} else {
					if(is_current_state("On") && !animator.IsInTransition(0)) {
						animator.SetTrigger("transitionOff");
					}
				}
				yield return this;
			}
			if(!should_open) {
				gameObject.SetActive(false);
			}
		}
	}
}

}	// namespace DORNEMEX.RaceUI
